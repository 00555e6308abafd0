/*
 * Gives the rigidbody one strong downward push at start and destroys the object after 1.5 seconds.
 */
using UnityEngine;

public class ParticleRain : MonoBehaviour {

	// Use this for initialization
	void Start () {

        Destroy(gameObject, 1.5f);

        Rigidbody m_rigidBody = GetComponent<Rigidbody>();

        m_rigidBody.AddForce(Vector3.down * 950f, ForceMode.Acceleration);

    }
	
}
