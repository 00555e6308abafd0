using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draggable food icon in the fridge scroll. Dragging it into the pet's mouth feeds the pet;
/// dropping it anywhere else sends it back to its slot.
/// </summary>
public class Icon : MonoBehaviour
{
    public GameObject icon; ///< Icono de la imagen.
    public Transform pointMouth; ///< Posición de la boca de la tortuga.
    public ControllerKitchen controllerKitchen; ///< Contiene la logica de la clase.
    public SpriteRenderer spriteRenderer; ///< Componente SpriteRenderer

    /// Vairables privadas.

    private Vector3 screenPoint; ///< Almacena posición del mouse.
    private Vector3 offset; ///< Almacena diferencia entre la posición del mouse y la posición del pjoeto.
    private Vector3 position; ///< Almacena la posición del objeto.
    private Vector3 backPosition;  ///< Almacena la posición local del objeto.
    private RaycastHit hit; ///< Componente RayCast.
    private bool startDrag; ///< Verefica el estado del drag del objeto.
    private bool block; ///< Estado del butto on/off.
    private bool touchMouth; ///< Verifca si el objeto paso por la posiciòn de la boca.
    private string _tag; ///< Retorna tipo de comida.
    private BoxCollider boxCollider; ///< Componente BoxCollider.
    private float distance; ///< almacena la distancia entre la posición de la boca del objeto y posición de la boca de la tortuga.
    private float _id; ///< Retorna la posición del objeto.
    private ScrollFood scrollFood; ///< Script ScrollFood
    private Food food; ///< Script Food.
    private void Start(){
        // The local position is the slot that a missed drop returns to, and the one restored after
        // one unit of a stacked food is eaten.
        position = transform.localPosition; 
        backPosition = transform.position;
    }

    ///< Retorna la imagen segùn tipo de comida.
    public void putImageIcon(Sprite _sprite, ScrollFood _scrollFood, Food _food){
        food = _food; /// Script Food.
        boxCollider = GetComponent<BoxCollider>();
        spriteRenderer.sprite = _sprite;
        scrollFood = _scrollFood; // Script ScrollFood
        if (spriteRenderer.sprite != null){
            float _x = spriteRenderer.sprite.bounds.center.x;
            // The y center is doubled so the sprite is shifted down by its full center offset. The
            // collider is then centered at half that shift, under the visible image.
            float _y = spriteRenderer.sprite.bounds.center.y * 2;
            // The collider takes its size from the renderer's world bounds, so it follows the
            // sprite assigned just above.
            boxCollider.size = spriteRenderer.bounds.size;
            icon.transform.localPosition = new Vector3(_x,-_y,0);
            boxCollider.center = new Vector3(0,-(_y/2),0);
        }
    }

    private void Update(){
        if(startDrag){
            // The stored screen depth keeps the icon on its original plane while the pointer moves
            // in screen space.
            Vector3 _newcurScreen = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 _newMouse = Camera.main.ScreenToWorldPoint(_newcurScreen) + offset;
            transform.position = _newMouse;
            distance = Vector3.Distance(pointMouth.transform.position,_newMouse); 
            // The mouth opens in proportion to nearness. At a distance of 0.75 the value is 1 -
            // 0.75/1.5 = 0.5, and at 0 it is fully open.
            if(distance < 1.5){
                float _value = 1 - (distance / 1.5f);
                controllerKitchen.openMouth(_value);
            }
        }
    }

    private void OnMouseDown(){
        dragIcon();
    }

    private void OnMouseUp(){
        // A blocked icon never starts a drag, so releasing it must not run the drop logic.
        if(block == true){
            endDrag();  
        }
    }
    /// Entra siempre y cuando colisione con el tag boca.
    /// Verifica si el objeto colisiono antes de suetlarlo.
    private void OnTriggerEnter(Collider _colInfo) {
        if(_colInfo.gameObject.tag == "Mouth"){
            touchMouth = true;
        }
    }

    /// Entra siempre y cuando colisione con el tag boca.
    /// Verifica si el objeto colisiono antes de suetlarlo.
    private void OnTriggerStay(Collider _colInfo) {
        // Stay keeps the flag set while the icon rests inside the mouth trigger, so a drop there
        // still counts as eaten.
        if(_colInfo.gameObject.tag == "Mouth"){
            touchMouth = true;
        }
    }

    /// Entra siempre y cuando colisione con el tag boca.
    /// Verifica si el objeto salio de su posiciòn.
    private void OnTriggerExit(Collider _colInfo) {
        if(_colInfo.gameObject.tag == "Mouth"){
            touchMouth = false;
            // Leaving the mouth closes it even mid-drag, so the mouth opening set in Update does
            // not stay stuck.
            controllerKitchen.closenMouth();    
        }
    }

    ///< Drag del objeto.
    private void dragIcon(){
        if(block == true){
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // The offset keeps the grab point under the pointer, so the icon does not jump to
            // center on the cursor.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            startDrag = true;   
        }
    }

    /// Termino del drag.
    /// Verifica si colisiono con la boca o no para moverlo o no.

    private void endDrag(){
        startDrag = false;
        if(touchMouth == false){
            controllerKitchen.closenMouth();
            iTween.MoveTo(gameObject, 
              iTween.Hash("x", position.x, "y", position.y, "z", position.z, "time", 0.2f, "islocal",true,"easetype", "easeOutQuad"));
        }else{
            // The collider is turned off first so the eating animation cannot trigger the mouth
            // again or be grabbed.
            boxCollider.enabled = false;
            controllerKitchen.eatFood(food.getIdFood());
            controllerKitchen.iconEat(_tag,food.getIdFood());
            iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 0, "z", 0f, "time", 0.3f,"islocal",false,"easetype", "easeOutQuad"));
            // deleteFood runs only after the move finishes, so inventory changes happen once the
            // icon has reached the mouth.
            iTween.MoveTo(gameObject, iTween.Hash("x", pointMouth.position.x, "y", pointMouth.position.y, "z", pointMouth.position.z, "time", 0.3f,"islocal",false,"easetype", "easeOutQuad","onComplete", "deleteFood", "onCompleteparams", true,"oncompletetarget", gameObject));
        }
    }

    private void updateMovement(Vector3 value){
        transform.position = new Vector3(value.x, value.y, value.z);
    }

    private void deleteFood(){
        List<InventoryData.Food> _list = SGamePackageSave.GetInstance().m_inventory.fridgeElements();
        int _pos = food.getPostionList();
        // With more than one unit left, the icon is reused: one unit is removed and the icon is
        // reset to its slot. With the last unit, the scroll rebuilds without it.
        if(_list[_pos].Amount > 1){
            SGamePackageSave.GetInstance().m_inventory.removeFood(food.getIdFood(),false); // Destruccion del item en el inventario.
            food.putTotalAmount(); // Devuelve la cantidad.
            // The icon is restored to its local slot because the eating move was in world space.
            transform.localPosition = new Vector3(position.x,position.y,position.z);
            // The collider was off when the icon left the mouth, so no exit event cleared the flag.
            touchMouth = false;
            boxCollider.enabled = true;
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y",1 , "z", 1f, "time", 0.3f,"islocal",true,"easetype", "easeOutQuad"));
        }else{
            SGamePackageSave.GetInstance().m_inventory.removeFood(food.getIdFood(),false); // Destruccion del item en el inventario.
            scrollFood.deleteFoodSelectd(_tag, _id);
        }
    }

    ///< Configuración del liston off/on.
    public void statusBlock(bool _value){
        block = _value;   
    }

    ///< Configura el tag del objeto.
    public void setTag(string tag){
        gameObject.transform.name = tag;
        _tag = tag;
    }

    ///< Configura el id del objeto.
    public void setId(float id){
        _id = id;
    }
}
