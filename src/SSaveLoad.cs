using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Writes and reads the saved game (SGamePackageSave) as XML in a file under
/// Application.persistentDataPath. Both work at once; loadFinish and saveFinish are raised when
/// they are done.
/// </summary>
public static class SSaveLoad
{
    public static event Action loadFinish;
    public static event Action saveFinish;

    private const string m_FileName = "gamesave.xml";

    private static XmlSerializer m_Serializer = null;

    /// <summary>
    /// The clamped property wrappers of SGamePackageSave. Their fields (_sleep, ...) are saved;
    /// the wrappers are left out so each value is stored once, exactly as held.
    /// </summary>
    private static readonly string[] m_WrapperProperties = {
        "m_sleep", "m_hygiene", "m_hungry", "m_happiness", "m_activity",
        "m_health", "m_cleanness", "m_humor", "m_disguise"
    };

    private static string getSavePath()
    {
        return Path.Combine(Application.persistentDataPath, m_FileName);
    }

    /// <summary>
    /// One serializer for the whole run. Left out of the file: the property wrappers above,
    /// InventoryDecorationData.decorationList (it only aliases the four room lists, which are saved
    /// themselves and linked again after a load) and the food icons of a pending gift box (art,
    /// not game state; put back from the food data after a load when it is there).
    /// </summary>
    private static XmlSerializer getSerializer()
    {
        if (m_Serializer == null)
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();

            foreach (string property in m_WrapperProperties)
            {
                overrides.Add(typeof(SGamePackageSave), property, new XmlAttributes { XmlIgnore = true });
            }
            overrides.Add(typeof(InventoryDecorationData), "decorationList", new XmlAttributes { XmlIgnore = true });
            overrides.Add(typeof(FoodDataItem.FoodItem), "icon", new XmlAttributes { XmlIgnore = true });

            m_Serializer = new XmlSerializer(typeof(SGamePackageSave), overrides);
        }
        return m_Serializer;
    }

    /// <summary>
    /// Writes the current game. The file is written beside and then moved over the old one, so a
    /// failed write keeps the previous save.
    /// </summary>
    public static void save()
    {
        string path = getSavePath();
        string tempPath = path + ".tmp";

        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (StreamWriter writer = new StreamWriter(tempPath, false, new System.Text.UTF8Encoding(false)))
            {
                getSerializer().Serialize(writer, SGamePackageSave.GetInstance());
            }
            File.Move(tempPath, path, true);
            Debug.Log("SSaveLoad: game saved to " + path);
        }
        catch (Exception e)
        {
            Debug.LogError("SSaveLoad: save failed: " + e.Message);
        }

        if (saveFinish != null)
        {
            saveFinish();
        }
    }

    /// <summary>
    /// Puts the saved game back through SGamePackageSave.setSave; with no file (or a file that
    /// cannot be read) the game is the constructor's new game. launchEvent: raise loadFinish when
    /// done (the launch waits for it to open the main scene).
    /// </summary>
    public static void load(bool launchEvent)
    {
        string path = getSavePath();
        SGamePackageSave save = null;

        if (File.Exists(path))
        {
            try
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    save = (SGamePackageSave)getSerializer().Deserialize(reader);
                }
                relink(save);
                Debug.Log("SSaveLoad: game loaded from " + path);
            }
            catch (Exception e)
            {
                Debug.LogError("SSaveLoad: load failed, new game: " + e.Message);
                save = null;
            }
        }
        else
        {
            Debug.Log("SSaveLoad: no save file at " + path + ", new game");
        }

        if (save == null)
        {
            save = new SGamePackageSave();
        }
        save.setSave(save);

        if (launchEvent && loadFinish != null)
        {
            loadFinish();
        }
    }

    /// <summary>
    /// Undoes what the deserializer leaves different from the saved game.
    /// </summary>
    private static void relink(SGamePackageSave save)
    {
        if (save.m_inventory == null)
        {
            save.m_inventory = new InventoryData();
        }
        else
        {
            // XmlSerializer adds the saved entries to a list the constructor has already filled,
            // so the constructor's own entries come first: drop them.
            int prefilled = new InventoryData().ActiveStars.Count;
            if (save.m_inventory.ActiveStars != null && save.m_inventory.ActiveStars.Count > prefilled)
            {
                save.m_inventory.ActiveStars.RemoveRange(0, prefilled);
            }
        }

        if (save.m_inventoryDecoration == null)
        {
            save.m_inventoryDecoration = new InventoryDecorationData();
        }

        // decorationList must alias the four room lists, in RoomType order.
        InventoryDecorationData decoration = save.m_inventoryDecoration;
        if (decoration.bathDecorationList == null)
        {
            decoration.bathDecorationList = new System.Collections.Generic.List<InventoryDecorationData.DecorationInfo>();
        }
        if (decoration.kitchenDecorationList == null)
        {
            decoration.kitchenDecorationList = new System.Collections.Generic.List<InventoryDecorationData.DecorationInfo>();
        }
        if (decoration.playgroundDecorationList == null)
        {
            decoration.playgroundDecorationList = new System.Collections.Generic.List<InventoryDecorationData.DecorationInfo>();
        }
        if (decoration.roomDecorationList == null)
        {
            decoration.roomDecorationList = new System.Collections.Generic.List<InventoryDecorationData.DecorationInfo>();
        }
        decoration.decorationList = new System.Collections.Generic.List<InventoryDecorationData.DecorationInfo>[4];
        decoration.decorationList[(int)InventoryDecorationData.RoomType.RT_BATH] = decoration.bathDecorationList;
        decoration.decorationList[(int)InventoryDecorationData.RoomType.RT_KITCHEN] = decoration.kitchenDecorationList;
        decoration.decorationList[(int)InventoryDecorationData.RoomType.RT_PLAYGROUND] = decoration.playgroundDecorationList;
        decoration.decorationList[(int)InventoryDecorationData.RoomType.RT_ROOM] = decoration.roomDecorationList;

        // Iconos de la comida del regalo pendiente, desde los datos si ya están cargados.
        if (save.m_TemporalGiftLevelUp.food != null && SGameIA.data != null && SGameIA.data.foodDataItem != null && SGameIA.data.foodDataItem.food != null)
        {
            for (int i = 0; i < save.m_TemporalGiftLevelUp.food.Count; i++)
            {
                FoodDataItem.FoodItem item = save.m_TemporalGiftLevelUp.food[i];
                int index = SGameIA.data.foodDataItem.food.FindIndex(x => x.UID == item.UID);
                if (index >= 0)
                {
                    item.icon = SGameIA.data.foodDataItem.food[index].icon;
                    save.m_TemporalGiftLevelUp.food[i] = item;
                }
            }
        }
    }
}
