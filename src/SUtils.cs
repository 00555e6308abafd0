using UnityEngine.UI;

/// <summary>
/// Helpers for the UI. getStringFromXml fills a Text with a key's text from the language file,
/// through Translation.
/// </summary>
public class SUtils
{
    private static SUtils instance = null;

    public static SUtils GetInstance()
    {
        if (instance == null)
        {
            instance = new SUtils();
        }
        return instance;
    }

    /// <summary>
    /// Sets the label's text to the key's text in the device language (the key itself when the
    /// table lacks it). A missing label is ignored.
    /// </summary>
    public void getStringFromXml(Text text, string key)
    {
        if (text == null)
        {
            return;
        }
        text.text = Translation.GetInstance().getString(key);
    }
}
