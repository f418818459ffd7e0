/*
 * Tracks per-profile level unlocks and a run counter in PlayerPrefs, under keys that start with
 * the profile uid. Start sizes the levels array from Config.levelsCount and then sets the uid from
 * ProfileManager, which loads progress. LoadProgress writes into that array, so it needs Start to
 * have run first. On load, level 0 is always unlocked, levels holds 0 for unlocked and -1 for
 * locked, and lastUnlocked ends as the highest unlocked index.
 */
using System;

using UnityEngine;

[Serializable]
public class GameStateManager : MonoBehaviour
{
    private static int[] levels;

    private static string userId;

    private static int lastUnlocked;

    private static int runCount;

    public static GameStateManager instance;

    public void Start()
    {
        GameStateManager.instance = this;
        GameStateManager.levels = new int[Config.levelsCount];
        for (int i = 0; i < Config.levelsCount; i++)
        {
            GameStateManager.levels[i] = 0;
        }
        GameStateManager.SetProfileUid(ProfileManager.GetCurrentProfileUid());
    }

    public void Update()
    {
    }

    /// <summary>
    /// A fresh unlock writes the key and saves. lastUnlocked becomes the level either way.
    /// </summary>
    public static void UnlockLevel(int _level)
    {
        // Example key: uid "abc" and level 2 give "abc_level_unlocked_2"; a missing key reads as
        // 0, meaning locked.
        string key = GameStateManager.userId + "_level_unlocked_" + _level;
        if (PlayerPrefs.GetInt(key) == 0)
        {
            PlayerPrefs.SetInt(key, 1);
            PlayerPrefs.Save();
            GameStateManager.lastUnlocked = _level;
        }
        else
        {
            GameStateManager.lastUnlocked = _level;
        }
    }

    public static bool GetLevelUnlocked(int _level)
    {
        string key = GameStateManager.userId + "_level_unlocked_" + _level;
        // A level that was never written reads as 0, so it counts as locked.
        return PlayerPrefs.GetInt(key) != 0;
    }

    public static void IncrementRunCounter()
    {
        // The count lives in memory, is restored by LoadProgress, and is saved after each
        // increment.
        GameStateManager.runCount++;
        PlayerPrefs.SetInt(GameStateManager.userId + "_game_run_count", GameStateManager.runCount);
        PlayerPrefs.Save();
    }

    public static void SetProfileUid(string _str)
    {
        GameStateManager.userId = _str;
        GameStateManager.LoadProgress();
    }

    public static void LoadProgress()
    {
        GameStateManager.runCount = PlayerPrefs.GetInt(GameStateManager.userId + "_game_run_count");
        string key = GameStateManager.userId + "_level_unlocked_0";
        // Makes sure level 0 is unlocked and saved for a new profile before the scan.
        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            GameStateManager.UnlockLevel(0);
        }
        // Reset before the scan so each unlocked level in turn raises lastUnlocked, ending at the
        // highest one.
        GameStateManager.lastUnlocked = 0;
        for (int i = 0; i < Config.levelsCount; i++)
        {
            if (PlayerPrefs.GetInt(GameStateManager.userId + "_level_unlocked_" + i) == 0)
            {
                if (i == 0)
                {
                    GameStateManager.UnlockLevel(0);
                }
                GameStateManager.levels[i] = -1;
            }
            else
            {
                GameStateManager.levels[i] = 0;
                GameStateManager.lastUnlocked = i;
            }
        }
    }
}
