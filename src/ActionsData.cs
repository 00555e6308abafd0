/*
 * Defines a data asset holding a serializable list of actions, each pairing a name with four rule
 * strings and an experience amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "actions", menuName = "Data/ActionsData", order = 3)]
public class ActionsData : TrScriptableObject
{
    [System.Serializable]
    public struct ActionItem
    {
        public string actionName;
        public string sleepRule;
        public string hygieneRule;
        public string hungryRule;
        public string happinessRule;
        public uint experience;
    }

    [Header("Actions")]
    public List<ActionItem> actions;

    /// <summary>
    /// Assigns a new empty list rather than clearing the old one, so any entries the asset held are
    /// dropped.
    /// </summary>
    public void init()
    {
        actions = new List<ActionItem>();
    }

    public void AddAction(string actionName, string sleepRule, string hygieneRule, string hungryRule, string happinessRule, uint xp = 0)
    {

    }  
}
