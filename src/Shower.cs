/*
 * Lets the player drag a shower head across the bath scene while it is the active tool. The
 * ControllerBath.onNameTag event sets statusObject and hands over the controller, and input is
 * ignored until that happens. A drag starts from a mouse press or a single touch that hits this
 * object. While dragging, Update moves the shower along the pointer ray, keeps the bottom drops
 * under it and spawns rain prefabs. A timer coroutine limits the rain to about one spawn per 0.3
 * s. On release the particles stop, the controller is told to stop cleaning, and the shower
 * springs back to its saved position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Shower : MonoBehaviour
{
    public ParticleSystem dropsTop; ///< Particulas en toda la ducha.
    public ParticleSystem dropsShower; ///< Particulas de la parte exterior
    public ParticleSystem dropsBottom; ///< Particulas de la pare interior
    public GameObject rain; ///< Prefab de la lluvia.
    private bool startDrag; ///< Verifica si se inició el drag.
    private bool statusObject; ///< Estatus del objeto, activado o desactivado.
    private float distance; ///< Almacena la distancia de la camara - el objeto.
    private ControllerBath controllerBath; ///< Script del controlador.
    private Vector3 savePosition; ///< Salva la posición del objeto.
    private bool putParticle; ///< Activa las particulas.
    private IEnumerator courotine; ///< Emule el update.
    private void Start(){
        // The subscription is removed in OnDestroy. Until the controller raises onNameTag with
        // this object's tag, statusObject stays false and no drag can start.
        ControllerBath.onNameTag += activateObject; ///< Escucha hacer click a los objetos parametros OnTag
        // This is a world position. endDrag tweens back to it with islocal set to false.
        savePosition = new Vector3(transform.position.x, transform.position.y,transform.position.z); ///<  Se guarda la posicion del objeto para volver mas tarde.

        // The enumerator is created once here and is shared by the StartCoroutine and
        // StopCoroutine calls in dragShower and endDrag.
        courotine = timeParticles();
    }

    private void OnDestroy(){
        ControllerBath.onNameTag -= activateObject;
    }

    private void Update(){

        if(statusObject == true)
        {
             /// Drag en Android.
      
            if(Input.touchCount == 1)
            {
                // On touch, a drag starts only when the first touch begins, the raycast hits an
                // object with this object's name, and the finger is not over a UI element.
                if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Ray touchmov = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit hit1;
                    
                    if (Physics.Raycast(touchmov, out hit1))
                    {
                        if (hit1.transform.name == transform.gameObject.transform.name)
                        {
                            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                            {
                                if (hit1.transform.name == gameObject.transform.gameObject.name)
                                {
                                    dragShower();
                                }
                                
                            }
                        }
                    }
                }
            }
            // A touch release also needs its ray to hit this object. If the finger is lifted
            // elsewhere, this branch does not end the drag.
            if(Input.touchCount > 0)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    Ray touchmov = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit Endhit1 = new RaycastHit();
                    if (Physics.Raycast(touchmov, out Endhit1))
                    {
                        if (Endhit1.transform.name == transform.gameObject.transform.name)
                        {
                            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                            {
                                endDrag();
                            }
                        }
                    }
                }
            }

            /// Drag en PC.
            if(startDrag){
                // The camera distance is measured each frame so the point taken along the mouse
                // ray stays at the shower's current depth. Its z is then replaced by the local z.
                distance = Vector3.Distance(transform.position, Camera.main.transform.position);
                Ray ray= Camera.main.ScreenPointToRay(Input.mousePosition);
                
                Vector3 point = ray.GetPoint (distance);
                point.z = transform.localPosition.z;
                // The height has a floor of 2.2 and x is clamped to -6..6. For example, a point of
                // (8, 1) becomes (6, 2.2).
                if(point.y < 2.2f){
                    point.y = 2.2f;
                }
                point.x = Mathf.Clamp(point.x, -6, 6);
                transform.localPosition = point;
                // Only the x of the bottom drops follows the shower; their y and z stay where they
                // were.
                dropsBottom.transform.position = new Vector3(transform.position.x, dropsBottom.transform.position.y,dropsBottom.transform.position.z);
                createParticle();
            }
        }
    }

    private void OnMouseDown(){
        dragShower();
    }

    private void OnMouseUp(){
        if(statusObject == true)
        {
            endDrag();
        } 
    }

    ///< Inicio del drag
    private void dragShower(){
        // Starts the rain timer and all three particle systems. It also calls clearedUp on the
        // controller that activateObject stored.
        if(statusObject == true){
            StartCoroutine(courotine);
            dropsTop.Play();
            dropsShower.Play();
            dropsBottom.Play();
            startDrag = true;
            controllerBath.clearedUp();     
        }
    }
    ///< Termino del drag.
    private void endDrag(){
        startDrag = false;
        controllerBath.stopClearedUp();
        // The 0.9 s elastic tween returns the shower to its saved spot, and the rotation is reset
        // at once.
        iTween.MoveTo(gameObject, iTween.Hash("x", savePosition.x, "y", savePosition.y, "z", savePosition.z, "time", 0.9f,"islocal",false,"easetype", "easeOutElastic"));
        transform.localEulerAngles = Vector3.zero;
        dropsTop.Stop();
        dropsShower.Stop();
        dropsBottom.Stop();
        StopCoroutine(courotine);
    }
    ///< Activacion o desactivacion del objeto.
    private void activateObject(string _tag, ControllerBath _controllerBath){
        // Every listener receives each tag. A tag that does not match deactivates this object and
        // drops the controller.
        if(_tag == gameObject.tag){
            statusObject = true;
            controllerBath = _controllerBath;
        }else{
            statusObject = false;
            controllerBath = null;
        }
    }

    ///< Emicion de particulas de lluvia.
    private void createParticle(){
        // The flag is cleared as soon as a rain object is spawned, so there is one spawn per timer
        // tick. Each one is placed 3 units back in z from the shower.
        if(putParticle == true){
            putParticle = false;
            Vector3 _newParticlePos = new Vector3(transform.position.x, transform.position.y,transform.position.z-3);
            GameObject particleRain = Instantiate(rain, _newParticlePos, Quaternion.identity);
        }
    }

    ///< Retraso de las particulas.
    private IEnumerator timeParticles(){
        // The flag is raised every 0.3 s while the coroutine runs. For example, a 1.2 s drag gives
        // about four rain spawns.
        while(true){
            putParticle = true;
            yield return new WaitForSeconds(0.3f);
        }
    }
}
