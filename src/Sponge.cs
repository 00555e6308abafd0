/*
 * Lets the player drag a sponge over the character while it is the active bath tool. The
 * ControllerBath.onNameTag event toggles statusObject, the box collider and the stored controller.
 * Starting a drag plays a sound and pulses the sponge's scale. Update then moves the sponge along
 * the pointer ray and raycasts forward from it. Foam appears only after the sponge, while dragged,
 * enters a trigger tagged "Obvonix". That starts a 0.1 s timer, and foam prefabs then spawn on the
 * body part that was hit. On release the sponge tweens back, its scale and rotation are restored,
 * and the controller is told to stop the shower.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sponge : MonoBehaviour
{
    public Transform point; ///< Transform del objeto que entra en contacto con la esponja
    public GameObject particleSponge; ///< Prefab de particuladas de la esponja
    private bool startDrag; ///< Verifica si se inició el drag\.
    private bool statusObject; ///< Estatus del objeto, activado o desactivado.
    private bool putParticle; ///< Activa las particulas.
    private float distance; ///< Almacena la distancia de la camara - el objeto.
    private BoxCollider boxCollider; ///< Componente BoxCollider del objeto.
    private  Rigidbody rigidBody; ///< Componente Rigidbody del objeto.
    private Vector3 savePosition; ///< Salva la posición del objeto.
    private ControllerBath controllerBath; ///< Script del controlador.
    private Vector3 saveScale; ///< Salva la escala del objeto.
    private RaycastHit hit; ///< Componente Ray-cast
    private IEnumerator courotine; ///< Emule el update.
    private void Start(){
        ControllerBath.onNameTag += activateObject;
        // activateObject enables and disables this collider, so it relies on this lookup.
        boxCollider = GetComponent<BoxCollider>();
        // World position and scale are saved so endDrag can restore them after the drag and the
        // scale pulse.
        savePosition = new Vector3(transform.position.x, transform.position.y,transform.position.z);
        saveScale = new Vector3(transform.localScale.x, transform.localScale.y,transform.localScale.z);

        // One enumerator is shared by StartCoroutine in OnTriggerEnter and StopCoroutine in
        // endDrag.
        courotine = timeParticles();
    }

    private void OnDestroy(){
        ControllerBath.onNameTag -= activateObject;
    }

    private void OnMouseDown(){
        dragSponge();
    }

    private void OnMouseUp(){
        if(statusObject == true){
            endDrag();
        } 
    }

    private void Update(){
        if(statusObject == true){
             /// Drag en Android.
            if(Input.touchCount == 1){

                // A touch drag begins only when the raycast hits an object with this object's
                // name.
                if(Input.GetTouch(0).phase == TouchPhase.Began){
                    Ray touchmov = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    if (Physics.Raycast(touchmov, out hit)){
                        if (hit.transform.name == transform.gameObject.name){
                            dragSponge();
                        }
                    }
                }
            }
            // Any single touch that ends calls endDrag, whether or not it hits the sponge. endDrag
            // only moves the sponge back if a drag was active.
            if(Input.touchCount == 1){
                if(Input.GetTouch(0).phase == TouchPhase.Ended){
                    endDrag();
                }
            }

            /// Drag en PC.
            if(startDrag){
                distance = Vector3.Distance(transform.position, Camera.main.transform.position);
                Ray ray= Camera.main.ScreenPointToRay(Input.mousePosition);
                var point = ray.GetPoint (distance);
                point.z = transform.localPosition.z;
                // The height is clamped to at least 1. There is no x clamp.
                if(point.y < 1f){
                    point.y = 1f;
                }
                transform.localPosition = point;
                // The hit is stored in the shared hit field, which createParticle reads for the
                // foam position and its parent.
                if (Physics.Raycast(transform.position,transform.forward*90, out hit)){
                    if(hit.transform.tag == "head" || hit.transform.tag == "body" || hit.transform.tag == "left_arm" || hit.transform.tag == "right_arm" || hit.transform.tag == "left_leg" || hit.transform.tag == "right_leg" && hit.transform.tag != "foam"){
                        createParticle();
                    } 
                }
            }
        }
    }

    ///< Termino del Drag
    private void endDrag(){
        // iTween.Stop cancels the ping-pong scale pulse first, so the restored scale is not
        // overwritten by it.
        if(startDrag){
            
            startDrag = false;
            iTween.Stop(gameObject);

            var time = 1f;
            // X eases back over 1 s after a 0.16 s delay, while y bounces back over 0.8 s. Each
            // update callback writes only its own axis, so the two tweens do not fight.
            iTween.ValueTo( gameObject, iTween.Hash( "from", transform.position.x, "to", savePosition.x, "time", time, "onupdatetarget", gameObject, "onupdate", "updateXmovement", "easetype", "easeOutQuad", "delay", 0.16f));    
            iTween.ValueTo( gameObject, iTween.Hash( "from", transform.position.y, "to", savePosition.y, "time", time-0.2f, "onupdatetarget", gameObject, "onupdate", "updateYMovement", "easetype", "easeOutBounce"));
            transform.localScale = saveScale;
            transform.localEulerAngles = Vector3.zero;
        }
        
        // These calls run even when no drag was active.
        StopCoroutine(courotine);
        controllerBath.stopShower();
    }

    private void updateXmovement(float value){
        transform.position = new Vector3(value,transform.position.y,transform.position.z);  
    }

    private void updateYMovement(float value){
        transform.position = new Vector3(transform.position.x,value,transform.position.z);  
    }

    ///< Inicio del Drag.
    private void dragSponge(){
        if(statusObject == true){
            SSoundManager.GetInstance().playSoundFX(TypeSound.TP_ESPONJA, false);
            startDrag = true;
            // The pulse runs from the current scale to 0.1 smaller on each axis. For example, a
            // scale of 1 swings between 1 and 0.9 every 0.4 s.
            Vector3 _changeSize = new Vector3(transform.localScale.x-0.1f, transform.localScale.y-0.1f, transform.localScale.z-0.1f);
           iTween.ScaleTo(gameObject, iTween.Hash( "scale", _changeSize, "loopType", "pingPong", "time", 0.4,"easeType",iTween.EaseType.easeInSine));
        }
    }

    ///< Ke llega el agua a la esponja.
    private void OnTriggerEnter(Collider _colInfo) {
        // This is the only place the foam timer starts. It requires an active drag, and it calls
        // getShower on the controller.
        if(_colInfo.gameObject.tag == "Obvonix" && startDrag == true){
            StartCoroutine(courotine);
            controllerBath.getShower();
        }
    }

    private void OnTriggerStay(Collider _colInfo) {
       if(_colInfo.gameObject.tag == "Obvonix" && startDrag == true){
            // While the sponge stays in that trigger, it keeps facing point.
            transform.LookAt(point.transform);
        }
    }

    ///< Ya no llega mas agua a la esponja.
    private void OnTriggerExit(Collider _colInfo) {
        if(_colInfo.gameObject.tag == "Obvonix"){
        }
    }
    
    ///< Habilitacion e inabilitación del objeto.
    private void activateObject(string _tag, ControllerBath _controllerBath){
        // The collider is toggled along with the state, so an inactive sponge receives no mouse
        // events.
        if(_tag == gameObject.tag){
            statusObject = true;
            boxCollider.enabled = true;
            controllerBath = _controllerBath;
        }else{
            statusObject = false;
            boxCollider.enabled = false;
            controllerBath = null;
        }
    }

    ///< Emicion de particulas de espuma.
    private void createParticle(){
        if(putParticle == true){
            // The foam is parented to the hit body part, so it moves with that part.
            GameObject _particleSponge = Instantiate(particleSponge, hit.point, Quaternion.identity);
            _particleSponge.transform.parent = hit.transform.gameObject.transform;
            putParticle = false;
        }
    }

    ///< Retraso de las particulas.
    private IEnumerator timeParticles(){
        // The flag is raised every 0.1 s, which allows up to ten foam spawns per second while the
        // sponge hits the body.
        while(true){
            putParticle = true;
            yield return new WaitForSeconds(0.1f);
        }
    }
 }
