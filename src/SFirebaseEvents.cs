/*
 * Sends gameplay analytics to Firebase through a lazily created singleton that survives scene
 * loads. Enum values are turned into event names by indexing parallel string arrays, and some
 * names get a suffix such as an item name or a level band. Feature usage is timed one feature at a
 * time: startEvent and endEvent add elapsed seconds per feature to a list. When the app pauses, a
 * once-a-day status summary is sent, then each timed total is logged in minutes and the list is
 * cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

public class SFirebaseEvents : MonoBehaviour {
	/// <summary>
	/// The order of these values must match firebaseEventsName, because each value's integer is
	/// used as the index into that array.
	/// </summary>
	public enum FirebaseEvents {
		FE_COMPRA_ROPA,
		FE_COMPRA_DISFRAZ,
		FE_COMPRA_DECORACION,
		FE_COMPRA_PURCHASE,
		FE_TUTORIAL_INIT,
		FE_TUTORIAL_STEP,
		FE_TUTORIAL_END,
		FE_CONSTELACION_ESTRELLASSINCOLOCAR,
		FE_CONSTELACION_COLOCAESTRELLA,
		FE_CONSTELACION_TOTAL,
		FE_PUBLI_VIDEOREWARD_TRUE,
		FE_PUBLI_VIDEOREWARD_FALSE,
		FE_PERSONALIDAD_PULCRITUD,
		FE_PERSONALIDAD_ACTIVIDAD,
		FE_PERSONALIDAD_SALUD,
		FE_PERSONALIDAD_HUMOR,
		FE_VIDEOVIEW,
		FE_BUY_3_EPI,
		FE_BUY_5_EPI,
		FE_BUY_10_EPI,
		FE_BUY_ILIM_EPI,
		FE_FEAT_TV,
		FE_FEAT_DECORATION,
		FE_FEAT_VESTIDOR,
		FE_FEAT_GUITARRA,
		FE_FEAT_PIANO,
		FE_FEAT_DJ,
		FE_FEAT_BATERIA,
		FE_FEAT_PISTABAILE,
		FE_FEAT_CONSTELACION,
		FE_FEAT_DUCHA,
		FE_FEAT_MESACOMIDA,
		FE_FEAT_MARKETCOMIDA,
		FE_FEAT_SHOP,
		FE_FEAT_CAMA
	};

	/// <summary>
	/// Each value indexes firebaseEventsTimeName. FE_FEAT_NONE is the marker for "no feature being
	/// timed" and has no name entry.
	/// </summary>
	public enum FirebaseEventsTime {
		FE_FEAT_TV,
		FE_FEAT_DECORATION,
		FE_FEAT_VESTIDOR,
		FE_FEAT_GUITARRA,
		FE_FEAT_PIANO,
		FE_FEAT_DJ,
		FE_FEAT_BATERIA,
		FE_FEAT_PISTABAILE,
		FE_FEAT_CONSTELACION,
		FE_FEAT_DUCHA,
		FE_FEAT_MESACOMIDA,
		FE_FEAT_MARKETCOMIDA,
		FE_FEAT_SHOP,
		FE_FEAT_CAMA,
		FE_FEAT_NONE
	};

	static SFirebaseEvents instance = null;
	//fechas
	private DateTime lastTimeEvent;

	//lista de eventos-tiempos
	private List<eventTimeData> eventsTimeList;

	/// <summary>
	/// Entries ending in an underscore are prefixes. The overloads below append a suffix to them,
	/// such as an item name, "SI"/"NO" or a level band.
	/// </summary>
	private string[] firebaseEventsName = {
		"COMPRA_ROPA_",
		"COMPRA_DISFRAZ_",
		"COMPRA_DECORACION_",
		"COMPRA_",
		"TUTORIAL_EMPIEZA",
		"TUTORIAL_PASO_",
		"TUTORIAL_TERMINA",
		"CONST_ESTRE_X_COLOC_",
		"CONST_ESTRELLA_",
		"CONST_COMPLETADA",
		"VIDEOREWARD_SI",
		"VIDEOREWARD_NO",
		"PERSON_PULCRITUD_",
		"PERSON_ACTIVIDAD_",
		"PERSON_SALUD_",
		"PERSON_HUMOR_",
		"TV_VER_VIDEO",
		"TV_3_EPISO_COMPRADOS",
		"TV_5_EPISO_COMPRADOS",
		"TV_10_EPISO_COMPRADOS",
		"TV_ILIM_EPISO_COMPRADOS",
		"FEAT_TV",
		"FEAT_DECORATION",
		"FEAT_VESTIDOR",
		"FEAT_GUITARRA",
		"FEAT_PIANO",
		"FEAT_DJ",
		"FEAT_BATERIA",
		"FEAT_PISTABAILE",
		"FEAT_CONSTELACION",
		"FEAT_DUCHA",
		"FEAT_MESACOMIDA",
		"FEAT_MARKETCOMIDA",
		"FEAT_SHOP",
		"FEAT_CAMA"
	};

	private string[] firebaseEventsTimeName = {
		"FEAT_TV",
		"FEAT_DECORATION",
		"FEAT_VESTIDOR",
		"FEAT_GUITARRA",
		"FEAT_PIANO",
		"FEAT_DJ",
		"FEAT_BATERIA",
		"FEAT_PISTABAILE",
		"FEAT_CONSTELACION",
		"FEAT_DUCHA",
		"FEAT_MESACOMIDA",
		"FEAT_MARKETCOMIDA",
		"FEAT_SHOP",
		"FEAT_CAMA"
	};

	/// <summary>
	/// Only one feature is timed at once. Starting another one first closes this one.
	/// </summary>
	private FirebaseEventsTime currentEventTime = FirebaseEventsTime.FE_FEAT_NONE;


	/// <summary>
	/// The object is created on first use and kept across scene loads, so later calls reach the
	/// same timing state.
	/// </summary>
	public static SFirebaseEvents GetInstance() {
		if (instance == null) {
			GameObject go = new GameObject ("SFirebaseEvents");
			DontDestroyOnLoad (go);
			instance = go.AddComponent<SFirebaseEvents>();
		}
		return instance;
	}

	void Awake() {
		init ();
	}

	private void init() {
		// Holds at most one entry per feature, because endEvent adds to an existing entry instead
		// of appending a duplicate.
		eventsTimeList = new List<eventTimeData>();
	}
			
	//MÉTODO PARA MANDAR EVENTOS INDIVIDUALES
	public void firebaseEvent(FirebaseEvents _event) {
		firebaseEvent (firebaseEventsName [(int)_event]);
	}

	public void firebaseEvent(FirebaseEvents _event, string _behaviourElement) {
		// The suffix is upper-cased, so FE_COMPRA_ROPA with "camisa" becomes "COMPRA_ROPA_CAMISA".
		// A null element throws when ToUpper is called.
		firebaseEvent (firebaseEventsName [(int)_event] + _behaviourElement.ToUpper());
	}

	public void firebaseEvent (FirebaseEvents _event, int _ialevel) {
		string levelBand = "CUSTOM";
		// The value is bucketed into a band, for example 20 gives MENOR_35, 50 gives MENOR_65 and
		// 80 gives MAYOR_65.
		if (_ialevel < 35) 	levelBand = "MENOR_35";
		else if (_ialevel <65) 	levelBand = "MENOR_65";
		else if (_ialevel >=65) 	levelBand = "MAYOR_65";
		
		firebaseEvent (firebaseEventsName [(int)_event] + levelBand);
	}

	private void firebaseEvent(string _event) {
		Debug.Log ("FIREBASE " + _event);
		FirebaseAnalytics.LogEvent (_event);
	}

	//MÉTODO PARA MANDAR EVENTOS DE TIEMPO -> se hacen al pausar la app
	public void firebaseEvent(FirebaseEventsTime _event, int time) {
		firebaseEvent (firebaseEventsTimeName [(int)_event], time);
	}

	private void firebaseEvent(string _event, int _time) {
		Debug.Log ("FIREBASE " + _event);
		// The time goes out as the "Minutos" parameter. Callers pass minutes, not seconds.
		FirebaseAnalytics.LogEvent (_event,"Minutos",_time);
	}

	public void closeFirebaseEvents() {
		//si es la 1 vez que abres
		SGamePackageSave _gps = SGamePackageSave.GetInstance();
		// On the very first run the stored date is set to now, so no summary is sent until more
		// than 24 hours have passed.
		if (_gps.m_DateLastFirebaseEvents == string.Empty) {
			_gps.m_DateLastFirebaseEvents = System.DateTime.Now.ToString("s");
		}
		DateTime now = System.DateTime.Now;
		DateTime last = DateTime.Parse(_gps.m_DateLastFirebaseEvents);
		// The summary is throttled to one send per 24 hours. The date is stored in the sortable
		// "s" format so that DateTime.Parse can read it back.
		if (now.Subtract(last).TotalHours > 24) {
			_gps.m_DateLastFirebaseEvents = now.ToString("s");
			if (_gps.m_RemainStarts > 0) {
				firebaseEvent (SFirebaseEvents.FirebaseEvents.FE_CONSTELACION_ESTRELLASSINCOLOCAR, "SI");
			} else if (_gps.m_RemainStarts <= 0) {
				firebaseEvent (SFirebaseEvents.FirebaseEvents.FE_CONSTELACION_ESTRELLASSINCOLOCAR, "NO");
			}
			firebaseEvent(FirebaseEvents.FE_PERSONALIDAD_PULCRITUD, _gps.m_cleanness);
			firebaseEvent (FirebaseEvents.FE_PERSONALIDAD_ACTIVIDAD, _gps.m_activity);
			firebaseEvent (FirebaseEvents.FE_PERSONALIDAD_SALUD, _gps.m_health);
			firebaseEvent (FirebaseEvents.FE_PERSONALIDAD_HUMOR, _gps.m_humor);
		}
	}

	private void closeFirebaseEventsTime() {
		// The running feature is closed first so its time is counted. If no feature is running,
		// endEvent returns at once.
		endEvent(currentEventTime);
		for (int i = 0; i < eventsTimeList.Count; i++) {
			// Integer division drops partial minutes. For example, 119 seconds logs 1, and
			// anything under 60 seconds logs 0.
			firebaseEvent(eventsTimeList[i]._event, eventsTimeList[i].timeSeconds/60);
		}
		eventsTimeList.Clear();
		currentEventTime = FirebaseEventsTime.FE_FEAT_NONE;
	}
		

	//MÉTODOS PARA CALCULAR TIEMPOS DE EVEN
	public void startEvent(FirebaseEventsTime _event) {
		// When a feature is already running, it is closed and recorded first. The recursive call
		// then finds the NONE state and starts the new one.
		if (currentEventTime != FirebaseEventsTime.FE_FEAT_NONE) {
			endEvent(currentEventTime);
			startEvent (_event);
		} else {
			currentEventTime = _event;
			lastTimeEvent = System.DateTime.Now;
		}
	}

	public void endEvent(FirebaseEventsTime _event) {
		if (currentEventTime == FirebaseEventsTime.FE_FEAT_NONE) {
			return;
		}

		// In this branch only the running feature is recorded, and the requested one is left as it
		// is.
		if (currentEventTime != _event) {
			//si se quiere cerrar otro evento no es el que se esta ejecutando primero cierro el que se esta ejecutando
			endEvent (currentEventTime);
		} else {
			currentEventTime = FirebaseEventsTime.FE_FEAT_NONE;
			DateTime now = System.DateTime.Now;
			TimeSpan elapsedTime = now.Subtract(lastTimeEvent);
			int _id = eventsTimeList.FindIndex( delegate(eventTimeData item)
				{
					return item._event == _event;
				});

			if (_id < 0) {
				//no existe en la lista, lo agrego
				eventTimeData _etd = new eventTimeData();
				_etd._event = _event;
				// Elapsed time is truncated to whole seconds.
				_etd.timeSeconds = (int)elapsedTime.TotalSeconds;
				eventsTimeList.Add(_etd);
			} else if (_id >=0) {
				//si existe en la lista, sumo
				eventTimeData _etd = eventsTimeList[_id];
				_etd.timeSeconds += (int)elapsedTime.TotalSeconds;
				eventsTimeList[_id] = _etd;
			}
		}
	}


	public struct eventTimeData {
		public FirebaseEventsTime _event;
		public int timeSeconds;
	};



	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			// Nothing is logged or saved until the game reports that it has finished initializing.
			if (SPermanetVariables.isInitializeGame) {
				Debug.Log("OnApplicationPause " + pauseStatus);
				SGamePackageSave.GetInstance().m_lastDateConnection = System.DateTime.Now.ToString("s");
				// The daily summary is sent before the timed totals, and the last connection date
				// is saved just above.
				closeFirebaseEvents ();
				closeFirebaseEventsTime();
				Debug.Log("OnApplicationPause 2 " + pauseStatus);
			}
		
		} else {
			if (SPermanetVariables.isInitializeGame) {
				Debug.Log ("OnApplicationPause " + pauseStatus);
				// On resume, the internal parameters are recalculated instead of sending any
				// events.
				SGameIA.recalculateInternalIAParameters ();
			}
		}
	}

}
