/*
 * Fills the Text component on this object with a localized string, looked up by key through
 * SUtils.getStringFromXml. The key is m_NameProperty at Start and after resetTranslate, or any
 * name passed to setTranslate.
 */
using UnityEngine;
using UnityEngine.UI;

public class STranslation : MonoBehaviour {

	#region TRANSLATE
	[System.Serializable]
	public enum Scene {
		N_NONE,
		N_INTRO,
		N_MAIN,
		N_WORKSHOP,
		N_PLAY,

	};

	[System.Serializable]
	public enum Nodes {
		N_SKILL,
	};

	[System.Serializable]
	public struct SceneValue{
		public Scene scene;
		public string value;
	}

	[System.Serializable]
	public struct NodesValue{
		public Nodes node;
		public string value;
	}
	#endregion

	public string m_NameProperty;

	public SceneValue m_Scene;
	public NodesValue[] m_Node;

	// Use this for initialization
	void Start ()
	{		
		initTranslate ();
	}

	private void initTranslate(){

		Text ui = gameObject.GetComponent<Text> ();
		// Keys are lower-cased before lookup, so "Play" and "play" resolve to the same entry.
		SUtils.GetInstance().getStringFromXml (ui, m_NameProperty.ToLower());
	}

	public void resetTranslate(){
		this.initTranslate ();
	}

    public void setTranslate(string name)
    {
        Text ui = gameObject.GetComponent<Text>();
        SUtils.GetInstance().getStringFromXml(ui, name.ToLower());
    }
}
