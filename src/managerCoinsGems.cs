/*
 * Animates a burst of child icons in two legs. setCoinsGems shows every child at the centre with
 * the coin or gem sprite and tweens it outward. When that tween ends, expandComplete retargets it
 * to the coins or gems panel with a staggered delay. The second completion runs hideCoinsGems,
 * which restores the tween settings, hides the child and notifies ShopMainScreenBehaviour.
 * elementsArray, fromInit, toInit and easeInit are index-aligned lists of each child and its
 * original tween settings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class managerCoinsGems : MonoBehaviour {

	public Sprite coinSprite;
	public Sprite gemSprite;

	private GameObject parent;

	private Vector3 coinPanelPosition;
	private Vector3 gemPanelPosition;

	private List<GameObject> elementsArray; 

	private ShopMainScreenBehaviour.typeElement type;

	/// <summary>
	/// Counts icons that finished their second leg; reaching the list size ends the run and clears
	/// the lists.
	/// </summary>
	private int countElements = 0;

	private List<Vector3> fromInit;
	private List<Vector3> toInit;
	private List<EaseType> easeInit;

	// Use this for initialization
	void Awake () {

		elementsArray = new List<GameObject> ();
		fromInit = new List<Vector3> ();
		toInit = new List<Vector3> ();
		easeInit = new List<EaseType> ();
	
		// Fixed local targets for the coins and gems panels, mirrored left and right at the same
		// height.
		coinPanelPosition = new Vector3 (-176, 341);
		gemPanelPosition = new Vector3 (176, 341);
	}

	public void setCoinsGems( GameObject _parent,ShopMainScreenBehaviour.typeElement _type ){

		// A run still playing starts again: its elements get their saved tween settings back and
		// the count of landed elements restarts.
		for (int i = 0; i < elementsArray.Count; i++) {
			elementsArray [i].GetComponent<UIPositionTween> ().From = (Vector2)fromInit[i];
			elementsArray [i].GetComponent<UIPositionTween> ().To = (Vector2)toInit[i];
			elementsArray [i].GetComponent<UIPositionTween> ().Ease = easeInit[i];
			elementsArray [i].GetComponent<UIPositionTween> ().Delay = 0;
		}
		countElements = 0;
		elementsArray.Clear ();

		fromInit.Clear();
		toInit.Clear ();
		easeInit.Clear ();

		// Placeholder sprite, made only when the type is neither coins nor gems.
		Sprite _sprite = null;

		type = _type;

		parent = _parent;

		if (_type == ShopMainScreenBehaviour.typeElement.TE_COINS) {
			_sprite = coinSprite;
		} else if (_type == ShopMainScreenBehaviour.typeElement.TE_GEMS) {
			_sprite = gemSprite;
		} else {
			_sprite = Sprite.Create (new Texture2D(100, 100), new Rect(), new Vector2());
		}

		for (int i = 0; i < this.transform.childCount; i++) {

			// Copying i gives each delegate its own value instead of the shared loop variable.
			int index = i;

			GameObject _el = this.transform.GetChild (i).gameObject;
			_el.SetActive (true);
			_el.transform.localPosition = Vector3.zero;
			_el.GetComponent<Image> ().overrideSprite = _sprite;
			_el.GetComponent<UIPositionTween> ().PlayTween (false);
			// Listeners left by a run still playing are dropped first.
			_el.GetComponent<UIPositionTween> ().OnCompleted.RemoveAllListeners ();
			_el.GetComponent<UIPositionTween> ().OnCompleted.AddListener( delegate(){

				expandComplete(index);
			});

			elementsArray.Add (_el);

			// These are the values that hideCoinsGems and the next setCoinsGems put back after
			// expandComplete overwrites From, To, Ease and Delay; Duration is not among them and
			// keeps the 0.6 set there.
			fromInit.Add( (Vector3)_el.GetComponent<UIPositionTween> ().From );
			toInit.Add( (Vector3)_el.GetComponent<UIPositionTween> ().To );
			easeInit.Add( _el.GetComponent<UIPositionTween> ().Ease );
		}
	}

	private void expandComplete( int index ){

		// A type other than coins or gems flies to the local origin.
		Vector3 _pos = Vector3.zero;

		if (type == ShopMainScreenBehaviour.typeElement.TE_COINS) {
			_pos = coinPanelPosition;
		} else if (type == ShopMainScreenBehaviour.typeElement.TE_GEMS) {
			_pos = gemPanelPosition;
		}

		GameObject element = elementsArray [index];

		// Swapping the listener makes this tween's next completion go to hideCoinsGems instead of
		// back to expandComplete.
		element.GetComponent<UIPositionTween> ().OnCompleted.RemoveAllListeners ();
		element.GetComponent<UIPositionTween> ().OnCompleted.AddListener (delegate() {

			hideCoinsGems (index);
		});

		// The second leg starts wherever the first one left the icon.
		element.GetComponent<UIPositionTween> ().From = (Vector2)element.transform.localPosition;
		element.GetComponent<UIPositionTween> ().To = (Vector2)_pos;
		// The delay staggers arrivals by index, so child 6 waits 6/30 = 0.2 seconds.
		element.GetComponent<UIPositionTween> ().Delay = (float)index / 30;
		element.GetComponent<UIPositionTween> ().Duration = 0.6f;
		element.GetComponent<UIPositionTween> ().Ease = EaseType.EaseInExpo;
		element.GetComponent<UIPositionTween> ().PlayTween (true);
	}

	private void hideCoinsGems (int index) {

		countElements++;

		elementsArray [index].GetComponent<UIPositionTween> ().OnCompleted.RemoveAllListeners ();

		elementsArray [index].GetComponent<UIPositionTween> ().From = (Vector2)fromInit[index]; 
		elementsArray [index].GetComponent<UIPositionTween> ().To = (Vector2)toInit[index];
		elementsArray [index].GetComponent<UIPositionTween> ().Ease = easeInit[index];
		elementsArray [index].GetComponent<UIPositionTween> ().Delay = 0;

		elementsArray [index].SetActive (false);

		// The last icon to land ends the run and empties the per-run lists.
		if (countElements >= elementsArray.Count) {
			countElements = 0;
			elementsArray.Clear ();

			fromInit.Clear();
			toInit.Clear ();
			easeInit.Clear ();
		}

		// This runs for every icon, not only the last one.
		parent.GetComponent<ShopMainScreenBehaviour>().activeCoinGemPanel( type );
	}
}
