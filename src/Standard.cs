/*
 * Moves the character across a scrolling background and switches it into a separate action view.
 * In Update, a press held longer than maxClickedTime that is not on UI or on a body part starts a
 * walk: the half of the screen that was pressed sets the direction, and the background's local x
 * slides within min_X..max_X until release or a limit. goToAction instead walks on its own to a
 * prop's x, and when that walk stops, unblock calls changePocoyo, which hides this object and
 * shows pocoyoAction until showPocoyo brings it back. changeCharacter picks the outfit, the
 * animator and the wiring to Taps, TalkListen and the main screen from the saved game data, and
 * checkStatus picks mood flags and walking speed from that data; SGameIA parameter events refresh
 * both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Standard : MonoBehaviour
{
    // propiedades
    public static string NORMAL_POCOYO = "normal";
    public static string SICK_POCOYO = "sick";
    public static string TIRED_POCOYO = "tired";

    // propiedades llamadas desde otros scripts
    public GameObject backGround;
    /// <summary>
    /// Only the absolute x of these two transforms is read, once in Start, to set the background's
    /// scroll limits.
    /// </summary>
    public Transform min;
    public Transform max;
    public GameObject pocoyoAction;
    public UIPositionTween EndAction;
    /// <summary>
    /// Background scroll rate in units per second; checkStatus uses speedTired instead when any
    /// need stat is below 10.
    /// </summary>
    public float speed = 0.2f;
    public float speedTired = 0.1f;

    //Delagates Methods
    public delegate void ShowStartAction();
    /// <summary>
    /// AssignTapsAndTalkToNewCharacter sets ShowActionPanel to the main screen's HideMainMenu and
    /// HideActionPanel to its ShowMainMenu.
    /// </summary>
    public ShowStartAction ShowActionPanel;
    public delegate void HideEndAction();
    public HideEndAction HideActionPanel;
    public delegate void EndListener();
    /// <summary>
    /// This delegate and the tap delegates below are set again each time changeCharacter runs, so
    /// they always point at the Taps and TalkListen instances found at that moment.
    /// </summary>
    public EndListener EndListenerAction;
    public delegate void EndTicklesListener();
    public EndTicklesListener endTicklesAction;
    public delegate void EndHoldAndJumpListener();
    public EndHoldAndJumpListener EndHoldAndJumpAction;    
    public delegate void EndShakeHandListener();
    public EndShakeHandListener EndShakeHandAction;
    public delegate void EndSneezeListener();
    public EndSneezeListener EndSneezeAction;
    public delegate void EndPatsOnHeadListener();
    public EndPatsOnHeadListener EndPatsOnHeadAction;
    public delegate void EndPatsOnStomachListener();
    public EndPatsOnStomachListener EndPatsOnStomachAction;
    public delegate void endFallInFunnyWayListener();
    public endFallInFunnyWayListener endFallInFunnyWayAction;
    public delegate void endLookAtListener();
    public endLookAtListener endLookAtAction;
    public delegate void EndIdlePocoyo();
    public EndIdlePocoyo endIdleAction;
    public delegate void EndActionPocoyo();
    /// <summary>
    /// endActionAction, startActionAction and endIdleAction are not set in this class; they are
    /// invoked only when not null.
    /// </summary>
    public EndActionPocoyo endActionAction;
    public delegate void StartActionPocoyo();
    public StartActionPocoyo startActionAction;
    public delegate void PlayAudioListener();
    public PlayAudioListener PlayAudioListenerAction;

    public CameraController cameraController;
    //---------------------------------------------------
    [Header("Standar Pocoyo Clothes")]
    public GameObject pocoyo_caps;
    public SkinnedMeshRenderer pocoyo_body;
    public SkinnedMeshRenderer pocoyo_legs_L;
    public SkinnedMeshRenderer pocoyo_ass;
    public SkinnedMeshRenderer pocoyo_legs_R;
    //--------------------------
    [Header("Action Pocoyo Clothes")]
    public GameObject action_pocoyo_caps;
    public SkinnedMeshRenderer action_pocoyo_body;
    public SkinnedMeshRenderer action_pocoyo_legs_L;
    public SkinnedMeshRenderer action_pocoyo_ass;
    public SkinnedMeshRenderer action_pocoyo_legs_R;




    /// <summary>
    /// Prefab placed as a child while hygiene is below 35; CheckShowHygieneFlies keeps at most one
    /// instance.
    /// </summary>
    public GameObject hygieneFlies;

    /// <summary>
    /// Animator of the outfit child that changeCharacter activated. Update reads it every frame, so
    /// changeCharacter must run before the first Update, which Start ensures.
    /// </summary>
    private Animator animator;
    // Dirección del Movimiento.
    private Int32 direction = 0;
    // Id del personaje seleccionado
    private Int32 characterIndex = 0;
    // distancia entre el personaje y el lugar del click
    private Single distance;
    // tiempo transcurrido desde la pulsación en la pantalla.
    private Single pressed_time;
    // límites mínimo y máximo del desplazamiento del fondo.
    private Single min_X;
    private Single max_X;
    // límites del desplazamiento automático hacia un objeto.
    private Single min_X_positionAuto;
    private Single max_X_positionAuto;

    //velocidad del pocoyo
    private Single speedPocoyo;
    //valida si pocoyo esta caminando
    private bool isPressed;
    //se bloquea si pocoyo esta ejecutando animacion
    private bool blocked;
    /// <summary>
    /// True while goToAction drives the walk. It ignores new presses and makes Update clamp to the
    /// auto limits instead of min_X..max_X.
    /// </summary>
    private bool autoMovement;
    /// <summary>
    /// Set when a press begins and cleared on release or once the walk starts, so one press can
    /// start at most one walk.
    /// </summary>
    private Boolean startedClickTime = false;
    //se guarda el id del objeto seleccionado
    //pocoyo se movera hasta ese lugar y ejecutara la animacion correspondiente
    private string propSelected;
    //status del pocoyo
    //pull normal personalidad enojona
    //pull cansado personalidad floja
    //pull Enfermo personalidad resfriada
    private String statusPocoyo;
    //variable que controla el idle del pocoyo, es decir las varaciones de este mismo
    private Idle idlePocoyo;
    private RaycastHit hit;
    private Ray ray;

    //Si esta en true, prohibo a los niños que puedan tocar la cara del pocoyo
    public bool disabledTaps;

    private TalkListen talkListener;
    private Taps taps;
    private MainScreenCtrl mainScreen;

    [Header("Heart Prefab Data")]
    public GameObject heartPrefInstance;
    private GameObject heartPref;
    /// <summary>
    /// Set when startHeartPref is called during tutorial mode; Update retries the call once
    /// tutorial mode ends.
    /// </summary>
    private bool isHeartTryLaunched;

    // Use this for initialization
    void Start()
    {
        // Removed again in OnDestroy so the static event does not keep calling a destroyed object.
        SGameIA.OnParameterChanged += onParameterChanged;

        blocked = false;
        startedClickTime = false;
        // Example: min at x = -2 and max at x = 10 give a clamp range of 2..10 for the
        // background's local x.
        min_X = Mathf.Abs(min.position.x);
        max_X = Mathf.Abs(max.position.x);
        idlePocoyo = GetComponent<Idle>();
        //Desactivo vista de accion pocoyo al cargar 
        pocoyoAction.SetActive(false);
        //Desactiva los hijos cuando este comienza
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        //desactiva los hijos del pocoyoActionCtrl
        for (int i = 0; i < pocoyoAction.transform.childCount; i++)
        {
            pocoyoAction.transform.GetChild(i).gameObject.SetActive(false);
        }
        //desactiva los gorros cuando este comienza
        for (int i = 0; i < pocoyo_caps.transform.childCount; i++)
        {
            pocoyo_caps.transform.GetChild(i).gameObject.SetActive(false);
        }
        //desactiva los gorros accion del pocoyo cuando este comienza
        for (int i = 0; i < action_pocoyo_caps.transform.childCount; i++)
        {
            action_pocoyo_caps.transform.GetChild(i).gameObject.SetActive(false);
        }
        CheckShowHygieneFlies();
        //cambiar personaje
        changeCharacter();

        // checkStatus uses animator, so it has to run after changeCharacter has set it.
        checkStatus();

        // recibir posición inicial desde movimiento de cámara
        {
            // When a position was passed on from another scene, this picks a pivot with that tag,
            // preferring one whose name starts with "Prop" and otherwise taking the first one
            // found. It places the background at minus the pivot's x and can start the walk to the
            // action at once.
            if (SPermanetVariables.LoadWithPosition != string.Empty)
            {
                GameObject[] pivotes = GameObject.FindGameObjectsWithTag(SPermanetVariables.LoadWithPosition);
                GameObject pivote = pivotes[0];
                foreach (GameObject piv in pivotes)
                {
                    if (piv.name.StartsWith("Prop"))
                    {
                        pivote = piv;
                        break;
                    }
                }

                Vector3 enterPiv = pivote.transform.position;

                backGround.transform.localPosition = new Vector3(
                    -1f * enterPiv.x,
                    backGround.transform.localPosition.y,
                    backGround.transform.localPosition.z);

                if (SPermanetVariables.StartActionOnLoad != string.Empty)
                {
                    goToAction(enterPiv.x, SPermanetVariables.StartActionOnLoad);
                }
                // Both values are cleared so the jump and the action happen only on this load.
                SPermanetVariables.LoadWithPosition = string.Empty;
                SPermanetVariables.StartActionOnLoad = string.Empty;
            }
        }

        startHeartPref();
    }
    void OnEnable()
    {
        // Unity calls OnEnable before Start, and idlePocoyo is only set in Start, so this guard
        // skips checkStatus on the first enable. Later re-enables, as in showPocoyo, refresh the
        // status.
        if (idlePocoyo)
        {
            checkStatus();
        }
    }

    private void CheckShowHygieneFlies()
    {
        // Below 35 a flies instance is created if there is none. At 35 or more any existing
        // instance is destroyed and the reference cleared, so repeated calls never stack
        // instances.
        if (SGamePackageSave.GetInstance().m_hygiene < 35)
        {
            if (currentHygieneFliesInstance == null)
            {
                currentHygieneFliesInstance = Instantiate(hygieneFlies, transform);

            }
        }
        else if (currentHygieneFliesInstance != null)
        {
            Destroy(currentHygieneFliesInstance);
            currentHygieneFliesInstance = null;

        }
    }
    GameObject currentHygieneFliesInstance;

    void OnDestroy()
    {
        SGameIA.OnParameterChanged -= onParameterChanged;
        Destroy(heartPref);
    }

    /// <summary>
    /// Switches the outfit at runtime. Unlike Start, it leaves the flies and the heart as they are,
    /// then runs the same changeCharacter and checkStatus sequence.
    /// </summary>
    public void resetChangeCharacter()
    {
        //Desactiva los hijos cuando este comienza
        for (int i = 0; i < transform.childCount; i++)
        {
            // The hygiene flies and the heart are children too; they keep their state.
            if (transform.GetChild(i).gameObject != currentHygieneFliesInstance && transform.GetChild(i).gameObject != heartPref)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        //desactiva los hijos del pocoyoActionCtrl
        for (int i = 0; i < pocoyoAction.transform.childCount; i++)
        {
            pocoyoAction.transform.GetChild(i).gameObject.SetActive(false);
        }
        // The caps are hidden too, so only the new one shows.
        for (int i = 0; i < pocoyo_caps.transform.childCount; i++)
        {
            pocoyo_caps.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < action_pocoyo_caps.transform.childCount; i++)
        {
            action_pocoyo_caps.transform.GetChild(i).gameObject.SetActive(false);
        }
        changeCharacter();
        checkStatus();
    }

    //Cambiar Personaje 
    // aqui se habilitan los hijos de manera predeterminada
    public void changeCharacter()
    {
        // The disguise item's resource_index selects the child to show both under this object and
        // under pocoyoAction, so both hierarchies must list outfits in the same order.
        var indumId = SGamePackageSave.GetInstance().m_disguise;
        var indumentaria = SGameIA.data.clothesData.GetClothesItemById(indumId);
        var idIndex = indumentaria.resource_index;
        print("changeCharacter: " + indumId);
        print("characterIndex: " + idIndex);
        transform.GetChild(idIndex).gameObject.SetActive(true);
        pocoyoAction.transform.GetChild(idIndex).gameObject.SetActive(true);
        animator = transform.GetChild(idIndex).GetComponent<Animator>();

        // These three indices select the textures in Bodies and Legs and the cap child; the same
        // values dress both the walking rig and the action rig.
        var idShirt = SGameIA.data.clothesData.GetClothesItemById(SGamePackageSave.GetInstance().Shirt).resource_index;
        var idCap = SGameIA.data.clothesData.GetClothesItemById(SGamePackageSave.GetInstance().Cap).resource_index;
        var idPants = SGameIA.data.clothesData.GetClothesItemById(SGamePackageSave.GetInstance().Pant).resource_index;

        // cambiar textura cuerpo pocoyo
        if (pocoyo_body)
        {
            // Sets the texture on the shader property "_TextureSample0" of this renderer's
            // material.
            pocoyo_body.material.SetTexture("_TextureSample0", SGameIA.data.clothesData.Bodies[idShirt]);
        }
        // activar gorro cuando lo tenga puesto
        if (pocoyo_caps)
        {
            if (idCap > 0)
            {
                pocoyo_caps.transform.GetChild(idCap - 1).gameObject.SetActive(true);
            }
        }
        //cambiar textura pantalon del pocoyo
        if (pocoyo_legs_L)
        {
            pocoyo_legs_L.material.SetTexture("_TextureSample0", SGameIA.data.clothesData.Legs[idPants]);
        }

        if (pocoyo_ass)
        {
            pocoyo_ass.material.SetTexture("_TextureSample0", SGameIA.data.clothesData.Legs[idPants]);
        }
        if (pocoyo_legs_R)
        {
            pocoyo_legs_R.material.SetTexture("_TextureSample0", SGameIA.data.clothesData.Legs[idPants]);
        }

        if (action_pocoyo_body)
        {
            action_pocoyo_body.material.SetTexture("_TextureSample0", SGameIA.data.clothesData.Bodies[idShirt]);
        }
        // activar gorro cuando lo tenga puesto
        if (action_pocoyo_caps)
        {
            if (idCap > 0)
            {
                action_pocoyo_caps.transform.GetChild(idCap - 1).gameObject.SetActive(true);
            }
        }

        //cambiar textura pantalon del pocoyo
        if (action_pocoyo_legs_L)
        {
            action_pocoyo_legs_L.material.SetTexture("_TextureSample0", SGameIA.data.clothesData.Legs[idPants]);
        }

        if (action_pocoyo_ass)
        {
            action_pocoyo_ass.material.SetTexture("_TextureSample0", SGameIA.data.clothesData.Legs[idPants]);
        }
        if (action_pocoyo_legs_R)
        {
            action_pocoyo_legs_R.material.SetTexture("_TextureSample0", SGameIA.data.clothesData.Legs[idPants]);
        }

        AssignTapsAndTalkToNewCharacter();
    }

    private void AssignTapsAndTalkToNewCharacter()
    {
        // Looks up the main screen by scene path each time this runs, then points the panel
        // delegates at its menu methods.
        MainScreenCtrl mainScreen = GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>();

        HideActionPanel = mainScreen.ShowMainMenu;
        ShowActionPanel = mainScreen.HideMainMenu;

        talkListener = FindObjectOfType<TalkListen>();
        EndListenerAction = talkListener.endListen;
        PlayAudioListenerAction = talkListener.playAudio;

        //Conect All Function
        taps = FindObjectOfType<Taps>();
        taps.endTickles();
        taps.EndPatsOnStomach();
        endTicklesAction = taps.endTickles;
        EndHoldAndJumpAction = taps.EndHoldAndJump;
        EndShakeHandAction = taps.EndShakeHand;
        EndSneezeAction = taps.EndSneeze;
        EndPatsOnHeadAction = taps.EndPatsOnHead;
        EndPatsOnStomachAction = taps.EndPatsOnStomach;
        endFallInFunnyWayAction = taps.endFallInFunnyWay;
        endLookAtAction = taps.endLookAt;

        //Assing the character
        if (talkListener != null && taps != null)
        {
            talkListener.standard = this;
            taps.standard = this;
            talkListener.standard = this;

            talkListener.AssignStartAction();

            GameObject objSelect = gameObject;

            // Passes the Animator of the first active child to talkListener and taps. This is the
            // same one changeCharacter picked only while that outfit child comes before any other
            // active child.
            for (int i = 0; i < objSelect.transform.childCount; i++)
            {
                if (objSelect.transform.GetChild(i).gameObject.activeSelf)
                {
                    talkListener.animator = objSelect.transform.GetChild(i).gameObject.GetComponent<Animator>();
                    taps.animator = objSelect.transform.GetChild(i).gameObject.GetComponent<Animator>();
                    break;
                }
            }
        }
    }
    AnimatorStateInfo stateInfo;

    Single maxClickedTime = 0.25f;


    // Update is called once per frame
    void Update()
    {
        // This retries a heart creation that was put off during the tutorial, once the tutorial is
        // over.
        if (isHeartTryLaunched && !SPermanetVariables.InTutorialMode)
        {
            isHeartTryLaunched = false;
            startHeartPref();
        }

        stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // A walk can start only from an Idle-tagged state, outside tutorial mode, with the press
        // held longer than 0.25 s. Example: a press at t = 3.00 qualifies at t = 3.26, since 0.26
        // > 0.25.
        if (stateInfo.IsTag("Idle") && startedClickTime && (Time.time - pressed_time) > maxClickedTime && !SPermanetVariables.InTutorialMode)
        {
            bool validHit = false;
            if (Input.touchCount > 0)
            {
                ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            }

            else
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            }

            if (Physics.Raycast(ray.origin, ray.direction * 40, out hit))
            {
                // A hit on any body-part tag is left to the tap handling and starts no walk. A hit
                // on anything else, or no hit at all, counts as valid.
                if (hit.transform.tag != "body" && hit.transform.tag != "head" && hit.transform.tag != "right_foot" && hit.transform.tag != "left_foot" && hit.transform.tag != "right_hand" && hit.transform.tag != "left_hand" && hit.transform.tag != "left_leg" && hit.transform.tag != "right_leg")
                {

                    validHit = true;
                }
            }
            else
            {
                validHit = true;
            }

            if (validHit)
            {
                startedClickTime = false;
                startWalking();
            }
        }

        // Only a fresh press while not auto-walking is considered, and presses over UI elements
        // are ignored.
        if (((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)) && !autoMovement)
        {
            // Detect if it is over object
            if (EventSystem.current.IsPointerOverGameObject()
                  || (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
            {
                return;
            }

            // Detect if it is over the left or right
            if ((Input.mousePosition.x >= (Screen.width / 2)) || ((Input.touchCount > 0) && (Input.GetTouch(0).position.x >= (Screen.width / 2))))
            {
                direction = -1;
            }
            else
            {
                direction = 1;

            }

            // pressed_time is kept from the first frame of the press, so the hold time is measured
            // from when the press began.
            if (!startedClickTime)
            {
                startedClickTime = true;
                pressed_time = Time.time;
            }
        }
        else if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0))
        {
            startedClickTime = false;
            if (!autoMovement)
            {
                idlePocoyo.startCoroutinePocoyo();
                stopWalking();
            }
        }


        if (isPressed)
        {
            cameraController.setMovementCamera(direction);
            float tempPos;
            if (!autoMovement)
            {

                // Example: x = 5, speedPocoyo = 0.2, direction = -1 and deltaTime = 0.02 give
                // 5.004. Reaching either limit exactly stops the walk and restarts the idle
                // coroutine.
                tempPos = Mathf.Clamp((backGround.transform.localPosition.x - speedPocoyo * direction * Time.deltaTime), min_X, max_X);
                if (tempPos == min_X || tempPos == max_X)
                {
                    idlePocoyo.startCoroutinePocoyo();
                    stopWalking();
                }
            }
            else
            {
                // The auto walk ends at the target limit without restarting the idle coroutine,
                // because unblock will then switch to the action view.
                tempPos = Mathf.Clamp((backGround.transform.localPosition.x - speedPocoyo * direction * Time.deltaTime), min_X_positionAuto, max_X_positionAuto);
                if (tempPos == min_X_positionAuto || tempPos == max_X_positionAuto)
                {
                    stopWalking();
                }
            }


            backGround.transform.localPosition = new Vector3(
                tempPos,
                backGround.transform.localPosition.y,
                backGround.transform.localPosition.z);

        }

    }

    /// <summary>
    /// Runs 0.5 s after stopWalking. It lets a new walk start, and after an auto walk it opens the
    /// action view.
    /// </summary>
    private void unblock()
    {
        blocked = false;
        if (autoMovement)
        {
            changePocoyo();
        }

    }
    private void startWalking()
    {
        // blocked stays true until unblock, so no second walk starts while one is running. The
        // idle parameters are zeroed so the walk transition is not overridden.
        if (!blocked)
        {
            animator.SetBool("Taps", false);
            animator.SetBool("Tickles", false);
            animator.SetInteger("typeIdleTired", 0);
            animator.SetInteger("TypeIdleStatus", 0);
            animator.SetInteger("TypeIdle", 0);
            blocked = true;
            isPressed = true;

            // detener idle pocoyo
            idlePocoyo.stopCoroutinePocoyo();
            talkListener.startWalkingPocoyo(true);

            // direction -1 comes from the right half of the screen and plays walkingRight.
            if (direction == -1)
            {
                animator.SetBool("walkingRight", true);

            }
            else
            {
                animator.SetBool("walkingLeft", true);
            }
        }
    }

    /// <summary>
    /// External stop: it clears the pressed and blocked flags at once, and _value chooses whether
    /// the idle coroutine restarts or stops. The walking bools stay as they are.
    /// </summary>
    public void StopPocoyo(bool _value)
    {
        animator.SetInteger("TypeIdle", 0);
        blocked = false;
        isPressed = false;
        if (!_value)
        {
            idlePocoyo.stopCoroutinePocoyo();
        }
        else idlePocoyo.startCoroutinePocoyo();
    }

    private void stopWalking()
    {
        // Only an active walk is stopped. CancelInvoke makes repeated stops produce a single
        // unblock, 0.5 s after the last one.
        if (isPressed)
        {
            if (direction == -1)
            {
                animator.SetBool("walkingRight", false);

            }
            else
            {
                animator.SetBool("walkingLeft", false);
            }

            isPressed = false;
            CancelInvoke("unblock");
            // desactiva animacion de pies moviéndose
            if (cameraController)
            {

                cameraController.stopCamera();
            }
            Invoke("unblock", 0.5f);
        }
    }

    /// <summary>
    /// Resets the idle parameters and hides this object, which stops its Update, then shows
    /// pocoyoAction and sends it showAction with this instance. It also disables the decoration
    /// button and pauses the heart until showPocoyo.
    /// </summary>
    private void changePocoyo()
    {
        animator.SetInteger("typeIdleTired", 0);
        animator.SetInteger("TypeIdleStatus", 0);
        animator.SetInteger("TypeIdle", 0);
        idlePocoyo.stopCoroutinePocoyo();
        // desactivar pocoyo
        gameObject.SetActive(false);

        pocoyoAction.SetActive(true);
        //llama a la accion para que ejecute start
        pocoyoAction.SendMessage("showAction", this);
        if (startActionAction != null)
        {
            startActionAction();
        }

        mainScreen = GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>();
        mainScreen.decorationButton.interactable = false;
        hideHeartPref();
    }

    /// <summary>
    /// Reverses changePocoyo. It enables taps and talking again, clears autoMovement so presses
    /// work again, and restores the decoration button and the heart.
    /// </summary>
    public void showPocoyo()
    {
        disabledTaps = false;
        gameObject.SetActive(true);
        checkStatus();
        autoMovement = false;
        if (endActionAction != null)
        {
            endActionAction();
        }
        SPermanetVariables.TalkingModeEnabled = true;

        mainScreen = GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>();
        mainScreen.decorationButton.interactable = true;
        showHeartPref();
    }

    public void goToAction(float _position, string _tag)
    {
        mainScreen = GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>();
        // Ignored while a walk is in progress or blocked, during an auto walk, while taps are
        // disabled, or while this object is hidden.
        if (!blocked && !autoMovement && !disabledTaps && gameObject.activeSelf)
        {

            isPressed = true;
            propSelected = _tag;
            talkListener.disableTalking();
            taps.stopTaps();
            autoMovement = true;
            disabledTaps = true;
            mainScreen.decorationButton.interactable = false;
            // Example: with background x = 2 and _position = -8, |-8| = 8 > 2, so the limits are
            // 0..8 and direction -1 moves x up to 8. With x = 6 and _position = 3, direction 1
            // moves x down to 3 within 3..max_X.
            if (Mathf.Abs(_position) > backGround.transform.localPosition.x)
            {
                min_X_positionAuto = 0;
                max_X_positionAuto = Mathf.Abs(_position);
                direction = -1;

            }
            else
            {
                direction = 1;
                min_X_positionAuto = Mathf.Abs(_position);
                max_X_positionAuto = max_X;
            }
            // If the background is already at the target, stopWalking still runs because isPressed
            // was set, so unblock fires after 0.5 s and opens the action view.
            if (Mathf.Abs(_position) != backGround.transform.localPosition.x)
            {
                startWalking();


            }
            else
            {
                stopWalking();
            }
        }
    }
    //devuelve el propSelected
    public string getpropSelected()
    {
        return propSelected;
    }
    void onParameterChanged(SGameIA.IAProperty property, int amount)
    {
        // Activity and Sick changes stop the idle coroutine but recompute the status only while
        // this object is active; a hidden object is refreshed by showPocoyo or OnEnable. The flies
        // check runs on every parameter change.
        if (property == SGameIA.IAProperty.Activity || property == SGameIA.IAProperty.Sick)
        {
            idlePocoyo.stopCoroutinePocoyo();
            if (gameObject.activeSelf)
            {
                checkStatus();
            }
        }

        CheckShowHygieneFlies();
    }

    // método para resetear el estado dle pocoyo.
    public void resetPocoyo()
    {
        idlePocoyo.startCoroutinePocoyo();
    }


    //revisa el status del pocoyo
    private void checkStatus()
    {
        // Order matters: the sick block sets speed, and the tired block can then override it with
        // speedTired while keeping Sick true. Example: sick with sleep 5 gives status tired, Sick
        // and Tired both true, and speedTired. If neither block applies, the status is normal.
        statusPocoyo = Standard.NORMAL_POCOYO;
        bool condition = false;
        idlePocoyo.startCoroutinePocoyo();

        if (SGamePackageSave.GetInstance().m_sick)
        {
            animator.SetBool("Normal", false);
            animator.SetBool("Sick", true);
            animator.SetBool("Tired", false);
            speedPocoyo = speed;
            statusPocoyo = Standard.SICK_POCOYO;
            condition = true;

        }
        if (SGamePackageSave.GetInstance().m_hungry < 10 || SGamePackageSave.GetInstance()._happiness < 10 || SGamePackageSave.GetInstance()._sleep < 10)
        {

            animator.SetBool("Normal", false);
            animator.SetBool("Sick", SGamePackageSave.GetInstance().m_sick);
            animator.SetBool("Tired", true);
            speedPocoyo = speedTired;
            statusPocoyo = Standard.TIRED_POCOYO;
            condition = true;
        }

        if (!condition)
        {
            animator.SetBool("Normal", true);
            animator.SetBool("Sick", false);
            animator.SetBool("Tired", false);
            speedPocoyo = speed;
            statusPocoyo = Standard.NORMAL_POCOYO;
        }
    }

    private void startHeartPref()
    {
        // In tutorial mode the heart is only flagged for Update to retry. Otherwise it is created
        // as a child only within a fixed calendar window.
        if (SPermanetVariables.InTutorialMode)
        {
            isHeartTryLaunched = true;
            return;
        }
        DateTime now = DateTime.Now;

        if (now.Day >= 2 && now.Day <= 19 && now.Month == 2 && now.Year == 2018)
        {
            heartPref = Instantiate(heartPrefInstance, transform);
            heartPref.SetActive(true);
        }
    }

    private void showHeartPref()
    {
        if (heartPref != null)
        {
            heartPref.GetComponent<HeartBehaviour>().init();
        }
    }
    private void hideHeartPref()
    {
        if (heartPref != null)
        {
            heartPref.GetComponent<HeartBehaviour>().cancelShowHeart();
        }
    }
    //devuele el status
    public string getStatusPocoyo()
    {
        return statusPocoyo;
    }
    //activa idle cuando se termina, con enojones;cansados o enfermo
    public void IdlePocoyo(Int32 _value)
    {
        // Uses the state info read in the last Update, so the idle variation is applied only while
        // that state was Idle-tagged, and the idle coroutine is stopped then.
        if (stateInfo.IsTag("Idle"))
        {
            animator.SetInteger("TypeIdle", _value);
            idlePocoyo.stopCoroutinePocoyo();
        }
    }
    public void IdlePocoyoStatus(Int32 _value)
    {
        if (stateInfo.IsTag("Idle"))
        {
            animator.SetInteger("TypeIdleStatus", _value);
            idlePocoyo.stopCoroutinePocoyo();
        }
    }

    /// <summary>
    /// Unlike IdlePocoyoTired, this works in any state and changes neither speedPocoyo nor
    /// statusPocoyo.
    /// </summary>
    public void changeTired(Int32 _value)
    {
        animator.SetBool("Normal", false);
        animator.SetBool("Tired", true);
        animator.SetInteger("typeIdleTired", _value);
    }
    public void IdlePocoyoTired(Int32 _value)
    {
        if (stateInfo.IsTag("Idle"))
        {
            animator.SetInteger("typeIdleTired", _value);
            idlePocoyo.stopCoroutinePocoyo();
        }
    }
    // se llama al final del idle de la talkspot
    public void endIdlePocoyo()
    {
        // reset estados de animación.
        animator.SetInteger("typeIdleTired", 0);
        animator.SetInteger("TypeIdleStatus", 0);
        animator.SetInteger("TypeIdle", 0);
        idlePocoyo.startCoroutinePocoyo();
        if (endIdleAction != null)
        {
            endIdleAction();
        }
    }

    public void endListen()
    {
        // Requires AssignTapsAndTalkToNewCharacter to have set the delegate, which happens in
        // Start through changeCharacter.
        EndListenerAction();
    }

    /// <summary>
    /// Play audio and animation simultaneously.
    /// </summary>
    public void playAudio()
    {
        PlayAudioListenerAction();
    }

    /// <summary>
    /// This method and the private forwarders below have no caller in this class; each one invokes
    /// the Taps method stored in AssignTapsAndTalkToNewCharacter.
    /// </summary>
    private void endTickles()
    {
        endTicklesAction();
    }

    private void EndHoldAndJump()
    {
        EndHoldAndJumpAction();
    }

    private void EndShakeHand()
    {
        EndShakeHandAction();
    }

    private void EndSneeze()
    {
        EndSneezeAction();
    }

    private void EndPatsOnHead()
    {
        EndPatsOnHeadAction();
    }

    private void EndPatsOnStomach()
    {
        EndPatsOnStomachAction();
    }

    private void endFallInFunnyWay()
    {
        endFallInFunnyWayAction();
    }
    private void endLookAt()
    {
        endLookAtAction();
    }
}
