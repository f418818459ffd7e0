/*
 * Manages leaderboard scores in three places: a local top list kept in PlayerPrefs, a remote
 * server queried and updated through WWW requests, and Facebook. A single persistent ScoreManager
 * object set up in Awake runs the network coroutines, while the data and user identity live in
 * static fields, so SetUserIdAndNickname must be called before most operations do anything.
 * Results reach callers through callbacks that receive an array of ScoreInfo objects, built from
 * the local list or by the JSON parsers. Only one post and one fetch may be outstanding at a time.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// A single score entry; the constructor fills every field with -1 or an empty string, so a field
/// nobody set can be told apart from a real value.
/// </summary>
[Serializable]
public class ScoreInfo : ScriptableObject
{
	public int score;
	public string nickname;
	public string userid;
	public int time;
	public int timeNow;
	public string userdata;
	public string appId;
	public int category;
	
	public ScoreInfo()
	{
		score = -1;
		nickname = string.Empty;
		userid = string.Empty;
		time = -1;
		timeNow = -1;
		userdata = string.Empty;
		appId = string.Empty;
		category = -1;
	}
}

[Serializable]
public class ScoreManager : MonoBehaviour
{
    public static string SCORE_WHEN_ALLTIME = "alltime"; 
    public static string SCORE_WHEN_DAILY = "daily";
    public static string SCORE_WHEN_WEEKLY = "weekly";
    /// <summary>
    /// Set to 3 in Awake, so it reads 0 until the manager exists.
    /// </summary>
    public static int DEFAULT_SCORE_CATEGORY;

    static int LOCAL_SCORE_VERSION = 1;
    static string localScoresDirectory = null;

    static string userId = null;
    static string nickname = null;

	/// <summary>
	/// Set by PostScore on the first Facebook request, when that score is held back instead of
	/// posted.
	/// </summary>
	static int scoreToPost = -1;
		
    static ScoreManager instance = null;
    /// <summary>
    /// Kept sorted highest first by PostLocalScore and mirrored to the "localscores" PlayerPrefs
    /// entry.
    /// </summary>
    static UnityScript.Lang.Array localScores = null;

    /// <summary>
    /// A non-null value makes a new request of the same kind return at once; CancelScoreRequest and
    /// the finishing coroutine set these back to null.
    /// </summary>
    static WWW wwwPost = null;
    static WWW wwwGet = null;

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later copy, so the static
    /// coroutine starters have one object to run on.
    /// </summary>
    public virtual void Awake()
    {
        if (instance)
        {
            DestroyObject(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        DEFAULT_SCORE_CATEGORY = 3;

        instance = this;
        localScores = new UnityScript.Lang.Array();
        LoadLocalScores();
    }

    public static void SetUserIdAndNickname(string _userId, string _nickname)
    {
        userId = _userId;
        nickname = _nickname;
    }
    
    static int ScoreComparer(ScoreInfo left, ScoreInfo right)
    {
        // Descending order: left 50 and right 80 give 30, a positive result, so left sorts after
        // right.
        return (right.score - left.score);
    }

    static void LoadLocalScores()
    {
        localScores.Clear();

        // Missing or empty data leaves the list empty.
        string jsonString = PlayerPrefs.GetString("localscores", null);
        if (string.IsNullOrEmpty(jsonString))
            return;

        System.Collections.Generic.List<object> jsonArray = MiniJSON2.Json2.Deserialize(jsonString) as System.Collections.Generic.List<object>;

        foreach (System.Collections.Generic.Dictionary<string, object> jsonData in jsonArray)
        {
            ScoreInfo scoreInfo = ((ScoreInfo)(ScriptableObject.CreateInstance(typeof(ScoreInfo))));
            
            scoreInfo.score = Convert.ToInt32(jsonData["score"]);
            scoreInfo.nickname = (string)jsonData["nickname"];
            scoreInfo.userid = (string)jsonData["userid"];
            scoreInfo.category = Convert.ToInt32(jsonData["category"]);
            scoreInfo.time = Convert.ToInt32(jsonData["time"]);
            // userdata is optional in the stored JSON; entries without it keep the empty default.
            if (jsonData.ContainsKey("userdata"))
                scoreInfo.userdata = (string)jsonData["userdata"];

            localScores.Add(scoreInfo);
        }
    }

    static void PostLocalScore(int _score, int _category, string _userdata)
    {
        // Each user-facing call here logs and bails out until SetUserIdAndNickname has supplied
        // both values.
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(nickname))
        {
            Debug.Log("WARRNING !!! no userid or nickname for ScoreManager");
            return;
        }

        ScoreInfo scoreInfo = ((ScoreInfo)(ScriptableObject.CreateInstance(typeof(ScoreInfo))));
        scoreInfo.score = _score;
        scoreInfo.nickname = nickname;
        scoreInfo.userid = userId;
        scoreInfo.category = _category;
        if (!string.IsNullOrEmpty(_userdata))
            scoreInfo.userdata = _userdata;
        localScores.Add(scoreInfo);

        localScores.Sort(
            delegate(object left, object right)
            {
                return ScoreComparer((ScoreInfo)left, (ScoreInfo)right);
            }
        );

        // One entry is removed per call, the lowest after sorting; 30 stored scores plus a new one
        // go back to 30.
        if (localScores.Count > 30)
            localScores.RemoveAt(localScores.Count - 1);

        // The whole list is rewritten each time, omitting empty userdata, in the shape
        // LoadLocalScores reads back.
        System.Collections.Generic.List<object> jsonArray = new System.Collections.Generic.List<object>();

        foreach (ScoreInfo scoreInfoLocal in localScores)
        {
            var jsonData = new System.Collections.Generic.Dictionary<string, object>();
            jsonData["score"] = scoreInfoLocal.score;
            jsonData["nickname"] = scoreInfoLocal.nickname;
            jsonData["userid"] = scoreInfoLocal.userid;
            jsonData["category"] = scoreInfoLocal.category;
            jsonData["time"] = scoreInfoLocal.time;
            if (!string.IsNullOrEmpty(scoreInfoLocal.userdata))
                jsonData["userdata"] = scoreInfoLocal.userdata;
            jsonArray.Add(jsonData);
        }

        string jsonString = MiniJSON2.Json2.Serialize(jsonArray);
        PlayerPrefs.SetString("localscores", jsonString);
        PlayerPrefs.Save();
    }

    public static void CancelScoreRequest()
    {
        if (wwwGet != null)
        {
            // Disposing aborts the request; the coroutine waiting on it finds the field null after
            // resuming and exits.
            wwwGet.Dispose();
            wwwGet = null;
        }
        if (wwwPost != null)
        {
            wwwPost.Dispose();
            wwwPost = null;
        }
    }
    
    public static void GetLocalScores(int _category, Boo.Lang.ICallable _callback)
    {
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(nickname))
        {
            Debug.Log("WARRNING !!! no userid or nickname for ScoreManager");
            return;
        }

        _callback.Call(new object[] { localScores });
    }

    public static ScoreInfo GetLocalHiScoreForUser(int _category)
    {
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(nickname))
        {
            Debug.Log("WARRNING !!! no userid or nickname for ScoreManager");
            return null;
        }

        // Returns the first match; with the list sorted highest first, that is the user's best
        // local score.
        foreach (ScoreInfo scoreInfo in localScores)
        {
            if (scoreInfo.userid == userId)
                return scoreInfo;
        }
        return null;
    }
    
    public static void GetLocalScoresForUser(int _category, Boo.Lang.ICallable _callback)
    {
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(nickname))
        {
            Debug.Log("WARRNING !!! no userid or nickname for ScoreManager");
            return;
        }

        UnityScript.Lang.Array results = new UnityScript.Lang.Array();
        foreach (ScoreInfo scoreInfo in localScores)
        {
            if (scoreInfo.userid == userId)
                results.Add(scoreInfo);
        }

        _callback.Call(new object[] { results });
    }
		
    public static IEnumerator _PostScore(int _score, int _category, string _userdata)
    {
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(nickname))
        {
            Debug.Log("WARRNING !!! no userid or nickname for ScoreManager");
            yield break;
        }

        // A post already in flight causes this one to be dropped, not queued.
        if (wwwPost != null)
            yield break;

        string url = null;
        // userdata is added only when non-null; an empty string still adds an empty parameter.
        if(_userdata != null)
            url = Config.fbScriptsServerUrl + "score_update.php?score=" + _score + "&category=" + _category + "&userid=" + WWW.EscapeURL(userId) + "&nickname=" + WWW.EscapeURL(nickname) + "&userdata=" + WWW.EscapeURL(_userdata);
        else
            url = Config.fbScriptsServerUrl + "score_update.php?score=" + _score + "&category=" + _category + "&userid=" + WWW.EscapeURL(userId) + "&nickname=" + WWW.EscapeURL(nickname);

        wwwPost = new WWW(url);
		yield return wwwPost;
        // Null here means CancelScoreRequest ran while waiting; the response itself is not
        // inspected.
        if(wwwPost == null)
            yield break;
        
        wwwPost = null;
    }

    public static void PostScore(int _score, int _category, string _userdata, bool _local, bool _global, bool _facebook, bool _gamecenter, string _gameCenterCategory)
    {
        if(_local)
            PostLocalScore(_score, _category, _userdata);

        if(_global)
            instance.StartCoroutine(_PostScore(_score, _category, _userdata));

		if(_facebook)
        {
            // FirstFBPost is -1 when never set, 1 when allowed, 0 when declined. On the first
            // request the score is only remembered and the flag set to 1; later requests post only
            // while logged in.
            int shouldPost = PlayerPrefs.GetInt("FirstFBPost", -1);
            if(shouldPost == -1)
            {
                scoreToPost = _score;
                PlayerPrefs.SetInt("FirstFBPost", 1);
            }
            else if(shouldPost == 1 && FacebookiOSManager.IsLoggedIn())
            {
                FacebookiOSManager.PostScore(_score);
            }
    	}
    }

    public static void SetShouldPostScoreToFacebook(bool _var)
    {
        if(_var)
            PlayerPrefs.SetInt("FirstFBPost", 1);
        else
            PlayerPrefs.SetInt("FirstFBPost", 0);
    }

    public static bool ShouldPostScoreToFacebook()
    {
        int shouldPost = PlayerPrefs.GetInt("FirstFBPost", -1);
        return shouldPost == 1;
    }

	public static IEnumerator _GetScores(int _page, int _pageSize, int _category, string _when, Boo.Lang.ICallable _callback)
    {
        if (wwwGet != null)
            yield break;

        // start is a row offset: page 2 with a pageSize of 10 requests rows from 20 on.
        string url = Config.fbScriptsServerUrl + "score_get.php?count=" + _pageSize + "&start=" + (_page * _pageSize) + "&category=" + _category + "&when=" + _when;

        wwwGet = new WWW(url);
        yield return wwwGet;
        if(wwwGet == null)
            yield break;

        // The callback gets the parsed array on success, or null on a network error.
        if (wwwGet.error == null)
        {
            if (_callback != null)
            {
				_callback.Call(new object[] { ParseDatabaseScores(wwwGet.text) });
            }
        }
        else
        {
            if (_callback != null)
            {
                _callback.Call(new object[] { null });
            }
        }
        wwwGet = null;
    }

    public static void GetScores(int _page, int _pageSize, int _category, string _when, Boo.Lang.ICallable _callback)
    {
        instance.StartCoroutine(_GetScores(_page, _pageSize, _category, _when, _callback));
    }

    public static IEnumerator _GetScoreForUser(int _category, Boo.Lang.ICallable _callback)
    {
        if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(nickname))
        {
            Debug.Log("WARRNING !!! no userid or nickname for ScoreManager");
            yield break;
        }
        if (wwwGet != null)
            yield break;
        
        string url = Config.fbScriptsServerUrl + "score_get.php?userid=" + userId + "&category=" + _category;
        
		wwwGet = new WWW(url);
		yield return wwwGet;
        if(wwwGet == null)
            yield break;

        if (wwwGet.error == null)
        {
            if (_callback != null)
            {
				_callback.Call(new object[] { ParseDatabaseScores(wwwGet.text) });
            }
        }
        else
        {
            if (_callback != null)
            {
                _callback.Call(new object[] { null });
            }
        }
        wwwGet = null;
    }

    public static void GetScoreForUser(int _category, Boo.Lang.ICallable _callback)
    {
        instance.StartCoroutine(_GetScoreForUser(_category, _callback));
    }

	public static UnityScript.Lang.Array ParseDatabaseScores(string _jsonString)
    {
		System.Collections.Generic.Dictionary<string, object> data = MiniJSON2.Json2.Deserialize(_jsonString) as System.Collections.Generic.Dictionary<string, object>;
		if (data == null)
			return null; 

        // The server sends score fields as strings, hence int.Parse below, plus one time_now value
        // that is copied into every entry.
        System.Collections.Generic.List<object> scoreArray = data["score_array"] as System.Collections.Generic.List<object>;

        // get data
        int timeNow = Convert.ToInt32(data["time_now"]);

		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
				
		foreach (System.Collections.Generic.Dictionary<string, object> scoreData in scoreArray)
        {
			ScoreInfo scoreInfo = ((ScoreInfo)(ScriptableObject.CreateInstance(typeof(ScoreInfo))));
			
			scoreInfo.score = int.Parse(scoreData["score"] as string);
			scoreInfo.nickname = scoreData["nickname"] as string;
			scoreInfo.userid = scoreData["userid"] as string;
			scoreInfo.category = int.Parse(scoreData["category"] as string);
			scoreInfo.time = int.Parse(scoreData["time"] as string);
			scoreInfo.timeNow = timeNow;
			
			list.Add(scoreInfo);
        }

		return list;
	}

	public static UnityScript.Lang.Array ParseFBScores(string _jsonString)
    {
		System.Collections.Generic.Dictionary<string, object> data = MiniJSON2.Json2.Deserialize(_jsonString) as System.Collections.Generic.Dictionary<string, object>;
		if (data == null)
			return null; 

		// Expects a data list whose entries each hold a numeric score plus user and application
		// objects; the user's name and id fill nickname and userid.
		System.Collections.Generic.List<object> scoreArray = data["data"] as System.Collections.Generic.List<object>;

		// get data
		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
		
		foreach (System.Collections.Generic.Dictionary<string, object> scoreData in scoreArray)
        {
			System.Collections.Generic.Dictionary<string, object> userInfo = scoreData["user"] as System.Collections.Generic.Dictionary<string, object>;
			System.Collections.Generic.Dictionary<string, object> appInfo = scoreData["application"] as System.Collections.Generic.Dictionary<string, object>;

			ScoreInfo scoreInfo = ((ScoreInfo)(ScriptableObject.CreateInstance(typeof(ScoreInfo))));
			
			scoreInfo.score = Convert.ToInt32(scoreData["score"]);
			scoreInfo.nickname = userInfo["name"] as string;
			scoreInfo.userid = userInfo["id"] as string;
			scoreInfo.appId = appInfo["id"] as string;
			
			list.Add(scoreInfo);
        }

		return list;
	}
}
