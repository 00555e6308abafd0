using System;

/// <summary>
/// Session state shared by the scenes. It lives for one run and is not saved; SGamePackageSave
/// holds what is kept between runs.
/// </summary>
public static class SPermanetVariables
{
    /// <summary>
    /// Screen a shared screen (clothes, gems) was opened from, so its Close goes back there.
    /// </summary>
    public enum SceneType
    {
        ST_MAIN,
        ST_CLOTHES,
        ST_MARKET,
        ST_CONSTELLATIONS
    }

    //Tutorial
    public static bool InTutorialMode = false;
    /// <summary>
    /// Step of the first-run tutorial, counted up by the tutorial scripts from 0. A change raises
    /// tutorialChangeAction, so the menu buttons follow the step.
    /// </summary>
    public static int TutorialState
    {
        get { return m_TutorialState; }
        set
        {
            if (m_TutorialState != value)
            {
                m_TutorialState = value;
                if (tutorialChangeAction != null)
                {
                    tutorialChangeAction();
                }
            }
        }
    }
    private static int m_TutorialState = 0;
    /// <summary>
    /// Raised when the tutorial moves on a step; plain field so callers can invoke it.
    /// </summary>
    public static Action tutorialChangeAction;
    /// <summary>
    /// Raised to hide the current room's tutorial when the room changes.
    /// </summary>
    public static Action hideTutorial;

    //Carga de escenas
    /// <summary>
    /// Tag of the pivot where the pet appears when a room loads; empty for the default place.
    /// </summary>
    public static string LoadWithPosition = string.Empty;
    /// <summary>
    /// Action the pet starts when a room loads; empty for none.
    /// </summary>
    public static string StartActionOnLoad = string.Empty;
    public static bool IsLastScreenMarket = false;
    public static bool isLastScreenVideoYoutube = false;
    public static bool GotoGems = false;
    public static SceneType fromScene = SceneType.ST_MAIN;
    /// <summary>
    /// Disguise to preview when the wardrobe opens; -1 for none.
    /// </summary>
    public static int LoadWithDisguiseUID = -1;
    /// <summary>
    /// Constellation to centre when the stars screen opens; -1 for none.
    /// </summary>
    public static int LoadWithConstelation = -1;

    //Microfono
    public static bool TalkingModeEnabled = true;
    public static bool isMicrophoneShow = false;
    public static bool isMicrophonePermitted = false;

    //Estado de la partida
    /// <summary>
    /// Set by the wardrobe and the gems market; the main screen offers a video reward only then.
    /// </summary>
    public static bool isVideoRewardLauncherd = false;
    /// <summary>
    /// Set once the main screen has started; analytics pause handling waits for it.
    /// </summary>
    public static bool isInitializeGame = false;
    public static bool isPurchasedDone = false;
    public static bool m_IsItemWelcomeWeekendShow = false;
    public static bool m_IsPopupDecorationLaunched = false;
    public static bool m_isNotificationDecorationTouched = false;
}
