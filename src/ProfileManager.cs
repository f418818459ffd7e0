/*
 * Keeps profile names in PlayerPrefs ("ProfileCount", "Profile" plus index, "LastProfile") along
 * with the current selection. Selecting a profile derives a uid from the device identifier and the
 * name, and passes it to the score, achievements, save and ad managers. LoadProfiles creates the
 * list, so it must run before the other methods.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;


[Serializable]
public class ProfileManager : MonoBehaviour
{
	[NonSerialized]
	private static string profileName = "unnamed";
	
	[NonSerialized]
	private static int currentProfile = -1;
	
	[NonSerialized]
	private static UnityScript.Lang.Array profiles;
	
	public static void LoadProfiles()
	{
		if (profiles == null)
			profiles = new UnityScript.Lang.Array();
		
		((System.Collections.CollectionBase)profiles).Clear();
		
		int profileCount = PlayerPrefs.GetInt("ProfileCount", 0);
		
		// Empty entries are skipped, so later names move down. For example, "A", an empty entry,
		// then "B" load as A at 0 and B at 1.
		for (int i = 0; i < profileCount; i++) {
			string profile = PlayerPrefs.GetString("Profile" + i, null);
			if (String.IsNullOrEmpty(profile))
				continue;
			
			profiles.Add(profile);
		}
		
		currentProfile = PlayerPrefs.GetInt("LastProfile", -1);
		if (currentProfile >= 0)
			SetCurrentProfile(currentProfile);
	}
	
	public static bool ProfileNameExist(string _name)
	{
		foreach (string name in profiles)
		{
			if (name == _name) return true;
		}
		return false;
	}
	
	/// <summary>
	/// A duplicate name returns its existing index. A new name is appended and every Profile key is
	/// rewritten from the list.
	/// </summary>
	public static int AddProfile(string _name)
	{
		int i = 0;
		foreach (string name in profiles)
		{
			if (name == _name) return i;
			i++;
		}
		
		int newIndex = ((System.Collections.CollectionBase)profiles).Count;
		profiles.Add(_name);
		
		i = 0;
		foreach (string name in profiles)
		{
			PlayerPrefs.SetString("Profile" + i, name);
			i++;
		}
		
		PlayerPrefs.SetInt("ProfileCount", ((System.Collections.CollectionBase)profiles).Count);
		PlayerPrefs.Save();
		return newIndex;
	}
	
	public static UnityScript.Lang.Array GetProfilesArray()
	{
		return profiles;
	}
	
	public static int GetCurrentProfileIndex()
	{
		return currentProfile;
	}
	
	public static void SetCurrentProfile(int _id)
	{
		UnityEngine.Debug.Log("ProfileManager count " + ((System.Collections.CollectionBase)profiles).Count);
		// Only the upper bound is checked here.
		if (_id >= ((System.Collections.CollectionBase)profiles).Count)
			return;
		
		profileName = ((string)profiles[_id]);
		
		currentProfile = _id;
		PlayerPrefs.SetInt("LastProfile", currentProfile);
		PlayerPrefs.Save();
		UnityEngine.Debug.Log("ProfileManager currentProfile " + profileName + " " + currentProfile);
		ScoreManager.SetUserIdAndNickname(GetCurrentProfileUid(), GetCurrentProfileName());
		AchievementsManager.SetUserId(GetCurrentProfileUid());
		SaveManager.SetUserId(GetCurrentProfileUid());
		
		// The ad manager is re-keyed only when a balance exists under its current owned key.
		if (IncentivizedAdManager.IsConnected())
			IncentivizedAdManager.SetUserId(GetCurrentProfileUid());
	}
	
	public static string GetCurrentProfileName()
	{
		return profileName;
	}
	
	public static string GetCurrentProfileUid()
	{
		// Returns "unknown" while profileName is still "unnamed".
		return (profileName != "unnamed") ? (SystemInfo.deviceUniqueIdentifier + profileName) : "unknown";
	}
}
