/// <summary>
/// The toast lengths for NativeMethods.showText; the int value is passed to the Android plugin
/// (0 short, 1 long, as Android's toast lengths).
/// </summary>
public partial class NativeMethods
{
    public enum TextDuration
    {
        MT_SHORT = 0,
        MT_LONG = 1
    }
}
