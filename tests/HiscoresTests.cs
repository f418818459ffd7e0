// The hiscores screen against the score-server stand-in, through the host's scene and buttons.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HiscoresTests
{
	/// <summary>
	/// This is a fixed server clock, and every posted age is measured back from it.
	/// </summary>
	const long Now = 1800000000;

	static void Post(TestGame game, int score, string nick, long secondsAgo, int category = 3, string userid = null)
	{
		// The test server stamps the score with this clock, so the score is secondsAgo old. The
		// clock is then set back to Now, so the screen reads every age against the same instant.
		game.host.server.now = () => Now - secondsAgo;
		WWW w = new WWW(game.host.server.Url + "score_update.php?score=" + score + "&category=" + category + "&userid=" + (userid ?? "u" + nick) + "&nickname=" + nick);
		Assert.Null(w.error);
		game.host.server.now = () => Now;
	}

	/// <summary>The rows on screen: rank, nickname, score and time, by rank.</summary>
	static List<string> Rows()
	{
		// Ranks are parsed to int before sorting, because as strings "10" would sort before "2".
		return Engine.Live().Where(g => g.activeInHierarchy && g.GetComponent<HiscoreRow>()).Select(g => g.GetComponent<HiscoreRow>())
			.OrderBy(r => int.Parse(r.rankLabel.text))
			.Select(r => r.rankLabel.text + " " + r.nickLabel.text + " " + r.scoreLabel.text + " " + r.timeLabel.text).ToList();
	}

	static void Click(TestGame game, string button)
	{
		game.host.Press(button);
		// Two frames give the screen time to act on the press and refill its rows.
		game.Frames(2);
	}

	[Fact]
	public void TheTableShowsWorldScoresByPeriodAndPageAndTheLocalOnes()
	{
		using (var game = new TestGame("Ann"))
		{
			// This gives 29 world scores in category 3: the 27 old ones (100 to 2700) plus Wendy
			// and Dana. The category-1 score does not show in this table.
			for (int i = 1; i <= 27; i++) Post(game, i * 100, "Old" + i, 10 * 86400);
			Post(game, 5000, "Wendy", 3 * 86400);
			Post(game, 4000, "Dana", 150);
			Post(game, 9999, "Other", 60, category: 1);
			ScoreManager.PostScore(777, ScoreManager.DEFAULT_SCORE_CATEGORY, null, true, false, false, false, null);

			game.host.Scene("Hiscores");
			game.Frames(3);
			List<string> rows = Rows();
			// A page holds 25 rows, so ranks 26 to 29 land on the next page.
			Assert.Equal(25, rows.Count);
			Assert.Equal("1 Wendy 5000 3 days ago", rows[0]);
			Assert.Equal("2 Dana 4000 2 min ago", rows[1]);
			Assert.Equal("3 Old27 2700 10 days ago", rows[2]);
			Assert.False(TestGame.Find("LoadingIndicator"));
			Assert.False(TestGame.Find("AllTimeButton").GetComponent<UIButton>().isEnabled);

			Click(game, "NextButton");
			Assert.Equal(new[] { "26 Old4 400 10 days ago", "27 Old3 300 10 days ago", "28 Old2 200 10 days ago", "29 Old1 100 10 days ago" }, Rows());
			Click(game, "PrevButton");
			Assert.Equal("1 Wendy 5000 3 days ago", Rows()[0]);

			Click(game, "DailyButton");
			// Only Dana's 150-second-old score falls in the daily period. The weekly period adds
			// Wendy's three-day-old score, and the ten-day-old scores appear only in all time.
			Assert.Equal(new[] { "1 Dana 4000 2 min ago" }, Rows());
			Assert.False(TestGame.Find("DailyButton").GetComponent<UIButton>().isEnabled);
			Click(game, "WeeklyButton");
			Assert.Equal(new[] { "1 Wendy 5000 3 days ago", "2 Dana 4000 2 min ago" }, Rows());
			Click(game, "AllTimeButton");
			Assert.Equal(25, Rows().Count);

			Click(game, "LocalButton");
			// The local list holds only the 777 posted on this device. Its time label is empty,
			// which leaves the trailing space.
			Assert.Equal("1 Ann 777 ", Rows().Single());
			Assert.False(TestGame.Find("NextButton"));
			Click(game, "WorldButton");
			Assert.Equal(25, Rows().Count);
			Assert.True(TestGame.Find("NextButton"));

			Click(game, "HiscoresBackButton");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void WithoutInternetTheTableStillClearsItsLoadingState()
	{
		using (var game = new TestGame("Ann", offline: true))
		{
			game.host.Scene("Hiscores");
			game.Frames(3);
			// Offline, no row is drawn, yet the loading indicator is still removed.
			Assert.Empty(Rows());
			Assert.False(TestGame.Find("LoadingIndicator"));
		}
	}

	[Fact]
	public void APlayerGetsTheirOwnScoresOfACategory()
	{
		using (var game = new TestGame("Ann"))
		{
			string uid = ProfileManager.GetCurrentProfileUid();
			Post(game, 300, "Ann", 10, userid: uid);
			Post(game, 500, "Ann", 5, category: 1, userid: uid);
			Post(game, 900, "Bob", 5);
			UnityScript.Lang.Array mine = null;
			// Of Ann's two scores only the category-3 one comes back, and Bob's 900 is left out.
			ScoreManager.GetScoreForUser(3, new FacebookiOSManager.ScoresCallback(s => mine = s));
			game.Frames(2);
			Assert.Single(mine);
			Assert.Equal(300, ((ScoreInfo)mine[0]).score);
		}
	}
}
