/*
 * Bridges Unity code to an Android Java plugin through a lazily created singleton that survives
 * scene loads. Awake looks up the plugin class and the current activity, then passes the class to
 * NotificationManager. Toast and SDK-level calls go to Java on Android and use fallbacks
 * elsewhere. The notification methods forward to NotificationManager.
 */
using UnityEngine;
using TextDuration = NativeMethods.TextDuration;

public partial class NativeMethods : MonoBehaviour
{
    private static NativeMethods instance = null;
    public static NativeMethods GetInstance()
    {
        // Awake runs during AddComponent, so the Java handles are set before the instance is
        // returned.
        if (instance == null)
        {
            GameObject debug = new GameObject("NativeMethods");
            DontDestroyOnLoad(debug);
            instance = debug.AddComponent<NativeMethods>();
        }
        return instance;
    }
    
    private AndroidJavaClass NativeMethodsClass;
    private AndroidJavaObject activity;

    private string actionClassName = "com.nortavex.unityPlugins.NotificationAction";

    void Awake()
    {
        // get uinity activity object
        if (Application.platform == RuntimePlatform.Android)
        {
            // get java NativeMethods class
            NativeMethodsClass = new AndroidJavaClass("com.nortavex.unityPlugins.NativeMethods");
            // get unity activity object
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            NotificationManager.setJavaClassActivity(NativeMethodsClass);
        }
    }

    public void showText(string msg, NativeMethods.TextDuration duration = TextDuration.MT_LONG)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            NativeMethodsClass.CallStatic("toast", activity, msg, (int)duration);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log(msg);
        }
    }

    public int getVersionSDK()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return NativeMethodsClass.CallStatic<int>("getVersionSDK");
        }
        else
        {
            // A fixed level of 21 is reported off Android.
            return 21;
        }
    }
    #region Noitification

    public int SendNotification(int id, System.TimeSpan delay, string title, string message, Color smallIconColor, NotificationManager.NotificationIcon smallIcon = NotificationManager.NotificationIcon.Bell)
    {
        Debug.Log("ENVIA NOTIFICACION");
        NotificationManager.Send(id, delay, title, message, smallIconColor, smallIcon);
        // Returns 0 whatever the send does.
        return 0;
    }


    public void CancelNotification(int id)
    {
        NotificationManager.Cancel(id);
    }

    public void CancelAllNotifications()
    {
        NotificationManager.CancelAll();
    }

    #endregion
}
