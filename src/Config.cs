/*
 * Global settings and shared game state kept in static fields. Awake registers the instance, loads
 * saved preferences, fixes the frame rate, derives a portrait logical screen size from the device,
 * picks SD or HD graphics and locks the app to portrait orientations. Regaining focus re-checks
 * internet reachability, which can reconnect the incentivized-ad service and load the purchase
 * list. On quit it shows the exit ad and saves game data and preferences; LoadLevel records the
 * current scene name before switching scenes.
 */
using System;
using UnityEngine;

[Serializable]
public class Config : MonoBehaviour
{
    public static bool isForPaidVersion;

    public static string gcLeaderboardId;

    private static string gcLeaderboardIdiPad = "grp.ipad_jumpheight_level1";

    private static string gcLeaderboardIdiPhone = "grp.iphone_jumpheight_level1";

    public static string fbAppId = "YOUR_FACEBOOK_APP_ID";

    public static string twitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";

    public static string twitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

    public static string chartboostAppId = "YOUR_CHARTBOOST_APP_ID";

    public static string chartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

    public static string adMobPublisherID = string.Empty;

    public static string fbFanPageUrl = "http://www.facebook.com/examplestudio";

    public static string webPageUrl = "http://www.studio.example";

    public static string fbAppUrl = "https://apps.facebook.com/fatjump/";

    public static string iTunesAppId = "YOUR_ITUNES_APP_ID";

    public static string fbScriptsServerUrl = "http://www.studio.example/mobile/fatjump_game/";

    public static string fbNonSecureScriptsServerUrl = "http://www.studio.example/mobile/fatjump_game/";

    public static int shouldPostToFacebook = -1;

    /// <summary>
    /// Logical layout width and height set in Awake; one of them is pinned to the 640x960 layout
    /// and the other grows.
    /// </summary>
    public static float screenWidth;

    public static float screenHeight;

    /// <summary>
    /// Short side divided by long side of the physical screen, so it is at most 1.
    /// </summary>
    public static float screenAspect;

    public static int lastScore;

    public static bool crazySoundsOn;

    public static string playerDataSaveKey = "playerSave";

    public static string selectedLanguage;

    public static int currentLevel;

    public static float displayScale = 0.75f;

    public static Config instance;

    /// <summary>
    /// Starts false, so the first reachable check in UpdateInternetConnection counts as internet
    /// becoming available.
    /// </summary>
    public static bool isInteretAvailable;

    public static bool hdEnabled = true;

    /// <summary>
    /// Sets the size of GameStateManager's level array and the bound of its unlock scan.
    /// </summary>
    public static int levelsCount = 3;

    public static float GRAVITY = 1000f;

    public static bool shouldExitAppOnFocus;

    public static string previousLevelName = "NONE";

    public static string levelNameToLoad;

    /// <summary>
    /// Screen-type codes returned by GetOSScreenType and compared in SetupResolution;
    /// SCREEN_IOS_UNKONOWN keeps the default 0.
    /// </summary>
    public static int SCREEN_IOS_480x320 = 1;

    public static int SCREEN_IOS_960x640 = 2;

    public static int SCREEN_IOS_1024x768 = 3;

    public static int SCREEN_IOS_2048x1536 = 4;

    public static int SCREEN_IOS_UNKONOWN;

    public static int SCREEN_WEB_HD = 10;

    public static int SCREEN_WEB_SD = 11;

    public static int SCREEN_ANDROID_HD = 20;

    public static int SCREEN_ANDROID_SD = 21;

    public void Awake()
    {
        // A paid build replaces the store app id.
        if (Config.isForPaidVersion)
        {
            Config.iTunesAppId = "YOUR_PAID_ITUNES_APP_ID";
        }
        Config.instance = this;
        Config.LoadConfig();
        Application.targetFrameRate = 60;
        float width = Screen.width;
        float height = Screen.height;
        // Swaps so width is always the shorter side; a 1920x1080 landscape screen is treated as
        // 1080x1920.
        if (height < width)
        {
            float longerSide = width;
            width = height;
            height = longerSide;
        }
        Config.screenAspect = width / height;
        // The layout is 640x960 (2:3). Narrower screens pin width to 640: 1080x1920 has aspect
        // 0.5625, giving 640x1137.8. Wider screens pin height to 960: 768x1024 has aspect 0.75,
        // giving 720x960.
        float layoutAspect = 0.6666667f;
        if (Config.screenAspect < layoutAspect)
        {
            Config.screenWidth = 640f;
            Config.screenHeight = Config.screenWidth / Config.screenAspect;
        }
        else
        {
            Config.screenHeight = 960f;
            Config.screenWidth = Config.screenAspect * Config.screenHeight;
        }
        this.SetupResolution();
        // A value of -1 is SleepTimeout.NeverSleep, so the screen does not dim during play.
        Screen.sleepTimeout = -1;
        // Only the two portrait orientations may auto-rotate.
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
    }

    public static void LoadConfig()
    {
        // A null default leaves selectedLanguage null when no language has been saved.
        Config.selectedLanguage = PlayerPrefs.GetString("gameLanguage", null);
        // PlayerPrefs has no bool type, so the flag is stored as 0 or 1 and any non-zero value
        // reads as on.
        if (PlayerPrefs.GetInt("crazySounds", 0) == 0)
        {
            Config.crazySoundsOn = false;
        }
        else
        {
            Config.crazySoundsOn = true;
        }
    }

    public static void SaveConfig()
    {
        PlayerPrefs.SetString("gameLanguage", Config.selectedLanguage);
        if (Config.crazySoundsOn)
        {
            PlayerPrefs.SetInt("crazySounds", 1);
        }
        else
        {
            PlayerPrefs.SetInt("crazySounds", 0);
        }
        // Flushes the preferences to storage instead of waiting for the application to exit.
        PlayerPrefs.Save();
    }

    public void Start()
    {
    }

    public void OnDestroy()
    {
        this.SetHDGraphics();
    }

    public bool IsiPad()
    {
        return true;
    }

    public void OnApplicationQuit()
    {
        // Needs AdUnionInstance.instance to be set; the exit ad is requested first, then game data
        // and preferences are written.
        AdUnionInstance.instance.OnGameExit();
        SaveManager.SaveData();
        PlayerPrefs.Save();
    }

    public static void RegisterForPushNotifications()
    {
    }

    public static void OnInternetBecameAvailable()
    {
        Debug.Log("internet became available");
        // Connects only when a profile is selected (index not -1) and no connection exists; when
        // already connected it syncs the currency instead.
        if (ProfileManager.GetCurrentProfileIndex() != -1 && !IncentivizedAdManager.IsConnected())
        {
            IncentivizedAdManager.Connect();
        }
        else if (IncentivizedAdManager.IsConnected())
        {
            IncentivizedAdManager.SyncCurrency();
        }
    }

    public void Update()
    {
        // On Android the back button reports as Escape, so pressing it quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Only gaining focus re-checks connectivity; losing focus does nothing.
            Config.UpdateInternetConnection();
        }
    }

    /// <summary>
    /// Edge-triggered: only a change from unavailable to reachable calls OnInternetBecameAvailable,
    /// and losing reachability only clears the flag. The purchase list is loaded whenever it is not
    /// loaded yet, whatever the connection state. Returns the updated flag.
    /// </summary>
    public static bool UpdateInternetConnection()
    {
        if (Config.isInteretAvailable && Application.internetReachability == NetworkReachability.NotReachable)
        {
            Config.isInteretAvailable = false;
        }
        else if (!Config.isInteretAvailable && Application.internetReachability != NetworkReachability.NotReachable)
        {
            Config.isInteretAvailable = true;
            Config.OnInternetBecameAvailable();
        }
        if (!IAPManager.PurhasesListLoaded())
        {
            IAPManager.LoadIAP();
        }
        return Config.isInteretAvailable;
    }

    public static int GetOSScreenType()
    {
        // A screen at least 400 pixels high counts as HD; a 320-pixel-high screen gets the SD
        // code.
        return (Screen.height >= 400) ? Config.SCREEN_ANDROID_HD : Config.SCREEN_ANDROID_SD;
    }

    public void SetupResolution()
    {
        int screenType = Config.GetOSScreenType();
        Debug.Log("Screen type " + screenType);
        // Any of the three SD codes selects SD graphics; every other code, including unknown,
        // selects HD.
        if (screenType == Config.SCREEN_IOS_480x320 || screenType == Config.SCREEN_WEB_SD || screenType == Config.SCREEN_ANDROID_SD)
        {
            this.SetSDGraphics();
        }
        else
        {
            this.SetHDGraphics();
        }
    }

    public void SetSDGraphics()
    {
        Debug.Log("Loading SD graphics " + Screen.height);
        Config.hdEnabled = false;
    }

    public void SetHDGraphics()
    {
        Debug.Log("Loading HD graphics " + Screen.height);
        Config.hdEnabled = true;
    }

    public static void LoadLevel(string _levelName)
    {
        // Stores the scene being left so later code can read which scene was open before.
        Config.previousLevelName = Application.loadedLevelName;
        Application.LoadLevel(_levelName);
    }
}
