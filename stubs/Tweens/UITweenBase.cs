// Stand-in for the UI tween package's shared tween timing (outside code, not rebuilt): play, reverse, delay, ease, completion events.
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Timing shared by every UI tween component. A tween runs over the engine's frames (Update,
/// Time.deltaTime) from From (progress 0) to To (progress 1) after Delay seconds, or back when
/// reversed. OnCompleted fires when a forward play ends, OnCompletedReverse when a reverse ends.
/// Completion is only ever raised from Update, so a listener added right after PlayTween is heard.
/// </summary>
public abstract class UITweenBase : MonoBehaviour
{
    public float Delay = 0f;
    public float Duration = 0.5f;
    public EaseType Ease = EaseType.Linear;

    public UnityEvent OnCompleted = new UnityEvent();
    public UnityEvent OnCompletedReverse = new UnityEvent();

    /// <summary>Linear time fraction, 0 at From and 1 at To.</summary>
    private float m_Progress = 0f;
    /// <summary>+1 while playing forward, -1 while reversing, 0 when idle.</summary>
    private int m_Direction = 0;
    private float m_DelayLeft = 0f;
    /// <summary>True after a forward play was asked for, false after a reverse or a reset.</summary>
    private bool m_Played = false;
    /// <summary>True once the current run has passed its delay.</summary>
    private bool m_Begun = false;

    /// <summary>Writes the value of the eased fraction (0 = From, 1 = To) to the object.</summary>
    protected abstract void ApplyTween(float eased, float linear);

    /// <summary>Called when a play or reverse begins moving (after its delay).</summary>
    protected virtual void OnTweenBegin(int direction)
    {
    }

    /// <summary>Called when a play or reverse reaches its end.</summary>
    protected virtual void OnTweenEnd(int direction)
    {
    }

    public void PlayTween()
    {
        PlayTween(false);
    }

    /// <summary>
    /// Plays forward. With restart, or when the tween already sits at its end, it starts again from
    /// From; otherwise it goes on from where it is (for example half way through a reverse).
    /// </summary>
    public void PlayTween(bool restart)
    {
        m_Played = true;
        if (restart || m_Progress >= 1f)
        {
            m_Progress = 0f;
            Apply();
        }
        StartRun(1);
    }

    /// <summary>
    /// Plays backward to From. A tween that sits at From is first put at To, so the reverse is seen.
    /// </summary>
    public void ReverseTween()
    {
        m_Played = false;
        if (m_Progress <= 0f)
        {
            m_Progress = 1f;
            Apply();
        }
        StartRun(-1);
    }

    /// <summary>Reverses a played tween, plays one that is not.</summary>
    public void ToggleTween()
    {
        if (m_Played)
        {
            ReverseTween();
        }
        else
        {
            PlayTween(false);
        }
    }

    /// <summary>Stops where it is, with no completion event.</summary>
    public void Stop()
    {
        if (m_Direction != 0)
        {
            int direction = m_Direction;
            m_Direction = 0;
            OnTweenEnd(direction);
        }
    }

    /// <summary>True once played forward, until reversed or reset.</summary>
    public bool isPlayed()
    {
        return m_Played;
    }

    /// <summary>Stops and puts the object back at From.</summary>
    public void ResetPositions()
    {
        Stop();
        m_Played = false;
        m_Progress = 0f;
        Apply();
    }

    private void StartRun(int direction)
    {
        if (m_Direction != 0)
        {
            OnTweenEnd(m_Direction);
        }
        m_Direction = direction;
        m_DelayLeft = Delay;
        m_Begun = false;
    }

    private void Apply()
    {
        ApplyTween(EaseTypeCurves.Evaluate(Ease, m_Progress), m_Progress);
    }

    protected virtual void Update()
    {
        if (m_Direction == 0)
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
            OnTweenBegin(m_Direction);
        }
        if (Duration <= 0f)
        {
            m_Progress = m_Direction > 0 ? 1f : 0f;
        }
        else
        {
            m_Progress += m_Direction * dt / Duration;
        }
        bool finished = false;
        if (m_Progress >= 1f && m_Direction > 0)
        {
            m_Progress = 1f;
            finished = true;
        }
        else if (m_Progress <= 0f && m_Direction < 0)
        {
            m_Progress = 0f;
            finished = true;
        }
        Apply();
        if (!finished)
        {
            return;
        }
        int direction = m_Direction;
        m_Direction = 0;
        OnTweenEnd(direction);
        // A listener may start the tween again; the state above is already idle, so it can.
        if (direction > 0)
        {
            OnCompleted.Invoke();
        }
        else
        {
            OnCompletedReverse.Invoke();
        }
    }
}
