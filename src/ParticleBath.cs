/*
 * Plays this object's particles whenever ControllerBath raises onNameTag with this object's tag.
 * It subscribes in Start and unsubscribes when destroyed.
 */
using UnityEngine;

public class ParticleBath : MonoBehaviour {

    private ParticleSystem particles;
    
	// Use this for initialization
	void Start () {

        particles = GetComponent<ParticleSystem>();
        ControllerBath.onNameTag += activateObject;
    }

    void OnDestroy() {
        ControllerBath.onNameTag -= activateObject;
    }

    void activateObject(string _tag, ControllerBath _controllerBath) {

        if (_tag == gameObject.tag) {
            particles.Play();
        }
    }

}
