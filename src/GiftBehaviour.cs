using UnityEngine;

/// <summary>
/// Start is empty, so this component currently adds no behaviour to its object.
/// </summary>
public class GiftBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
