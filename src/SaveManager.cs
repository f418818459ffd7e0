/*
 * Keeps one player's save game as an in-memory string-keyed dictionary, stored as JSON in
 * PlayerPrefs under SAVE_KEY plus the user id. SetUserId sets the id and loads the data, creating
 * and saving a default save when none exists or it can't be parsed. The typed setters and getters
 * then read and write the dictionary, and SaveData serializes it back. The public key constants
 * name the entries that other code stores.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class SaveManager : MonoBehaviour
{
	/// <summary>
	/// These are only entry names in the save dictionary, so renaming one leaves data already saved
	/// under the old name unread.
	/// </summary>
	public static string KEY_GOLD_COINS = "goldCoins";
	public static string KEY_TUTORIAL_ENABLED = "tutEnabled";

	public static string KEY_INSTANT_DIET_PILL = "instantDietpill";
	public static string KEY_INSTANT_MEDIKIT = "instantMedikit";
	public static string KEY_INSTANT_SPRING = "instantSpring";
	public static string KEY_INSTANT_PROPELLER = "instantPropeller";
	public static string KEY_INSTANT_WINGS = "instantWings";
	public static string KEY_ADDITIONAL_ROCKETS = "additionalRockets";
		
	public static string KEY_UPGRADE_ROCKETS = "upgradeRocket";
	public static string KEY_UPGRADE_SPRING = "upgradeSpring";
	public static string KEY_UPGRADE_PROPELLER = "upgradePropeller";
	public static string KEY_UPGRADE_WINGS = "upgradeWings";
	public static string KEY_UPGRADE_SHIELD = "upgradeShield";
	public static string KEY_UPGRADE_CHILI = "upgradeChili";
	public static string KEY_UPGRADE_LIFE = "upgradeLife";

	public static string KEY_BOOST_10K = "boost10";
	public static string KEY_BOOST_20K = "boost20";
	public static string KEY_BOOST_30K = "boost30";
	public static string KEY_BOOST_40K = "boost40";
	public static string KEY_BOOST_50K = "boost50";

	public static string KEY_CLOTH_EASTER_BUNNY = "cloth_bunny";
	public static string KEY_CLOTH_EASTER_EGG = "cloth_egg";
	public static string KEY_CLOTH_EQUIPED_NAME_KEY = "equipedCloth";

	public static string KEY_TOP_HEIGHT_STAT = "topHeight";
	public static string KEY_FOOD_LEVEL_STAT_PREFIX = "foodStats";
	public static string KEY_POWERUP_LEVEL_STAT_PREFIX = "powrupStats";
	public static string KEY_MONSTER_LEVEL_STAT = "monsterStats";

	public static string KEY_FOOD_TOTAL_STAT_PREFIX = "foodTotStats";
	public static string KEY_POWERUP_TOTAL_STAT_PREFIX = "powrupTotStats";
	public static string KEY_MONSTER_TOTAL_STAT = "monsterTotStats";
	public static string KEY_STAT_KILOMETERS = "kilometersJumpedStat";
	public static string KEY_STAT_COINS_CATHCHED = "coinsCatchedStat";
	public static string KEY_STAT_COINS_SPENT = "coinsSpentStat";
	public static string KEY_STAT_ROCKETS_FIRED = "rocketsFiredStat";
	public static string KEY_STAT_ROCKET_JUMPS = "rocketJumpsStat";
	public static string KEY_STAT_DEATHS = "deathsStat";
	public static string KEY_TOTAL_JUMPED_STAT = "jumpTotalStat";
	
	/// <summary>
	/// Appended to SAVE_KEY, so each user id gets its own PlayerPrefs entry.
	/// </summary>
	static string userId = null;
	static string SAVE_KEY = "savegame3";
	/// <summary>
	/// Null until LoadSaveData runs; every getter and setter indexes it directly, so SetUserId must
	/// come first.
	/// </summary>
	static System.Collections.Generic.Dictionary<string, object> saveDictionary = null;
	
	public static void SetUserId(string _userId)
	{
        userId = _userId;
		LoadSaveData();
	}

	public static void SetString(string _key, string _val)
	{
		// Setters change only the in-memory dictionary; nothing reaches PlayerPrefs until SaveData
		// is called.
		saveDictionary[_key] = _val;
	}

	public static void SetInt(string _key, int _val)
	{
		saveDictionary[_key] = _val;
	}

	public static void SetLong(string _key, long _val)
	{
		saveDictionary[_key] = _val;
	}

	public static void SetFloat(string _key, float _val)
	{
		saveDictionary[_key] = _val;
	}

	public static void SetBool(string _key, bool _val)
	{
		// Stored as 1 or 0 so the value goes through JSON as a number and GetBool can read it back
		// with Convert.ToInt32.
		if(_val)
			saveDictionary[_key] = 1;
		else
			saveDictionary[_key] = 0;
	}

	public static void SetDictionary(string _key, System.Collections.IDictionary _val)
	{
		saveDictionary[_key] = _val;
	}
		
	public static void SetList(string _key, System.Collections.IList _val)
	{
		saveDictionary[_key] = _val;
	}
		
	public static string GetString(string _key, string _default)
	{
		if (!saveDictionary.ContainsKey(_key))
            return _default;

        return (string)saveDictionary[_key];
	}

	public static int GetInt(string _key, int _default)
	{
		// A present key is converted rather than cast, since numbers read back from JSON may
		// arrive as a different numeric type than the one stored.
		if (!saveDictionary.ContainsKey(_key))
            return _default;

        return Convert.ToInt32(saveDictionary[_key]);
	}

	public static long GetLong(string _key, long _default)
	{
		if (!saveDictionary.ContainsKey(_key))
            return _default;

        return Convert.ToInt64(saveDictionary[_key]);
	}

	public static float GetFloat(string _key, float _default)
	{
		if (!saveDictionary.ContainsKey(_key))
            return _default;

        return Convert.ToSingle(saveDictionary[_key]);
	}

	public static bool GetBool(string _key, bool _default)
	{
		if (!saveDictionary.ContainsKey(_key))
            return _default;

		int value = Convert.ToInt32(saveDictionary[_key]);
		if(value == 0)
			return false;

		return true;
	}

	public static System.Collections.IDictionary GetDictionary(string _key)
	{
		// Unlike the other getters there is no default; a missing key makes the dictionary indexer
		// throw KeyNotFoundException.
		return (System.Collections.IDictionary)saveDictionary[_key];
	}

	public static System.Collections.IList GetList(string _key)
	{
		return (System.Collections.IList)saveDictionary[_key];
	}
	
	private static void SetDefaultSaveGame()
	{
		SetBool("levelUnlocked0", true);
	}
	
	public static void LoadSaveData()
	{
        // A missing entry and an empty string are both treated as no save.
        string json = PlayerPrefs.GetString(SAVE_KEY + userId, null);

		if(string.IsNullOrEmpty(json))
		{
			Debug.Log("no save found");
            saveDictionary = new System.Collections.Generic.Dictionary<string, object>();

            // setup default save
			SetDefaultSaveGame();
            SaveData();
			return;
		}

		// If the stored text is not a JSON object, a fresh default save replaces it, and SaveData
		// overwrites the unreadable entry.
		saveDictionary = MiniJSON2.Json2.Deserialize(json) as System.Collections.Generic.Dictionary<string, object>;
        if(saveDictionary == null)
        {
			Debug.Log("cannot deserialize save data");
            saveDictionary = new System.Collections.Generic.Dictionary<string, object>();

            // try to repair 
			SetDefaultSaveGame();
            SaveData();
            return;
        }
	}
	
	public static void SaveData()
	{
        // Returns without writing when nothing has been loaded yet.
        if(saveDictionary == null)
            return;

        string json = MiniJSON2.Json2.Serialize(saveDictionary);

        PlayerPrefs.SetString(SAVE_KEY + userId, json);
        // Forces PlayerPrefs to disk now rather than leaving it until the application quits.
        PlayerPrefs.Save();
	}
}
