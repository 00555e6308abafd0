/// <summary>
/// Screens opened from the main screen through MainScreenCtrl.GoToScreens.
/// </summary>
public enum TypeScreen
{
    TS_CLOTHES,
    TS_CONSTELACION,
    TS_MARKET_FOOD,
    TS_MARKET_GEMS,
    TS_CARDGAME
}
