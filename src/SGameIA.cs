/*
 * Runs a pet's need simulation: stored values for sleep, hygiene, hunger, happiness, activity,
 * health, cleanness and humor are changed by food, by named actions, by the time since the
 * previous session, and by repeating coroutine timers. init must run first; it stores the data
 * tables and the MonoBehaviour that hosts every coroutine, applies offline decay, restarts the
 * session clock and then applies the CONNECTION action rules. Action rules are strings that may
 * carry a condition over the current values, evaluated through a DataTable expression, and either
 * add a value once or start a timer that adds it repeatedly. Every change passes its signed delta
 * to SendChangesInParameter, except the offline decay of the four needs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;

public static class SGameIA
{

	/// <summary>
	/// Listeners get the property that changed and the signed amount that was added; a zero amount
	/// is never delivered.
	/// </summary>
	public delegate void SGameIADelegate(IAProperty property, int amount);
	public delegate void LevelUp();

	/// <summary>
	/// These strings are compared with ActionsData.ActionItem.actionName. Within this class, only
	/// CONNECTION is looked up directly; the others reach recalculateIAWithAction from its callers.
	/// </summary>
	public static string EAT = "Comer";
	public static string CONNECTION = "Conexion";
	public static string DISCONNECTION = "Desconexion";
	public static string SLEEP = "Dormir";
	public static string SHOWER = "Ducha";
	public static string BATH = "Baño";
	public static string WASH_THE_FACE = "Lavarse la cara";
	public static string SHIT = "Cagar";
	public static string PLAY = "Jugar";
	public static string TICKLES = "Cosquillas";
	public static string PATS = "Mimos";

	/// <summary>
	/// Tags the property in change notifications. Sick is never sent by this class; m_sick is only
	/// read as a condition variable in action rules.
	/// </summary>
	public enum IAProperty{
		Sleep,
		Hygiene,
		Hungry,
		Happiness,
		Activity,
		Health,
		Cleanness,
		Humor,
		Sick
	}

	/// <summary>
	/// Holds the rule tables (foodDataIA, actionsData, NextLevelXp) read by every recalculate
	/// method. It is null until init runs.
	/// </summary>
	public static ParametersDataGame data;
	/// <summary>
	/// Hosts every coroutine started here, so disabling or destroying it ends all timers and the
	/// connection clock.
	/// </summary>
	static MonoBehaviour monobehaviour;

	/// <summary>
	/// One live timer handle per property. Starting a new timer for a property stops the one stored
	/// here. A stop call (start false) for an action that has a rule for the property also ends it,
	/// even if a different action started the timer.
	/// </summary>
	static IEnumerator courotineSleep;
	static IEnumerator courotineHygiene;
	static IEnumerator courotineHungry;
	static IEnumerator courotineHappiness;

	/// <summary>
	/// Raised only through SendChangesInParameter, which skips zero amounts and a missing
	/// subscriber.
	/// </summary>
	public static event SGameIADelegate OnParameterChanged;
	/// <summary>
	/// Invoked after an action's stop when it grants experience, or in tutorial mode, whether or
	/// not a level was gained.
	/// </summary>
	public static LevelUp OnLevelUp;
	/// <summary>
	/// Invoked once per level gained, without a null check, so it must have a subscriber before any
	/// action can cross a level threshold.
	/// </summary>
	public static System.Action OnLevelUpPopup;

	/// <summary>
	/// Order matters here. The offline recalculation must read the stored m_lastDateConnection and
	/// m_timeConnection of the previous session before the next two lines overwrite them.
	/// </summary>
	public static void init(ParametersDataGame _data, MonoBehaviour _monobehaviour){
		data = _data;
		monobehaviour = _monobehaviour;

		// recalcular IA a partir del tiempo desconectado y parámetros guardados.
		recalculateInternalIAParameters();

		// Se establece la fecha de la ultima conexion (Se usa en la IA para calcular parámetros)
		SGamePackageSave.GetInstance().m_lastDateConnection = System.DateTime.Now.ToString();
		// Reset to zero because the previous session's value has already been read.
		// calculateConnectionTime then counts the minutes of this session.
		SGamePackageSave.GetInstance().m_timeConnection = 0; // Se inicia el tiempo de conexión en 0
										monobehaviour.StartCoroutine(calculateConnectionTime());

		// Runs after the offline decay, so any CONNECTION rule conditions see the values that were
		// already decayed.
		recalculateIAConnected();
	}

	/// <summary>
	/// Adds the deltas of the food whose uid equals IdFood. Sleep, hygiene, hunger and happiness
	/// get a fixed delta. Activity, health, cleanness and humor get one of three deltas picked by
	/// their current band: below 35 is low, above 65 is high, and 35 to 65 inclusive is medium.
	/// </summary>
	public static void recalculateIAWithFood(int IdFood){

		FoodDataIA.FoodIA food = data.foodDataIA.food.Find(x => x.uid == IdFood);
		
		SGamePackageSave.GetInstance().m_sleep += food.sleep;
		SendChangesInParameter(IAProperty.Sleep, food.sleep);
		
		SGamePackageSave.GetInstance().m_hygiene += food.hygiene;
		// A positive delta stamps the high-hygiene date; zero or negative stamps the low date.
		// recalculateInternalIAParameters reads these dates to move cleanness after 24 hours.
		if (food.hygiene > 0){
			SGamePackageSave.GetInstance().m_lastDateHighHygiene = System.DateTime.Now.ToString();
		} else {
			SGamePackageSave.GetInstance().m_lastDateLowHygiene = System.DateTime.Now.ToString();
		}
		SendChangesInParameter(IAProperty.Hygiene, food.hygiene);
		
		SGamePackageSave.GetInstance().m_hungry += food.hungry;
		SendChangesInParameter(IAProperty.Hungry, food.hungry);
		
		SGamePackageSave.GetInstance().m_happiness += food.happiness;
		if (food.happiness > 0){
			SGamePackageSave.GetInstance().m_lastDateHighHappiness = System.DateTime.Now.ToString();
		} else {
			SGamePackageSave.GetInstance().m_lastDateLowHappiness = System.DateTime.Now.ToString();
		}
		SendChangesInParameter(IAProperty.Happiness, food.happiness);
		
		// The band is read before the addition. With activity 35 the medium delta applies; with 66
		// the high delta applies; with 34 the low delta applies.
		if (SGamePackageSave.GetInstance().m_activity < 35){
			SGamePackageSave.GetInstance().m_activity += food.low_activity;
			SendChangesInParameter(IAProperty.Activity, food.low_activity);
		}else if (SGamePackageSave.GetInstance().m_activity > 65){
			SGamePackageSave.GetInstance().m_activity += food.high_activity;
			SendChangesInParameter(IAProperty.Activity, food.high_activity);
		}else{
			SGamePackageSave.GetInstance().m_activity += food.medium_activity;
			SendChangesInParameter(IAProperty.Activity, food.medium_activity);
		}
		
		if (SGamePackageSave.GetInstance().m_health < 35){
			SGamePackageSave.GetInstance().m_health += food.low_health;
			SendChangesInParameter(IAProperty.Health, food.low_health);
		}else if (SGamePackageSave.GetInstance().m_health > 65){
			SGamePackageSave.GetInstance().m_health += food.high_health;
			SendChangesInParameter(IAProperty.Health, food.high_health);
		}else{
			SGamePackageSave.GetInstance().m_health += food.medium_health;
			SendChangesInParameter(IAProperty.Health, food.medium_health);
		}
		
		if (SGamePackageSave.GetInstance().m_cleanness < 35){
			SGamePackageSave.GetInstance().m_cleanness += food.low_cleanness;
			SendChangesInParameter(IAProperty.Cleanness, food.low_cleanness);
		}else if (SGamePackageSave.GetInstance().m_cleanness > 65){
			SGamePackageSave.GetInstance().m_cleanness += food.high_cleanness;
			SendChangesInParameter(IAProperty.Cleanness, food.high_cleanness);
		}else{
			SGamePackageSave.GetInstance().m_cleanness += food.medium_cleanness;
			SendChangesInParameter(IAProperty.Cleanness, food.medium_cleanness);
		}
		
		if (SGamePackageSave.GetInstance().m_humor < 35){
			SGamePackageSave.GetInstance().m_humor += food.low_humor;
			SendChangesInParameter(IAProperty.Humor, food.low_humor);
		}else if (SGamePackageSave.GetInstance().m_humor > 65){
			SGamePackageSave.GetInstance().m_humor += food.high_humor;
			SendChangesInParameter(IAProperty.Humor, food.high_humor);
		}else{
			SGamePackageSave.GetInstance().m_humor += food.medium_humor;
			SendChangesInParameter(IAProperty.Humor, food.medium_humor);
		}
	}
	
	public static void recalculateIAWithAction(string action, bool start = true){

		// If no item matches, the loop does not run and the call has no effect.
		List<ActionsData.ActionItem> act = data.actionsData.actions.FindAll(obj => obj.actionName == action);

		for (int i=0; i<act.Count; i++){

			// Hay que chequear si es start, porque si sólo se ejecuta la primera vez y no en el stop, no se acaba de cerrar la secuencia.
			if (i==0 && !start && SGamePackageSave.GetInstance().m_Level < data.NextLevelXp.Length){
				uint currentLevel = SGamePackageSave.GetInstance().m_Level;
				uint currentXP = SGamePackageSave.GetInstance().m_LevelPoints;
				// NextLevelXp is indexed by the current level and holds the points needed to leave
				// that level.
				int totalNextLevel = data.NextLevelXp[currentLevel];

				currentXP += act[i].experience;

				// Example: level 2 with NextLevelXp[2] = 100, 90 points and 15 experience gives
				// 105, which is at least 100, so points become 5 and the level becomes 3. Only one
				// level can be gained per call, even if the remainder exceeds the next threshold.
				if (currentXP >= totalNextLevel)
				{
					currentXP -= (uint)totalNextLevel;
					SGamePackageSave.GetInstance().m_Level++;
					SGamePackageSave.GetInstance().m_RemainStarts++;
					OnLevelUpPopup();
				}

				SGamePackageSave.GetInstance().m_LevelPoints = currentXP;

				if (act[i].experience > 0 || SPermanetVariables.InTutorialMode){
					if (OnLevelUp != null){
						OnLevelUp();
					}
				}
			}

			// An empty rule means the action leaves sleep untouched, on start and on stop alike.
			if (act[i].sleepRule.ToString() != "")
			{
				if (start)
				{
					string value = string.Empty;
					int alfa = 0;
					// Split on ':' must give exactly two parts to be treated as value plus
					// condition. A rule with no ':' falls to the else branch and is used whole. A
					// rule with more than one ':' has no effect.
					var splitRules = act[i].sleepRule.ToString().Split(':');
					if (splitRules.Length == 2)
					{
						string split = splitRules[1];
						// Names in the condition are replaced textually by current numbers. For
						// example, with activity at 40, "activity<35" becomes "40<35" before
						// evaluation.
						split = split.Replace("activity", SGamePackageSave.GetInstance().m_activity.ToString());
						split = split.Replace("health", SGamePackageSave.GetInstance().m_health.ToString());
						split = split.Replace("cleanness", SGamePackageSave.GetInstance().m_cleanness.ToString());
						split = split.Replace("humor", SGamePackageSave.GetInstance().m_humor.ToString());
						split = split.Replace("sick", SGamePackageSave.GetInstance().m_sick.ToString());
						// When the condition is false, value stays empty, so the '/' split below
						// yields one empty part and nothing is added or started.
						if(Evaluate(split))
						{
							// The part after '@' is parsed into alfa with int.Parse, so it must be
							// an integer or the call throws. Only the part before '@' becomes the
							// value.
							var splitValue = splitRules[0].Split('@');
							if (splitValue.Length == 2)
							{
								value = splitValue[0].ToString();
								alfa = int.Parse(splitValue[1].ToString());
							}
							else
							{
								value = splitRules[0];
							}
						}
					}
					else
					{
						value = act[i].sleepRule.ToString();
					}


					// "-2/30" means add -2 every 30 seconds. A value with no '/' is added once
					// immediately.
					var split2 = value.Split('/');
					if (split2.Length == 2)
					{
						string v = split2[0]; // Valor
						string t = split2[1]; // Tiempo (Minutos \ Intervalo de minutos T)

						// Without "T", t is the fixed period in seconds passed to WaitForSeconds.
						// With "T", t becomes a growth factor applied after a first 60-second
						// wait; see recalculateValue.
						// A timer still running from an earlier start, or from an earlier item of
						// this action, is stopped before its handle is replaced.
						if (courotineSleep != null){
							monobehaviour.StopCoroutine(courotineSleep);
						}
						if (t.IndexOf("T") == -1){
							// The handle is kept so that the matching stop call (start false) can
							// end this timer.
							courotineSleep = recalculateValue(float.Parse(t), "sleep", int.Parse(v));
							monobehaviour.StartCoroutine(courotineSleep);
						} else {
							t = t.Replace("T", string.Empty);
							courotineSleep = recalculateValue(float.Parse(t), "sleep", int.Parse(v), true);
							monobehaviour.StartCoroutine(courotineSleep);
						}
					} else {
						// v, t and a one-off value must parse as int and float, or the call throws
						// partway through, leaving earlier properties already changed.
						if (value != string.Empty){
							SGamePackageSave.GetInstance().m_sleep += int.Parse(value);
							SendChangesInParameter(IAProperty.Sleep, int.Parse(value));
						}
					}
				} else {
					// The stop path also ends a timer this action never started if another
					// action's timer holds the handle.
					if (courotineSleep != null){
						monobehaviour.StopCoroutine(courotineSleep);
						courotineSleep = null;
					}
				}
			}

			// Same rule handling as sleep, with the hygiene timer handle. One-off changes also
			// stamp the high or low hygiene date by sign.
			if (act[i].hygieneRule.ToString() != "")
			{
				if (start)
				{
					string value = string.Empty;
					int alfa = 0;
					var splitRules = act[i].hygieneRule.ToString().Split(':');
					if (splitRules.Length == 2)
					{
						string split = splitRules[1];
						split = split.Replace("activity", SGamePackageSave.GetInstance().m_activity.ToString());
						split = split.Replace("health", SGamePackageSave.GetInstance().m_health.ToString());
						split = split.Replace("cleanness", SGamePackageSave.GetInstance().m_cleanness.ToString());
						split = split.Replace("humor", SGamePackageSave.GetInstance().m_humor.ToString());
						split = split.Replace("sick", SGamePackageSave.GetInstance().m_sick.ToString());
						if(Evaluate(split))
						{
							var splitValue = splitRules[0].Split('@');
							if (splitValue.Length == 2)
							{
								value = splitValue[0].ToString();
								alfa = int.Parse(splitValue[1].ToString());
							}
							else
							{
								value = splitRules[0];
							}
						}
					}
					else
					{
						value = act[i].hygieneRule.ToString();
					}


					var split2 = value.Split('/');
					if (split2.Length == 2)
					{
						string v = split2[0]; // Valor
						string t = split2[1]; // Tiempo (Minutos \ Intervalo de minutos T)

						// Stopping the previous handle keeps at most one hygiene timer running
						// from this method.
						if (courotineHygiene != null){
							monobehaviour.StopCoroutine(courotineHygiene);
						}
						if (t.IndexOf("T") == -1){
							courotineHygiene = recalculateValue(float.Parse(t), "hygiene", int.Parse(v));
							monobehaviour.StartCoroutine(courotineHygiene);
						} else {
							t = t.Replace("T", string.Empty);
							courotineHygiene = recalculateValue(float.Parse(t), "hygiene", int.Parse(v), true);
							monobehaviour.StartCoroutine(courotineHygiene);
						}
					} else {
						// Zero counts as low, so a rule value of 0 stamps the low-hygiene date
						// without changing hygiene or sending a notification.
						if (value != string.Empty){
							SGamePackageSave.GetInstance().m_hygiene += int.Parse(value);
							if (int.Parse(value) > 0){
								SGamePackageSave.GetInstance().m_lastDateHighHygiene = System.DateTime.Now.ToString();
							} else {
								SGamePackageSave.GetInstance().m_lastDateLowHygiene = System.DateTime.Now.ToString();
							}
							SendChangesInParameter(IAProperty.Hygiene, int.Parse(value));
						}
					}
				} else {
					if (courotineHygiene != null){
						monobehaviour.StopCoroutine(courotineHygiene);
						courotineHygiene = null;
					}
				}
			}

			// Same rule handling as sleep, applied to hunger with its own timer handle.
			if (act[i].hungryRule.ToString() != "")
			{
				if (start)
				{
					string value = string.Empty;
					int alfa = 0;
					var splitRules = act[i].hungryRule.ToString().Split(':');
					if (splitRules.Length == 2)
					{
						string split = splitRules[1];
						split = split.Replace("activity", SGamePackageSave.GetInstance().m_activity.ToString());
						split = split.Replace("health", SGamePackageSave.GetInstance().m_health.ToString());
						split = split.Replace("cleanness", SGamePackageSave.GetInstance().m_cleanness.ToString());
						split = split.Replace("humor", SGamePackageSave.GetInstance().m_humor.ToString());
						split = split.Replace("sick", SGamePackageSave.GetInstance().m_sick.ToString());
						if(Evaluate(split))
						{
							var splitValue = splitRules[0].Split('@');
							if (splitValue.Length == 2)
							{
								value = splitValue[0].ToString();
								alfa = int.Parse(splitValue[1].ToString());
							}
							else
							{
								value = splitRules[0];
							}
						}
					}
					else
					{
						value = act[i].hungryRule.ToString();
					}

				
					var split2 = value.Split('/');
					if (split2.Length == 2)
					{
						string v = split2[0]; // Valor
						string t = split2[1]; // Tiempo (Minutos \ Intervalo de minutos T)

						if (courotineHungry != null){
							monobehaviour.StopCoroutine(courotineHungry);
						}
						if (t.IndexOf("T") == -1){
							courotineHungry = recalculateValue(float.Parse(t), "hungry", int.Parse(v));
							monobehaviour.StartCoroutine(courotineHungry);
						} else {
							t = t.Replace("T", string.Empty);
							courotineHungry = recalculateValue(float.Parse(t), "hungry", int.Parse(v), true);
							monobehaviour.StartCoroutine(courotineHungry);
						}
					} else {
						if (value != string.Empty){
							SGamePackageSave.GetInstance().m_hungry += int.Parse(value);
							SendChangesInParameter(IAProperty.Hungry, int.Parse(value));
						}
					}
				} else {
					if (courotineHungry != null){
						monobehaviour.StopCoroutine(courotineHungry);
						courotineHungry = null;
					}
				}
			}

			// Same rule handling as hygiene, applied to happiness. Here the notification is sent
			// before the date is stamped, which listeners can observe.
			if (act[i].happinessRule.ToString() != "")
			{
				if (start)
				{
					string value = string.Empty;
					int alfa = 0;
					var splitRules = act[i].happinessRule.ToString().Split(':');
					if (splitRules.Length == 2)
					{
						string split = splitRules[1];
						split = split.Replace("activity", SGamePackageSave.GetInstance().m_activity.ToString());
						split = split.Replace("health", SGamePackageSave.GetInstance().m_health.ToString());
						split = split.Replace("cleanness", SGamePackageSave.GetInstance().m_cleanness.ToString());
						split = split.Replace("humor", SGamePackageSave.GetInstance().m_humor.ToString());
						split = split.Replace("sick", SGamePackageSave.GetInstance().m_sick.ToString());
						if(Evaluate(split))
						{
							var splitValue = splitRules[0].Split('@');
							if (splitValue.Length == 2)
							{
								value = splitValue[0].ToString();
								alfa = int.Parse(splitValue[1].ToString());
							}
							else
							{
								value = splitRules[0];
							}
						}
					}
					else
					{
						value = act[i].happinessRule.ToString();
					}


					var split2 = value.Split('/');
					if (split2.Length == 2)
					{
						string v = split2[0]; // Valor
						string t = split2[1]; // Tiempo (Minutos \ Intervalo de minutos T)

						if (courotineHappiness != null){
							monobehaviour.StopCoroutine(courotineHappiness);
						}
						if (t.IndexOf("T") == -1){
							courotineHappiness = recalculateValue(float.Parse(t), "happiness", int.Parse(v));
							monobehaviour.StartCoroutine(courotineHappiness);
						} else {
							t = t.Replace("T", string.Empty);
							courotineHappiness = recalculateValue(float.Parse(t), "happiness", int.Parse(v), true);
							monobehaviour.StartCoroutine(courotineHappiness);
						}
					} else {
						if (value != string.Empty){
							SGamePackageSave.GetInstance().m_happiness += int.Parse(value);
							SendChangesInParameter(IAProperty.Happiness, int.Parse(value));
							if (int.Parse(value) > 0){
								SGamePackageSave.GetInstance().m_lastDateHighHappiness = System.DateTime.Now.ToString();
							} else {
								SGamePackageSave.GetInstance().m_lastDateLowHappiness = System.DateTime.Now.ToString();
							}
						}
					}
				} else {
					if (courotineHappiness != null){
						monobehaviour.StopCoroutine(courotineHappiness);
						courotineHappiness = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the CONNECTION rules once per init, using the same rule grammar as
	/// recalculateIAWithAction. It has no stop path and grants no experience.
	/// </summary>
	static void recalculateIAConnected(){
		List<ActionsData.ActionItem> act = data.actionsData.actions.FindAll(obj => obj.actionName == CONNECTION);

		for (int i=0; i<act.Count; i++){

			if (act[i].sleepRule.ToString() != "")
			{
				string value = string.Empty;
				int alfa = 0;
				var splitRules = act[i].sleepRule.ToString().Split(':');
				if (splitRules.Length == 2)
				{
					string split = splitRules[1];
					split = split.Replace("activity", SGamePackageSave.GetInstance().m_activity.ToString());
					split = split.Replace("health", SGamePackageSave.GetInstance().m_health.ToString());
					split = split.Replace("cleanness", SGamePackageSave.GetInstance().m_cleanness.ToString());
					split = split.Replace("humor", SGamePackageSave.GetInstance().m_humor.ToString());
					split = split.Replace("sick", SGamePackageSave.GetInstance().m_sick.ToString());
					if (Evaluate(split))
					{
						var splitValue = splitRules[0].Split('@');
						if (splitValue.Length == 2)
						{
							value = splitValue[0].ToString();
							alfa = int.Parse(splitValue[1].ToString());
						}
						else
						{
							value = splitRules[0];
						}
					}
				}
				else
				{
					value = act[i].sleepRule.ToString();
				}


				var split2 = value.Split('/');
				if (split2.Length == 2)
				{
					string v = split2[0]; // Valor
					string t = split2[1]; // Tiempo (Minutos \ Intervalo de minutos T)

					// The timer handle is not stored, so no method here can stop it; it runs until
					// the hosting MonoBehaviour stops its coroutines. Calling init more than once
					// adds another timer each time.
					if (t.IndexOf("T") == -1){
						IEnumerator c = recalculateActionConnectedValue(float.Parse(t), "sleep", int.Parse(v));
						monobehaviour.StartCoroutine(c);
					} else {
						t = t.Replace("T", string.Empty);
						IEnumerator c = recalculateActionConnectedValue(float.Parse(t), "sleep", int.Parse(v), true);
						monobehaviour.StartCoroutine(c);
					}
				} else {
					if (value != string.Empty){
						SGamePackageSave.GetInstance().m_sleep += int.Parse(value);
						SendChangesInParameter(IAProperty.Sleep, int.Parse(value));
					}
				}

			}

			if (act[i].hygieneRule.ToString() != "")
			{
				string value = string.Empty;
				int alfa = 0;
				var splitRules = act[i].hygieneRule.ToString().Split(':');
				if (splitRules.Length == 2)
				{
					string split = splitRules[1];
					split = split.Replace("activity", SGamePackageSave.GetInstance().m_activity.ToString());
					split = split.Replace("health", SGamePackageSave.GetInstance().m_health.ToString());
					split = split.Replace("cleanness", SGamePackageSave.GetInstance().m_cleanness.ToString());
					split = split.Replace("humor", SGamePackageSave.GetInstance().m_humor.ToString());
					split = split.Replace("sick", SGamePackageSave.GetInstance().m_sick.ToString());
					if (Evaluate(split))
					{
						var splitValue = splitRules[0].Split('@');
						if (splitValue.Length == 2)
						{
							value = splitValue[0].ToString();
							alfa = int.Parse(splitValue[1].ToString());
						}
						else
						{
							value = splitRules[0];
						}
					}
				}
				else
				{
					value = act[i].hygieneRule.ToString();
				}


				var split2 = value.Split('/');
				if (split2.Length == 2)
				{
					string v = split2[0]; // Valor
					string t = split2[1]; // Tiempo (Minutos \ Intervalo de minutos T)

					if (t.IndexOf("T") == -1){
						IEnumerator c = recalculateActionConnectedValue(float.Parse(t), "hygiene", int.Parse(v));
						monobehaviour.StartCoroutine(c);
					} else {
						t = t.Replace("T", string.Empty);
						IEnumerator c = recalculateActionConnectedValue(float.Parse(t), "hygiene", int.Parse(v), true);
						monobehaviour.StartCoroutine(c);
					}
				} else {
					if (value != string.Empty){
						SGamePackageSave.GetInstance().m_hygiene += int.Parse(value);
						if (int.Parse(value) > 0){
							SGamePackageSave.GetInstance().m_lastDateHighHygiene = System.DateTime.Now.ToString();
						} else {
							SGamePackageSave.GetInstance().m_lastDateLowHygiene = System.DateTime.Now.ToString();
						}
						SendChangesInParameter(IAProperty.Hygiene, int.Parse(value));
					}
				}
			}

			if (act[i].hungryRule.ToString() != "")
			{
				string value = string.Empty;
				int alfa = 0;
				var splitRules = act[i].hungryRule.ToString().Split(':');
				if (splitRules.Length == 2)
				{
					string split = splitRules[1];
					split = split.Replace("activity", SGamePackageSave.GetInstance().m_activity.ToString());
					split = split.Replace("health", SGamePackageSave.GetInstance().m_health.ToString());
					split = split.Replace("cleanness", SGamePackageSave.GetInstance().m_cleanness.ToString());
					split = split.Replace("humor", SGamePackageSave.GetInstance().m_humor.ToString());
					split = split.Replace("sick", SGamePackageSave.GetInstance().m_sick.ToString());
					if (Evaluate(split))
					{
						var splitValue = splitRules[0].Split('@');
						if (splitValue.Length == 2)
						{
							value = splitValue[0].ToString();
							alfa = int.Parse(splitValue[1].ToString());
						}
						else
						{
							value = splitRules[0];
						}
					}
				}
				else
				{
					value = act[i].hungryRule.ToString();
				}


				var split2 = value.Split('/');
				if (split2.Length == 2)
				{
					string v = split2[0]; // Valor
					string t = split2[1]; // Tiempo (Minutos \ Intervalo de minutos T)

					if (t.IndexOf("T") == -1){
						IEnumerator c = recalculateActionConnectedValue(float.Parse(t), "hungry", int.Parse(v));
						monobehaviour.StartCoroutine(c);
					} else {
						t = t.Replace("T", string.Empty);
						IEnumerator c = recalculateActionConnectedValue(float.Parse(t), "hungry", int.Parse(v), true);
						monobehaviour.StartCoroutine(c);
					}
				} else {
					if (value != string.Empty){
						SGamePackageSave.GetInstance().m_hungry += int.Parse(value);
						SendChangesInParameter(IAProperty.Hungry, int.Parse(value));
					}
				}
			}

			if (act[i].happinessRule.ToString() != "")
			{
				string value = string.Empty;
				int alfa = 0;
				var splitRules = act[i].happinessRule.ToString().Split(':');
				if (splitRules.Length == 2)
				{
					string split = splitRules[1];
					split = split.Replace("activity", SGamePackageSave.GetInstance().m_activity.ToString());
					split = split.Replace("health", SGamePackageSave.GetInstance().m_health.ToString());
					split = split.Replace("cleanness", SGamePackageSave.GetInstance().m_cleanness.ToString());
					split = split.Replace("humor", SGamePackageSave.GetInstance().m_humor.ToString());
					split = split.Replace("sick", SGamePackageSave.GetInstance().m_sick.ToString());
					if (Evaluate(split))
					{
						var splitValue = splitRules[0].Split('@');
						if (splitValue.Length == 2)
						{
							value = splitValue[0].ToString();
							alfa = int.Parse(splitValue[1].ToString());
						}
						else
						{
							value = splitRules[0];
						}
					}
				}
				else
				{
					value = act[i].happinessRule.ToString();
				}


				var split2 = value.Split('/');
				if (split2.Length == 2)
				{
					string v = split2[0]; // Valor
					string t = split2[1]; // Tiempo (Minutos \ Intervalo de minutos T)

					if (t.IndexOf("T") == -1){
						IEnumerator c = recalculateActionConnectedValue(float.Parse(t), "happiness", int.Parse(v));
						monobehaviour.StartCoroutine(c);
					} else {
						t = t.Replace("T", string.Empty);
						IEnumerator c = recalculateActionConnectedValue(float.Parse(t), "happiness", int.Parse(v), true);
						monobehaviour.StartCoroutine(c);
					}
				}else{
					if (value != string.Empty){
						SGamePackageSave.GetInstance().m_happiness += int.Parse(value);
						SendChangesInParameter(IAProperty.Happiness, int.Parse(value));
						if (int.Parse(value) > 0){
							SGamePackageSave.GetInstance().m_lastDateHighHappiness = System.DateTime.Now.ToString();
						} else {
							SGamePackageSave.GetInstance().m_lastDateLowHappiness = System.DateTime.Now.ToString();
						}
					}
				}
			}
		}
	}

	// Recalcular parámetros internos respecto el tiempo pasado desconectado. (Conexiones/Desconexiones).
	public static void recalculateInternalIAParameters(){
		
		// Si el usuario ya se ha cconnectado por primera vez.
		if (SGamePackageSave.GetInstance().m_lastDateConnection != string.Empty){
			
			// Se obtiene la fecha de la última conexión.
			System.DateTime p = System.DateTime.Parse(SGamePackageSave.GetInstance().m_lastDateConnection);
			
			// Se obtiene el tiempo transcurrido desde la desconexión.
			System.TimeSpan ts = System.DateTime.Now.Subtract(p);

			// Minutes since the previous init stored m_lastDateConnection, truncated. For example,
			// 2 h 30 min 50 s gives 150.
			int ts2 = (int)ts.TotalMinutes;

			// Si en la última conexión el usuario estuvo conectado un tiempo suficiente. (más de 20 minutos)
			if (SGamePackageSave.GetInstance().m_timeConnection >= 20 && ts.TotalHours <= 24){
				SGamePackageSave.GetInstance().m_activity += 10;
				SendChangesInParameter(IAProperty.Activity, 10);
			} else {
				if (ts.TotalHours > 24){
					SGamePackageSave.GetInstance().m_activity -= 10;
					SendChangesInParameter(IAProperty.Activity, -10);
				}
			}

			#region Algoritmo de degradación por tiempo desconectado

			// Cleanness picks the rate at which hygiene drops. Example: cleanness 70 and 90
			// minutes gives 90 / 3 = 30 off. Beyond the band's limit (300, 320 or 400 minutes)
			// hygiene is set to 20 instead of reduced. None of these four decays sends a
			// notification.
			if (SGamePackageSave.GetInstance().m_cleanness >= 65){
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_hygiene -= ts2 / 2;
				} else if (ts2 >= 60 && ts2 < 300){
					SGamePackageSave.GetInstance().m_hygiene -= ts2 / 3;
				} else {
					SGamePackageSave.GetInstance().m_hygiene = 20;
				}
			} else if (SGamePackageSave.GetInstance().m_cleanness >= 35 && SGamePackageSave.GetInstance().m_cleanness < 65){
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_hygiene -= ts2 / 3;
				} else if (ts2 >= 60 && ts2 < 320){
					SGamePackageSave.GetInstance().m_hygiene -= ts2 / 4;
				} else {
					SGamePackageSave.GetInstance().m_hygiene = 20;
				}
			} else {
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_hygiene -= ts2 / 4;
				} else if (ts2 >= 60 && ts2 < 400){
					SGamePackageSave.GetInstance().m_hygiene -= ts2 / 5;
				} else {
					SGamePackageSave.GetInstance().m_hygiene = 20;
				}
			}

			// Health picks the hunger decay. Health of exactly 35 falls into the last branch, with
			// the fastest rate and the 240-minute limit, because the middle test is strictly
			// greater than 35.
			if (SGamePackageSave.GetInstance().m_health >= 65){
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_hungry -= ts2 / 4;
				} else if (ts2 >= 60 && ts2 < 400){
					SGamePackageSave.GetInstance().m_hungry -= ts2 / 5;
				} else {
					SGamePackageSave.GetInstance().m_hungry = 20;
				}
			} else if (SGamePackageSave.GetInstance().m_health > 35 && SGamePackageSave.GetInstance().m_health < 65){
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_hungry -= ts2 / 3;
				} else if (ts2 >= 60 && ts2 < 320){
					SGamePackageSave.GetInstance().m_hungry -= ts2 / 4;
				} else {
					SGamePackageSave.GetInstance().m_hungry = 20;
				}
			} else {
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_hungry -= ts2 / 2;
				} else if (ts2 >= 60 && ts2 < 240){
					SGamePackageSave.GetInstance().m_hungry -= ts2 / 3;
				} else {
					SGamePackageSave.GetInstance().m_hungry = 20;
				}
			}

			// Humor picks the happiness decay. A humor of exactly 35 takes the last branch, which
			// has the slowest rate here.
			if (SGamePackageSave.GetInstance().m_humor >= 65){
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_happiness -= ts2 / 2;
				} else if (ts2 >= 60 && ts2 < 300){
					SGamePackageSave.GetInstance().m_happiness -= ts2 / 3;
				} else {
					SGamePackageSave.GetInstance().m_happiness = 20;
				}
			} else if (SGamePackageSave.GetInstance().m_humor > 35 && SGamePackageSave.GetInstance().m_humor < 65){
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_happiness -= ts2 / 3;
				} else if (ts2 >= 60 && ts2 < 320){
					SGamePackageSave.GetInstance().m_happiness -= ts2 / 4;
				} else {
					SGamePackageSave.GetInstance().m_happiness = 20;
				}
			} else {
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_happiness -= ts2 / 4;
				} else if (ts2 >= 60 && ts2 < 400){
					SGamePackageSave.GetInstance().m_happiness -= ts2 / 5;
				} else {
					SGamePackageSave.GetInstance().m_happiness = 20;
				}
			}

			// Sleep rises with time instead of falling. Past the band's limit it is set to 100.
			// Example: activity 50 and 200 minutes adds 200 / 4 = 50.
			if (SGamePackageSave.GetInstance().m_activity >= 65){
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_sleep += ts2 / 2;
				} else if (ts2 >= 60 && ts2 < 300){
					SGamePackageSave.GetInstance().m_sleep += ts2 / 3;
				} else {
					SGamePackageSave.GetInstance().m_sleep = 100;
				}
			} else if (SGamePackageSave.GetInstance().m_activity > 35 && SGamePackageSave.GetInstance().m_activity < 65){
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_sleep += ts2 / 3;
				} else if (ts2 >= 60 && ts2 < 400){
					SGamePackageSave.GetInstance().m_sleep += ts2 / 4;
				} else {
					SGamePackageSave.GetInstance().m_sleep = 100;
				}
			} else {
				if (ts2 < 60){
					SGamePackageSave.GetInstance().m_sleep += ts2 / 4;
				} else if (ts2 >= 60 && ts2 < 500){
					SGamePackageSave.GetInstance().m_sleep += ts2 / 5;
				} else {
					SGamePackageSave.GetInstance().m_sleep = 100;
				}
			}
			#endregion

			
		}
		
		// 24H SI LA LIMPIEZA HA SIDO (ALTA) SUBE
		if (SGamePackageSave.GetInstance().m_lastDateHighHygiene != string.Empty){
			// These four checks run even on a first launch, independently of each other. Both the
			// high and the low date can be older than 24 hours, and then their plus and minus 10
			// cancel.
			System.DateTime p = System.DateTime.Parse(SGamePackageSave.GetInstance().m_lastDateHighHygiene);
			System.TimeSpan ts = System.DateTime.Now.Subtract(p);
			
			if (ts.TotalHours > 24){
				SGamePackageSave.GetInstance().m_cleanness += 10;
				SendChangesInParameter(IAProperty.Cleanness, +10);
			}
		}
		
		// 24H SI LA LIMPIEZA HA SIDO (BAJA) BAJA
		if (SGamePackageSave.GetInstance().m_lastDateLowHygiene != string.Empty){
			System.DateTime p = System.DateTime.Parse(SGamePackageSave.GetInstance().m_lastDateLowHygiene);
			System.TimeSpan ts = System.DateTime.Now.Subtract(p);
			
			if (ts.TotalHours > 24){
				SGamePackageSave.GetInstance().m_cleanness -= 10;
				SendChangesInParameter(IAProperty.Cleanness, -10);
			}
		}
		
		// 24H SI LA FELICIDAD HA SIDO (ALTA) SUBE
		if (SGamePackageSave.GetInstance().m_lastDateHighHappiness != string.Empty){
			System.DateTime p = System.DateTime.Parse(SGamePackageSave.GetInstance().m_lastDateHighHappiness);
			System.TimeSpan ts = System.DateTime.Now.Subtract(p);
			
			if (ts.TotalHours > 24){
				SGamePackageSave.GetInstance().m_happiness += 10;
				SendChangesInParameter(IAProperty.Happiness, 10);
			}
		}
		
		// 24H SI LA FELICIDAD HA SIDO (BAJA) BAJA
		if (SGamePackageSave.GetInstance().m_lastDateLowHappiness != string.Empty){
			System.DateTime p = System.DateTime.Parse(SGamePackageSave.GetInstance().m_lastDateLowHappiness);
			System.TimeSpan ts = System.DateTime.Now.Subtract(p);
			
			if (ts.TotalHours > 24){
				SGamePackageSave.GetInstance().m_happiness -= 10;
				SendChangesInParameter(IAProperty.Happiness, -10);
			}
		}
	}

	/// <summary>
	/// Adds value to the named property after each wait, forever, until stopped through its stored
	/// handle. A parameter name outside the four handled here still waits but changes nothing.
	/// </summary>
	static IEnumerator recalculateValue(float delay, string parameter, int value, bool useIncrement = false){
		float incrementValue = 1;
		while (true){
			if (useIncrement){
				// In growth mode the parsed time is the factor, and the first wait is 60 s.
				// Example: factor 1.5 gives waits of 60, 90, 135 and 202.5 s. A factor below 1
				// shortens each wait.
				incrementValue = delay;
				delay = 60;
				useIncrement = false;
			}
			yield return new WaitForSeconds(delay);
			if (parameter == "sleep"){
				SGamePackageSave.GetInstance().m_sleep += value;
				SendChangesInParameter(IAProperty.Sleep, value);
			} else if (parameter == "hygiene"){
				SGamePackageSave.GetInstance().m_hygiene += value;
				if (value > 0){
					SGamePackageSave.GetInstance().m_lastDateHighHygiene = System.DateTime.Now.ToString();
				} else {
					SGamePackageSave.GetInstance().m_lastDateLowHygiene = System.DateTime.Now.ToString();
				}
				SendChangesInParameter(IAProperty.Hygiene, value);
			} else if (parameter == "hungry"){
				SGamePackageSave.GetInstance().m_hungry += value;
				SendChangesInParameter(IAProperty.Hungry, value);
			} else if (parameter == "happiness"){
				SGamePackageSave.GetInstance().m_happiness += value;
				if (value > 0){
					SGamePackageSave.GetInstance().m_lastDateHighHappiness = System.DateTime.Now.ToString();
				} else {
					SGamePackageSave.GetInstance().m_lastDateLowHappiness = System.DateTime.Now.ToString();
				}
				SendChangesInParameter(IAProperty.Happiness, value);
			}

			// Without growth, incrementValue stays 1, so the delay never changes.
			delay *= incrementValue;
		}
	}

	/// <summary>
	/// Same loop as recalculateValue. It is started only by recalculateIAConnected, whose timers
	/// are never stored in a handle.
	/// </summary>
	static IEnumerator recalculateActionConnectedValue(float delay, string parameter, int value, bool useIncrement = false){
		float incrementValue = 1;
		while (true){
			if (useIncrement){
				incrementValue = delay;
				delay = 60;
				useIncrement = false;
			}
			yield return new WaitForSeconds(delay);
			if (parameter == "sleep"){
				SGamePackageSave.GetInstance().m_sleep += value;
				SendChangesInParameter(IAProperty.Sleep, value);
			} else if (parameter == "hygiene"){
				SGamePackageSave.GetInstance().m_hygiene += value;
				if (value > 0){
					SGamePackageSave.GetInstance().m_lastDateHighHygiene = System.DateTime.Now.ToString();
				} else {
					SGamePackageSave.GetInstance().m_lastDateLowHygiene = System.DateTime.Now.ToString();
				}
				SendChangesInParameter(IAProperty.Hygiene, value);
			} else if (parameter == "hungry"){
				SGamePackageSave.GetInstance().m_hungry += value;
				SendChangesInParameter(IAProperty.Hungry, value);
			} else if (parameter == "happiness"){
				SGamePackageSave.GetInstance().m_happiness += value;
				if (value > 0){
					SGamePackageSave.GetInstance().m_lastDateHighHappiness = System.DateTime.Now.ToString();
				} else {
					SGamePackageSave.GetInstance().m_lastDateLowHappiness = System.DateTime.Now.ToString();
				}
				SendChangesInParameter(IAProperty.Happiness, value);
			}

			
			delay *= incrementValue;
		}
	}

	/// <summary>
	/// A zero amount is dropped, so listeners only see real changes.
	/// </summary>
	public static void SendChangesInParameter(IAProperty property, int amount){
		if (OnParameterChanged != null && amount != 0){
			OnParameterChanged(property, amount); 
		}
	}

	/// <summary>
	/// Increments before the first wait, so the counter reads 1 as soon as the coroutine starts.
	/// After 20 full minutes it reads 21, which recalculateInternalIAParameters compares against 20
	/// on the next launch.
	/// </summary>
	static IEnumerator calculateConnectionTime(){
		while (true){
			SGamePackageSave.GetInstance().m_timeConnection++;
			SGamePackageSave.GetInstance().m_totalTimeConnection++;
			yield return new WaitForSeconds(60);
		}
	}
	
	static bool Evaluate(string expression)
	{
		// A DataTable computed column evaluates the expression, such as "40<35 AND 20>10". Invalid
		// syntax throws from Columns.Add.
		DataTable table = new DataTable();
		table.Columns.Add("expression", string.Empty.GetType(), expression);
		DataRow row = table.NewRow();
		table.Rows.Add(row);
		// The column type is string, so the boolean result comes back as "True" or "False", which
		// bool.Parse accepts. A non-boolean expression makes bool.Parse throw.
		return bool.Parse((string)row["expression"]);
	}
}
