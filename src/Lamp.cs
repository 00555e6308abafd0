/*
 * Lets a tap or click toggle the light of the ControllerRoom whose onNameTag broadcast last
 * matched this object's tag.
 */
using UnityEngine;

public class Lamp : MonoBehaviour {

	private ControllerRoom controllerRoom;

	private bool statusObject;

	// Use this for initialization
	void Start () {
		ControllerRoom.onNameTag += activeObject;
	}

	void OnDestroy(){
		// Unsubscribes so the static event keeps no reference to a destroyed lamp.
		ControllerRoom.onNameTag -= activeObject;
	}

	
	// Update is called once per frame
	void Update () {

		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) {
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				
				RaycastHit lHit = new RaycastHit ();
				
				// Matches the hit by name rather than by reference, and ignores taps that land on
				// UI elements.
				if (Physics.Raycast (ray, out lHit) && lHit.transform.name == this.gameObject.transform.name) {
					if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch (0).fingerId)){
						switchLight ();
					}
				}
			}
		}
	}

	void OnMouseDown(){
		if (statusObject) {
			switchLight();
		}
	}

	/// <summary>
	/// Does nothing until a matching tag has set controllerRoom, so the touch path needs no
	/// statusObject check.
	/// </summary>
	void switchLight(){
		if (controllerRoom != null) {
			controllerRoom.turnOnOffLight ();
		}
	}

	public void activeObject(string _tag, ControllerRoom _controllerRoom){
		if (_tag == this.gameObject.tag) {
			statusObject = true;
			controllerRoom = _controllerRoom;
		} else {
			statusObject = false;
			controllerRoom = null;
		}
	}
}
