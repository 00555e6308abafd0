using System.Collections.Generic;
using UnityEngine;

public class SInvokeManager : MonoBehaviour{
	static SInvokeManager instance = null;

	public struct mapInvoke{//holder for data
		public string method;
		public float delay;
		public GameObject parent;
		public System.Object[] parameters;
		
		public mapInvoke(GameObject parent, string m,float d, object[] parameters=null){method=m;delay=d;this.parent=parent; this.parameters=parameters;}
		public mapInvoke setD(float d){delay=d;return this;}
	}
	
	List<mapInvoke> m_ListInvoke =null;//list of objects to apply that a timer to
	
	public static SInvokeManager GetInstance(){
		
		if(instance==null){
			GameObject go = new GameObject ("SInvokeManager");
			DontDestroyOnLoad (go);
			instance=go.AddComponent<SInvokeManager>();
			}
		return instance;

		}
	private bool m_UpdateInvoke;
	// Use this for initialization
	void Awake(){
		m_ListInvoke=new List<mapInvoke>();
	}
	
	
	//invoke a second method once one is called - use for delay stuff
	public void invokeMethod(GameObject parent, string method, float delay,object[] parameters=null){
		// Adding any invoke also restarts the timer, even after pauseInvoke.
		m_UpdateInvoke=true;
		m_ListInvoke.Add(new mapInvoke(parent,method,delay,parameters));
	}
	
	public void cancelInvoke(){//cancel current invokes
		m_ListInvoke.Clear();
	}
	
	public void pauseInvoke(){//pause current invokes
		m_UpdateInvoke =false;
	}
	
	public void resumeInvoke(string method=""){//resumes all paused invokes
		m_UpdateInvoke =true;
	}
	
	void callMethod(mapInvoke map){
		//call method here - once delay overs
		GameObject parent =map.parent;
		// If the parent was destroyed, the entry is still removed without calling anything.
		if(parent!=null){
			parent.SendMessage (map.method,map.parameters);//send a message to the parent with custom data paramaters
		}
	}
	
	
	void Update(){//update the timer and call corresponding methods
		if(m_UpdateInvoke&&m_ListInvoke!=null&&m_ListInvoke.Count>0){
			// Walks backwards so RemoveAt does not shift entries that are still unvisited.
			for(int i= m_ListInvoke.Count-1;i>-1;i-- ){
				float d = m_ListInvoke[i].delay;
				d-=Time.deltaTime;
				if(d<=0){
					// Removed before the call, as the called method may cancel the invokes; the walk
					// then goes on only over what is left.
					mapInvoke map = m_ListInvoke[i];
					m_ListInvoke.RemoveAt(i);
					callMethod(map);
					if(i>m_ListInvoke.Count){
						i=m_ListInvoke.Count;
					}
				}else{
					// mapInvoke is a struct, so setD returns a copy that has to be stored back.
					m_ListInvoke[i]=m_ListInvoke[i].setD(d);
				}
			}
		}
	}
}
