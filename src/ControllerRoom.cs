/*
 * Runs the pet's room actions. showAction takes a Standard, reads its selected prop and starts the
 * bed, train, guitar, closet or TV sequence on the Animator that OnEnable found. Later steps
 * arrive through public methods such as activateObjects, endLoop, endLoopLeft, endLoopRight,
 * endIdleBed and endAction, which set animator parameters and advance counters. State shared
 * across these calls includes getProp, the lightBed flag and one loops counter used by the left,
 * right and guitar loops. lightBed flips between lying down with the lights off and waking up.
 * exitAction undoes the active prop, broadcasts a cleared tag through onNameTag and also runs from
 * OnDestroy. Closet and TV leave the room by loading another scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControllerRoom : MonoBehaviour
{
    /// <summary>
    /// activateObjects raises this event with the current prop and this room, and deactivateObjects
    /// raises it with the string "null" and a null room. Because it is static, handlers hear every
    /// ControllerRoom instance.
    /// </summary>
    public delegate void UnitEventhandler(string _tag, ControllerRoom controllerRoom);
    public static event UnitEventhandler onNameTag;

    /// <summary>
    /// These are limits for endLoopLeft, endLoopRight and endLoop against the shared loops counter,
    /// which starts at 1. A limit of 3 ends on the third call, and 0 or 1 ends on the first call.
    /// </summary>
    [Range(0,10)]
    public int loopsLeft;
    [Range(0,10)]
    public int loopsRight;
    [Range(0,30)]
    public int loopsGuitar;

    public Animator train;
    public Animator guitar;

    public GameObject night;
    public GameObject lightRoom;
    public LampBedBehaviour lamp;

    public GameObject popupNoSDK; // Popup shown when the Android version is not supported.
    
    private Standard standard;

    /// <summary>
    /// True while the room light is on and the pet is not lying down. LieOnthebed clears it and
    /// wakeUp sets it again, and both turnOnOffLight and exitAction branch on it.
    /// </summary>
    private bool lightBed = true;
    /// <summary>
    /// Shared by the left, right and guitar loop counts. It is reset to 1 whenever one of those
    /// loops finishes or the pet wakes up.
    /// </summary>
    private int loops = 1;
    /// <summary>
    /// Seconds that timeCorutine waits before it plays a bed idle.
    /// </summary>
    private float time = 2f;

    private Animator animator;
    /// <summary>
    /// Prop tag read from standard in showAction. exitAction and activateObjects branch on it, and
    /// exitAction clears it for the guitar and the bed.
    /// </summary>
    private string getProp;

    public static string BED = "Prop_01";
    public static string TV = "Prop_02";
    public static string GUITAR = "Prop_04";
    public static string CLOSET = "Prop_05";
    public static string TRAIN = "Prop_03";

    public Action starTurnOffLight;

    [Header("Instrument UI")] 
    public GameObject Guitar;
    public UIPositionTween Closer;
    
    IEnumerator courotine;
    Coroutine theCourutine;

    // Use this for initialization
    void OnEnable()
    {
        // Takes the Animator of the first active child and ignores any later active children. If
        // no child is active, animator keeps its earlier value, which is null on the first enable.
        for (int i = 0; i < this.transform.childCount; i++)
            if (this.transform.GetChild(i).gameObject.activeSelf)
            {
                animator = this.transform.GetChild(i).gameObject.GetComponent<Animator>();
                return;
            }
    }

    void OnDestroy()
    {
        // Runs the same cleanup as a user exit, which is why exitAction checks standard for null
        // before using it.
        SSoundManager.GetInstance().stopAllSFX();
        exitAction();
    }

    public void showAction(Standard _standard)
    {
        standard = _standard;
        getProp = standard.getpropSelected();

        // The prop tags are all different, so at most one branch runs, and an unknown tag starts
        // nothing.
        if (getProp == BED)
        {
            pocoyoGoToBed();
        }
        if (getProp == TRAIN)
        {
            pocoyoTrain();
        }
        if (getProp == GUITAR)
        {
            pocoyoGuitar();
        }

        if (getProp == CLOSET)
        {
            pocoyoCloset();
        }

        if (getProp == TV)
        {
            pocoyoTV();
        }
    }

    public void pocoyoGoToBed()
    {
        animator.SetBool("gotoSleep", true);
		// A sleep value below 35 sets the sleep parameter to 1, otherwise 0. For example, m_sleep
		// 20 gives 1.
		if (SGamePackageSave.GetInstance ().m_sleep < 35) {
			animator.SetInteger ("sleep", 1);
		} else {
			animator.SetInteger ("sleep", 0);
		}
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_CAMA);
        
        Closer.GetComponentInParent<UICloserValues>().SetMode(SGameIA.IAProperty.Sleep);

    }

    public void turnOnOffLight()
    {
        // The lamp receives the state from before the toggle. Stopping the idle timer keeps a
        // pending bed idle from firing after the pet lies down or leaves.
        lamp.turnOnOff(lightBed);
        stopCoroutinePocoyo();

        // With the lights on, the pet lies down and lightBed becomes false. With the lights off,
        // exitAction sees lightBed as false and calls wakeUp.
        if (lightBed)
        {
            LieOnthebed();

            
        }
        else
        {
            exitAction();
        }
    }

    void LieOnthebed()
    {
        night.SetActive(true);
        lightRoom.SetActive(false);
        lightBed = false;

        SGameIA.recalculateIAWithAction (SGameIA.SLEEP, true);
		// Activity below 35 picks lie-down variant 2; otherwise variant 1 plays.
		if (SGamePackageSave.GetInstance ().m_activity < 35) {
			animator.SetInteger ("lieOnthebed", 2);
		} else {
			animator.SetInteger ("lieOnthebed", 1);
		}

        if (starTurnOffLight != null)
        {
            starTurnOffLight();
        }
    }

    void wakeUp()
    {
        SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_CAMA);

        night.SetActive(false);
        lightRoom.SetActive(true);
        lightBed = true;

        bool needUp = true;

        // The checks below never overlap. For example, sleep 50 with activity 20 matches only the
        // last check and sets wakeUp to 6, and sleep 70 with activity 70 sets 2.
        SGameIA.recalculateIAWithAction (SGameIA.SLEEP, false);

        // Each pair of sleep and activity bands (below 35, 35 to 64, 65 and up) matches one check below.
        if (SGamePackageSave.GetInstance().m_sleep >= 35 && SGamePackageSave.GetInstance().m_activity >= 35 && SGamePackageSave.GetInstance().m_activity < 65)
        {
            animator.SetInteger("wakeUp", 1);
            needUp = false;
        }

        if (SGamePackageSave.GetInstance().m_sleep >= 65 && SGamePackageSave.GetInstance().m_activity >= 65)
        {
            animator.SetInteger("wakeUp", 2);
            needUp = false;
        }

        if (SGamePackageSave.GetInstance().m_sleep < 35 && SGamePackageSave.GetInstance().m_activity >= 35)
        {
            animator.SetInteger("wakeUp", 3);
            needUp = false;
        }

        if (SGamePackageSave.GetInstance().m_activity >= 65 && SGamePackageSave.GetInstance().m_sleep >= 35 && SGamePackageSave.GetInstance().m_sleep < 65)
        {
            animator.SetInteger("wakeUp", 2);
            needUp = false;
        }

        if (SGamePackageSave.GetInstance().m_sleep >= 65 && SGamePackageSave.GetInstance().m_activity < 35)
        {
            animator.SetInteger("wakeUp", 4);
            needUp = false;
        }

        if (SGamePackageSave.GetInstance().m_sleep < 35 && SGamePackageSave.GetInstance().m_activity < 35)
        {
            animator.SetInteger("wakeUp", 5);
            needUp = false;
        }

        if (SGamePackageSave.GetInstance().m_sleep >= 35 && SGamePackageSave.GetInstance().m_sleep < 65 && SGamePackageSave.GetInstance().m_activity < 35)
        {
            animator.SetInteger("wakeUp", 6);   
            needUp = false;
        }
			
		// This is the fallback when no check above matched: 4 for activity below 35, otherwise 1.
		if (needUp)
		{
			if (SGamePackageSave.GetInstance().m_activity < 35)
			{
				animator.SetInteger ("wakeUp", 4);
			}
			else
			{
				animator.SetInteger ("wakeUp", 1);
			}
		}
        
        standard.HideActionPanel.Invoke();

        // Resets the shared counter so the next left, right or guitar loop count starts from 1.
        loops = 1;
        

    }

    public void endLoopLeft()
    {
        // With loopsLeft 3, the first two calls raise loops to 2 and then 3. The third call resets
        // it to 1 and sets endLoop to 2.
        if (loops < loopsLeft)
        {
            loops += 1;
        }
        else
        {
            loops = 1;
            animator.SetInteger("endLoop", 2);
        }
    }

    public void endLoopRight()
    {
        // Counts the same way as endLoopLeft, but against loopsRight, and finishes with endLoop 1.
        if (loops < loopsRight)
        {
            loops += 1;
        }
        else
        {
            loops = 1;
            animator.SetInteger("endLoop", 1);
        }
    }

    bool Light
    {
        get
        {
            return lightBed;
        }
        set
        {
            lightBed = value;
        }
    }

    /// <summary>
    /// End of a bed idle: the next one follows after time seconds while the pet waits awake in bed.
    /// </summary>
    public void endIdleBed()
    {
        endIdlePocoyo();
        // Restarts the timer only while the light is on, so no idle is queued once the pet lies
        // down. It also requires the object to be active, because Unity cannot start a coroutine
        // on an inactive object.
        if (lightBed && gameObject.activeInHierarchy)
        {
            startCoroutinePocoyo();
        }
    }

    void pocoyoTV()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_GO_TV, false);
        animator.SetBool("GoTV", true);
        // startTV is called by its name string after 1.5 seconds, so renaming it breaks this
        // delayed call.
        Invoke("startTV", 1.5f);
    }

    public void startTV()
    {
        SGamePackageSave.GetInstance().m_TVShowed = true;
        SAdsManager.GetInstance().HideBanner();

        // If Android version is lower than Lollipop
        if (NativeMethods.GetInstance().getVersionSDK() < 21)
        {
            standard.ShowActionPanel.Invoke();
            popupNoSDK.SetActive(true);
            // exitAction is attached to the popup's acceptBuy here. finishTVFeature detaches it,
            // and exitAction runs finishTVFeature while getProp is TV.
            popupNoSDK.GetComponent<PopUpMarketGems>().acceptBuy += exitAction;
        }
        else
        {
            SceneManager.LoadScene("Assets/Scenes/VideoYoutube.unity");
        }

    }

    void finishTVFeature()
    {
        popupNoSDK.GetComponent<PopUpMarketGems>().acceptBuy -= exitAction;
        popupNoSDK.SetActive(false);
        animator.SetBool("ExitTV", true);
    }

    void pocoyoCloset()
    {
        // endAction shows the pet through standard and hides this object before the Clothes scene
        // loads.
        endAction();
        SAdsManager.GetInstance().HideBanner();
        SAdsManager.GetInstance().ShowInterstitial(false);
        SceneManager.LoadScene("Assets/Scenes/Clothes.unity");
    }

    void pocoyoTrain()
    {
        train.SetBool("train", true);
        // The train and pet Animators both get the flag so they play together. pocoyoEndTrain
        // later clears only the train's flag.
        animator.SetBool("train", true);
    }

    void pocoyoEndTrain()
    {
        train.SetBool("train", false);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
    }

    void pocoyoGuitar()
    {
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_GUITARRA);
        animator.SetBool("guitar", true);
        guitar.SetBool("guitar", true);
        standard.ShowActionPanel.Invoke();
        
        Guitar.SetActive(true);
        Closer.GetComponentInParent<UICloserValues>().SetMode(SGameIA.IAProperty.Happiness);
        Closer.PlayTween(false);
    }


    public void touchGuitar()
    {
        // Unity's integer Random.Range excludes its maximum, so ranValue is 1, 2 or 3. Both
        // Animators get the same value so they stay in step.
        int ranValue = UnityEngine.Random.Range(1, 4);
        animator.SetInteger("guitarType", ranValue);
        guitar.SetInteger("guitarType", ranValue);
    }

    public void endTouchGuitar()
    {
        // Setting 0 on both Animators clears the choice that touchGuitar made.
        guitar.SetInteger("guitarType", 0);
        animator.SetInteger("guitarType", 0);
    }

    void exitGuitar()
    {
        // Undoes each step of pocoyoGuitar and lowers the PLAY action that activateObjects raised.
        SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_GUITARRA);
        animator.SetBool("guitar", false);
        guitar.SetBool("guitar", false);
        Guitar.SetActive(false);
        Closer.ReverseTween();
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
    }

    public void exitAction()
    {
        // With the lights off the pet is lying down, so it wakes up first. Otherwise the bed exit
        // plays if an Animator was found.
        if (!lightBed)
        {
            wakeUp();
        }
        else
        {
            if (animator)
            {
                animator.SetBool("outBed", true);
            }
        }

        if(getProp == GUITAR)
        {
            exitGuitar();
            // Cleared so a later exit, such as the one in OnDestroy, does not put the guitar away again.
            getProp = null;
        }

        if(getProp == BED)
        {
            // Leaving the bed without lying down ends the bed event here; after wakeUp it is already ended.
            SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_CAMA);
            getProp = null;
        }

        if(getProp == TV)
        {
            finishTVFeature();
        }

        if (getProp == TRAIN)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);            
        }

        // These steps run whatever the prop: the lamp is hidden and "null" is broadcast. Outside
        // tutorial mode, the end-action tween is reversed to mirror activateObjects, and then the
        // panel is hidden.
        lamp.hideLamp();
        deactivateObjects();
        if (!SPermanetVariables.InTutorialMode && standard != null)
        {
            standard.EndAction.ReverseTween();
        }
        if (standard)
        {
            standard.HideActionPanel.Invoke();
        }
        // Stops any pending bed idle so it cannot fire after the action ends.
        stopCoroutinePocoyo();
    }

    public void activateObjects()
    {
        // For the bed, the panel, idle timer and lamp appear only at this point, not in
        // pocoyoGoToBed.
        if(getProp == BED)
        {
            if (!SPermanetVariables.InTutorialMode)
            {
                standard.EndAction.PlayTween(false);
            }
            standard.ShowActionPanel.Invoke();
            startCoroutinePocoyo();
            lamp.showLamp();
        }

        // Train and guitar raise the PLAY action here, and pocoyoEndTrain and exitGuitar lower it
        // again.
        if (getProp == TRAIN)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
        }
        
        if(getProp == GUITAR)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
        }

        if(onNameTag != null)
        {
            onNameTag(getProp, this);
        }

        

        
    }
    
    void deactivateObjects()
    {
        if(onNameTag != null)
        {
            // Handlers receive the literal string "null", not a null reference, together with a
            // null room.
            onNameTag("null", null);
        }
    }
    /// <summary>
    /// End of a guitar loop: after loopsGuitar loops the pet puts the guitar away.
    /// </summary>
    public void endLoop()
    {
        // Does nothing unless the guitar is the current prop, because loops is also used by the
        // left and right loops.
        if (getProp != GUITAR)
            return;
        if (loops < loopsGuitar)
        {
            loops += 1;
        }
        else
        {
            loops = 1;
            // After loopsGuitar loops, the whole action exits as if the user had left.
            exitAction();
        }
    }

    /// <summary>
    /// Plays a bed idle (timeCorutine) after time seconds in bed.
    /// </summary>
    public void startCoroutinePocoyo()
    {
        // Stopping first keeps at most one timer running. The handle is stored so
        // stopCoroutinePocoyo can cancel it.
        stopCoroutinePocoyo();
        courotine = timeCorutine();
        theCourutine = StartCoroutine(courotine);
    }

    public void stopCoroutinePocoyo()
    {
        if (theCourutine != null)
        {
            StopCoroutine(theCourutine);
            theCourutine = null;
        }
    }

    IEnumerator timeCorutine()
    {
        yield return new WaitForSeconds(time);
        idlePocoyo();
    }

    void idlePocoyo()
    {
        // endIdleBed sets this back to 0 and queues the next idle. As a result, idles repeat every
        // time seconds while the light stays on.
        animator.SetInteger("idleBed", 1);
    }
    void endIdlePocoyo()
    {
        animator.SetInteger("idleBed", 0);
    }

    public void endAction()
    {
        if(getProp == TRAIN)
        {
            pocoyoEndTrain();
        }
        standard.showPocoyo();
        // Deactivating the object also stops its running coroutines, including the bed idle timer.
        gameObject.SetActive(false);
    }
}
