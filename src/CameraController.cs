/*
 * Pans the camera sideways by an input direction scaled by velocityCamera and clamped to x in [-2,
 * 2], and eases it back to local x = 0 over 0.8 s. A manual pan stops any running return tween.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public float velocityCamera = 0.2f;
    bool tweening;

    float deltaTime;
    public void setMovementCamera(float _direction)
    {
        if (tweening)
        {
            iTween.Stop(gameObject);
        }
        // Example: from x = 1.9 with direction 1 and speed 0.2 the result is clamped to 2.0.
        float x = Mathf.Clamp(this.transform.localPosition.x + _direction * velocityCamera, -2.0f, 2.0f);

        this.transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }

    public void stopCamera()
    {
        tweening = true;
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.8, "islocal", true, "easetype", "easeOutQuad", "onComplete", "onComplete", "oncompletetarget", gameObject));
    }
    void onComplete()
    {
        tweening = false;
    }
}
