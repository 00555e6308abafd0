using UnityEngine;

public class ParticleSystemFly : MonoBehaviour {

    public Vector3 speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // speed is in degrees per second on each axis.
        transform.Rotate(speed * Time.deltaTime);

    }
}
