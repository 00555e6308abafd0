/*
 * Main screen whose four need bars are refreshed from SGamePackageSave every five seconds of real
 * time, with buttons that start the bath, kitchen, playground and room scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TestMainScreenCtrl : MonoBehaviour
{
    [Header("End Action")]
    public UIPositionTween EndActionButton;

    [Header("Counters")]
    public Image Sleep;
    public Image Hygiene;
    public Image Hungry;
    public Image Happiness;


    //Unity functions
    private void Awake()
    {
        // Turns off multi-touch for the whole app, so only one finger registers.
        Input.multiTouchEnabled = false;
    }

    // Use this for initialization
    void Start()
    {
        // Started by name, so renaming UpdateValues breaks it.
        StartCoroutine("UpdateValues");
    }

    IEnumerator UpdateValues()
    {
        while(true)
        {
            // Stats use a 0–100 scale; dividing by 100 and clamping turns 75 into a 0.75 fill and
            // 130 into a full bar.
            Sleep.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_sleep / 100.0f);
            Hygiene.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hygiene / 100.0f);
            Hungry.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hungry / 100.0f);
            Happiness.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_happiness / 100.0f);

            // The real-time wait keeps the refresh running even when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(5);
        }
    }

    public void OpenBath()
    {
        SceneTask.StartBathScene();
    }

    public void OpenKitchen()
    {
        SceneTask.StartKitchenScene();
    }

    public void OpenPlayGround()
    {
        SceneTask.StartPlayGroundScene();
    }

    public void OpenRoom()
    {
        SceneTask.StartRoomScene();
    }
}
