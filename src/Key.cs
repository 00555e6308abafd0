using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


[RequireComponent(typeof(Image))]
[RequireComponent(typeof(AudioSource))]
public class Key : MonoBehaviour, IPointerDownHandler , IPointerEnterHandler, IPointerExitHandler , IPointerUpHandler
{
	public Sprite Pressed;
	public Sprite Unpressed;
	public UnityEvent OnPressed;


    AudioSource m_AudioSource;

    /// <summary>
    /// Static, so one press is shared by every key: sliding the pointer onto another key plays it
    /// as a glissando.
    /// </summary>
    public static bool KeyPressed = false;
	Image image;

	// Use this for initialization
	void Start () {

		image = GetComponent<Image> ();
		m_AudioSource = GetComponent<AudioSource> ();
	}


    // Trigger when mouse is pressed over a key
    public void OnPointerDown(PointerEventData eventData)
    {
        KeyPressed = true;
        image.sprite = Pressed;
        m_AudioSource.Play();
        OnPressed.Invoke();
    }

    // Trigger when mouse if over a key after being pressed
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Only sounds when a press is in progress, so hovering without pressing does nothing.
        if (KeyPressed)
        {
            image.sprite = Pressed;
            m_AudioSource.Play();
            OnPressed.Invoke();
        }
    }

    // Trigger when mouse exit the key area
    public void OnPointerExit(PointerEventData eventData)
    {
        // Also when the press was released on this key: the release went to the key first pressed.
        image.sprite = Unpressed;
    }

    // Trigger when mouse button is released
    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing on any key clears the shared flag for all keys.
        KeyPressed = false;
        image.sprite = Unpressed;
    }
}
