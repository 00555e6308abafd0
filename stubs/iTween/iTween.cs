// Stand-in for the iTween animation library (outside code, not rebuilt): MoveTo, ScaleTo, ValueTo, Stop, Init and Hash, run over the engine's frames.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween, added as a component to the object it animates. It waits "delay" seconds,
/// then moves from the value found at that moment to the target over "time" seconds, following
/// "easetype", looping as "looptype" says. Callbacks (onupdate, oncomplete) are sent with
/// SendMessage to their target object (the tweened object unless "...target" is given): a ValueTo's
/// onupdate with the current value, oncomplete with "oncompleteparams" when one is given. Argument
/// keys are matched without regard to case.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutQuad,
        easeInOutQuad,
        easeInSine,
        easeOutExpo,
        linear,
        easeOutBounce,
        easeInBack,
        easeOutElastic
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    private enum Kind
    {
        Idle,
        Move,
        Scale,
        Value
    }

    private Kind m_Kind = Kind.Idle;
    private Hashtable m_Args;
    private float m_Time = 1f;
    private float m_DelayLeft = 0f;
    private EaseType m_Ease = EaseType.easeOutExpo;
    private LoopType m_Loop = LoopType.none;
    private bool m_IsLocal = false;
    private bool m_Begun = false;
    private float m_Elapsed = 0f;
    private bool m_Forward = true;
    private bool m_Done = false;

    private Vector3 m_StartVector;
    private Vector3 m_EndVector;
    private object m_From;
    private object m_To;

    // ---------------------------------------------------------------- static API

    /// <summary>Builds the argument table from key, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Moves the object to "position" or to "x"/"y"/"z" (world space unless "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    /// <summary>Scales the object (localScale) to "scale" or to "x"/"y"/"z".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    /// <summary>Sends "onupdate" each frame with the value going from "from" to "to".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    /// <summary>Stops and removes every tween running on the object.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.m_Done = true;
            tween.enabled = false;
            Destroy(tween);
        }
    }

    /// <summary>Warms up on the object: a tween component is added and removed at once.</summary>
    public static void Init(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        iTween warm = target.AddComponent<iTween>();
        warm.m_Done = true;
        Destroy(warm);
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null || args == null)
        {
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(kind, args);
    }

    // ---------------------------------------------------------------- one tween

    private void Setup(Kind kind, Hashtable args)
    {
        m_Kind = kind;
        m_Args = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in args)
        {
            m_Args[entry.Key.ToString()] = entry.Value;
        }
        m_Time = Has("time") ? ToFloat(m_Args["time"]) : 1f;
        m_DelayLeft = Has("delay") ? ToFloat(m_Args["delay"]) : 0f;
        m_IsLocal = Has("islocal") && Convert.ToBoolean(m_Args["islocal"]);
        m_Ease = Has("easetype") ? ParseEnum(m_Args["easetype"], EaseType.linear) : EaseType.easeOutExpo;
        m_Loop = Has("looptype") ? ParseEnum(m_Args["looptype"], LoopType.none) : LoopType.none;
        m_From = Has("from") ? m_Args["from"] : null;
        m_To = Has("to") ? m_Args["to"] : null;
    }

    private void Update()
    {
        if (m_Done || m_Kind == Kind.Idle)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (m_DelayLeft > 0f)
        {
            m_DelayLeft -= dt;
            if (m_DelayLeft > 0f)
            {
                return;
            }
            dt = -m_DelayLeft;
            m_DelayLeft = 0f;
        }
        if (!m_Begun)
        {
            m_Begun = true;
            Begin();
        }
        m_Elapsed += dt;
        float linear = m_Time <= 0f ? 1f : Mathf.Clamp01(m_Elapsed / m_Time);
        float fraction = m_Forward ? linear : 1f - linear;
        ApplyFraction(Evaluate(m_Ease, fraction));
        SendUpdate(Evaluate(m_Ease, fraction));
        if (linear < 1f)
        {
            return;
        }
        switch (m_Loop)
        {
            case LoopType.pingPong:
                m_Elapsed = 0f;
                m_Forward = !m_Forward;
                break;
            default:
                m_Done = true;
                SendCallback("oncomplete");
                Destroy(this);
                break;
        }
    }

    /// <summary>Reads the start values when the tween begins (after its delay).</summary>
    private void Begin()
    {
        switch (m_Kind)
        {
            case Kind.Move:
                m_StartVector = m_IsLocal ? transform.localPosition : transform.position;
                m_EndVector = TargetVector(m_StartVector, "position");
                break;
            case Kind.Scale:
                m_StartVector = transform.localScale;
                m_EndVector = TargetVector(m_StartVector, "scale");
                break;
        }
    }

    private Vector3 TargetVector(Vector3 start, string wholeKey)
    {
        Vector3 end = start;
        if (Has(wholeKey))
        {
            end = (Vector3)m_Args[wholeKey];
        }
        if (Has("x")) end.x = ToFloat(m_Args["x"]);
        if (Has("y")) end.y = ToFloat(m_Args["y"]);
        if (Has("z")) end.z = ToFloat(m_Args["z"]);
        return end;
    }

    private void ApplyFraction(float f)
    {
        switch (m_Kind)
        {
            case Kind.Move:
                {
                    Vector3 v = m_StartVector + (m_EndVector - m_StartVector) * f;
                    if (m_IsLocal)
                    {
                        transform.localPosition = v;
                    }
                    else
                    {
                        transform.position = v;
                    }
                    break;
                }
            case Kind.Scale:
                transform.localScale = m_StartVector + (m_EndVector - m_StartVector) * f;
                break;
        }
    }

    private void SendUpdate(float f)
    {
        if (!Has("onupdate"))
        {
            return;
        }
        object value = null;
        if (m_Kind == Kind.Value)
        {
            value = InterpolateValue(f);
        }
        Send("onupdate", value, value != null);
    }

    /// <summary>The current value of a ValueTo between its numbers "from" and "to".</summary>
    private object InterpolateValue(float f)
    {
        float fa = ToFloat(m_From);
        float fb = ToFloat(m_To);
        return fa + (fb - fa) * f;
    }

    private void SendCallback(string key)
    {
        if (!Has(key))
        {
            return;
        }
        bool hasParams = Has(key + "params");
        Send(key, hasParams ? m_Args[key + "params"] : null, hasParams);
    }

    private void Send(string key, object value, bool withValue)
    {
        object method = m_Args[key];
        GameObject target = gameObject;
        if (Has(key + "target") && m_Args[key + "target"] is GameObject)
        {
            target = (GameObject)m_Args[key + "target"];
        }
        if (target == null || method == null)
        {
            return;
        }
        if (withValue)
        {
            target.SendMessage(method.ToString(), value);
        }
        else
        {
            target.SendMessage(method.ToString());
        }
    }

    private bool Has(string key)
    {
        return m_Args.ContainsKey(key) && m_Args[key] != null;
    }

    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static T ParseEnum<T>(object value, T fallback) where T : struct
    {
        if (value is T)
        {
            return (T)value;
        }
        T parsed;
        return Enum.TryParse(value.ToString(), true, out parsed) ? parsed : fallback;
    }

    // ---------------------------------------------------------------- easing

    private static float Evaluate(EaseType ease, float t)
    {
        const double half = Math.PI / 2.0;
        const float back = 1.70158f;
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeOutQuad: return -t * (t - 2f);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseType.easeInSine: return 1f - (float)Math.Cos(t * half);
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInBack: return (back + 1f) * t * t * t - back * t * t;
            case EaseType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t * 10.0 - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
            default: return t;
        }
    }

    private static float Bounce(float t)
    {
        const float n = 7.5625f;
        const float d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
