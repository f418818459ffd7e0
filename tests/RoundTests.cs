// The round (scene "Game") through the host's scene and input, then the rules it rests on.
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// This starts a game for the player and loads the round scene. The jump begins only with the
	/// first tap.
	/// </summary>
	internal static TestGame Round(string player = "Ann")
	{
		var game = new TestGame(player);
		game.host.Scene("Game");
		return game;
	}

	static Jumper J { get { return GameplayManager.instance.jumper; } }

	/// <summary>Returns every platform to its pool and takes pickups and monsters away (the jumper then lands only on the pad).</summary>
	internal static void ClearPlatforms(Platform keep = null)
	{
		// ToArray copies the list first, because DestroyPlatform takes each platform out of
		// platformsList during the loop.
		foreach (Platform p in PlatformSpawner.instance.platformsList.ToArray()) if (p != keep) PlatformSpawner.instance.DestroyPlatform(p.gameObject);
		// Pickups are only deactivated, so the factory can hand them out again, while enemies are
		// destroyed.
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Pickupable")) g.SetActiveRecursively(false);
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Standing Enemy")) Object.Destroy(g);
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Flying Enemy")) Object.Destroy(g);
	}

	[Fact]
	public void ARoundPlaysFromTheFirstTapToTheGameOverBoardAndARestart()
	{
		using (var game = Round())
		{
			// The jumper waits on the pad until the first tap.
			Assert.False(J.IsActive());
			int highest = 0;
			// a player who falls early tries again (at most five rounds)
			for (int round = 0; round < 5 && highest <= 2500; round++)
			{
				// From the second round on, the previous round's game-over board must show its
				// RestartButton within a bound of 400 before the restart is pressed.
				if (round > 0)
				{
					Assert.True(game.RunUntil(() => TestGame.Find("RestartButton"), 400));
					game.host.Press("RestartButton");
				}
				// A tap at (320, 300) starts the jump. The bot then steers one frame at a time
				// until the jumper dies or the score passes 2500.
				game.host.Tap(320, 300);
				Assert.True(J.IsActive());
				while (!GameplayManager.instance.jumperDead && J.GetScore() <= 2500) Bot.Steer(game);
				// Only the last round's score is kept. That round either passed 2500 or was the
				// fifth.
				highest = J.GetScore();
			}
			// The bot's held keys are cleared so they do not steer what follows.
			Bot.Release();
			Assert.True(highest > 2500, "the jumper climbs platforms: " + highest);
			// the fade at the start of the round ends with the fade quad off
			Assert.False(FadeInOut.instance.renderer.enabled);
			Assert.Equal("" + highest, TestGame.Text("ScoreLabel"));
			// the tutorial band is cleared once the camera has climbed past it
			Assert.False(TestGame.Find("TutorialGroup"));

			// No world score has been posted, so this round ranks first.
			Assert.True(game.RunUntil(() => TestGame.Find("Rank") && TestGame.Text("Rank") == "1", 4000));
			int total = J.GetScore() + J.GetBonusScore();
			// The bonus counts down into the base score. Once the bonus label reads 0, the base
			// label holds score + bonus.
			Assert.True(game.RunUntil(() => TestGame.Text("BonusScoreLabel") == "0", 200));
			Assert.Equal("" + total, TestGame.Text("BaseScoreLabel"));
			// The hiscore shown was set before this round. It is either "-" or comes from an
			// earlier round here, and each of those ended at 2500 or below.
			Assert.True(TestGame.Text("YourHiScoreLabel") == "-" || int.Parse(TestGame.Text("YourHiScoreLabel")) <= 2500);
			Assert.Equal("Ann", TestGame.Text("Nick"));
			Assert.Equal("" + total, TestGame.Text("Score"));
			// Beating the profile's best plays the newHighScore clip, and the total is stored as
			// the top-height statistic.
			Assert.Equal("newHighScore", MusicManager.instance.clipSource.lastOneShot.name);
			Assert.Equal(total, SaveManager.GetInt(SaveManager.KEY_TOP_HEIGHT_STAT, 0));

			// A restart resets the round without loading a scene: the jumper is idle, the score is
			// 0, there are three rockets and no game-over board until the next tap.
			game.host.Press("RestartButton");
			game.Frames(1);
			Assert.False(GameplayManager.instance.jumperDead);
			Assert.False(J.IsActive());
			Assert.Equal(0, J.GetScore());
			Assert.Equal(3, J.GetRocketsCount());
			Assert.False(TestGame.Find("GameOverMenu"));
			Assert.Equal("0", TestGame.Text("ScoreLabel"));
			game.host.Tap(320, 300);
			Assert.True(J.IsActive());
			// No error was logged during the whole test.
			Assert.Empty(Debug.errors);
		}
	}

	[Fact]
	public void BeatingTheWorldsBestScorePlaysTheRecordClip()
	{
		using (var game = new TestGame("Ann"))
		{
			// A world best of 1 is posted before the round, and the round loads it within 10.
			// Losing a round then beats that best, and the newRecord clip is awaited.
			new WWW(game.host.server.Url + "score_update.php?score=1&category=3&userid=uWendy&nickname=Wendy");
			game.host.Scene("Game");
			Assert.True(game.RunUntil(() => GameplayManager.instance.worldHighScore == 1, 10));
			MenuTests.LoseARound(game);
			Assert.True(game.RunUntil(() => MusicManager.instance.clipSource.lastOneShot.name == "newRecord", 300));
		}
	}

	[Fact]
	public void TiltAndKeysSteerAndTheJumperWrapsAtTheScreenEdges()
	{
		using (var game = Round())
		{
			ClearPlatforms();
			game.host.Tap(320, 300);
			// A tilt of (0.5, 0) is sideways to the right. A tilt of (0, 0.9) is forward and must
			// not push the jumper left.
			game.host.Tilt(0.5f, 0);
			game.Frames(10);
			Assert.True(J.transform.position.x > 20, "tilt right moves right");
			game.host.Tilt(0, 0.9f);
			float x = J.transform.position.x;
			game.Frames(3);
			Assert.True(J.transform.position.x > x, "forward tilt does not steer left");
			game.host.Tilt(0, 0);
			// Holding left for 40 frames carries the jumper to the left of x = 0.
			game.host.Hold("left", 40);
			Assert.True(J.transform.position.x < 0, "left key moves left");
			bool wrapped = false;
			// The jumper steps left one frame at a time for up to 120 frames. A rise in x means it
			// passed the left edge and came in from the right.
			for (int i = 0; i < 120 && !wrapped; i++)
			{
				float before = J.transform.position.x;
				game.host.Hold("left", 1);
				wrapped = J.transform.position.x > before;
			}
			Assert.True(wrapped, "passing the left edge comes in from the right");
			// After the wrap, x lies within half a screen width of the centre.
			Assert.True(Mathf.Abs(J.transform.position.x) <= Config.screenWidth / 2);
		}
	}

	[Fact]
	public void PauseStopsTheGameResumeGoesOnAndExitLeavesForLevelSelection()
	{
		using (var game = Round())
		{
			// Pausing sets the time scale to 0, and the press on the pause button is not taken as
			// the starting tap.
			game.host.Press("PauseButton");
			Assert.Equal(0, Time.timeScale);
			Assert.False(J.IsActive(), "a tap on the pause button does not start the jump");
			game.host.Press("ResumeButton");
			Assert.Equal(1, Time.timeScale);
			game.host.Tap(320, 300);
			Assert.True(J.IsActive());
			game.host.Press("PauseButton");
			// While paused, the jumper's height stays the same over 10 frames.
			float y = J.transform.position.y;
			game.Frames(10);
			Assert.Equal(y, J.transform.position.y);
			game.host.Press("ExitButton");
			// Exiting from pause loads LevelSelection and sets the time scale back to 1.
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "LevelSelection", 60));
			Assert.Equal(1, Time.timeScale);
		}
	}

	/// <summary>A platform of the spawner's pool, placed under the jumper where its first jump falls back.</summary>
	static Platform PlatformUnderJumper(float above)
	{
		// The first platform in the spawner's list is kept and every other one cleared. It is made
		// still and flat so the jumper can land squarely on it.
		Platform p = (Platform)PlatformSpawner.instance.platformsList[0];
		ClearPlatforms(p);
		p.mIsMovableX = p.mIsMovableY = false;
		p.setRotatedWithAngle(0);
		// Its position is taken from the jumper's display object, the same point the bot uses for
		// the feet.
		p.transform.position = new Vector3(0, J.displayObject.position.y + above, 0);
		return p;
	}

	[Fact]
	public void ALandingJumpsAgainAndBreaksThePlatformStepByStepBackToItsPool()
	{
		using (var game = Round())
		{
			Platform p = PlatformUnderJumper(150);
			// Brick state 2: the first landing moves the platform to state 3 and the jumper
			// bounces off. The next landing moves it to 4, which deactivates the platform and
			// takes it out of the spawner's list.
			p.setBrickState(2);
			game.host.Tap(320, 300);
			Assert.True(game.RunUntil(() => p.mBrickState == 3, 120), "the landing breaks one step");
			game.Frames(8);
			Assert.True(J.mVelocityY > 0, "and the jumper jumps again " + J.mVelocityY + " " + J.transform.position + " " + p.transform.position);
			Assert.True(game.RunUntil(() => p.mBrickState == 4, 200));
			Assert.False(p.gameObject.active);
			Assert.DoesNotContain(p, PlatformSpawner.instance.platformsList.ToArray());
		}
	}

	[Fact]
	public void TheSpringRaisesASlowJumpToItsMaximumSpeed()
	{
		using (var game = Round())
		{
			// A spring of 10 is armed for the next jump, and StartJumping launches that jump
			// without a tap.
			J.enablePowerUpJump(10);
			GameplayManager.instance.StartJumping();
			game.Frames(8);
			// 1.2 x 1400 less two frames of gravity, where a plain jump is 1400
			Assert.True(J.mVelocityY > 1600, "" + J.mVelocityY);
		}
	}

	[Fact]
	public void PickupsGiveScoreFatRocketsLifeAndPowerUpsAndGoBackToTheirPool()
	{
		using (var game = Round())
		{
			// the chili's jingle loops until the chili ends, also when the sound is muted meanwhile
			J.enablePowerUpChili();
			Assert.True(MusicManager.instance.clipLoopingSource.isPlaying);
			MusicManager.instance.isMute = true;
			Assert.True(game.RunUntil(() => !J.isBloodlust(), 300));
			Assert.False(MusicManager.instance.clipLoopingSource.isPlaying);
			MusicManager.instance.isMute = false;

			ClearPlatforms();
			game.host.Tap(320, 300);
			// The apple is collected at once. It is deactivated, adds a bonus of 50 with a
			// floating "+50", and puts 1 on this round's apple count. The count label updates a
			// frame later.
			GameObject apple = Touch(game, PickupablesFactory.FO_APPLE);
			Assert.False(apple.activeSelf);
			Assert.Equal(50, J.GetBonusScore());
			Assert.Contains(Engine.Live(), g => g.name == "FloatingText" && g.GetComponent<exSpriteFont>().text == "+50");
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_APPLE, 0));
			game.Frames(1);
			Assert.Equal("1", TestGame.Text("CountLabel"));

			// Two fatty foods raise the fat to the third fat sprite.
			Touch(game, PickupablesFactory.FO_HOTDOG);
			Touch(game, PickupablesFactory.FO_HAMBURGER);
			game.Frames(2);
			Assert.True(J.pFatStateSprite[2].gameObject.active);
			// A rocket pickup adds 2 to the 3 rockets a round starts with.
			Touch(game, PickupablesFactory.PO_ROCKET);
			Assert.Equal(5, J.GetRocketsCount());
			// Life goes to 1 − 0.75 = 0.25, and the life pickup adds 0.5, which gives 0.75.
			J.gainLife(-0.75f);
			Touch(game, PickupablesFactory.PO_LIFE);
			Assert.Equal(0.75f, J.GetLife(), 3);
			Touch(game, PickupablesFactory.PO_SHIELD);
			Assert.True(J.isPowerUpShieldEnable());
			Touch(game, PickupablesFactory.PO_SPRING);
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_POWERUP_LEVEL_STAT_PREFIX + PickupablesFactory.PO_SPRING, 0));
			// The propeller sets the jet power from the first upgrade level and shows the helmet.
			// Within 61 frames the power has run out to 0.
			Touch(game, PickupablesFactory.PO_PROPELLER);
			Assert.True(J.pHelmetSprite[0].gameObject.active);
			Assert.Equal(Jumper.propellerUpgrade[0], J.jetPower);
			game.Frames(61);
			Assert.Equal(0, J.jetPower);
			Touch(game, PickupablesFactory.PO_WINGS);
			Assert.True(J.pWingsSprite[0].gameObject.active);
			Assert.Equal(2000, J.jetPower);
			// a diet pill brings fat to the minimum and the thin sprite back
			J.enableItem(SaveManager.KEY_INSTANT_DIET_PILL);
			game.Frames(2);
			Assert.Equal(0, J.GetFat());
			Assert.True(J.pFatStateSprite[0].gameObject.active);
			Assert.False(J.pFatStateSprite[2].gameObject.active);
			// A chili pickup enters the same bloodlust state as enablePowerUpChili.
			Touch(game, PickupablesFactory.PO_CHILI);
			Assert.True(J.isBloodlust());
		}
	}

	/// <summary>A pickup from the factory, put on the falling jumper: the trigger contact picks it up.</summary>
	static GameObject Touch(TestGame game, int type)
	{
		// The test waits until the jumper falls faster than 200 downward before placing the
		// pickup. Reset prepares the object the factory returned before it is placed on the
		// jumper.
		Assert.True(game.RunUntil(() => J.mVelocityY < -200, 200));
		GameObject pickup = PickupablesFactory.instance.CreateObject(type);
		pickup.GetComponent<PickupableFood>().Reset();
		pickup.transform.position = J.transform.position;
		// One frame is enough for the trigger contact to collect the pickup.
		game.Frames(1);
		return pickup;
	}

	[Fact]
	public void MonstersWanderEitherWay()
	{
		using (var game = Round())
		{
			// A predefined brick group supplies an Ameba and the factory supplies an Overlord. One
			// frame then lets both start.
			var group = (GameObject)Object.Instantiate(PlatformSpawner.instance.mPredefBricks2[0]);
			Ameba ameba = group.transform.Find("GroupAmeba").GetComponent<Ameba>();
			Overlord overlord = PickupablesFactory.instance.CreateObject(PickupablesFactory.MO_FLY).GetComponent<Overlord>();
			game.Frames(1);
			var amebaSigns = new System.Collections.Generic.HashSet<float>();
			var overlordSigns = new System.Collections.Generic.HashSet<int>();
			for (int i = 0; i < 40; i++)
			{
				ameba.wander();
				// mMoveSign is private, so it is read through reflection: as a float on Ameba and
				// as an int on Overlord.
				amebaSigns.Add((float)typeof(Ameba).GetField("mMoveSign", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ameba));
				overlord.wander(Vector3.zero);
				overlordSigns.Add((int)typeof(Overlord).GetField("mMoveSign", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(overlord));
			}
			// Over 40 wander calls each monster takes both signs, so it moves in both directions.
			Assert.Equal(2, amebaSigns.Count);
			Assert.Equal(2, overlordSigns.Count);
		}
	}

	[Fact]
	public void ATimedFaceGoesBackToNeutral()
	{
		using (var game = Round())
		{
			// The happy face is set for 0.5 s and shows sprite 2. Forty frames is more than 0.5 s
			// at 60 frames a second, so afterwards the neutral sprite 1 is back.
			J.setCurrentFaceState(Jumper.FACE_HAPPY, 0.5f);
			Assert.True(J.pFaceSprite[2].gameObject.active);
			game.Frames(40);
			Assert.True(J.pFaceSprite[1].gameObject.active);
			Assert.False(J.pFaceSprite[2].gameObject.active);
		}
	}

	[Fact]
	public void AMonsterHurtsButDiesUnderChiliAndRocketsKillMonstersAndLiftTheJumper()
	{
		using (var game = Round())
		{
			ClearPlatforms();
			game.host.Tap(320, 300);
			Assert.True(game.RunUntil(() => J.mVelocityY < 0, 200));
			GameObject sitting = PickupablesFactory.instance.CreateObject(PickupablesFactory.MO_SIT);
			sitting.transform.position = J.transform.position;
			game.Frames(1);
			// Touching a sitting monster without protection takes half a life (1 to 0.5), and the
			// monster survives. Seventy frames then pass before the next contact.
			Assert.Equal(0.5f, J.GetLife(), 3);
			Assert.False(sitting.GetComponent<Monster>().mIsDestroyed);
			game.Frames(70);

			// Under chili a flying monster dies on contact without costing life. It adds one kill
			// and a bonus of 100.
			J.enablePowerUpChili();
			GameObject flying = PickupablesFactory.instance.CreateObject(PickupablesFactory.MO_FLY);
			flying.transform.position = J.transform.position;
			game.Frames(1);
			Assert.True(flying.GetComponent<Monster>().mIsDestroyed);
			Assert.Equal(0.5f, J.GetLife(), 3);
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_MONSTER_LEVEL_STAT, 0));
			Assert.Equal(100, J.GetBonusScore());

			// a rocket fired at a monster below the jumper's feet kills it and rocket-jumps the jumper
			Assert.True(game.RunUntil(() => J.mVelocityY < 0, 200));
			// The first monster is removed so only the target remains below the feet.
			Object.Destroy(sitting);
			GameObject target = PickupablesFactory.instance.CreateObject(PickupablesFactory.MO_SIT);
			Vector3 below = J.transform.position - new Vector3(0, 60, 0);
			target.transform.position = below;
			// The world point is turned into screen coordinates so the tap lands on the target.
			// The tap fires a rocket, which leaves 2 of the 3.
			Vector3 screen = Camera.main.WorldToScreenPoint(below);
			game.host.Tap(screen.x, screen.y);
			Assert.Equal(2, J.GetRocketsCount());
			Assert.True(game.RunUntil(() => target.GetComponent<Monster>().mIsDestroyed, 30));
			// The rocket jump lifts the jumper at more than 1000 upward and is counted as one
			// rocket jump.
			Assert.True(J.mVelocityY > 1000);
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_STAT_ROCKET_JUMPS, 0));
		}
	}

	[Fact]
	public void LosingAllLifeEndsTheRoundAtThePadAndARestartStartsClean()
	{
		using (var game = Round())
		{
			// no monster to bounce the falling jumper back up
			ClearPlatforms();
			game.host.Tap(320, 300);
			game.Frames(30);
			// a falling stone takes half a life
			var stone = (GameObject)Object.Instantiate(PlatformSpawner.instance.mFallingStonePrefab);
			stone.transform.position = J.transform.position;
			game.Frames(1);
			Assert.Equal(0.5f, J.GetLife(), 3);
			// Assert.False on the stone relies on Unity's check for a destroyed object.
			Assert.False(stone);
			// Fat food and a full loss of life send the jumper falling. It dies at the start pad,
			// adds one death and leaves a rising ghost.
			J.eatFatFood(3);
			J.gainLife(-1);
			Assert.True(J.IsFallingDown());
			Assert.True(game.RunUntil(() => GameplayManager.instance.jumperDead, 400));
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_STAT_DEATHS, 0));
			Assert.True(TestGame.Find("DeadJumper"), "the ghost rises");
			// The ghost's RIP point is the top of the pad's collider.
			Assert.Equal(TestGame.Find("start_pad").collider.bounds.max.y, GameplayManager.instance.startPad.GetRIPPosition().y);
			// Ninety frames later the game-over board is up.
			game.Frames(90);
			Assert.True(TestGame.Find("GameOverMenu"));

			// The restart gives full life, no fat and a living jumper. A second death raises the
			// count to 2, which shows that the pad ends rounds again.
			game.host.Press("RestartButton");
			ClearPlatforms();
			Assert.Equal(1, J.GetLife());
			Assert.Equal(0, J.GetFat());
			Assert.False(J.IsFallingDown());
			Assert.False(J.IsDead());
			// the pad is armed again: the next round ends there too
			game.host.Tap(320, 300);
			game.Frames(30);
			J.gainLife(-1);
			Assert.True(game.RunUntil(() => GameplayManager.instance.jumperDead, 400));
			Assert.Equal(2, SaveManager.GetInt(SaveManager.KEY_STAT_DEATHS, 0));
		}
	}
}

public class SaveTests
{
	[Fact]
	public void LocalScoresAreSortedBestFirstKeptToThirtyAndSavedWithTheirPlayer()
	{
		using (var game = new TestGame("Ann"))
		{
			// Ann posts 10, 20, up to 350. Bob adds 345 after the switch.
			for (int i = 1; i <= 35; i++) ScoreManager.PostScore(i * 10, ScoreManager.DEFAULT_SCORE_CATEGORY, null, true, false, false, false, null);
			game.host.Player("Bob");
			ScoreManager.PostScore(345, ScoreManager.DEFAULT_SCORE_CATEGORY, null, true, false, false, false, null);
			game.Restart();
			UnityScript.Lang.Array all = null, bobs = null;
			ScoreManager.GetLocalScores(ScoreManager.DEFAULT_SCORE_CATEGORY, new FacebookiOSManager.ScoresCallback(s => all = s));
			ScoreManager.GetLocalScoresForUser(ScoreManager.DEFAULT_SCORE_CATEGORY, new FacebookiOSManager.ScoresCallback(s => bobs = s));
			// Of the 36 scores only the best 30 are kept, best first: 350, then Bob's 345, then
			// 340 down to 70 at index 29 (350 − 10 × 28).
			Assert.Equal(30, all.Count);
			Assert.Equal(350, ((ScoreInfo)all[0]).score);
			Assert.Equal(345, ((ScoreInfo)all[1]).score);
			Assert.Equal(70, ((ScoreInfo)all[29]).score);
			// The per-user list holds only the current profile's scores. After the restart that
			// profile is Bob, the last one selected.
			Assert.Single(bobs);
			Assert.Equal("Bob", ((ScoreInfo)bobs[0]).nickname);
		}
	}

	[Fact]
	public void EachPlayersSaveIsJsonThatRoundTripsAndABrokenSaveStartsFresh()
	{
		using (var game = new TestGame("Ann"))
		{
			SaveManager.SetInt(SaveManager.KEY_UPGRADE_LIFE, 4);
			SaveManager.SetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, SaveManager.KEY_CLOTH_EASTER_EGG);
			SaveManager.SetFloat("volume", 0.25f);
			// An int, a string and a float are saved for Ann. Bob's profile starts without them
			// but with level 0 unlocked.
			SaveManager.SaveData();
			game.host.Player("Bob");
			Assert.Equal(0, SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0));
			Assert.True(SaveManager.GetBool("levelUnlocked0", false));
			game.Restart();
			// After a restart, switching back to Ann reads her saved values.
			game.host.Player("Ann");
			Assert.Equal(4, SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0));
			Assert.Equal(SaveManager.KEY_CLOTH_EASTER_EGG, SaveManager.GetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, null));
			Assert.Equal(0.25f, SaveManager.GetFloat("volume", 0));

			// Ann's stored save is replaced with "[1,2]". Loading it starts a fresh save, with
			// default values and level 0 unlocked.
			PlayerPrefs.SetString("savegame3" + ProfileManager.GetCurrentProfileUid(), "[1,2]");
			SaveManager.LoadSaveData();
			Assert.Equal(0, SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0));
			Assert.True(SaveManager.GetBool("levelUnlocked0", false));
		}
	}
}
