// Facebook, Twitter and ads through their stand-ins, as the player meets them, then the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	static void Login(TestGame game)
	{
		FacebookiOSManager.Login();
		// The login is allowed at most 10 frames.
		Assert.True(game.RunUntil(FacebookiOSManager.IsLoggedIn, 10));
	}

	static void LoseARound(TestGame game)
	{
		game.host.Scene("Game");
		// The Game scene is loaded first, then the round is lost by the shared menu helper.
		MenuTests.LoseARound(game);
	}

	[Fact]
	public void TheMainMenusFacebookButtonsLogInAndOutAndShowByState()
	{
		using (var game = new TestGame("Ann"))
		{
			game.Frames(1);
			// On a fresh start the player isn't logged in, so there is no logout button.
			Assert.False(TestGame.Find("FBLogoutButton"));
			game.host.Press("FBLoginButton");
			Assert.True(game.RunUntil(FacebookiOSManager.IsLoggedIn, 10));
			Assert.Equal("Ann", FacebookiOSManager.GetUserName());
			Assert.Contains("[facebook] logged in as Ann", game.Output());
			// The main menu is reloaded so the buttons are rebuilt from the new login state.
			game.host.Scene("MainMenu");
			Assert.False(TestGame.Find("FBLoginButton"));
			game.host.Press("FBLogoutButton");
			Assert.False(FacebookiOSManager.IsLoggedIn());
			game.host.Scene("MainMenu");
			Assert.True(TestGame.Find("FBLoginButton"));
		}
		using (var offline = new TestGame("Ann", offline: true))
		{
			offline.host.Press("FBLoginButton");
			offline.Frames(3);
			// Offline, the login attempt is marked failed within 3 frames, and the player is not
			// logged in.
			Assert.True(FacebookiOSManager.HasLoginFailed());
			Assert.False(FacebookiOSManager.IsLoggedIn());
		}
	}

	[Fact]
	public void AtGameOverTheScoreGoesToFacebookAndFriendsListTheFacebookScores()
	{
		using (var game = new TestGame("Ann"))
		{
			game.host.Scene("Options");
			game.host.Press("FBScoreOnButton");
			// Turning score posting on in the options also logs in; up to 10 frames are allowed
			// for that.
			Assert.True(game.RunUntil(FacebookiOSManager.IsLoggedIn, 10));
			LoseARound(game);
			// The posted value is the round score plus the bonus score.
			int total = GameplayManager.instance.jumper.GetScore() + GameplayManager.instance.jumper.GetBonusScore();
			// the score reached the Facebook scores of the server
			UnityScript.Lang.Array mine = ScoreManager.ParseFBScores(new WWW(game.host.server.Url + "fb_get_score.php?all_scores=0&userid=" + FacebookiOSManager.GetUserId()).text);
			// The first and only entry for this user must equal that total.
			Assert.Equal(total, ((ScoreInfo)mine[0]).score);

			game.host.Press("FriendsTopFiveButton");
			game.Frames(3);
			// After the top-five tab is selected, the single friend line shows the player's own
			// name and total.
			Assert.True(TestGame.Find("FriendsTopFiveButton").GetComponent<exGUIButton>().isSelected);
			Assert.Equal("Ann", TestGame.Text("Nick"));
			Assert.Equal("" + total, TestGame.Text("Score"));

			game.host.Scene("Hiscores");
			game.Frames(3);
			game.host.Press("FriendsButton");
			game.Frames(3);
			// Single requires exactly one active hiscore row after switching to friends, and that
			// row is the player's own.
			HiscoreRow row = Engine.Live().Select(g => g.GetComponent<HiscoreRow>()).Single(r => r && r.gameObject.activeInHierarchy);
			Assert.Equal("Ann", row.nickLabel.text);
			Assert.Equal("" + total, row.scoreLabel.text);
		}
	}

	[Fact]
	public void TheFeedDialogTheInviteAndTheTweetCarryTheRoundsScore()
	{
		using (var game = new TestGame("Ann"))
		{
			// These seven missions are completed so mission_fb_score is the active one, which the
			// post then completes.
			foreach (string id in new[] { "mission_10apples", "mission_rocketjump", "mission_score5000", "mission_10pears", "mission_5monsters", "mission_5springs", "mission_buy_item" })
				AchievementsManager.CompleteAchievement(id, 100);
			MissionsScreen.UpdateMissionsAvailibility();
			LoseARound(game);
			string score = "" + (GameplayManager.instance.jumper.GetScore() + GameplayManager.instance.jumper.GetBonusScore());
			// Calling Output here discards earlier prints, so later output holds only what the
			// three share presses printed.
			game.Output();
			game.host.Press("FBPostButton");
			game.Frames(3);
			game.host.Press("ChallengeFriendButton");
			game.Frames(3);
			game.host.Press("TwitterPostButton");
			game.Frames(3);
			string shown = game.Output();
			Assert.Contains("[facebook] feed dialog: link=https://apps.facebook.com/fatjump/, name=Play Fat Jump on Facebook, picture=" + game.host.server.Url + "fj_icon.png, caption=I have just scored " + score + " points", shown);
			Assert.Contains("[facebook] apprequests dialog: message=I have just scored " + score + " points", shown);
			Assert.Contains("[twitter] logged in", shown);
			// The tweet is preceded by a Twitter login and carries the same score text as both
			// Facebook dialogs.
			Assert.Contains("[twitter] tweet: I have just scored " + score + " points in Fat Jump.", shown);
			Assert.Equal(100, AchievementsManager.GetAchievement("mission_fb_score").progress);
		}
	}

	[Fact]
	public void AchievementsUnlockedWhileLoggedInArePostedAndComeBack()
	{
		using (var game = new TestGame("Ann"))
		{
			Login(game);
			AchievementsManager.CompleteAchievement("grp.acv_pear_bronze", 100);
			game.Frames(2);
			UnityScript.Lang.Array back = null;
			// The callback stores the returned list. Two frames are allowed for it to arrive.
			AchievementsManager.GetFBUserAchievements(new FacebookiOSManager.ScoresCallback(a => back = a));
			game.Frames(2);
			Assert.Equal("url", ((AchievementInfo)back[0]).url);
			Assert.Equal(100, ((AchievementInfo)back[0]).progress);
			// posted for this Facebook user, not with an empty id
			string mine = new WWW(game.host.server.Url + "fb_get_user_achievements.php?userid=" + FacebookiOSManager.GetUserId()).text;
			// The server holds exactly one unlocked achievement for this user id.
			Assert.Single(AchievementsManager.ParseFBUnlockedAchievements(mine));
		}
	}

	[Fact]
	public void TheBannerShowsAtGameOverAndHidesAgainAndLeavingShowsTheExitAd()
	{
		using (var game = new TestGame("Ann"))
		{
			LoseARound(game);
			// The banner appears when the round is lost and is hidden again once the restart
			// button is pressed.
			Assert.Contains("[ad] banner shown", game.Output());
			game.host.Press("RestartButton");
			Assert.Contains("[ad] banner hidden", game.Output());
			game.host.Press("PauseButton");
			game.host.Press("ExitButton");
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "LevelSelection", 60));
			Assert.Contains("[ad] full-screen ad: gameexit", game.Output());
			game.host.Execute("quit");
			// Both leaving to LevelSelection and the quit command print the gameexit full-screen
			// ad.
			Assert.Contains("[ad] full-screen ad: gameexit", game.Output());
		}
	}

	[Fact]
	public void TheOlderTapjoyHookConnectsWithoutError()
	{
		using (var game = new TestGame("Ann"))
		{
			// The manager component is added and given one frame before Connect is called.
			new GameObject("TapjoyManager").AddComponent<TapjoyManager>();
			game.Frames(1);
			TapjoyManager.Connect();
			game.Frames(3);
			// Connecting requests a display ad and logs no errors.
			Assert.Contains("[ad] display ad requested", game.Output());
			Assert.Empty(Debug.errors);
		}
	}
}

public class SocialRuleTests
{
	[Fact]
	public void FacebookScoresAndAchievementsAreParsedFromTheServersAnswers()
	{
		using (var game = new TestGame("Ann"))
		{
			string url = game.host.server.Url;
			// Two scores and one achievement are posted straight to the server, with no game flow
			// involved.
			new WWW(url + "fb_post_score.php?score=120&userid=fb1&method=post");
			new WWW(url + "fb_post_score.php?score=340&userid=fb2&method=post");
			new WWW(url + "fb_post_achievement.php?achievement=http://a/1&userid=fb1&user_access_token=t");
			UnityScript.Lang.Array all = ScoreManager.ParseFBScores(new WWW(url + "fb_get_score.php?all_scores=1&userid=fb1&user_access_token=t").text);
			// With all_scores=1, both users come back highest first, each tagged with the
			// configured app id and its own user id.
			Assert.Equal(new[] { 340, 120 }, all.Cast<ScoreInfo>().Select(s => s.score));
			Assert.Equal(Config.fbAppId, ((ScoreInfo)all[0]).appId);
			Assert.Equal("fb2", ((ScoreInfo)all[0]).userid);
			UnityScript.Lang.Array one = ScoreManager.ParseFBScores(new WWW(url + "fb_get_score.php?all_scores=0&userid=fb1&user_access_token=t").text);
			// With all_scores=0, only the asking user's 120 comes back.
			Assert.Equal(120, ((ScoreInfo)one.Cast<ScoreInfo>().Single()).score);

			AchievementInfo got = (AchievementInfo)AchievementsManager.ParseFBUnlockedAchievements(new WWW(url + "fb_get_user_achievements.php?userid=fb1&user_access_token=t").text)[0];
			Assert.Equal("http://a/1", got.url);
			Assert.Equal(Config.fbAppId, got.appId);
			AchievementInfo defined = (AchievementInfo)AchievementsManager.ParseFBAchievements(new WWW(url + "fb_get_achievements.php").text)[0];
			Assert.Equal("http://a/1", defined.url);
			// The defined achievement list gives the same url with 0 points.
			Assert.Equal(0, defined.points);
		}
	}

	[Fact]
	public void PostingWaitsForTheLoginAndGivesUpWhenItFails()
	{
		using (var game = new TestGame("Ann"))
		{
			FacebookiOSManager.PostScore(500);
			game.Frames(6);
			Assert.True(FacebookiOSManager.IsLoggedIn());
			// one login dialog: the user's own score is read once the player counts as logged in
			Assert.Single(game.Output().Split('\n'), l => l.StartsWith("[facebook] login dialog"));
			UnityScript.Lang.Array mine = ScoreManager.ParseFBScores(new WWW(game.host.server.Url + "fb_get_score.php?all_scores=0&userid=" + FacebookiOSManager.GetUserId()).text);
			Assert.Equal(500, ((ScoreInfo)mine[0]).score);
		}
		using (var offline = new TestGame("Ann", offline: true))
		{
			FacebookiOSManager.PostScore(500);
			offline.Frames(6);
			// Offline, the post gives up with a failed login and no logged errors.
			Assert.True(FacebookiOSManager.HasLoginFailed());
			Assert.Empty(Debug.errors);
		}
	}

	[Fact]
	public void TheFirstGameOverOnlyTurnsFacebookPostingOn()
	{
		using (var game = new TestGame("Ann"))
		{
			FacebookiOSManager.Login();
			game.Frames(3);
			ScoreManager.PostScore(100, ScoreManager.DEFAULT_SCORE_CATEGORY, null, false, false, true, false, null);
			game.Frames(3);
			Assert.True(ScoreManager.ShouldPostScoreToFacebook());
			string ask = game.host.server.Url + "fb_get_score.php?all_scores=1&userid=x";
			// The first score only turns Facebook posting on; nothing is stored on the server.
			Assert.Empty(ScoreManager.ParseFBScores(new WWW(ask).text));
			ScoreManager.PostScore(200, ScoreManager.DEFAULT_SCORE_CATEGORY, null, false, false, true, false, null);
			game.Frames(3);
			// The second score, 200, is the one the server returns.
			Assert.Equal(200, ((ScoreInfo)ScoreManager.ParseFBScores(new WWW(ask).text)[0]).score);
		}
	}
}
