/*
 * Controls one constellation of star toggles whose open state lives in the shared save array
 * ActiveStars, starting at StarArrayOffset. Start loads that state into the toggles.
 * OpenStartWithIndex spends one remaining star to open a star, saves, and raises the UnityEvents
 * that the panel listens to: opened, no star left, and constellation completed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Firebase.Analytics;

public class ConstelationCtrl : MonoBehaviour {
	
	[System.Serializable]
	public struct Star{
		public GameObject  starObject;
		public bool isOpen;
	}

	public UnityEvent openStart;
	public UnityEvent openNoStar;
	public UnityEvent constelationCompleted;

	//Desplaza el indice en el otro vector de abiertas // Para usar en las abiertas mas rapido y seguido
	public int StarArrayOffset;

	public GameObject particleSystemObject;
	public ParticleSystem particleSystem;
	public Star[] Stars;

	// Use this for initialization
	void Start () {
		SGamePackageSave save = SGamePackageSave.GetInstance();
		for (int i = 0; i < Stars.Length; i++) {
			// Star i maps to ActiveStars[i + StarArrayOffset], so an offset of 5 makes star 2 read
			// slot 7. ActiveStars must reach offset plus Stars.Length.
			Stars[i].isOpen = save.m_inventory.ActiveStars[i+StarArrayOffset];
			Stars[i].starObject.GetComponent<Toggle>().isOn = Stars[i].isOpen;
			// A toggle is clickable only while stars remain and its star is still closed.
			Stars[i].starObject.GetComponent<Toggle>().interactable = save.m_RemainStarts > 0 && !Stars[i].isOpen;
		}
	}

	/// <summary>
	/// The completed event fires only when every star is open; an empty Stars array would fire it
	/// at once.
	/// </summary>
	void CheckCompleted(){
		foreach(Star star in Stars)
		{
			if(!star.isOpen){
				return;
			}
		}
		constelationCompleted.Invoke();
	}

	//Function - Open Star with array Index
	public void OpenStartWithIndex(int index){
		// With no stars left, only openNoStar fires, and no state changes or save occurs.
		if ( SGamePackageSave.GetInstance().m_RemainStarts <= 0 ) {
			openNoStar.Invoke();
			return;
		}

		// An out-of-range or already open index is ignored without spending a star.
		if(index>=0 && index < Stars.Length && !(Stars[index].isOpen)){
			Stars [index].isOpen = true;
			Vector3 starPos = this.transform.TransformPoint (Stars[index].starObject.transform.localPosition);
			particleSystemObject.transform.position = starPos;
			particleSystem.Emit (50);

			// Completion is checked from the local isOpen flags, before ActiveStars and the star
			// count are updated and saved below.
			CheckCompleted();

			SGamePackageSave.GetInstance().m_inventory.ActiveStars[index+StarArrayOffset] = true;
			SGamePackageSave.GetInstance().m_RemainStarts--;
            SSaveLoad.save();
            // Once the last star is spent, every remaining closed toggle becomes locked.
            ToggleStarsInteractive (SGamePackageSave.GetInstance().m_RemainStarts != 0);

            SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_CONSTELACION_COLOCAESTRELLA, (index+StarArrayOffset).ToString("00"));
            // The total event is sent only when the player is at level 30 or above and has no
            // stars left.
            if ( SGamePackageSave.GetInstance().m_Level >= 30 && SGamePackageSave.GetInstance().m_RemainStarts <= 0 )
            {
                SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_CONSTELACION_TOTAL);
            }

            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_NUEVA_ESTRELLA, false);
			openStart.Invoke();
		}
	}
	// Toggle Stars Interactable
	public void ToggleStarsInteractive(bool enable){
		// Applies the same rule as Start: a toggle is clickable only if enabled and its star is
		// not open.
		for(int i=0;i<Stars.Length;i++) Stars[i].starObject.GetComponent<Toggle>().interactable = (enable&&!Stars[i].isOpen);
	}

}
