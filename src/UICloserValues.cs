/*
 * Shows the four need meters as image fill amounts and keeps them in step with
 * SGameIA.OnParameterChanged. Start subscribes and reads the saved values. Each change re-reads
 * all four from the save, and a gain plays a burst on the matching button's particle system.
 * SetMode shows only the control for one property. Every reference is optional and skipped when it
 * is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICloserValues : MonoBehaviour 
{

    [Header("Controls")]
    public GameObject   SleepCtrl;
    public GameObject   HygieneCtrl;
    public GameObject   HungryCtrl;
    public GameObject   HappinessCtrl;

    [Header("Counters")]
    public UnityEngine.UI.Image Sleep;
    public UnityEngine.UI.Image Hygiene;
    public UnityEngine.UI.Image Hungry;
    public UnityEngine.UI.Image Happiness;

    [Header("Button Particle Systems")]
    public ParticleSystem SleepPS;
    public ParticleSystem HygienePS;
    public ParticleSystem HungryPS;
    public ParticleSystem HappinessPS;

    // Use this for initialization
    void Start () 
	{
        SGameIA.OnParameterChanged += ValueChanged;

        if (Sleep != null)
        {
            // Saved values use a 0 to 100 scale. Dividing by 100 and clamping maps 75 to 0.75, and
            // anything above 100 to a full bar.
            Sleep.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_sleep / 100f);
        }
        if (Hygiene != null)
        {
            Hygiene.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hygiene / 100f);
        }
        if (Hungry != null)
        {
            Hungry.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hungry / 100f);
        }
        if (Happiness != null)
        {
            Happiness.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_happiness / 100f);
        }
	}

    void OnDestroy()
    {
        // The event is static, so a destroyed object would otherwise stay on it.
        SGameIA.OnParameterChanged -= ValueChanged;
    }

    /// <summary>
    /// Activates the control for the given property and deactivates the other three. A property
    /// outside these four hides them all.
    /// </summary>
    public void SetMode(SGameIA.IAProperty property)
    {
        if (SleepCtrl != null)
        {
            SleepCtrl.SetActive(property == SGameIA.IAProperty.Sleep);
        }
        if (HygieneCtrl != null)
        {
            HygieneCtrl.SetActive(property == SGameIA.IAProperty.Hygiene);
        }
        if (HungryCtrl != null)
        {
            HungryCtrl.SetActive(property == SGameIA.IAProperty.Hungry);
        }
        if (HappinessCtrl != null)
        {
            HappinessCtrl.SetActive(property == SGameIA.IAProperty.Happiness);
        }
    }

    public void ValueChanged(SGameIA.IAProperty property, int amount)
    {
        // All four bars are refreshed whichever property changed, because the values are read
        // straight from the save.
        if (Sleep != null)
        {
            Sleep.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_sleep / 100f);
        }
        if (Hygiene != null)
        {
            Hygiene.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hygiene / 100f);
        }
        if (Hungry != null)
        {
            Hungry.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hungry / 100f);
        }
        if (Happiness != null)
        {
            Happiness.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_happiness / 100f);
        }

        // A loss updates the bars only. Zero and gains go on to emit 50 particles on the matching
        // system.
        if(amount < 0)
        {
            return;
        }

        switch(property)
        {
            case SGameIA.IAProperty.Sleep:
                if (SleepPS != null)
                    SleepPS.Emit(50);
                break;
            case SGameIA.IAProperty.Hygiene:
                if (HygienePS != null)
                    HygienePS.Emit(50);
                break;
            case SGameIA.IAProperty.Hungry:
                if (HungryPS != null)
                    HungryPS.Emit(50);
                break;
            case SGameIA.IAProperty.Happiness:
                if (HappinessPS != null)
                    HappinessPS.Emit(50);
                break;
        }
    }
}
