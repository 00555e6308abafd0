using System.Collections;
using UnityEngine;

/// <summary>
/// The pet's idle variations. While started, it waits a random time and then plays one variation
/// through Standard, chosen by the pet's status and needs. Standard stops it when the variation
/// plays, and the variation's end (Standard.endIdlePocoyo) starts it again.
/// </summary>
public class Idle : MonoBehaviour
{
    // Animator values of the idle variations. TypeIdle: plain idles 1 to Idle_5.
    public const int Idle_5 = 5;
    // typeIdleTired: sleepy.
    public const int somonoliento_1 = 1;
    // TypeIdleStatus: smelly and hungry.
    public const int maloliente_1 = 1;
    public const int hambriento_Idle_2 = 2;

    // Needs below this show their own variation (the same line as the hygiene flies).
    private const int LOW_NEED = 35;

    // Seconds between two variations.
    private const float MIN_TIME = 4f;
    private const float MAX_TIME = 8f;

    private Standard m_Standard;
    private Coroutine m_Coroutine;

    public void startCoroutinePocoyo()
    {
        stopCoroutinePocoyo();
        // Unity does not run coroutines on an inactive object.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (m_Standard == null)
        {
            m_Standard = GetComponent<Standard>();
        }
        m_Coroutine = StartCoroutine(idleVariations());
    }

    public void stopCoroutinePocoyo()
    {
        if (m_Coroutine != null)
        {
            StopCoroutine(m_Coroutine);
            m_Coroutine = null;
        }
    }

    /// <summary>
    /// Standard's idle methods act only in an idle state; elsewhere the loop waits and tries again.
    /// </summary>
    IEnumerator idleVariations()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(MIN_TIME, MAX_TIME));

            SGamePackageSave save = SGamePackageSave.GetInstance();
            if (m_Standard.getStatusPocoyo() == Standard.TIRED_POCOYO)
            {
                m_Standard.IdlePocoyoTired(somonoliento_1);
            }
            else if (save.m_hygiene < LOW_NEED)
            {
                m_Standard.IdlePocoyoStatus(maloliente_1);
            }
            else if (save.m_hungry < LOW_NEED)
            {
                m_Standard.IdlePocoyoStatus(hambriento_Idle_2);
            }
            else
            {
                m_Standard.IdlePocoyo(Random.Range(1, Idle_5 + 1));
            }
        }
    }
}
