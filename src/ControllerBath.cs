/*
 * Runs the bathroom actions. showAction reads the selected prop from a Standard, matches it
 * against the four prop ids, and starts the matching animator state and SGameIA action. The sink,
 * toilet and bath report each finished cycle to endLoop, which counts it in the shared loops field
 * against that prop's limit; at the limit it sets endLoop on the animator and closes the SGameIA
 * action. activateObjects and exitAction open and close the action panel and raise or clear the
 * static onNameTag event. showAction must run first, because the other public methods read the
 * standard and getProp it sets.
 */
using UnityEngine;

public class ControllerBath : MonoBehaviour
{

    /// <summary>
    /// Prop ids are compared by string value with Standard.getpropSelected(); the four ids differ,
    /// so at most one branch of each dispatch runs.
    /// </summary>
    public static string SHOWER = "Prop_01";

    public static string SINK = "Prop_02";

    public static string BATH = "Prop_03";

    public static string TOILET = "Prop_04";

    /// <summary>
    /// Sets how many cycles a prop repeats. loops starts at 1, so with a limit of 3 the loop method
    /// runs three times (1→2, 2→3, then 3 is not below 3 and it finishes); a limit of 0 or 1
    /// finishes on the first call.
    /// </summary>
    [Range(0, 10)]
    public int loopsSink;

    [Range(0, 10)]
    public int loopsToilet;

    [Range(0, 10)]
    public int loopsBath;

    /// <summary>
    /// Shared by the sink, toilet and bath counters, and reset to 1 whenever one of them finishes.
    /// </summary>
    private int loops = 1;

    private Standard standard;

    private Animator animator;

    private CapsuleCollider capsuleCollider;

    public delegate void UnitEventhandler(string _tag, ControllerBath controllerBath);

    /// <summary>
    /// The event is static, so every subscriber hears every ControllerBath; it passes the prop id
    /// and this controller, or the string "null" with a null controller on deactivation.
    /// </summary>
    public static event UnitEventhandler onNameTag;

    private string getProp;

    public System.Action StartSpongeAction;
    public System.Action EndSpongeAction;
    public System.Action StartClearedAction;
    public System.Action EndClearedAction;

    void OnEnable()
    {
        capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
        // Takes the first active child's Animator. If no child is active, animator keeps its
        // previous value (null on first enable) and only the separator line is logged.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf == true)
            {
                animator = transform.GetChild(i).gameObject.GetComponent<Animator>();
                Debug.Log("aqui este es el animator::::" + animator.name);
                return;
            }
        }
        Debug.Log("-----------------------------------------------------");
    }

    void OnDestroy()
    {
        // Stops all sound effects, then runs exitAction so the SGameIA action and the panel close
        // even when the object is destroyed mid-action.
        SSoundManager.GetInstance().stopAllSFX();
        exitAction();
    }

    public void showAction(Standard _standard)
    {
        standard = _standard;
        getProp = standard.getpropSelected();

        if (getProp == SHOWER)
        {
            pocoyoShower();
        }
        if (getProp == SINK)
        {
            animator.SetBool("sink", true);
            SGameIA.recalculateIAWithAction(SGameIA.WASH_THE_FACE, true);
        }
        if (getProp == BATH)
        {
            pocoyoBath();
        }
        if (getProp == TOILET)
        {
            pocoyoToilet();
        }
    }

    void pocoyoShower()
    {
        animator.SetBool("shower", true);
        capsuleCollider.center = new Vector3(capsuleCollider.center.x, capsuleCollider.center.y, -3f);
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_DUCHA);
    }

    void extiShower()
    {
        SGameIA.recalculateIAWithAction(SGameIA.SHOWER, false);
        BroadcastMessage("cleanPocoyo", SendMessageOptions.DontRequireReceiver);
        animator.SetBool("exitShower", true);
        SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_DUCHA);
    }

    /// <summary>
    /// getShower/stopShower and clearedUp/stopClearedUp are pairs: each swaps the base shower bool
    /// for its own bool and back, and the optional callback fires before the animator changes.
    /// </summary>
    public void getShower()
    {
        if (StartSpongeAction != null)
            StartSpongeAction();
        animator.SetBool("getShower", true);
        animator.SetBool("shower", false);
    }

    public void stopShower()
    {
        if (EndSpongeAction != null)
            EndSpongeAction();
        animator.SetBool("getShower", false);
        animator.SetBool("shower", true);
    }

    public void clearedUp()
    {
        if (StartClearedAction != null)
            StartClearedAction();
        animator.SetBool("clearedUp", true);
        animator.SetBool("shower", false);
    }

    public void stopClearedUp()
    {
        if (EndClearedAction != null)
            EndClearedAction();
        animator.SetBool("clearedUp", false);
        animator.SetBool("shower", true);
    }

    void pocoyoToilet()
    {
        animator.SetBool("toilet", true);
        // Integer Random.Range excludes the upper bound, so toiletType is 0 or 1.
        animator.SetInteger("toiletType", Random.Range(0, 2));
        SGameIA.recalculateIAWithAction(SGameIA.SHIT, true);
    }

    void Washface()
    {
        if (loops < loopsSink)
        {
            loops++;
        }
        else
        {
            loops = 1;
            animator.SetBool("endLoop", true);
            SGameIA.recalculateIAWithAction(SGameIA.WASH_THE_FACE, false);
        }
    }

    void loopToilet()
    {
        if (loops < loopsToilet)
        {
            loops++;
        }
        else
        {
            loops = 1;
            animator.SetBool("endLoop", true);
            SGameIA.recalculateIAWithAction(SGameIA.SHIT, false);
        }
    }

    void pocoyoBath()
    {
        animator.SetBool("bath", true);
        animator.SetInteger("bathType", Random.Range(0, 2));
        SGameIA.recalculateIAWithAction(SGameIA.BATH, true);
    }

    void loopBath()
    {
        if (loops < loopsBath)
        {
            loops++;
        }
        else
        {
            loops = 1;
            animator.SetBool("endLoop", true);
            SGameIA.recalculateIAWithAction(SGameIA.BATH, false);
        }
    }

    public void animationParticlesBath()
    {
        if (onNameTag != null)
            onNameTag(getProp, this);
    }

    public void activateObjects()
    {
        standard.ShowActionPanel();
        if (SPermanetVariables.InTutorialMode == false)
            standard.EndAction.PlayTween(false);
        if (getProp == SHOWER)
        {
            // SHOWER starts its SGameIA action here, while the sink, bath and toilet start theirs
            // in showAction.
            SGameIA.recalculateIAWithAction(SGameIA.SHOWER, true);
        }
        if (onNameTag != null)
            onNameTag(getProp, this);
    }

    private void deactivateObjects()
    {
        if (onNameTag != null)
            onNameTag("null", null);
    }

    public void exitAction()
    {
        if (getProp == SHOWER)
        {
            extiShower();
        }
        if (getProp == SINK)
        {
            SGameIA.recalculateIAWithAction(SGameIA.WASH_THE_FACE, false);
        }
        if (getProp == BATH)
        {
            SGameIA.recalculateIAWithAction(SGameIA.BATH, false);
        }
        if (getProp == TOILET)
        {
            SGameIA.recalculateIAWithAction(SGameIA.SHIT, false);
        }
        deactivateObjects();

        // standard is null-checked because OnDestroy can reach exitAction before showAction has
        // set it.
        if (SPermanetVariables.InTutorialMode == false && standard != null)
            standard.EndAction.ReverseTween();

        if (standard)
            standard.HideActionPanel();
    }

    public void endAction()
    {
        // Cleanness becomes 70 whichever bath prop ends; standard must already be set before this
        // object disables itself.
        SGamePackageSave.GetInstance().m_cleanness = 70;
        standard.showPocoyo();
        gameObject.SetActive(false);
    }

    public void endLoop()
    {
        if (getProp == SINK)
        {
            Washface();
        }
        if (getProp == TOILET)
        {
            loopToilet();
        }
        if (getProp == BATH)
        {
            loopBath();
        }
    }

    public void particlesAction()
    {
        if (getProp == BATH)
        {
            animationParticlesBath();
        }
    }
}
