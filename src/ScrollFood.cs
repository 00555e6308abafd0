using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// Scrolling fridge strip that shows at most three food icons at a time and cycles through the
/// inventory with the arrow buttons.
/// </summary>
public class ScrollFood : MonoBehaviour
{
    public GameObject prefFood; ///< Comida.
    public Button btnLeft; ///< Boton izquierdo
    public Button btnRight; ///< Boton derecho
    public Button Btn_shoppingCart; ///< Boton del carrito.
    public GameObject plate; ///< Objeto Imagen plato
    /// Variable privadas.

    private List<Object> listFood; ///< Almacena los sprites de los iconos.
    private List<Food> activeFood; ///< Almacena los iconos de las comidas.
    /// <summary>
    /// Starts as "btn_Left", so the first right press is treated as a change of direction in
    /// testIcons.
    /// </summary>
    private string namePressButton = "btn_Left"; ///< Almacena el nombre del botón.
    private List<string> notDeleted; ///< Almacena lo iconos que no se van a borrar del sprite.
    /// <summary>
    /// Index into listFood of the icon most recently placed at an edge. testIcons moves it as the
    /// strip scrolls.
    /// </summary>
    private int numIcons;   ///< Verifica que el icono que se agrega no se repita.
    private Object[] ObjectsImgs; ///< Almacena los objetos que estan en la carpeta Iconsfood.
    private bool testIconsScroll;
    private void Start(){
        ControllerKitchen.onNameTag += activateObject; ///< Escucha hacer click a los objetos parametros OnTag

        listFood = new List<Object>();
        activeFood = new List<Food>();
        prefFood.SetActive(false);
        // The strip stays hidden until ControllerKitchen raises onNameTag with this object's tag.
        gameObject.SetActive(false);

        List<InventoryData.Food> _listInventoryFood = SGamePackageSave.GetInstance().m_inventory.fridgeElements();
        ParametersDataGame _parameter = SGameIA.data;

        // listFood is kept parallel to the fridge inventory, so the same index refers to the same
        // food in both lists.
        for (int i = 0; i < _listInventoryFood.Count; i++) {
            listFood.Add(_parameter.foodDataItem.GetMarketItemById(_listInventoryFood[i].IdFood).icon);
        }

        // Only three icons fit on screen. With three or fewer there is nothing to scroll, so the
        // arrows are hidden.
        if(_listInventoryFood.Count > 3){
            createObjecstScroll(3);
        }else{
            btnLeft.gameObject.SetActive(false);
            btnRight.gameObject.SetActive(false);
            createObjecstScroll(_listInventoryFood.Count);  
        }
    }

    ///< Muestra el botón del carrito del mercado
    private void showShowppingCart(){
        if(!SPermanetVariables.InTutorialMode){
            // Starting at near-zero scale lets the elastic tween pop the cart button into view.
            Btn_shoppingCart.gameObject.transform.localScale = new Vector3(0.1f, 0, 0);
            iTween.ScaleTo(Btn_shoppingCart.gameObject, iTween.Hash("x", 1f, "y", 1, "z", 1f, "time", 1.5f,"islocal",false,"easetype", "easeOutElastic"));
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1,false);
            Btn_shoppingCart.gameObject.SetActive(true);
        }else{
            plate.SetActive(true);
        }
    }
    ///< Func cuando se hace click al boton del mercado.
    public void clickShowppingCart(){
        if(!SPermanetVariables.InTutorialMode){
            // The scene change waits for the shrink tween to finish through its oncomplete
            // callback.
            iTween.ScaleTo(Btn_shoppingCart.gameObject, iTween.Hash("x", 0f, "y", 0, "z", 0f, "time", 0.5f,"islocal",false,"easetype", "easeInBack","onComplete", "endTransitionPushButton", "onCompleteparams", true,"oncompletetarget", gameObject));
        }
    }
    private void endTransitionPushButton()
    {
        SAdsManager.GetInstance().HideBanner();
        SAdsManager.GetInstance().ShowInterstitial(false);
        // This flag is set before loading the market scene, so that scene can tell it was opened
        // from the kitchen.
        SPermanetVariables.IsLastScreenMarket = true; 
        gameObject.SetActive(false);
        Btn_shoppingCart.gameObject.SetActive(false);
        SceneManager.LoadScene ("Assets/Scenes/UIMarket.unity");
    }

    private void OnDestroy(){
        // The handler is static, so it must be removed or the event would keep calling a destroyed
        // object.
        ControllerKitchen.onNameTag -= activateObject;
    }

    ///< Se crea el scrol de icono.
    private void createObjecstScroll(int max){
        List<InventoryData.Food> _listInventoryFood = SGamePackageSave.GetInstance().m_inventory.fridgeElements();
        bool _valueVerifyDelete = false;
        for (int i = 0; i < max; i++){

            Object _image = listFood[i];
            // A food with no icon is dropped from the inventory and from listFood; the icons made
            // so far are removed and the strip is rebuilt with no more slots than foods left. The
            // break skips the rest of this pass.
            if(_image == null){
                Destroy(listFood[i]);
                SGamePackageSave.GetInstance().m_inventory.removeFood(_listInventoryFood[i].IdFood,true);
                listFood.RemoveAt(i);
                _valueVerifyDelete = true;
                break;
            }

            GameObject _iconFood = Instantiate(prefFood, Vector3.zero, Quaternion.identity); // Crea el icono
            _iconFood.SetActive(true);
            Food _foodScript = _iconFood.GetComponent<Food>();
            _foodScript._id = i;
            _foodScript.iconFood((Sprite)listFood[i] ,this, _listInventoryFood[i].IdFood); // Agrego en el icono su sprite correspondiente. 
            activeFood.Add(_foodScript); // Se agregan en una array
            _iconFood.transform.parent = gameObject.transform; // Para el scroll.
            // Slots sit 3.4 units apart: x = 0, 3.4 and 6.8 for indexes 0, 1 and 2.
            float _x = 3.4f*i;
            float _z = 0.5f;
            // The middle icon sits at z = 1, apart from the outer ones at 0.5.
            if(_foodScript._id == 1){
                _z = 1;
            }

            // A single item is centered at the middle slot, x = 3.4.
            if(listFood.Count == 1){
                _x = 3.4f;
            }

            // Two items take custom positions at x = 1 and x = 5, both at z = 1.
            if(listFood.Count == 2){
                if(i == 0){
                    _x = 1;
                }
                
                if(i == 1){
                    _x = 5;
                }
                _z = 1;
            }

            Vector3 _pos = new Vector3(_x,0,_z);
            _iconFood.transform.localPosition = _pos;
            // After the loop, numIcons holds the last index created, which is where scrolling
            // starts counting.
            numIcons = i;
            _foodScript.activateDrag(true);
        }
        if(_valueVerifyDelete == true){
            for (int i = 0; i < activeFood.Count; i++){
                activeFood[i].deleteFood();
            }
            activeFood.Clear();
            createObjecstScroll(listFood.Count < max ? listFood.Count : max);
        }
    }
    /// Se actualiza con la nueva imagen.
    private void putNewIcon(string _position, bool moveIcons = true){
        List<InventoryData.Food> _listInventoryFood = SGamePackageSave.GetInstance().m_inventory.fridgeElements();
        if(moveIcons == true){
            for (int i = 0; i < activeFood.Count; i++){
                Food _icon = activeFood[i];
                _icon.moveIcon(_position);
            }
        }
      
        Object _image = listFood[numIcons];
        GameObject _iconFood = Instantiate(prefFood, Vector3.zero, Quaternion.identity); // Crea el icono
        _iconFood.SetActive(true);

        Food _foodScript = _iconFood.GetComponent<Food>();
        if(_position == "btn_Left"){
            // An icon entering from a left press comes in at the right edge (x = 12) as slot 2. A
            // right press brings it in at the left edge as slot 0.
            _foodScript._id  = 2;
        }else{
            _foodScript._id  = 0;
        }
        _foodScript.iconFood((Sprite)listFood[numIcons] ,this, _listInventoryFood[numIcons].IdFood); // Agrego en el icono su sprite correspondiente. 
        activeFood.Add(_foodScript); // Se agrega en una array
        _iconFood.transform.parent = gameObject.transform; // Configuración del padre en jerarquia.
        float _z = 0;
        // With fewer than three foods the new icon uses z = 1, like the rebuilt two-item layout.
        if(listFood.Count < 3){
            _z = 1;
        }
        if(_position == "btn_Left"){
            _iconFood.transform.localPosition = new Vector3(12,0,_z);
        }else{
            _iconFood.transform.localPosition = new Vector3(-12,0,_z);
        }
        _foodScript.startIcon(_position);
    }
    private void createObjects()
    {
        var listItemsData = SGameIA.data.foodDataItem.food;
        for (int i = 0; i < listItemsData.Count; i++)
        {
            FoodDataItem.FoodItem _item = listItemsData[i];
            
        }
    }

    ///< Funciones cuando se hace click en los botónes.
    public void pressButtons(string _type){
        if(_type == "btn_Left"){
            testIcons("btn_Left");
        }else if(_type == "btn_Right"){
            testIcons("btn_Right");
        }
    }

    ///< Borra los iconos que no se cargaron en la tortuga.
    public void deleteFood(string _nameFood){
        for (int i = 0; i < activeFood.Count; i++){
            Food _icon = activeFood[i];
            if(_nameFood == _icon.nameIcon()){
                activeFood.RemoveAt(i);
                break;
            }
        }
    }

    ///< Borra los iconos que se cargaron con la tortuga.
    public void deleteFoodSelectd(string _nameFood, float _id){
        ParametersDataGame _parameter = SGameIA.data;
        List<InventoryData.Food> _list = SGamePackageSave.GetInstance().m_inventory.fridgeElements();
        for (int i = 0; i < _list.Count; i++) {
            int _id_Food = _list[i].IdFood;
        }

        listFood.Clear();
        for (int i = 0; i < _list.Count; i++) {
            listFood.Add(_parameter.foodDataItem.GetMarketItemById(_list[i].IdFood).icon);
        }

        // With three or more foods left, the remaining icons shift left to fill the gap and a new
        // icon is pulled in. Fewer only removes the icon.
        if(listFood.Count >= 3){
             if(listFood.Count == 3){
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(false);
             }
            for (int i = 0; i < activeFood.Count; i++){
                Food _icon = activeFood[i];
                if(_nameFood == _icon.nameIcon()){
                    _icon.deleteFood();
                    activeFood.RemoveAt(i);
                    break;
                }
            }

            /// Renombre los iconos en el scrol para el funcionamiento en .
            for (int i = 0; i < activeFood.Count; i++){
                Food _icon = activeFood[i];
                // Only icons to the right of the eaten slot shift left.
                if(_icon._id > _id){
                    _icon.moveIcon ("btn_Left");
                }
            }

            testIconsScroll = true;
            // The left refill runs with direction tracking and the step skipped, so it takes the
            // food at the current numIcons. testIconsScroll makes it skip foods already on screen.
            testIcons("btn_Left",false, false, true);
        }else{
            btnLeft.gameObject.SetActive(false);
            btnRight.gameObject.SetActive(false);
            for (int i = 0; i < activeFood.Count; i++){
                Food _icon = activeFood[i];
                if(_nameFood == _icon.nameIcon()){
                    _icon.deleteFood();
                    activeFood.RemoveAt(i);
                    break;
                }
            }

        }

        // The cart appears only once no icons remain on screen.
        if(activeFood.Count == 0){
            showShowppingCart();
        }
    }


    ///< Verifica la posición de los iconos para poder cambiar la imagen.
    private void testIcons(string _valueButton, bool _moveIcons = true, bool pressButton = true, bool increment = false){
        // On a change of direction, the index jumps 3 to pass over the icons already on screen.
        if(namePressButton != _valueButton && pressButton == true){
            namePressButton = _valueButton;

            if(_valueButton == "btn_Left"){
                numIcons += 3;

            }else if(_valueButton == "btn_Right"){
                numIcons -= 3;
            }
            
            if (numIcons < 0){
                // Wrap below zero. With 5 foods, -2 becomes 3.
                numIcons =  listFood.Count - Mathf.Abs(numIcons);
            }
            else if(numIcons > listFood.Count - 1){
                // Wrap past the end. With 5 foods, 6 becomes 1.
                numIcons = numIcons - listFood.Count;
            }

            if(testIconsScroll == true){
                if(validateIcon() == true){
                    putNewIcon(_valueButton, _moveIcons);
                }else{
                    // When the candidate is already on screen, the call repeats with increment
                    // false, so the index advances to the next food.
                    testIcons(_valueButton, _moveIcons, pressButton, false);
                }
            }else{
                putNewIcon(_valueButton, _moveIcons);
            }

        }else{
            if(increment == false){ 
                if(_valueButton == "btn_Left"){
                    numIcons ++;

                }else if(_valueButton == "btn_Right"){
                    numIcons --;
                }
            }
            if (numIcons >= listFood.Count){
                numIcons = 0;
            }else if(numIcons < 0){
                numIcons = listFood.Count - 1;
            }

            if(testIconsScroll == true){
                if(validateIcon() == true){
                    putNewIcon(_valueButton, _moveIcons);
                }else{
                    testIcons(_valueButton, _moveIcons, pressButton, false);
                }

                if(pressButton == true){
                    // The duplicate check applies only to the first placement after a deletion.
                    testIconsScroll = false;
                }
            }else{
                putNewIcon(_valueButton, _moveIcons);
            }
        }
    }

    ///< Verifica si en uno de los objetos del scrol esta activo en la tortuga.
    private bool validateIcon(){
        // The fridge food at numIcons is compared by id with the foods on screen, as foods of one
        // type share a tag.
        int _idFood = SGamePackageSave.GetInstance().m_inventory.fridgeElements()[numIcons].IdFood;
        bool _value = true;
        for (var i = 0; i < activeFood.Count; i++){
            Food _icon = activeFood[i];
            if(activeFood[i].getIdFood() == _idFood){
                _value = false;
                break;
            }
        }
        return _value;
    }

    ///< Retorna la cantidad de iconos.
    public int arrayIcons(){
        return listFood.Count;
    }

    ///< Activa o desactiva el objeto.
    private void activateObject(string _tag, ControllerKitchen _controllerKitchen){
        List<InventoryData.Food> _listInventoryFood = SGamePackageSave.GetInstance().m_inventory.fridgeElements();
        ParametersDataGame _parameter = SGameIA.data;

        if(_tag == gameObject.tag){
            gameObject.SetActive(true);
            if(_listInventoryFood.Count == 0){
               showShowppingCart();
            }
        }else if(Btn_shoppingCart.gameObject.activeSelf){
            iTween.ScaleTo(Btn_shoppingCart.gameObject, iTween.Hash("x", 0f, "y", 0, "z", 0f, "time", 0.5f,"islocal",false,"easetype", "easeInBack","onComplete", "endTransition", "onCompleteparams", true,"oncompletetarget", gameObject));
        }else{
            gameObject.SetActive(false);
        }
    }

    private void endTransition(){
        gameObject.SetActive(false);
        Btn_shoppingCart.gameObject.SetActive(false);
    }
}
