/*
 * Plays the attached scale tween after a random delay, and schedules the next play each time
 * finishReverseTween is called.
 */
using UnityEngine;

public class ButtonXmasEvent : MonoBehaviour {
    private UIScaleTween tweenScale;
    public int maxTime = 10;
    public int minTime = 5;

	// Use this for initialization
	void Start () {
        tweenScale = GetComponent<UIScaleTween>();
        // Integer Random.Range excludes maxTime, so the default values give whole delays from 5 to
        // 9 seconds.
        int randomTime = Random.Range(minTime, maxTime);
        Invoke("playScale", randomTime);
	}

    void playScale()
    {
        tweenScale.PlayTween();
    }

    public void finishReverseTween()
    {
        int randomTime = Random.Range(minTime, maxTime);
        Invoke("playScale", randomTime);
    }
}
