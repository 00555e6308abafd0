using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset holding the shared game data tables. Other scripts read it through SGameIA.data.
/// </summary>
[CreateAssetMenu (fileName = "data", menuName = "Data/Data", order = 1)]
public class ParametersDataGame : TrScriptableObject
{
    ///< Contiene las acciones próximos pasos e inactividad.
    public ActionsData actionsData;

    ///< Contiene las acciones en la cocina.
    public FoodDataIA foodDataIA;

    ///< Contiene las acciones para cambiarse la ropa.
    public ClothesData clothesData;

    ///< Contiene la lista de comidas para mostrar en el mercado.
    public FoodDataItem foodDataItem;
    
    public DecorationData decorationData;

    /// <summary>
    /// Serializable so the market entries can be edited in the Inspector list below.
    /// </summary>
    [Serializable]
    public struct MarketGemsItem 
    {
        public string id; 
        public MarketGemsPanelCtrl.MarketElement type;
        /// <summary>
        /// TrText marks the title and description as translatable text.
        /// </summary>
        [TrText]
        public string title;
        [TrText]
        public string description;
        public string priceGems;
        public string priceReal;
        public Sprite icon;
        public Sprite iconGemCoin;
        public string Preciodescuento;
        public int descuento;
    }
    
    /// Market de la tienda
    [Header ("MarketGemsItem")]
    public List<MarketGemsItem> gems;

    /// Índices de los niveles.
    [Header ("Next Level Experience")]
    public int[] NextLevelXp;   
}
