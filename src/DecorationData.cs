/*
 * Stores decoration catalogue entries, each with a type, per-room availability flags, an icon
 * sprite and prices. addDecorationItem creates or updates an entry by UID and looks up its icon by
 * name in a sprite sheet loaded through Resources. getItemsByType returns entries of one type that
 * are enabled for the room the save singleton last recorded as loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "decoration", menuName = "Data/DecorationData", order = 2)]
public class DecorationData : TrScriptableObject
{	
	public enum DecorationType
	{
		DT_FLOOR,
		DT_WALL,
		DT_FLOOR_DECORATION,
		DT_WALL_DECORATION,
		DT_EFFECTS,
		DT_FIX_DECORATION,
    }

    [System.Serializable]
    public class DecorationItem
    {
        public int UID;
        public string name;
        [TrText]
        public string label;
        public DecorationType type;
        /// <summary>
        /// Indexed by room number minus one; the constructor sizes it to four, matching the four
        /// values of SceneTask.Rooms.
        /// </summary>
        public bool[] scenes;
        public Sprite icon;
        public int gems;
        public int coins;

        public DecorationItem()
        {
            name = string.Empty;
            label = String.Empty;
            UID = 0;
            type = DecorationType.DT_FLOOR;
            scenes = new bool[4];
            icon = null;
        }
    }

    [Header("Decoration")]
    public List<DecorationItem> decorationList;

    public void init()
    {
        decorationList = new List<DecorationItem>();
    }

	public void addDecorationItem(int uid, String name, int type, int[] scenesName, String iconName, int gems, int coins)
	{
		int indexItem = decorationList.FindIndex(x => x.UID == uid);
		DecorationItem item;
		if (indexItem == -1)
		{
			// DecorationItem is a class, so an existing entry is edited through this reference and
			// the later store puts the same object back.
			item = new DecorationItem();
		}
		else
		{
			item = decorationList[indexItem];
		}
		
		item.UID = uid;
		item.name = name;								    
		// The label is overwritten with the raw name on every call.
		item.label = name;								    
		item.gems = gems;								    
		item.coins = coins;								    
		item.type = (DecorationType) type;			    
		// Any nonzero value enables that room; for example, [1,0,0,1] enables rooms 1 and 4.
		// scenesName can have at most four entries, and a shorter array leaves the remaining flags
		// as they were.
		for( int i = 0; i < scenesName.Length; i++ )	    
		{												    
			if( scenesName[i] == 0 )						
			{											    
				item.scenes[i] = false;						
			}else										    
			{											    
				item.scenes[i] = true;
			}
		}				
		
		item.icon = getResource (iconName);
		
        if (indexItem == -1)
        {
            decorationList.Add(item);
        }
        else
        {
            decorationList[indexItem] = item;
        }
    }
	private Sprite getResource(String nameIcon)
	{
		// The whole sheet is loaded again on each call.
		Sprite[] decorations = Resources.LoadAll<Sprite>("images/DecorationPack01");
		
		for(int i = 0; i < decorations.Length; i++)
		{
			// A ".png" suffix is stripped before an exact, case-sensitive comparison.
			String name = decorations[i].name.Replace(".png", String.Empty);
			if (nameIcon == name)
			{				
				return decorations[i];
			}
		}		

		// When no sprite matches, the second sprite in the sheet is used.
		return decorations[1];
	}

	public List<DecorationItem> getItemsByType(DecorationType type)
	{
		List<DecorationItem> itemsOfType =  decorationList.FindAll(x => x.type == type);
		List<DecorationItem> decorationsByRoom = new List<DecorationItem>();
		// lastRoomLoaded is 1-based (BATH is 1), so subtracting one gives the scenes index; for
		// example, KITCHEN (2) checks scenes[1].
		int currentRoom = SGamePackageSave.GetInstance().lastRoomLoaded - 1;
		for(int i = 0; i < itemsOfType.Count; i++)
		{
			if( itemsOfType[i].scenes[currentRoom] )
			{
				decorationsByRoom.Add(itemsOfType[i]);
			}
		}		
		return decorationsByRoom;
	}


}
