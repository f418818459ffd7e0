/*
 * Keeps a static table of achievement definitions keyed by id, saves each one's progress per user
 * in PlayerPrefs, and talks to a scripts server at Config.fbScriptsServerUrl for Facebook
 * achievement lists and posts. Awake makes the first instance a persistent singleton and fills the
 * table through Init. SetUserId then selects the save key "acv" plus the user id and reloads
 * progress from it. CompleteAchievement records progress locally and, for a logged-in user with
 * progress of 100 or more, starts a coroutine that posts the achievement's url. The network
 * methods run as coroutines on the singleton, hand parsed arrays or null to a callback, and write
 * a status text into the shared static response.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using UnityScript.Lang;


using MiniJSON2;

[Serializable]
public class AchievementsManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake; the static methods that start coroutines or send messages go through
	/// it, so one Awake must have run before they are called.
	/// </summary>
	public static AchievementsManager instance;
	/// <summary>
	/// Status text shared by all instances, written by the network coroutines and by
	/// AchievementsRecieved.
	/// </summary>
	static private string response;
	
	private bool showGui = false;
	
	/// <summary>
	/// Definitions keyed by id, static so they outlive any instance; null until Init runs, which
	/// Awake and LoadLocalAchievements both check before use.
	/// </summary>
	static Dictionary<String,AchievementInfo> achievementDefinitions;
	/// <summary>
	/// Appended to "acv" to form the PlayerPrefs key; while still null the key is just "acv", since
	/// concatenating null yields the empty string.
	/// </summary>
	static string userId = null;
	
	// reference to component that will recieve callbacks.
	public GameObject @delegate;
	
	/// <summary>
	/// Counts definitions in the order they are made, giving each one its order value: the 39
	/// tiered achievements get 0 to 38 and Mission 1 gets 39.
	/// </summary>
	static private int achievementOrder = 0;
	
	/// <summary>
	/// Saved under the "version" key beside the progress values; loading reads only definition ids,
	/// so this entry is skipped there.
	/// </summary>
	static int LOCAL_ACHIEVEMENTS_VERSION = 1;
	
	
	/// <summary>
	/// Only the first instance survives and persists across scene loads; any later one destroys its
	/// whole GameObject, components included. The table is built only if still null, because
	/// SetUserId may already have filled it through LoadLocalAchievements.
	/// </summary>
	public void Awake() {
		// make sure we are accessed via a singleton
		if (instance) {
			DestroyObject(this.gameObject);
		} else {
			DontDestroyOnLoad(this.gameObject);
			instance = this;
			response = "none";
			showGui = false;
			if(achievementDefinitions == null)
				Init();
		}							
	}
	
	public void Start() {
		showGui = false;
	}
		
	
	/// <summary>
	/// Builds a fresh table: 39 tiered achievements in bronze, silver and gold at 15, 50 and 100
	/// points, all available, then 30 missions marked unavailable.
	/// </summary>
	static void Init() {
		
		achievementDefinitions = new Dictionary<String,AchievementInfo>();
		
		//apple
		DefineAchievement("Apple Eater", "Eat 100 apples", 15, "grp.acv_apple_bronze", "url", "acv_apple_bronze", true);
		DefineAchievement("Apple Gourmet", "Eat 1000 apples", 50, "grp.acv_apple_silver", "url", "acv_apple_silver", true);
		DefineAchievement("Apple Koneser", "Eat 10000 apples", 100, "grp.acv_apple_gold", "url", "acv_apple_gold", true);
		//pear
		DefineAchievement("Pear Eater", "Eat 100 Pears", 15, "grp.acv_pear_bronze", "url", "acv_pear_bronze", true);
		DefineAchievement("Pear Gourmet", "Eat 1000 Pears", 50, "grp.acv_pear_silver", "url", "acv_pear_silver", true);
		DefineAchievement("Pear Koneser", "Eat 10000 pears", 100, "grp.acv_pear_gold", "url", "acv_pear_gold", true);
		//carrot
		DefineAchievement("Carrot Eater", "Eat 100 carrots", 15, "grp.acv_carrot_bronze", "url", "acv_carrot_bronze", true);
		DefineAchievement("Carrot Gourmet ", "Eat 1000 carrots", 50, "grp.acv_carrot_silver", "url", "acv_carrot_silver", true);
		DefineAchievement("Carrot Koneser", "Eat 10000 carrots", 100, "grp.acv_carrot_gold", "url", "acv_carrot_gold", true);
		//fish
		DefineAchievement("Fish Eater", "Eat 100 fishes", 15, "grp.acv_fish_bronze", "url", "acv_fish_bronze", true);
		DefineAchievement("Fish Gourmet", "Eat 1000 fishes", 50, "grp.acv_fish_silver", "url", "acv_fish_silver", true);
		DefineAchievement("Fish Koneser", "Eat 10000 fishes", 100, "grp.acv_fish_gold", "url", "acv_fish_gold", true);
		//hamburger
		DefineAchievement("Hamburger Eater", "Eat 100 hamburgers", 15, "grp.acv_hamburger_bronze", "url", "acv_hamburger_bronze", true);
		DefineAchievement("Hamburger Gourmet", "Eat 1000 hamburgers", 50, "grp.acv_hamburger_silver", "url", "acv_hamburger_silver", true);
		DefineAchievement("Hamburger Koneser", "Eat 10000 hamburgers", 100, "grp.acv_hamburger_gold", "url", "acv_hamburger_gold", true);
		//hotdog
		DefineAchievement("Hot Dog Eater", "Eat 100 hot-dogs", 15, "grp.acv_hotdog_bronze", "url", "acv_hotdog_bronze", true);
		DefineAchievement("Hot Dog Gourmet", "Eat 1000 hot-dogs", 50, "grp.acv_hotdog_silver", "url", "acv_hotdog_silver", true);
		DefineAchievement("Hot Dog Koneser", "Eat 10000 hot-dogs", 100, "grp.acv_hotdog_gold", "url", "acv_hotdog_gold", true);
		//biscuit
		DefineAchievement("Biscuit Eater", "Eat 100 biscuits", 15, "grp.acv_biscuit_bronze", "url", "acv_biscuit_bronze", true);
		DefineAchievement("Biscuit Gourmet", "Eat 1000 biscuits", 50, "grp.acv_biscuit_silver", "url", "acv_biscuit_silver", true);
		DefineAchievement("Biscuit Koneser", "Eat 10000 biscuits", 100, "grp.acv_biscuit_gold", "url", "acv_biscuit_gold", true);
		//muffin
		DefineAchievement("Muffin Eater", "Eat 100 muffins", 15, "grp.acv_muffin_bronze", "url", "acv_muffin_bronze", true);
		DefineAchievement("Muffin Gourmet", "Eat 1000 muffins", 50, "grp.acv_muffin_silver", "url", "acv_muffin_silver", true);
		DefineAchievement("Muffin Koneser", "Eat 10000 muffins", 100, "grp.acv_muffin_gold", "url", "acv_muffin_gold", true);
		//CHILI PEPPER
		DefineAchievement("Jalapeño", "Eat 100 chili pepper", 15, "grp.acv_chili_bronze", "url", "acv_chili_bronze", true);
		DefineAchievement("Piri piri", "Eat 1000 chili peppers", 50, "grp.acv_chili_silver", "url", "acv_chili_silver", true);
		DefineAchievement("Red hot chili", "Eat 10000 chili peppers", 100, "grp.acv_chili_gold", "url", "acv_chili_gold", true);
		//MONSTERS
		DefineAchievement("Monster Killer I", "Kill 100 monsters", 15, "grp.acv_monsterkill_bronze", "url", "acv_monsterkill_bronze", true);
		DefineAchievement("Monster Killer II", "Kill 1000 monsters", 50, "grp.acv_monsterkill_silver", "url", "acv_monsterkill_silver", true);
		DefineAchievement("Monster Killer III", "Kill 10000 monsters", 100, "grp.acv_monsterkill_gold", "url", "acv_monsterkill_gold", true);
		//PILOT
		DefineAchievement("Super Pilot I", "Use propeller 100 times", 15, "grp.acv_pilot_bronze", "url", "acv_pilot_bronze", true);
		DefineAchievement("Super Pilot II", "Use propeller 1000 times", 50, "grp.acv_pilot_silver", "url", "acv_pilot_silver", true);
		DefineAchievement("Super Pilot III", "Use propeller 10000 times", 100, "grp.acv_pilot_gold", "url", "acv_pilot_gold", true);
		//WINGS
		DefineAchievement("Bird Flight I", "Use wings 100 times", 15, "grp.acv_wings_bronze", "url", "acv_wings_bronze", true);
		DefineAchievement("Bird Flight II", "Use wings 1000 times", 50, "grp.acv_wings_silver", "url", "acv_wings_silver", true);
		DefineAchievement("Bird Flight III", "Use wings 10000 times", 100, "grp.acv_wings_gold", "url", "acv_wings_gold", true);
		//POGO
		DefineAchievement("Pogo Jumper I", "Use spring 100 times", 15, "grp.acv_pogo_bronze", "url", "acv_pogo_bronze", true);
		DefineAchievement("Pogo Jumper II", "Use spring 1000 times", 50, "grp.acv_pogo_silver", "url", "acv_pogo_silver", true);
		DefineAchievement("Pogo Jumper III", "Use spring 10000 times", 100, "grp.acv_pogo_gold", "url", "acv_pogo_gold", true);
		//missions
		var d = 1; DefineAchievement("Mission " + d++, "Catch 10 apples in one game", 10, "mission_10apples", "url", "img", false);
		DefineAchievement("Mission " + d++, "Perform rocket jump by firing\nrocket below Your feet.", 10, "mission_rocketjump", "url", "img", false);
		DefineAchievement("Mission " + d++, "Score 5000 points in one game", 10, "mission_score5000", "url", "img", false);
		DefineAchievement("Mission " + d++, "Catch 10 pears in one game", 15, "mission_10pears", "url", "img", false);
		DefineAchievement("Mission " + d++, "Kill 5 monsters in one game", 15, "mission_5monsters", "url", "img", false);
		DefineAchievement("Mission " + d++, "Use spring 5 times in one game", 15, "mission_5springs", "url", "img", false);
		DefineAchievement("Mission " + d++, "Buy any item in a shop", 15, "mission_buy_item", "url", "img", false);
		DefineAchievement("Mission " + d++, "Post Your score on Facebook", 20, "mission_fb_score", "url", "img", false);
		DefineAchievement("Mission " + d++, "Score 15000 points in one game", 20, "mission_score15000", "url", "img", false);
		DefineAchievement("Mission " + d++, "Catch 10 biscuits in one game", 20, "mission_10biscuits", "url", "img", false);
		DefineAchievement("Mission " + d++, "Kill 10 monsters in one game", 20, "mission_10monsters", "url", "img", false);
		DefineAchievement("Mission " + d++, "Catch 10 carrots in one game", 20, "mission_10carrots", "url", "img", false);
		DefineAchievement("Mission " + d++, "Catch 2 chilli peppers in one game", 20, "mission_2chillis", "url", "img", false);
		DefineAchievement("Mission " + d++, "Reach maximmum fat level", 25, "mission_becamefat", "url", "img", false);
		DefineAchievement("Mission " + d++, "Perform chilli-spring combo. Catch\nchilli and then the spring to fly higher", 25, "mission_chillispring", "url", "img", false);
		DefineAchievement("Mission " + d++, "Score 30000 points in one game", 25, "mission_score30000", "url", "img", false);
		DefineAchievement("Mission " + d++, "Catch 20 apples and 10 fishes\nin one game", 25, "mission_20apples10fishes", "url", "img", false);
		DefineAchievement("Mission " + d++, "Kill 15 monsters in one game", 25, "mission_15monsters", "url", "img", false);
		DefineAchievement("Mission " + d++, "Upgrade any powerup to maximmum\nlevel in a shop", 25, "mission_maxupgrade", "url", "img", false);
		DefineAchievement("Mission " + d++, "Score 50000 points in one game", 25, "mission_score50000", "url", "img", false);
		DefineAchievement("Mission " + d++, "Perform chilli-propeller combo. Catch\nchilli and then the propeller to fly higher", 25, "mission_chillipropeller", "url", "img", false);
		DefineAchievement("Mission " + d++, "Catch 10 biscuits and 10 muffins\nin one game", 30, "mission_10biscuits10muffins", "url", "img", false);
		DefineAchievement("Mission " + d++, "Kill 20 monsters in one game", 30, "mission_20monsters", "url", "img", false);
		DefineAchievement("Mission " + d++, "Catch 15 carrots and 15 fishes\nin one game", 30, "mission_15carrots15fishes", "url", "img", false);
		DefineAchievement("Mission " + d++, "Perform chilli-wings combo. Catch\nchilli and then the wings to fly higher", 30, "mission_chilliwings", "url", "img", false);
		DefineAchievement("Mission " + d++, "Score 75000 points in one game", 30, "mission_score75000", "url", "img", false);
		DefineAchievement("Mission " + d++, "Catch 10 fishes, 10 carrots,\nand 10 hot-dogs in one game", 35, "mission_10fishes10carrots10hotdogs", "url", "img", false);
		DefineAchievement("Mission " + d++, "Kill 25 monsters in one game", 35, "mission_25monsters", "url", "img", false);
		DefineAchievement("Mission " + d++, "Upgrade all powerups to maximmum level", 50, "mission_allupgrades", "url", "img", false);
		DefineAchievement("Mission " + d++, "Score 100000 points in one game", 50, "mission_score100000", "url", "img", false);

	}

	/// <summary>
	/// Progress for every definition is overwritten from the new user's saved data, or set to 0 if
	/// that user has none.
	/// </summary>
	public static void SetUserId(string _userId)
	{
		userId = _userId;
		LoadLocalAchievements();
	}
	
	/// <summary>
	/// Stores a new ScriptableObject under its id, so a repeated id replaces the earlier entry
	/// while the order counter still advances. The Facebook url goes to url and the last string
	/// goes to imageUrl.
	/// </summary>
	static void DefineAchievement(string _title, string _description, int _points, string _id, string _achievementFBUrl, string _imageUrl, bool _isActive) {
		
		AchievementInfo newAchievement = (AchievementInfo)ScriptableObject.CreateInstance(typeof(AchievementInfo));

		newAchievement.url = _achievementFBUrl;
		newAchievement.id = _id;
		newAchievement.points = _points;
		newAchievement.title = _title;
		newAchievement.description = _description;
		newAchievement.imageUrl = _imageUrl;
		newAchievement.order = achievementOrder++;
		newAchievement.isAvailable = _isActive;
		
		achievementDefinitions[_id] = newAchievement;

	}
	
	static void LoadLocalAchievements()
	{
		if (achievementDefinitions == null)
			Init();

		// With no stored value the default is null, which the following empty check treats the
		// same as an empty string.
		string saveData = PlayerPrefs.GetString("acv" + userId, null);

		if(!string.IsNullOrEmpty(saveData))
		{
			// Values come back from the JSON parser as boxed numbers, so each one is converted to
			// int below; a definition without a saved entry starts at 0.
			var savedAchievements = Json2.Deserialize(saveData) as Dictionary<string, System.Object>;
			
			foreach (AchievementInfo acv in achievementDefinitions.Values)
			{
				if(savedAchievements.ContainsKey(acv.id))
				{
					acv.progress = Convert.ToInt32(savedAchievements[acv.id]);
				}
				else
				{
					acv.progress = 0;
				}
			}
		}
		else
		{
			foreach (AchievementInfo acv in achievementDefinitions.Values)
			{
				acv.progress = 0;
			}			
		}
		
		
	}
	
	/// <summary>
	/// Progress only rises and freezes once it reaches 100. Example: stored 40, posting 30 does
	/// nothing; posting 120 notifies the delegate, stores 120 and saves, and every later post
	/// returns early. An unknown id makes the dictionary indexer throw KeyNotFoundException.
	/// </summary>
	static void PostLocalAchievement(string _achievementId, int _progress)
	{
		AchievementInfo achievement = achievementDefinitions[_achievementId];
			
		// already done, don't update it
		if (achievement.progress >= 100)
			return;

		if (_progress > achievement.progress) {
			
			// achievement just got unlocked, send message to delegate, if present.
			if (achievement.progress < 100 && _progress>=100 && instance.@delegate) instance.@delegate.SendMessage("OnAchievementUnlocked", achievement, SendMessageOptions.DontRequireReceiver);
			
			achievement.progress = _progress;
			
			// Every save rewrites the whole table, a "version" entry plus one progress entry per
			// definition, as a single JSON string under this user's key.
			Dictionary<string, int> saveData = new Dictionary<string, int>();
			saveData["version"] = LOCAL_ACHIEVEMENTS_VERSION;
			foreach (AchievementInfo acv in achievementDefinitions.Values)
			{
				saveData[acv.id] = acv.progress;
			}
			string jsonString = Json2.Serialize(saveData);
			
			PlayerPrefs.SetString("acv" + userId, jsonString);
			PlayerPrefs.Save();
		}
		
	}
	
	// API to interact with db.
	static public AchievementInfo GetAchievement(string _id)
	{
		// Throws KeyNotFoundException for an id that was never defined.
		return achievementDefinitions[_id];
	}
		
	/// <summary>
	/// Access definition list of all achievements
	/// </summary>
	static public UnityScript.Lang.Array GetAchievementsList()
	{
		// The array holds the same definition objects the table holds, in dictionary enumeration
		// order; callers wanting definition order can sort by the order field.
		var retArray = new UnityScript.Lang.Array();
		
		foreach (AchievementInfo acv in achievementDefinitions.Values) {
			retArray.Add(acv);
		}
		return retArray;
	}
	
	/// <summary>
	/// Queries the FB server for all achievements definedby app owner.
	/// </summary>
	static public System.Collections.IEnumerator _GetAllFBAchievements(Boo.Lang.ICallable _callback)
	{
		// Coroutine body; the yield waits until the request finishes. On success the callback gets
		// the parsed array, on error it gets null and response records the error text.
		string url = Config.fbScriptsServerUrl + "fb_get_achievements.php";
		var www = new WWW (url);
		yield return www;
		
	    if (www.error == null) {
	        response = www.text;
			// when the operation has completed, parse the results and send updates to the recipient.
			if (_callback!=null)
				_callback.Call(new object[]{ ParseFBAchievements(www.text)});
    	} else {
			// trigger error callback
			if (_callback!=null)
				_callback.Call(new object[]{ null });
			response = "Get All Achievements: " + www.error;
		}
	     
	}
	
	static public void GetAllFBAchievements(Boo.Lang.ICallable _callback)
	{
		// Runs on the singleton, so instance must be set before this is called.
		instance.StartCoroutine(_GetAllFBAchievements(_callback));
	}

	/// <summary>
	/// Queries the FB server for all the achievements unlocked by a user.
	/// </summary>
	static public System.Collections.IEnumerator _GetFBUserAchievements(Boo.Lang.ICallable _callback)
	{
		// This local userId hides the static field of the same name; it holds the Facebook user
		// id, not the PlayerPrefs key suffix.
		string userId = FacebookiOSManager.GetUserId();
		string userAccessToken = FacebookiOSManager.GetUserAccessToken();
		//queries the server with the user id and their access token
		string url = Config.fbScriptsServerUrl + "fb_get_user_achievements.php?" + "userid="+userId + "&user_access_token="+userAccessToken;
		var www = new WWW (url);
		yield return www;
		
		if (www.error == null) {
			response = www.text;
			// when the opperation has completed, parse the results and sent updates to the recipient.
			if (_callback!=null)
				if (www.text.Length > 0)
					_callback.Call(new object[]{ ParseFBUnlockedAchievements(www.text)});
				else
					_callback.Call(new object[]{ null });
		} else {
			// trigger error callback
			if (_callback!=null)
				_callback.Call(new object[]{ null });
			response = "Get User Achievements: " + www.error;
		}
		
	}		

	static public void GetFBUserAchievements(Boo.Lang.ICallable _callback)
	{
		instance.StartCoroutine(_GetFBUserAchievements(_callback));
	}
	
	/// <summary>
	/// Posts an achievement by Achivement url
	/// </summary>
static public System.Collections.IEnumerator _PostFBAchievement(string _achievementUrl)
{
	// Fire-and-forget post with no callback; the outcome shows only in the response text.
	string fbuserId = FacebookiOSManager.GetUserId();
	string userAccessToken = FacebookiOSManager.GetUserAccessToken();
	string url = Config.fbScriptsServerUrl + "fb_post_achievement.php?" +
			"achievement=" + _achievementUrl + 
			"&userid=" + fbuserId + 
			"&user_access_token=" + userAccessToken;
		var www = new WWW (url);
		yield return www;
		
	    if (www.error == null)
		    response = "Post Achievement: " + www.text;
	    else
		    response = "Post Achievement: " + www.error;
	     
	}	
	
	/// <summary>
	/// Activates an achievement by achievement name
	/// </summary>
	static public void CompleteAchievement(string _achievementId, int _progress) {
		//unlock achievement locally
		PostLocalAchievement(_achievementId, _progress);

		// if we are not logged in, we are done here
		if (!FacebookiOSManager.IsLoggedIn())
			return;

		// This branch depends only on the progress passed in, so each call with 100 or more posts
		// again, even when PostLocalAchievement returned early because the achievement was already
		// complete.
		if (_progress >= 100) {
	        var achievement = achievementDefinitions[_achievementId];
	        // Unity's bool conversion on the object is false for a destroyed object; an unknown id
	        // has already made the indexer throw in PostLocalAchievement.
	        if (achievement)
		        instance.StartCoroutine(_PostFBAchievement(achievement.url));
		}
	}
	
	
    /// <summary>
    /// Parses the achievements data from the Server
    /// </summary>	
	static public UnityScript.Lang.Array ParseFBUnlockedAchievements(string _jsonString)
	{
		// deofrmat the json response into a key value dictionary.
		var parsed = Json2.Deserialize(_jsonString) as Dictionary<string, System.Object>;
		// Expects a top-level "data" list whose entries each hold an "application" and an
		// "achievement" object; each entry becomes a new AchievementInfo.
		List<System.Object> data = parsed["data"] as List<System.Object>;
		var retArray = new UnityScript.Lang.Array();
		
		foreach (Dictionary<string, System.Object> element in data) {
			Dictionary<string, System.Object> application = element["application"] as Dictionary<string, System.Object>;
			Dictionary<string, System.Object> acv = element["achievement"] as Dictionary<string, System.Object>;
			
			AchievementInfo newAchievement = (AchievementInfo) ScriptableObject.CreateInstance(typeof(AchievementInfo));
			
			newAchievement.url = acv["url"] as string;
			newAchievement.title = acv["title"] as string;
			newAchievement.id = acv["id"] as string;
			newAchievement.appId = application["id"] as string;
			// Entries in this list are unlocked achievements, so their progress is set to the
			// completed value.
			newAchievement.progress = 100;
			
			retArray.Add(newAchievement);
		}
		
		return retArray;
	}
    
    /// <summary>
    /// Parses the achievements data from the Server
    /// </summary>	
	static public UnityScript.Lang.Array ParseFBAchievements(string _jsonString)
	{
		// deofrmat the json response into a key value dictionary.
		var parsed = Json2.Deserialize(_jsonString) as Dictionary<string, System.Object>;
		// Each entry carries url, title, description and id at its top level, points inside a
		// nested "data" object, and the app id inside "application".
		List<System.Object> data = parsed["data"] as List<System.Object>;
		var retArray = new UnityScript.Lang.Array();

		foreach (Dictionary<string, System.Object> element in data) {
			Dictionary<string, System.Object> application = element["application"] as Dictionary<string, System.Object>;
			var achievementData = element["data"] as Dictionary<string, System.Object>;
			List<System.Object> image = element["image"] as List<System.Object>;
			
			Dictionary<string, System.Object> imageData = null;
			
			// there can be multiple images here, only the first one is used.
			if (image.Count>0)
				imageData = (Dictionary<string, System.Object>)image[0];
			
			AchievementInfo newAchievement = (AchievementInfo) ScriptableObject.CreateInstance(typeof(AchievementInfo));
			
			newAchievement.url = element["url"] as string;
			newAchievement.title = element["title"] as string;
			newAchievement.description = element["description"] as string;
			newAchievement.id = element["id"] as string;
			// Points are converted from the boxed JSON number to int.
			newAchievement.points = Convert.ToInt32(achievementData["points"]);
			newAchievement.appId = application["id"] as string;
			if (imageData!=null)
				newAchievement.imageUrl = imageData["url"] as string;
			
			retArray.Add(newAchievement);
		}
		
		return retArray;
	}
	

    /*
     * 
	 * Callback handlers, when an async operation completes, responses are forwarded to recipients as notifications.
	 */
     
	 
    /// <summary>
    /// Recieve the parsed response to achievements call,
	/// can fail on an error or if there are no achievemtns defined.
    /// </summary>    
	public void AchievementsRecieved(UnityScript.Lang.Array _achievements)
	{
		// Stays as the connection error text when the array is null. Otherwise it becomes a list;
		// for two entries it reads "achievements: \n name: A points: 15\n name: B points: 50".
		response = "couldn't connect to server";

		if (_achievements!=null) {
			response = "achievements: ";
	        foreach (AchievementInfo ach in _achievements) {
				response = response + "\n name: " + ach.title + " points: " + ach.points;
	        }
		}
	}
	
}
