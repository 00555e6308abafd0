/*
 * Holds per-food numeric tuning entries: four base stat values, a cure flag, and low, medium and
 * high values for each of activity, health, cleanness and humor. AddFood either appends an entry
 * or overwrites every field of the entry with the same uid. Unlike the catalogue assets, this
 * class derives directly from ScriptableObject, and it gives no text fields the translation
 * attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "foodIA", menuName = "Data/FoodDataIA", order = 4)]
public class FoodDataIA : ScriptableObject
{
    /// <summary>
    /// A value type: each copy read from the list must be stored back for changes to take effect.
    /// </summary>
    [System.Serializable]
    public struct FoodIA
    {
        public int uid;
        public int sleep;
        public int hygiene;
        public int hungry;
        public int happiness;
        public bool isCure;
        public int low_activity;
        public int medium_activity;
        public int high_activity;
        public int low_health;
        public int medium_health;
        public int high_health;
        public int low_cleanness;
        public int medium_cleanness;
        public int high_cleanness;
        public int low_humor;
        public int medium_humor;
        public int high_humor;

    }

    [Header("Food")]
    public List<FoodIA> food;

    /// <summary>
    /// Assigns a new empty list; AddFood calls FindIndex on it, so the list must exist first.
    /// </summary>
    public void init()
    {
        food = new List<FoodIA>();
    }

	/// <summary>
	/// Arguments are positional and all but isCure are int, so the order must match the field order
	/// exactly or values land in the wrong stat.
	/// </summary>
	public void AddFood(int uid, 
	                    int sleep,
	                    int hygiene,
	                    int hungry,
	                    int happiness,
	                    bool isCure,
	                    int low_activity,
	                    int medium_activity,
	                    int high_activity,
                        int low_health,
                        int medium_health,
                        int high_health,
                        int low_cleanness,
                        int medium_cleanness,
                        int high_cleanness,
                        int low_humor,
                        int medium_humor,
                        int high_humor)
	{
		// A uid that is already present is updated instead of duplicated, so the list keeps one
		// entry per uid.
		int indexItem = food.FindIndex(x => x.uid == uid);
		if (indexItem == -1)
		{
			FoodIA item = new FoodIA();
			item.uid = uid;
			item.sleep = sleep;
			item.hygiene = hygiene;
			item.hungry = hungry;
			item.happiness = happiness;
			item.isCure = isCure;
			item.low_activity = low_activity;
			item.medium_activity = medium_activity;
			item.high_activity = high_activity;
            item.low_health = low_health;
            item.medium_health = medium_health;
            item.high_health = high_health;
            item.low_cleanness = low_cleanness;
            item.medium_cleanness = medium_cleanness;
            item.high_cleanness = high_cleanness;
            item.low_humor = low_humor;
            item.medium_humor = medium_humor;
            item.high_humor = high_humor;
            food.Add(item);
		}
		else
		{
			// Every field is overwritten, so an update fully replaces the earlier values.
			FoodIA item = food[indexItem];
            item.uid = uid;
            item.sleep = sleep;
			item.hygiene = hygiene;
			item.hungry = hungry;
			item.happiness = happiness;
			item.isCure = isCure;
			item.low_activity = low_activity;
			item.medium_activity = medium_activity;
			item.high_activity = high_activity;
            item.low_health = low_health;
            item.medium_health = medium_health;
            item.high_health = high_health;
            item.low_cleanness = low_cleanness;
            item.medium_cleanness = medium_cleanness;
            item.high_cleanness = high_cleanness;
            item.low_humor = low_humor;
            item.medium_humor = medium_humor;
            item.high_humor = high_humor;
            // Stores the modified copy back into the list; without this line the update would be
            // lost.
            food[indexItem] = item;
		}
	} 
}
