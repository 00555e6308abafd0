/*
 * Runs the kitchen actions. Choosing the fridge hides the banner, shows an interstitial and loads
 * the market scene. Choosing the table only starts a SFirebaseEvents timer, after which food
 * arrives through openMouth and eatFood, and the eating animation depends on hunger and health in
 * SGamePackageSave. Each finished eating cycle reports to endLoop, which counts against loopsEat.
 * At the limit a napkin step runs first when cleanness is above 65, and endCleanNapkin then
 * continues to checkStatus, which picks a reaction from the food's humor value and fires
 * endGiveFood.
 */
using UnityEngine;

public class ControllerKitchen : MonoBehaviour
{

    public static string FRIDGE = "Prop_01";

    public static string TABLE = "Prop_03";

    public AnimationClip anim;

    [Range(0, 10)]
    public int loopsEat;

    /// <summary>
    /// Counts eating cycles from 1 and resets to 1 at loopsEat. With loopsEat 2, the second endLoop
    /// finishes the meal.
    /// </summary>
    private int loops = 1;

    /// <summary>
    /// Index into SGameIA.data.foodDataIA.food. Only iconEat sets it, and it is 0 until then.
    /// </summary>
    private int idFood;

    private Animator animator;

    public GameObject plate;

    private Standard standard;

    public delegate void UnitEventhandler(string _tag, ControllerKitchen controllerKitchen);

    public static event UnitEventhandler onNameTag;

    private string getProp;

    private string nameIconFood;

    public GameObject buttonsContainer;

    public System.Action startGiveFood;
    public System.Action endGiveFood;

    /// <summary>
    /// Caches the first active child's Animator. With no active child it keeps its old value, and
    /// exitAction checks it before use.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf == true)
            {
                animator = transform.GetChild(i).gameObject.GetComponent<Animator>();
                break;
            }
        }
    }

    void OnDestroy()
    {
        SSoundManager.GetInstance().stopAllSFX();
        exitAction();
    }

    public void showAction(Standard _standard)
    {
        standard = _standard;
        getProp = standard.getpropSelected();

        if (getProp == FRIDGE)
        {
            PocoyoFridge();
        }

        if (getProp == TABLE)
        {
            pocoyoActionEat();
        }
    }

    void PocoyoFridge()
    {
        SAdsManager.GetInstance().HideBanner();
        SAdsManager.GetInstance().ShowInterstitial(false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Assets/Scenes/UIMarket.unity");
    }

    void pocoyoActionEat()
    {
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_MESACOMIDA);
    }

    public void openMouth(float _value)
    {
        if (startGiveFood != null)
            startGiveFood();
        animator.SetBool("goTable", false);
        animator.SetBool("eat", false);
        animator.SetBool("openMouth", true);
        // Jumps straight into AbriendoComer on layer 0 at normalized time _value, so 0 starts from
        // the beginning and 0.5 starts halfway.
        animator.Play("AbriendoComer", 0, _value);
    }

    public void closenMouth()
    {
        animator.SetBool("openMouth", false);
    }

    public void eatFood(int IdFood)
    {
        bool exceptionIA = false;
        animator.SetBool("openMouth", true);
        SGameIA.recalculateIAWithAction(SGameIA.EAT, true);
        SGameIA.recalculateIAWithAction(SGameIA.EAT, false);
        // The two tests cannot both pass. Hungry 20 gives eatHappy; hungry 80 with health 50 gives
        // eatDisgust; hungry 80 with health 20 gives eatHappy, since the second test needs health
        // of at least 35; hungry 50 with health 50 matches neither, so plain eat plays.
        if (SGamePackageSave.GetInstance().m_hungry < 35 || SGamePackageSave.GetInstance().m_health < 35)
        {
            Debug.Log("Comer con ganas");
            animator.SetBool("eatHappy", true);
            exceptionIA = true;
        }
        if (SGamePackageSave.GetInstance().m_hungry > 65 && SGamePackageSave.GetInstance().m_health >= 35)
        {
            Debug.Log("Comer sin ganas");
            animator.SetBool("eatDisgust", true);
            exceptionIA = true;
        }

        if (exceptionIA == false)
            animator.SetBool("eat", true);

        SGameIA.recalculateIAWithFood(IdFood);
    }

    void endEatFood()
    {
        if (loops < loopsEat)
        {
            loops++;
        }
        else
        {
            loops = 1;
            Debug.Log("limpiarse::::" + SGamePackageSave.GetInstance().m_cleanness);
            // Above 65 cleanness, checkStatus waits until endCleanNapkin runs after the napkin
            // animation; otherwise the reaction follows at once.
            if (SGamePackageSave.GetInstance().m_cleanness > 65)
            {
                animator.SetBool("cleanNapkin", true);
            }
            else
            {
                checkStatus();
            }
        }
    }

    void checkStatus()
    {
        // Health above 65 selects high_humor, below 35 selects low_humor, and 35 to 65 inclusive
        // selects medium_humor, so health 65 uses medium. A negative value gives disgust, zero
        // gives goTable and a positive value gives happy.
        float valueIA = 0f;
        if (SGamePackageSave.GetInstance().m_health > 65)
        {
            valueIA = SGameIA.data.foodDataIA.food[idFood].high_humor;
        }
        else if (SGamePackageSave.GetInstance().m_health < 35)
        {
            valueIA = SGameIA.data.foodDataIA.food[idFood].low_humor;
        }
        else if (SGamePackageSave.GetInstance().m_health >= 35 && SGamePackageSave.GetInstance().m_health <= 65)
        {
            valueIA = SGameIA.data.foodDataIA.food[idFood].medium_humor;
        }

        if (valueIA < 0)
        {
            animator.SetBool("disgust", true);
        }

        if (valueIA == 0)
        {
            animator.SetBool("goTable", true);
        }

        if (valueIA > 0)
        {
            animator.SetBool("happy", true);
        }
        if (endGiveFood != null)
            endGiveFood();
    }

    public void iconEat(string _tag, int _idFood)
    {
        nameIconFood = _tag;
        idFood = _idFood;
    }

    public void exitAction()
    {
        // OnDestroy also calls this, so animator and standard are checked before use.
        buttonsContainer.SetActive(false);
        if (animator)
        {
            SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_MESACOMIDA);
            animator.SetBool("StandUpTable", true);
        }
        deactivateObjects();

        if (SPermanetVariables.InTutorialMode == false && standard != null)
            standard.EndAction.ReverseTween();

        if (standard)
            standard.HideActionPanel();
    }

    public void activateObjects()
    {
        if (SPermanetVariables.InTutorialMode == false)
            standard.EndAction.PlayTween(false);
        standard.ShowActionPanel();
        // The plate stays hidden while the food buttons show, and deactivateObjects shows it
        // again.
        plate.gameObject.SetActive(false);
        buttonsContainer.SetActive(true);
        if (onNameTag != null)
            onNameTag(getProp, this);
    }

    private void deactivateObjects()
    {
        plate.gameObject.SetActive(true);
        if (onNameTag != null)
            onNameTag("null", null);
    }

    public void endAction()
    {
        standard.showPocoyo();
        gameObject.SetActive(false);
    }

    public void endLoop()
    {
        if (getProp == TABLE)
        {
            endEatFood();
        }
    }

    public void endCleanNapkin()
    {
        checkStatus();
    }

    /// <summary>
    /// Clears every eating and reaction bool so the next serving starts with none of them still
    /// set.
    /// </summary>
    public void beginningTable()
    {
        animator.SetBool("disgust", false);
        animator.SetBool("goTable", false);
        animator.SetBool("happy", false);
        animator.SetBool("eat", false);
        animator.SetBool("eatHappy", false);
        animator.SetBool("openMouth", false);
        animator.SetBool("eatDisgust", false);
        animator.SetBool("cleanNapkin", false);
    }
}
