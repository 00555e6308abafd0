/*
 * Lets a decoration be picked up and dragged across a side-scrolling Scene while the "Decoration"
 * UI is shown. A press held nearly still for about 0.15 s enables the object. Update then makes it
 * follow the pointer, along the floor for FLOOR or on a wall plane for WALL, and scrolls Scene
 * near the screen edges. On release, the object is either saved where it stands or shrunk away
 * into the drop corner. The flags objectEnabled, collision (set by triggers), collectObject
 * (pointer over the drop corner) and moveObject (an already saved decoration is being moved) carry
 * state between these callbacks.
 */
using UnityEngine;

public class ObjDecoration : MonoBehaviour {

    public GameObject Scene;
    public Transform min_X;
    public Transform max_X;
    /// <summary>
    /// Private and never assigned, so the wall y floor in Update is 0.
    /// </summary>
    float min_Y;
    /// <summary>
    /// Scene only scrolls toward the left while its local x is at least this value.
    /// </summary>
    public int limit_left_X;
    public float wall_Z;
    /// <summary>
    /// "FLOOR" or "WALL" picks the drag plane, the drop-corner size, the saved type code and the
    /// exit path.
    /// </summary>
    [HideInInspector]
    public string type = "WALL";
    public float speed;

    private float offsetX;
    private Vector3 pos;
    private Vector3 screenPoint;
    private Vector3 actualPoint;
    private Vector3 touchPoint;

    private float limit_min_X;
    private float limit_max_X;
    private float collisionX;
    public float min_Z = -9f;
    private float max_Z = 8.43f;
    private float offsetY = 0;
    private bool change = false;
    private bool collision = false;
    private BoxCollider boxCollider;
    private MeshRenderer renderer;
    private Color color;
    private Vector3 savePosition = Vector3.zero;
    private bool collectObject;
    private DecorationUI decorationUI;
    private Vector3 originalPosition;
    private Vector3 touchMouseDownPoint;
    private SGamePackageSave manager;
    private bool moveObject;

    [HideInInspector]
    public bool objectEnabled = false;

    // Use this for initialization
    void Start () {

        // These limits bound Scene's local x in moveStage and are taken as absolute values of the
        // marker positions.
        limit_min_X = Mathf.Abs(min_X.transform.localPosition.x);

        limit_max_X = Mathf.Abs(max_X.transform.localPosition.x);
        moveObject = false;

        // When the UI exists, a new object starts enabled, so it follows the pointer at once. It
        // also starts with the default material look.
        GameObject decorationUIComponent = GameObject.Find("Decoration");
        if (decorationUIComponent) {
            decorationUI = decorationUIComponent.GetComponent<DecorationUI>();
            boxCollider = GetComponent<BoxCollider>();
            renderer = GetComponent<MeshRenderer>();
            savePosition = Vector3.zero;
            objectEnabled = true;
            decorationUI.objectEnabled = true;
            collision = false;

            if (renderer) {
                renderer.material.SetFloat("_Opacity", 0f);
                renderer.material.SetFloat("_Default", 1f);
            }
        }
    }

    void OnMouseDown() {
        // The 0.05 s delay, followed by 0.1 s in CheckIsOnMouseDownBlocked, lets OnMouseUp cancel
        // both steps, so a quick tap never picks the object up.
        Invoke("CheckIsOnMouseDownBlocked", .05f);
    }

    void OnMouseUp() {
        CancelInvoke("CheckIsOnMouseDownBlocked");
        CancelInvoke("PressToMoveObject");
        if (decorationUI && decorationUI.isDecorationShow && objectEnabled) {
            // Clears the UI bounding after a short wait.
            Invoke("UnActiveBounding", .2f);
        }
    }

    void CheckIsOnMouseDownBlocked() {

        if (decorationUI == null) {
            GameObject decorationUIComponent = GameObject.Find("Decoration");
            if (decorationUIComponent) {
                decorationUI = decorationUIComponent.GetComponent<DecorationUI>();
            }
        }

        if (decorationUI && !decorationUI.PressObjectBlocked) {

            // This point is compared in PressToMoveObject to tell a hold from a drag.
            touchMouseDownPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);

            CancelInvoke("PressToMoveObject");
            Invoke("PressToMoveObject", .1f);
        }
    }

    void PressToMoveObject() {

        // Movement under 10 pixels since the press counts as a hold, so the object is picked up.
        if (Vector3.Distance(touchMouseDownPoint, new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f)) < 10) {

            // The pre-move position is the key used later to update or remove the saved entry.
            originalPosition = gameObject.transform.localPosition;

            if (decorationUI == null) {
                GameObject decorationUIComponent = GameObject.Find("Decoration");
                if (decorationUIComponent) {
                    decorationUI = decorationUIComponent.GetComponent<DecorationUI>();
                    renderer = GetComponent<MeshRenderer>();
                }
            }

            if(decorationUI.GetComponent<DecorationUI>().decorationTutorialStep == 3) {
                decorationUI.tutorialStep3.SetActive(false);
            }

            if (decorationUI && !decorationUI.PopupConfirmationBuy.activeSelf && GameObject.Find("Decoration")) {
                // Marks a pick-up of an existing decoration, so release updates or removes its
                // saved entry instead of adding one.
                moveObject = true;

                if (decorationUI && decorationUI.isDecorationShow) {
                    decorationUI.CloseDecorationToMove(type);
                    objectEnabled = true;
                    decorationUI.objectEnabled = true;

                    renderer = GetComponent<MeshRenderer>();
                }

                if (renderer) {
                    // Switches the material to the dragging look; _PermisosArea stays 0 until an
                    // overlap or the drop corner sets it to 1.
                    renderer.material.SetInt("_Opacity", 1);
                    renderer.material.SetInt("_Default", 0);
                    renderer.material.SetInt("_PermisosArea", 0);
                }
            }
        }

    }

    void UnActiveBounding() {
        decorationUI.isBoundActive = true;
        decorationUI.activeBounding(false);
    }

    // Update is called once per frame
    void Update () {

        // Dragging only happens while the object is enabled and the decoration UI is shown.
        if (objectEnabled && decorationUI && decorationUI.isDecorationShow) {

            
            screenPoint = Camera.main.WorldToScreenPoint(transform.localPosition);
            if (savePosition == Vector3.zero) {
                savePosition = gameObject.transform.localPosition;
            }

                float sceneLocalX = Scene.transform.localPosition.x;
                Vector3 newLocation = transform.localPosition;
                // Adds Scene's offset so the edge and drop-corner checks use the object's
                // on-screen place.
                newLocation.x = sceneLocalX + newLocation.x;

                Vector2 cameraRatioFixed = new Vector2((float)(Camera.main.pixelWidth / Screen.width), (float)(Camera.main.pixelHeight / Screen.height));
                Vector3 wallMapPos = Camera.main.WorldToScreenPoint(newLocation); //Octopus Icon Position
        
                // Converts the position into 0–1 screen fractions. Example: a FLOOR object at 0.1
                // wide and 0.2 high is inside the drop corner, while a WALL object gets a taller
                // 0.6 limit.
                float screenHeight = (wallMapPos.y / Screen.height);
                float screenWidth = (wallMapPos.x / Screen.width);

                if ((type == "FLOOR" && screenWidth < 0.2f && screenHeight < 0.26f) || (type == "WALL" && screenWidth < 0.2f && screenHeight < 0.6f)) {
                    // ChangeOctopusImage is only called when the state changes: false on entering
                    // the corner and true on leaving it.
                    if (!collectObject) {
                       decorationUI.ChangeOctopusImage(false);
                    }
                    collectObject = true;

                    if (renderer && objectEnabled) {
                        renderer.material.SetInt("_Opacity", 1);
                        renderer.material.SetInt("_Default", 0);
                        renderer.material.SetInt("_PermisosArea", 1);
                    }
                } else {
                    if (collectObject) {
                        decorationUI.ChangeOctopusImage(true);

                        if (renderer && objectEnabled) {
                            renderer.material.SetInt("_Opacity", 1);
                            renderer.material.SetInt("_Default", 0);
                            renderer.material.SetInt("_PermisosArea", 0);
                        }
                    }
                    collectObject = false;
                }

                //Move LEFT
                if (!collectObject && wallMapPos.x < 150) {
                    // Within 150 px of the left edge, and not over the drop corner, Scene scrolls
                    // until it reaches limit_left_X.
                    if (Scene.transform.localPosition.x >= limit_left_X) {
                        moveStage(1f);
                    }
                    
                }

                //Move RIGHT
                if (wallMapPos.x > (Screen.width - 150)) {
                    // Within 150 px of the right edge, Scene scrolls the other way.
                    moveStage(-1f);
                }

            // Re-read after any scroll, so the pointer mapping matches the Scene's new offset.
            float currentSceneLocalX = Scene.transform.localPosition.x;

            actualPoint = transform.localPosition;
            touchPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

            // Uses the object's own screen depth, so the pointer maps onto the plane where the
            // object sits.
            Vector3 worldTouchLocation = Camera.main.ScreenToWorldPoint(touchPoint);

            if (type == "FLOOR")
            {
                    // FLOOR turns vertical pointer motion into depth. A pointer 0.5 above the
                    // object lowers z by 0.5, and z is then clamped between min_Z and max_Z.
                    offsetY = worldTouchLocation.y - actualPoint.y;

                    newLocation = new Vector3(worldTouchLocation.x - currentSceneLocalX, transform.position.y, transform.localPosition.z - offsetY);

                if (newLocation.z < min_Z) {
                        newLocation.z = min_Z;

                } else if (newLocation.z > max_Z) {
                        newLocation.z = max_Z;
                    }

            }
            else if (type == "WALL")
            {
                    offsetY = worldTouchLocation.y - actualPoint.y;

                    // WALL follows the pointer in x and y at the fixed depth wall_Z.
                    newLocation = new Vector3(worldTouchLocation.x - currentSceneLocalX, worldTouchLocation.y, wall_Z);
                    if (newLocation.y < min_Y) {
                        newLocation.y = min_Y;
                    }
            }

            transform.localPosition = newLocation;

                // Releasing ends the drag; the code decides whether to save the object here or
                // send it away.
                if (Input.GetMouseButtonUp(0)) {

                manager = SGamePackageSave.GetInstance();

                // Tutorial step 3 moves on to step 4 and forces collision, so this object is
                // always sent away.
                if (decorationUI.GetComponent<DecorationUI>().decorationTutorialStep == 3) {
                    decorationUI.GetComponent<DecorationUI>().decorationTutorialStep = 4;
                    decorationUI.closeButton.gameObject.SetActive(true);
                    decorationUI.tutorialStep4.SetActive(true);
                    decorationUI.tutorialStep4.GetComponent<UIAlphaTween>().PlayTween();
    
                    collision = true;
                }

                // If the object overlaps something or lies over the drop corner, a moved
                // decoration is deleted from the save and the object is animated off.
                if (collision || collectObject) {

                        if (moveObject) {
                            manager.m_inventoryDecoration.removeDecoration(gameObject.name.Replace("(Clone)", string.Empty).Trim(), originalPosition);
                            SSaveLoad.save();
                        }

                    SendToOctopus();
                    decorationUI.isCorrectlyPlaced = false;

                }
                else {
                        // A valid spot plays the placement sound and restores the default
                        // material.
                        decorationUI.isCorrectlyPlaced = true;

                        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_PLACEITEM, false);
                    // At tutorial step 2, the step 3 hint is anchored at the object's viewport
                    // position.
                    if (decorationUI.GetComponent<DecorationUI>().decorationTutorialStep == 2) {
                        decorationUI.GetComponent<DecorationUI>().decorationTutorialStep = 3;
                        decorationUI.tutorialStep2.SetActive(false);
                        decorationUI.tutorialStep3.SetActive(true);
                        decorationUI.tutorialStep3.GetComponent<UIAlphaTween>().PlayTween();
                        Vector2 posFinal = Camera.main.WorldToViewportPoint(transform.position);
                        decorationUI.tutorialStep3.GetComponent<RectTransform>().anchorMin = posFinal;
                        decorationUI.tutorialStep3.GetComponent<RectTransform>().anchorMax = posFinal;
                    } else if (decorationUI.GetComponent<DecorationUI>().decorationTutorialStep == 3) {
                            // A valid drop during step 3 is still sent away.
                            SendToOctopus();
                    }

                    if (renderer) {
                        renderer.material.SetFloat("_Opacity", 0f);
                        renderer.material.SetFloat("_Default", 1f);
                    }

                    // Only saves outside the tutorial, at step 0. Moved objects update their
                    // entry, and new ones are added with 2 for FLOOR or 3 for WALL, under the name
                    // with "(Clone)" removed.
                    if(decorationUI.GetComponent<DecorationUI>().decorationTutorialStep == 0)
                        {
                            if (moveObject) {
                                manager.m_inventoryDecoration.updateDecorationPosition(gameObject.name.Replace("(Clone)", string.Empty).Trim(), originalPosition, gameObject.transform.localPosition);
                                SSaveLoad.save();
                            }
                            else {
                                manager.m_inventoryDecoration.addDecoration(gameObject.name.Replace("(Clone)", string.Empty).Trim(), type == "FLOOR" ? 2 : 3, gameObject.transform.localPosition);
                                SSaveLoad.save();
                            }
                        }
                }

                // The object stays put until it is picked up again.
                moveObject = false;
                    objectEnabled = false;
                decorationUI.objectEnabled = false;
            }

        }
     }

    void moveStage(float _direction) {
        // Example: speed 10, direction 1 and deltaTime 0.02 lower Scene's x by 0.2, clamped to
        // limit_min_X..limit_max_X.
        float localPosition = Mathf.Clamp((Scene.transform.localPosition.x - (speed * _direction * Time.deltaTime)), limit_min_X, limit_max_X);
        Scene.transform.localPosition = new Vector3(localPosition, Scene.transform.localPosition.y, Scene.transform.localPosition.z);
    }

    void OnTriggerEnter(Collider _col) {
        // Overlapping a "sensor" or another "Decoration" blocks placement and shows the area flag.
        // Stay re-asserts the flag on every physics step.
        if (_col.tag == "sensor" || _col.tag == "Decoration") {
            if (renderer && objectEnabled) {
                renderer.material.SetInt("_Opacity", 1);
                renderer.material.SetInt("_Default", 0);
                renderer.material.SetInt("_PermisosArea", 1);
            }
            collision = true;
        }
    }

    void OnTriggerStay(Collider _col) {
        if (_col.tag == "sensor" || _col.tag == "Decoration") {

            if (renderer && objectEnabled) {
                renderer.material.SetInt("_Opacity", 1);
                renderer.material.SetInt("_Default", 0);
                renderer.material.SetInt("_PermisosArea", 1);
            }
            collision = true;
        }
    }

    void OnTriggerExit(Collider _col) {
        // Leaving any such collider clears the flag.
        if (_col.tag == "sensor" || _col.tag == "Decoration") {

            if (renderer && objectEnabled) {
                renderer.material.SetInt("_Opacity", 1);
                renderer.material.SetInt("_Default", 0);
                renderer.material.SetInt("_PermisosArea", 0);
            }
            collision = false;
        }
    }

    private void SendToOctopus() {

        // The object shrinks to zero over 0.8 s while moving for 0.5 s to a corner offset from the
        // stage's x. It is destroyed in onComplete when the move ends.
        decorationUI.ChangeOctopusImage(false);

        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_SAVEPULPO, false);

        GameObject stageObject = GameObject.FindGameObjectWithTag("stage");

        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "easetype", "easeOutQuad", "time", 0.8f));

        if (type == "FLOOR") {
            iTween.MoveTo(gameObject, iTween.Hash("x", -stageObject.gameObject.transform.position.x + 9f, "y", 0, "z", 8.4f, "time", 0.5f, "islocal", true, "onComplete", "onComplete", "easetype", "easeOutQuad"));
        }
        else {
            iTween.MoveTo(gameObject, iTween.Hash("x", -stageObject.gameObject.transform.position.x + 17.2f, "y", 0, "z", -10f, "time", 0.5f, "islocal", true, "onComplete", "onComplete", "easetype", "easeOutQuad"));
        }
    }

    void onComplete() {
        Destroy(gameObject);
    }
}
