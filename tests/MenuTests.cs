// Menus and screens through the host's scenes and input, then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TheMainMenuMakesTheSingletonsOnceAndItsButtonsLeadOn()
	{
		using (var game = new TestGame("Ann"))
		{
			// Options is loaded before MainMenu, so this checks that a second visit does not
			// create a second MusicManager or IncentivizedAdManager.
			game.host.Scene("Options");
			game.host.Scene("MainMenu");
			Assert.Single(Engine.Live(), g => g.name == "MusicManager");
			Assert.Single(Engine.Live(), g => g.name == "IncentivizedAdManager");
			// On the first start the coin service is not connected, so the label reads offline.
			Assert.Equal("offline", TestGame.Text("CoinsLabel"));
			game.Output();
			game.host.Press("RateButton");
			game.host.Press("MoreGamesButton");
			game.host.Press("TwitterButton");
			game.host.Press("IntroButton");
			// The host reports each opened link as an "[open]" line and the intro movie as a
			// "[movie]" line in its output.
			string shown = game.Output();
			Assert.Contains("[open] http://play.google.com/", shown);
			Assert.Contains("[open] http://list.moregames.example/", shown);
			Assert.Contains("[open] https://twitter.com/", shown);
			Assert.Contains("[movie] intro.mp4", shown);
			game.host.Press("PlayButton");
			// The scene does not change at once, so the test waits for LevelSelection within a
			// bound of 60. The same applies to the two buttons below.
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "LevelSelection", 60));
			game.host.Scene("MainMenu");
			game.host.Press("UpgradesButton");
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "UpgradeShopMenu", 60));
			game.host.Scene("MainMenu");
			game.host.Press("GoldCoinsButton");
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "BuyCoinsScene", 60));
		}
	}

	[Fact]
	public void SelectingAnotherProfileSwitchesSaveScoresAndAchievements()
	{
		using (var game = new TestGame("Ann"))
		{
			// The upgrade level is stored and saved before the switch, so Ann's data is kept while
			// Bob's profile is loaded.
			SaveManager.SetInt(SaveManager.KEY_UPGRADE_LIFE, 3);
			SaveManager.SaveData();
			AchievementsManager.CompleteAchievement("grp.acv_apple_bronze", 100);
			// Host.Player makes Bob the current profile. Both names then appear in the profile
			// list, with Bob selected.
			game.host.Player("Bob");
			game.Frames(2);
			UIPopupList list = TestGame.Find("ProfileList").GetComponent<UIPopupList>();
			Assert.Equal(new[] { "Ann", "Bob" }, list.items);
			Assert.Equal("Bob", list.selection);
			// Bob starts with his own empty save and no achievement progress.
			Assert.Equal(0, SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0));
			Assert.Equal(0, AchievementsManager.GetAchievement("grp.acv_apple_bronze").progress);
			// Choosing Ann in the list brings back her upgrade level and her achievement progress.
			game.host.Select("ProfileList", "Ann");
			Assert.Equal("Ann", ProfileManager.GetCurrentProfileName());
			Assert.Equal(3, SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0));
			Assert.Equal(100, AchievementsManager.GetAchievement("grp.acv_apple_bronze").progress);
			ScoreManager.PostScore(42, ScoreManager.DEFAULT_SCORE_CATEGORY, null, true, false, false, false, null);
			// A local score is stored under the name of the current profile.
			Assert.Equal("Ann", ScoreManager.GetLocalHiScoreForUser(ScoreManager.DEFAULT_SCORE_CATEGORY).nickname);
		}
	}

	[Fact]
	public void OptionsSetVolumesSoundModeTutorialAndFacebookPostingThatAStartKeeps()
	{
		using (var game = new TestGame("Ann"))
		{
			game.host.Scene("Options");
			// The music slider starts at 0.75. Facebook posting starts off and logged out, so the
			// "on" and "login" buttons are the ones shown.
			Assert.Equal(0.75f, TestGame.Find("MusicSlider").GetComponent<UISlider>().sliderValue);
			Assert.True(TestGame.Find("FBScoreOnButton"));
			Assert.False(TestGame.Find("FBScoreOffButton"));
			Assert.True(TestGame.Find("FBLoginButton"));
			Assert.False(TestGame.Find("FBLogoutButton"));
			// Moving a slider sets the volume at once.
			game.host.Slide("MusicSlider", 0.3f);
			game.host.Slide("SfxSlider", 0.6f);
			Assert.Equal(0.3f, MusicManager.instance.GetMusicVolume());
			// Pressing CrazySoundsOff turns crazy sounds on and replaces it with the CrazySoundsOn
			// button.
			game.host.Press("CrazySoundsOff");
			Assert.True(Config.crazySoundsOn);
			Assert.True(TestGame.Find("CrazySoundsOn"));
			Assert.False(TestGame.Find("CrazySoundsOff"));
			Assert.Equal("On", TestGame.Text("TutorialLabel"));
			game.host.Press("TutorialOnOffButton");
			Assert.Equal("Off", TestGame.Text("TutorialLabel"));
			Assert.False(TestGame.Find("GameCenterButton"));

			// Turning posting on also logs in to Facebook. Three frames are run before the buttons
			// are checked.
			game.host.Press("FBScoreOnButton");
			game.Frames(3);
			Assert.True(ScoreManager.ShouldPostScoreToFacebook());
			Assert.True(TestGame.Find("FBScoreOffButton"));
			Assert.False(TestGame.Find("FBScoreOnButton"));
			Assert.True(TestGame.Find("FBLogoutButton"), "posting on logs in");
			// Turning posting off, and logging out, each bring back the opposite button after one
			// frame.
			game.host.Press("FBScoreOffButton");
			game.Frames(1);
			Assert.True(TestGame.Find("FBScoreOnButton"));
			game.host.Press("FBLogoutButton");
			game.Frames(1);
			Assert.True(TestGame.Find("FBLoginButton"));

			game.host.Press("OptionsBackButton");
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "MainMenu", 60));
			// After leaving Options and restarting, the volumes, the sound mode and the slider are
			// read back from the save. Floats are compared to three decimals.
			game.Restart();
			Assert.Equal(0.3f, MusicManager.instance.GetMusicVolume(), 3);
			Assert.Equal(0.6f, MusicManager.instance.GetSfxVolume(), 3);
			Assert.True(Config.crazySoundsOn);
			game.host.Scene("Options");
			Assert.Equal(0.3f, TestGame.Find("MusicSlider").GetComponent<UISlider>().sliderValue, 3);
			Assert.True(TestGame.Find("CrazySoundsOn"));
		}
	}

	/// <summary>A round lost at once, leaving the game-over board up.</summary>
	internal static void LoseARound(TestGame game)
	{
		// With no platforms, pickups or monsters the jumper only falls back after its first jump,
		// and taking away a whole life ends the round.
		RoundTests.ClearPlatforms();
		game.host.Tap(320, 300);
		game.Frames(20);
		GameplayManager.instance.jumper.gainLife(-1);
		// The wait is for the StatsButton of the game-over board. Two more frames follow before
		// the board is used.
		Assert.True(game.RunUntil(() => TestGame.Find("StatsButton"), 600));
		game.Frames(2);
	}

	[Fact]
	public void StatsShowTheSavedTotalsAfterARound()
	{
		using (var game = RoundTests.Round())
		{
			// These totals are set before the round. The death count is not set, and the round's
			// own death makes it read 1.
			SaveManager.SetInt(SaveManager.KEY_TOTAL_JUMPED_STAT, 12345);
			SaveManager.SetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_PEAR, 7);
			SaveManager.SetInt(SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX + PickupablesFactory.PO_SHIELD, 2);
			LoseARound(game);
			game.host.Press("StatsButton");
			Assert.Equal("1.2", TestGame.Text("KilometersJumped"));
			Assert.Equal("1", TestGame.Text("Deaths"));
			Assert.Equal("7", TestGame.Text("Pears"));
			Assert.Equal("2", TestGame.Text("Shields"));
			// No kill total was set, so monsters read 0.
			Assert.Equal("0", TestGame.Text("MonstersKilled"));
			game.host.Press("StatsBackButton");
			// Leaving the stats screen returns to the game-over board.
			Assert.True(TestGame.Find("GameOverMenu"));
		}
	}

	static List<string> MissionRows()
	{
		// This collects the description labels of the active mission rows, in the order
		// Engine.Live yields them.
		return Engine.Live().Where(g => g.activeInHierarchy && g.GetComponent<MissionElement>())
			.Select(g => g.GetComponent<MissionElement>().descriptionLabel.text).ToList();
	}

	[Fact]
	public void MissionsListThreeUnfinishedAndAFinishedOneMakesWayForTheNext()
	{
		using (var game = RoundTests.Round())
		{
			LoseARound(game);
			game.host.Press("MissionsButton");
			game.Frames(1);
			// The listed missions are the first three unfinished ones, and the first row's reward
			// is 10 coins.
			Assert.Equal(new[] { "Catch 10 apples in one game", "Perform rocket jump by firing\nrocket below Your feet.", "Score 5000 points in one game" }, MissionRows());
			Assert.Equal("Completed: 0/30", TestGame.Text("CompletedLabel"));
			Assert.Equal("10", TestGame.Find("MissionRow").GetComponent<MissionElement>().rewardLabel.text);
			game.host.Press("MissionsBackButton");

			game.host.Press("RestartButton");
			game.host.Tap(320, 300);
			// Completing the rocket-jump mission during the round shows its title and its 10 coins
			// on the mission board.
			GameplayManager.instance.CheckSingleMission("mission_rocketjump", 100);
			game.Frames(2);
			Assert.Equal("Perform rocket jump by firing\nrocket below Your feet.", TestGame.Text("MissionBoardTitle"));
			Assert.Equal("10", TestGame.Text("MissionBoardCoins"));
			LoseARound(game);
			game.host.Press("MissionsButton");
			// The finished mission leaves the list. The other two move up, and the next unfinished
			// mission, pears, takes the third place.
			Assert.Equal(new[] { "Catch 10 apples in one game", "Score 5000 points in one game", "Catch 10 pears in one game" }, MissionRows());
			Assert.Equal("Completed: 1/30", TestGame.Text("CompletedLabel"));
		}
	}

	[Fact]
	public void TheAchievementsScreenShowsTheOverallProgress()
	{
		using (var game = new TestGame("Ann"))
		{
			// Four ids × three tiers = 12 achievements, and 12 of 39 is 30.8%, shown rounded as
			// 31%.
			foreach (string id in new[] { "apple", "pear", "carrot", "fish" })
				foreach (string tier in new[] { "bronze", "silver", "gold" })
					AchievementsManager.CompleteAchievement("grp.acv_" + id + "_" + tier, 100);
			AchievementsManager.CompleteAchievement("mission_10apples", 100);
			game.host.Scene("Achievements");
			// 12 of the 39 achievements; missions do not count
			Assert.Equal("31%", TestGame.Text("LabelCompleteness"));
			Assert.Equal(92, TestGame.Find("GFX_ChartBG").GetComponent<exSprite>().width);
		}
	}

	[Fact]
	public void TheCoinsScreenSaysThereAreNoPurchases()
	{
		using (var game = new TestGame("Ann"))
		{
			game.host.Scene("BuyCoinsScene");
			// With nothing to buy, only the NoPurchasesLabel shows: no shop rows, no loading label
			// and no IAPBackButton.
			Assert.True(TestGame.Find("NoPurchasesLabel"));
			Assert.False(TestGame.Find("ShopElements"));
			Assert.False(TestGame.Find("LoadingLabel"));
			Assert.False(TestGame.Find("IAPBackButton"));
		}
	}

	[Fact]
	public void LevelUnlocksAreKeptPerProfileAndLevelZeroIsAlwaysOpen()
	{
		using (var game = new TestGame("Ann"))
		{
			game.host.Scene("LevelSelection");
			// A fresh profile has level 0 unlocked. Ann's unlock of level 1 does not reach Bob,
			// and it is there again when Ann returns.
			Assert.True(GameStateManager.GetLevelUnlocked(0));
			Assert.False(GameStateManager.GetLevelUnlocked(1));
			GameStateManager.UnlockLevel(1);
			game.host.Player("Bob");
			game.host.Scene("LevelSelection");
			Assert.True(GameStateManager.GetLevelUnlocked(0));
			Assert.False(GameStateManager.GetLevelUnlocked(1));
			game.host.Player("Ann");
			game.host.Scene("LevelSelection");
			Assert.True(GameStateManager.GetLevelUnlocked(1));
		}
	}

	[Fact]
	public void TheLayoutIs640WideOr960HighAndTheScreenHelpersFitIt()
	{
		using (var narrow = new TestGame("Ann", width: 1080, height: 1920))
		{
			// A portrait 1080 × 1920 screen is narrower than 640:960, so the width is fixed at 640
			// and the height becomes 640 × 1920 / 1080 ≈ 1137.8. The camera's orthographic size is
			// half of that, 568.9.
			Assert.Equal(640, Config.screenWidth);
			Assert.Equal(1137.8f, Config.screenHeight, 1);
			narrow.Frames(1);
			Assert.Equal(568.9f, Camera.main.orthographicSize, 1);
			Assert.Equal(1, TestGame.Find("Logo").transform.localScale.x, 3);
			Assert.Equal(1137.8f, TestGame.Find("Background").GetComponent<exSprite>().height, 1);
		}
		using (var wide = new TestGame("Ann", width: 2048, height: 1536))
		{
			Assert.Equal(720, Config.screenWidth);
			// Here the height is fixed at 960 and the width is 960 × 1536 / 2048 = 720. The logo
			// therefore scales by 720 / 640 = 1.125, and the background is 720 wide.
			Assert.Equal(960, Config.screenHeight);
			wide.Frames(1);
			Assert.Equal(1.125f, TestGame.Find("Logo").transform.localScale.x, 3);
			Assert.Equal(720, TestGame.Find("Background").GetComponent<exSprite>().width, 1);
			float angle = TestGame.Find("ChiliEye").transform.localEulerAngles.z;
			// Ten frames of 1/60 s make 1/6 s, so 90 × 1/6 = 15 degrees. Adding 360 before taking
			// % 360 keeps the difference positive if the angle passed 0.
			wide.Frames(10);
			// 90 degrees a second
			Assert.Equal(15, (TestGame.Find("ChiliEye").transform.localEulerAngles.z - angle + 360) % 360, 1);
			// a helper given its own size fits that size, not the screen
			GameObject sprite = new GameObject("FitSprite");
			Host.Build.Sprite(sprite, 640, 960);
			FitExSpriteScale fitSprite = sprite.AddComponent<FitExSpriteScale>();
			fitSprite.fitToScreen = false;
			fitSprite.fitToSize = new Vector2(320, 480);
			GameObject texture = new GameObject("FitTexture");
			texture.AddComponent<UITexture>().mainTexture = new Texture { width = 640, height = 960 };
			FitUITextureScale fitTexture = texture.AddComponent<FitUITextureScale>();
			fitTexture.fitToScreen = false;
			fitTexture.fitToSize = new Vector2(320, 480);
			wide.Frames(1);
			// Both helpers halve their 640 × 960 source to fit 320 × 480, which gives a sprite
			// width of 320 and a texture scale of 320.
			Assert.Equal(320, sprite.GetComponent<exSprite>().width, 1);
			Assert.Equal(320, texture.transform.localScale.x, 1);
			wide.host.Scene("Hiscores");
			// On the Hiscores scene the background is scaled to the 720-wide layout, and no
			// GCButton is shown.
			Assert.Equal(720, TestGame.Find("Background").transform.localScale.x, 1);
			Assert.False(TestGame.Find("GCButton"));
		}
	}
}

public class MenuRuleTests
{
	[Fact]
	public void TimesReadAsSecondsMinutesHoursAndDaysAgo()
	{
		// Zero seconds gives an empty string and anything under 60 gives "few seconds". After that
		// come whole minutes rounded down (150 s gives 2 min), then hours (5 h 10 s gives 5 hours)
		// and days, with hour and day singular at one.
		Assert.Equal("", HiscoresTable.GetTimeString(0));
		Assert.Equal("few seconds ago", HiscoresTable.GetTimeString(59));
		Assert.Equal("2 min ago", HiscoresTable.GetTimeString(150));
		Assert.Equal("1 hour ago", HiscoresTable.GetTimeString(3600));
		Assert.Equal("5 hours ago", HiscoresTable.GetTimeString(5 * 3600 + 10));
		Assert.Equal("1 day ago", HiscoresTable.GetTimeString(86400));
		Assert.Equal("3 days ago", HiscoresTable.GetTimeString(3 * 86400));
	}

	[Fact]
	public void TheServersAnswerIsParsedFromStrings()
	{
		// The score, category and times arrive as JSON strings and are parsed to ints. The age is
		// time_now − time = 1000 − 880 = 120.
		UnityScript.Lang.Array list = ScoreManager.ParseDatabaseScores(
			"{\"time_now\": 1000, \"score_array\": [{\"score\":\"250\",\"nickname\":\"Ann\",\"userid\":\"u1\",\"category\":\"3\",\"time\":\"880\"}]}");
		ScoreInfo s = (ScoreInfo)list[0];
		Assert.Equal(250, s.score);
		Assert.Equal("Ann", s.nickname);
		Assert.Equal(3, s.category);
		Assert.Equal(120, s.timeNow - s.time);
		// Text that is not JSON gives null, not an empty list.
		Assert.Null(ScoreManager.ParseDatabaseScores("not json"));
	}

	[Fact]
	public void MissionsAvailableAreTheFirstThreeUnfinished()
	{
		using (var game = RoundTests.Round())
		{
			string[] first = { "mission_10apples", "mission_rocketjump", "mission_score5000", "mission_10pears", "mission_5monsters",
				"mission_5springs", "mission_buy_item", "mission_fb_score", "mission_score15000", "mission_10biscuits", "mission_10monsters", "mission_10carrots" };
			// The first twelve missions are marked done, so the next three in list order become
			// the available ones. The apple bronze achievement is not made available by this.
			foreach (string id in first) AchievementsManager.CompleteAchievement(id, 100);
			MissionsScreen.UpdateMissionsAvailibility();
			var available = AchievementsManager.GetAchievementsList().Cast<AchievementInfo>().Where(a => a.isAvailable).Select(a => a.id);
			Assert.Equal(new[] { "mission_2chillis", "mission_becamefat", "mission_chillispring" }, available);
			Assert.False(AchievementsManager.GetAchievement("grp.acv_apple_bronze").isAvailable);
			// two chillis in a round finish "Catch 2 chilli peppers in one game"
			SaveManager.SetInt(SaveManager.KEY_POWERUP_LEVEL_STAT_PREFIX + PickupablesFactory.PO_CHILI, 2);
			// CheckMissions reads the chili count of 2 for this round and completes the mission at
			// 100 progress. mission_chillispring stays available afterwards.
			GameplayManager.instance.CheckMissions();
			Assert.Equal(100, AchievementsManager.GetAchievement("mission_2chillis").progress);
			Assert.True(AchievementsManager.GetAchievement("mission_chillispring").isAvailable);
		}
	}

	[Fact]
	public void ProfilesAreAddedOnceAndTheLastOneIsSelectedAtStart()
	{
		using (var game = new TestGame("Ann"))
		{
			// AddProfile returns the index of the new profile, or the index already held by that
			// name, so Ann is not added twice.
			Assert.Equal(1, ProfileManager.AddProfile("Bob"));
			Assert.Equal(0, ProfileManager.AddProfile("Ann"));
			ProfileManager.SetCurrentProfile(1);
			// An index out of range (5, with two profiles) leaves Bob selected.
			ProfileManager.SetCurrentProfile(5);
			Assert.Equal("Bob", ProfileManager.GetCurrentProfileName());
			// After the restart there are two profiles, the last one selected (Bob, index 1) is
			// current, and his uid ends with his name.
			game.Restart();
			Assert.Equal(2, ProfileManager.GetProfilesArray().Count);
			Assert.Equal(1, ProfileManager.GetCurrentProfileIndex());
			Assert.EndsWith("Bob", ProfileManager.GetCurrentProfileUid());
		}
	}
}
