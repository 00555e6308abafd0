/*
 * Keeps the saved placement of decorations for each of four rooms, plus the set of decoration
 * names that have been bought. The four room lists are also reachable through decorationList,
 * indexed by room number minus one. Every per-room method reads the current room from
 * SGamePackageSave's lastRoomLoaded, so it touches only that room's list, and that value must lie
 * in 1..4. Stored positions are rounded to three decimals. Entries are found by exact name plus a
 * match on every axis to within less than one unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Serializable]
public class InventoryDecorationData
{

	/// <summary>
	/// Declared in the same order as the slots of decorationList: bath, kitchen, playground, room.
	/// </summary>
	public enum RoomType
    {
        RT_BATH,RT_KITCHEN,RT_PLAYGROUND,RT_ROOM
    }

	/// <summary>
	/// One placed decoration; room holds the 1-based room number current when it was stored.
	/// </summary>
	[Serializable]
	public struct DecorationInfo
	{
        public string name;
		public int room;
		public int type;
		public Vector3 position;


		/// <summary>
		/// Parameter order is name, type, room, position, which differs from the field order, so
		/// callers must pass type before room.
		/// </summary>
		public DecorationInfo (string _name, int _type, int _room, Vector3 _position)
		{
            name = _name;
			type = _type;
			room = _room;
			position = _position;
		}
	}

	public List<DecorationInfo> bathDecorationList;
	public List<DecorationInfo> kitchenDecorationList;
	public List<DecorationInfo> playgroundDecorationList;
	public List<DecorationInfo> roomDecorationList;

	public List<string> boughtDecorationList;

	List<int> counterRoomList;

	/// <summary>
	/// Holds the same list objects as the four named fields, so a change made through either path
	/// shows in both.
	/// </summary>
	public List<DecorationInfo>[] decorationList;

	public InventoryDecorationData(){
		// Four slots, one per room; slot index is room number minus one.
		decorationList = new List<DecorationInfo>[4];

		bathDecorationList = new List<DecorationInfo> ();
		kitchenDecorationList = new List<DecorationInfo> ();
		playgroundDecorationList = new List<DecorationInfo> ();
		roomDecorationList = new List<DecorationInfo> ();
		boughtDecorationList = new List<string> ();

		counterRoomList = new List<int> ();

        decorationList [0] = bathDecorationList;
		decorationList [1] = kitchenDecorationList;
		decorationList [2] = playgroundDecorationList;
		decorationList [3] = roomDecorationList;

	}

	public void addDecoration(string name,int type, Vector3 position){
		// Read at call time; a value outside 1..4 makes the index below throw.
		int lastRoomLoaded = SGamePackageSave.GetInstance ().lastRoomLoaded;
        List<DecorationInfo> decoTemp = decorationList[lastRoomLoaded - 1];

        // Rounds each axis to three decimals, e.g. x 1.23456 becomes 1.235, matching the rounding
        // used when entries are looked up later.
        position = new Vector3((float)System.Math.Round(position.x, 3), (float)System.Math.Round(position.y, 3), (float)System.Math.Round(position.z, 3));
		DecorationInfo newDecoration = new DecorationInfo (name, type, lastRoomLoaded, position);

		decoTemp.Add (newDecoration);
	}

    public void removeDecoration(string name, Vector3 position)
    {

        int lastRoomLoaded = SGamePackageSave.GetInstance().lastRoomLoaded;

        List<DecorationInfo> decoTemp = decorationList[lastRoomLoaded - 1];

        for (int i= 0; i<= decoTemp.Count-1; i++)
        {
            // Match rule: exact name and, after rounding, every axis differs by less than 1. For
            // example, stored x 2.0 matches a query of 2.9 but not 3.0. Only the first match is
            // removed; with no match nothing changes.
            if (decoTemp[i].room == lastRoomLoaded && decoTemp[i].name == name && (Mathf.Abs((float)System.Math.Round(decoTemp[i].position.x, 3)- (float)System.Math.Round(position.x, 3))<1) && Mathf.Abs((float)System.Math.Round(decoTemp[i].position.y, 3)- (float)System.Math.Round(position.y, 3))<1 && Mathf.Abs((float)System.Math.Round(decoTemp[i].position.z, 3)- (float)System.Math.Round(position.z, 3))<1)
            {
                decoTemp.RemoveAt(i);
                return;
            }
        }
    }

    public void updateDecorationPosition(string name, Vector3 oldPosition, Vector3 newPosition)
    {
        int lastRoomLoaded = SGamePackageSave.GetInstance().lastRoomLoaded;
        List<DecorationInfo> decoTemp = decorationList[lastRoomLoaded - 1];

        for (int i = 0; i <= decoTemp.Count - 1; i++)
        {
            if (decoTemp[i].room == lastRoomLoaded && decoTemp[i].name == name && (Mathf.Abs((float)System.Math.Round(decoTemp[i].position.x, 3) - (float)System.Math.Round(oldPosition.x, 3)) < 1) && Mathf.Abs((float)System.Math.Round(decoTemp[i].position.y, 3) - (float)System.Math.Round(oldPosition.y, 3)) < 1 && Mathf.Abs((float)System.Math.Round(decoTemp[i].position.z, 3) - (float)System.Math.Round(oldPosition.z, 3)) < 1)
            {
                Vector3 newPosRounded = new Vector3((float)System.Math.Round(newPosition.x, 3), (float)System.Math.Round(newPosition.y, 3), (float)System.Math.Round(newPosition.z, 3));
                // List indexing returns a copy of the struct, so the element is replaced with a
                // new value instead of having its position edited in place.
                decoTemp[i] = new InventoryDecorationData.DecorationInfo(decoTemp[i].name,decoTemp[i].type, decoTemp[i].room, newPosRounded);
                return;
            }
        }
    }

    /// <summary>
    /// Comprueba si se le ha cambiado los colores o materiales a ciertos adobnos y los guarda en caso afirmativo
    /// </summary>.
    /// <param name="type">Tipo de adorno</param>
    /// <param name="oldName">Nombre antiguo del adorno. Se compara toda la cadena de caracteres</param>
    /// <param name="newName">Nuevo nombre. Cambio del tipo de material./Cambio de color </param>
    public void updateDecorationName(int type, string oldName, string newName)
    {
        int lastRoomLoaded = SGamePackageSave.GetInstance().lastRoomLoaded;
        List<DecorationInfo> decoTemp = decorationList[lastRoomLoaded - 1];
        // If no entry matches type and old name, the loop falls through and a new entry is added.
        for (int i = 0; i <= decoTemp.Count - 1; i++)
        {
            if (decoTemp[i].room == lastRoomLoaded && decoTemp[i].type == type && decoTemp[i].name == oldName)
            {
               decoTemp[i] = new InventoryDecorationData.DecorationInfo(newName, decoTemp[i].type, decoTemp[i].room, decoTemp[i].position);
                return;
            }

            
        }

        // The fallback entry is placed at the origin, with the room and type of the call.
        InventoryDecorationData.DecorationInfo newDeco = new InventoryDecorationData.DecorationInfo(newName, type, lastRoomLoaded , new Vector3(0,0,0));

        decoTemp.Add(newDeco);

    }

    public void addDecorationBought(string name){
		// The Contains check keeps each name at most once.
		if(!boughtDecorationList.Contains(name))
		    boughtDecorationList.Add (name);
	}

	public bool IsDecorationBought(string name){		
		return boughtDecorationList.Contains (name);
	}

	public List<DecorationInfo> getAllDecoration(){
		int lastRoomLoaded = SGamePackageSave.GetInstance ().lastRoomLoaded;
		// Returns the live list, so callers' edits change the stored data directly.
		return decorationList [lastRoomLoaded - 1];
	}


}
