/// <summary>
/// Every sound the game plays. SoundsData maps each value to its clip; the values are stored by
/// name in that asset. TS_SLIDE and TS_CARDGAME_TURNCARD are the clips of SSoundManager.slideFX
/// and SSoundManager.cardGameTurnCardFX.
/// </summary>
public enum TypeSound
{
    //Interfaz
    TS_CLICK,
    TS_CLICKTV,
    TP_OPEN_POPUP,
    TP_CLOSE_POPUP,
    TS_POPUP_1,
    TS_POPUP_2,
    TS_SWITCH_UI_1,
    TS_SWITCH_UI_2,
    TS_UIUP,
    TS_UIDOWN,
    TS_SLIDE,

    //Monedas y gemas
    TS_COIN,
    TS_ANIMCOINS,
    TS_ANIMCOINS2,
    TS_ANIMCOINS3,
    TS_ANIMGEMS,
    TS_ANIMGEMS2,
    TS_ANIMGEMS3,
    TS_BUY_COINS,
    TS_BUY_GEMS,
    TS_BUY_GEMS2,

    //Regalos y niveles
    TS_GIFT_OPEN,
    TS_ABRIR_REGALO_GRANDE,
    TS_LEVELUP,

    //Ropa
    TS_BUY_CLOTHES,
    TS_NEXT_CLOTHES,
    TS_PONERSE_CLOTHES,

    //Constelaciones
    TS_NOCHE,
    TS_NUEVA_CONSTELACION,
    TS_NUEVA_ESTRELLA,
    TP_STAR_OFF,

    //Habitaciones
    TP_ESPONJA,
    TP_LAMPARA,
    TS_RAIN,
    TS_COMBER_CONGANAS,
    TS_DRAG1,
    TS_DRAG2,
    TS_TAPITEM,
    TS_PLACEITEM,
    TS_GO_TV,
    TS_SAVEPULPO,

    //Caricias
    TS_SHOWLOVE,
    TS_HIDELOVE,
    TS_TOUCHHEART,

    //Juego de cartas
    TS_CARDGAME_TURNCARD,
    TS_CARDGAME_FAIL,
    TS_CARDGAME_HEART,
    TS_CARDGAME_POPUP,
    TS_CARDGAME_SHAKE,
    TS_WINCARDS,
    TS_EXITHEARTGAME
}
