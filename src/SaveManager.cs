/*
 * Keeps balances and per-map saves in PlayerPrefs, and each save method calls PlayerPrefs.Save
 * right after it sets its key. Upgrade levels are stored as a flat text of "name=level" pairs.
 * MapInfo and LevelUnlockInfo are written as XML text by XmlSerializer. The load methods fall back
 * to defaults when a key is missing or its XML can't be read: a fresh UpgradeInfo, a new MapInfo,
 * or 40 levels. Keys are the map name plus a fixed suffix.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps the player's balances and each map's upgrades, spendings and level stars in PlayerPrefs.
/// </summary>
public static class SaveManager
{
    #region Keys
    const string CoinsKey = "Coins";
    const string DiamondsKey = "Diamonds";
    const string ExperienceLevelKey = "ExperienceLevel";
    const string UpgradeInfoKeySuffix = "_UpgradeInfo";
    /// <summary>
    /// A MapInfo key also gets the caller's key after this suffix, so map "Map1" with key "Items"
    /// is saved under "Map1_MapInfo_Items".
    /// </summary>
    const string MapInfoKeySuffix = "_MapInfo_";
    const string LevelUnlockInfoKeySuffix = "_LevelUnlockInfo";

    /// <summary>
    /// Levels a map has when nothing is saved for it.
    /// </summary>
    const int DefaultLevelCount = 40;
    #endregion

    #region Balances
    public static int GetCoins()
    {
        return GetIntOrZero(CoinsKey);
    }

    public static void SaveCoins(int coins)
    {
        PlayerPrefs.SetInt(CoinsKey, coins);
        PlayerPrefs.Save();
    }

    public static int GetDiamonds()
    {
        return GetIntOrZero(DiamondsKey);
    }

    public static void SaveDiamonds(int diamonds)
    {
        PlayerPrefs.SetInt(DiamondsKey, diamonds);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads the stored balance on each call rather than a cached one, so it reflects the last
    /// SaveCoins.
    /// </summary>
    public static bool HasSufficientCoins(int amount)
    {
        return GetCoins() >= amount;
    }

    public static bool HasSufficientDiamonds(int amount)
    {
        return GetDiamonds() >= amount;
    }

    public static bool HasSufficientCoinsAndDiamonds(int coinAmount, int diamondAmount)
    {
        return HasSufficientCoins(coinAmount) && HasSufficientDiamonds(diamondAmount);
    }

    public static int GetExperienceLevel()
    {
        return GetIntOrZero(ExperienceLevelKey);
    }
    #endregion

    #region Map Saves
    /// <summary>
    /// Stored as "name=level;name=level", since XmlSerializer can't write a Dictionary.
    /// </summary>
    public static void SaveMapUpgradeInfo(string map, UpgradeInfo upgradeInfo)
    {
        StringBuilder builder = new StringBuilder();

        foreach (KeyValuePair<string, int> pair in upgradeInfo.UpgradeValues)
        {
            // The separator goes only between pairs, so levels {Doner: 2, TeaSlot: 3} become
            // "Doner=2;TeaSlot=3", with no trailing ';'.
            if (builder.Length > 0)
            {
                builder.Append(';');
            }

            builder.Append(pair.Key).Append('=').Append(pair.Value);
        }

        PlayerPrefs.SetString(map + UpgradeInfoKeySuffix, builder.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Every food and slot at level 1, overridden by the levels saved for the map.
    /// </summary>
    public static UpgradeInfo LoadMapUpgradeInfo(string map)
    {
        UpgradeInfo upgradeInfo = new UpgradeInfo();
        string key = map + UpgradeInfoKeySuffix;

        if (!PlayerPrefs.HasKey(key))
        {
            return upgradeInfo;
        }

        // An empty saved string splits into one empty entry, and the check below skips it, leaving
        // the defaults untouched.
        foreach (string entry in PlayerPrefs.GetString(key).Split(';'))
        {
            string[] pair = entry.Split('=');
            int level;

            // Entries without exactly one '=', with an empty name, or with a level that isn't an
            // integer are dropped instead of failing the whole load.
            if (pair.Length == 2 && pair[0].Length > 0 && int.TryParse(pair[1], out level))
            {
                // The indexer overwrites a default level and also adds names that the fresh
                // UpgradeInfo didn't have.
                upgradeInfo.UpgradeValues[pair[0]] = level;
            }
        }

        return upgradeInfo;
    }

    public static void SaveMapInfo(string map, string key, MapInfo mapInfo)
    {
        PlayerPrefs.SetString(map + MapInfoKeySuffix + key, Serialize(mapInfo));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A new MapInfo when nothing is saved.
    /// </summary>
    public static MapInfo LoadMapInfo(string map, string key)
    {
        MapInfo mapInfo = Deserialize<MapInfo>(map + MapInfoKeySuffix + key);
        return mapInfo != null ? mapInfo : new MapInfo();
    }

    public static void SaveLevelUnlockInfo(string map, LevelUnlockInfo levelUnlockInfo)
    {
        PlayerPrefs.SetString(map + LevelUnlockInfoKeySuffix, Serialize(levelUnlockInfo));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A new LevelUnlockInfo of 40 levels when nothing is saved.
    /// </summary>
    public static LevelUnlockInfo LoadLevelUnlockInfo(string map)
    {
        LevelUnlockInfo levelUnlockInfo = Deserialize<LevelUnlockInfo>(map + LevelUnlockInfoKeySuffix);
        return levelUnlockInfo != null ? levelUnlockInfo : new LevelUnlockInfo(DefaultLevelCount);
    }
    #endregion

    #region Helpers
    /// <summary>
    /// A missing key reads as 0, so a new player starts with no coins, diamonds or experience.
    /// </summary>
    static int GetIntOrZero(string key)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : 0;
    }

    static string Serialize<T>(T value)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));

        using (StringWriter writer = new StringWriter())
        {
            serializer.Serialize(writer, value);
            return writer.ToString();
        }
    }

    /// <summary>
    /// The saved object, or null when the key is absent or its text can't be read.
    /// </summary>
    static T Deserialize<T>(string key) where T : class
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }

        XmlSerializer serializer = new XmlSerializer(typeof(T));

        try
        {
            using (StringReader reader = new StringReader(PlayerPrefs.GetString(key)))
            {
                // The "as" cast gives null rather than throwing when the result isn't a T, and the
                // caller then uses its default.
                return serializer.Deserialize(reader) as T;
            }
        }
        catch (System.InvalidOperationException exception)
        {
            // XmlSerializer reports malformed saved text as an InvalidOperationException. The
            // error is logged and null is returned, so the load method falls back to a fresh
            // object instead of stopping the game.
            Debug.LogError("Saved data under " + key + " can't be read: " + exception.Message);
            return null;
        }
    }
    #endregion
}
