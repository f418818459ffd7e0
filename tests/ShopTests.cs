// Shop, coins and items through the host's scenes and input, then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>A second start with the profile: the coin service is connected; the coins are awarded and synced.</summary>
	internal static TestGame Connected(int coins = 0, string scene = null)
	{
		// The game is started once and then restarted on the same data folder, so the profile for
		// "Ann" already exists when the coin service is first checked.
		var game = new TestGame("Ann");
		game.Restart();
		game.Frames(10);
		// This waits up to 120 frames for the coin service to be both available and idle. If it
		// doesn't get there, the assert fails the test instead of letting later balance checks run
		// against an unconnected service.
		Assert.True(game.RunUntil(() => CurrencyManager.IsCurrencyAvailable() && !CurrencyManager.IsCurrencyBusy(), 120));
		if (coins > 0)
		{
			// Coins are added locally first and then pushed by SyncCurrency. The wait for the busy
			// flag to clear means callers see the service and the local balance agree, for example
			// 120 on both for Connected(120).
			CurrencyManager.AddCurrency(coins, false);
			IncentivizedAdManager.SyncCurrency();
			Assert.True(game.RunUntil(() => !CurrencyManager.IsCurrencyBusy(), 120));
		}
		// With a null scene the game stays wherever the restart left it.
		if (scene != null) game.host.Scene(scene);
		return game;
	}

	static GameObject Row(string title)
	{
		// First throws if no active shop row carries this exact title, so a renamed or hidden row
		// makes the test fail here.
		return Engine.Live().First(g => g.activeInHierarchy && g.GetComponent<InGameShopRow>() && g.GetComponent<InGameShopRow>().titleLabel.text == title);
	}

	static InGameShopBuy Buy(string title) { return Row(title).GetComponent<InGameShopRow>().buyButton; }

	[Fact]
	public void CoinsCaughtAndAwardedRaiseTheBalanceAndAreSyncedToTheService()
	{
		using (var game = Connected())
		{
			game.Frames(1);
			// No coins have been awarded yet, so the label reads "0" after one frame of drawing.
			Assert.Equal("0", TestGame.Text("CoinsLabel"));
			game.host.Scene("Game");
			RoundTests.ClearPlatforms();
			game.host.Tap(320, 300);
			// Clearing the platforms and tapping starts a round with nothing to land on. The wait
			// lasts until the vertical speed is below -100, so the jumper is moving and a pickup
			// placed on it is caught on the next frame.
			Assert.True(game.RunUntil(() => GameplayManager.instance.jumper.mVelocityY < -100, 200));
			GameObject coin = PickupablesFactory.instance.CreateObject(PickupablesFactory.CO_COIN);
			coin.GetComponent<PickupableFood>().Reset();
			coin.transform.position = GameplayManager.instance.jumper.transform.position;
			game.Frames(1);
			int caught = SaveManager.GetInt(SaveManager.KEY_STAT_COINS_CATHCHED, 0);
			// The caught-coin statistic is allowed to land anywhere from 1 to 3 rather than
			// exactly 1.
			Assert.InRange(caught, 1, 3);
			AchievementsManager.CompleteAchievement("mission_10apples", 100);
			// Completing mission_10apples adds ten coins on top of those caught. For example, 2
			// caught coins give a balance of 12.
			Assert.Equal(caught + 10, CurrencyManager.GetCurrencyAmmount());

			game.Restart();
			game.Frames(10);
			Assert.True(game.RunUntil(() => !CurrencyManager.IsCurrencyBusy(), 120));
			// After a fresh start on the same folder, the service reports the same total, which
			// shows both the caught coins and the mission reward were synced before quitting.
			Assert.Equal(caught + 10, TapjoyPlugin.QueryTapPoints());
			game.Frames(1);
			Assert.Equal("" + (caught + 10), TestGame.Text("CoinsLabel"));
		}
		using (var offline = new TestGame("Ann", offline: true))
		{
			offline.Frames(1);
			// Without the service, the coin label shows the word "offline" instead of a number.
			Assert.Equal("offline", TestGame.Text("CoinsLabel"));
		}
	}

	[Fact]
	public void TheUpgradeShopListsItemsAndUpgradesAndABuyPaysRaisesTheLevelAndPlaysItsSound()
	{
		using (var game = Connected(120, "UpgradeShopMenu"))
		{
			// Titles are read from active rows in the order the scene lists them, so the assertion
			// also fixes the row order.
			var titles = Engine.Live().Where(g => g.activeInHierarchy && g.GetComponent<InGameShopRow>()).Select(g => g.GetComponent<InGameShopRow>().titleLabel.text).ToList();
			Assert.Equal(new[] { "diet pill", "medikit", "spring", "propeller", "wings", "more rockets !!!", "rocket upgrade", "spring upgrade",
				"propeller upgrade", "wings upgrade", "shield upgrade", "chili upgrade", "life upgrade" }, titles);
			Assert.Equal("120", TestGame.Text("ShopCoinsLabel"));
			InGameShopBuy spring = Buy("spring upgrade");
			Assert.Equal("50", spring.priceLabel.text);
			// With 120 coins the wings offer starts out affordable.
			Assert.False(Buy("wings").GetComponent<exGUIButton>().isDisabled);

			// Buying at level 0 for 50 coins gives 120 − 50 = 70. The next spring price becomes
			// 100, the level bar grows to width 10, and the "buy" clip plays as a one-shot.
			game.host.Press(spring.gameObject);
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_UPGRADE_SPRING, 0));
			Assert.Equal(70, CurrencyManager.GetCurrencyAmmount());
			Assert.Equal("100", spring.priceLabel.text);
			Assert.Equal(10, spring.fillBar.width);
			Assert.Equal("buy", MusicManager.instance.clipSource.lastOneShot.name);
			game.Frames(1);
			// One frame later both the spring upgrade at 100 and the wings offer are disabled,
			// since the balance is now 70.
			Assert.True(spring.GetComponent<exGUIButton>().isDisabled);
			Assert.True(Buy("wings").GetComponent<exGUIButton>().isDisabled);
			Assert.Equal("70", TestGame.Text("ShopCoinsLabel"));
		}
	}

	[Fact]
	public void TheInGameShopBuysOncePerPressAndGoesBackToTheBoard()
	{
		using (var game = Connected(200, "Game"))
		{
			game.host.Tap(320, 300);
			game.Frames(20);
			GameplayManager.instance.jumper.gainLife(-1);
			// Losing the jumper's life ends the round. Up to 600 frames are allowed for the
			// game-over shop button to appear.
			Assert.True(game.RunUntil(() => TestGame.Find("ShopButton"), 600));
			game.Frames(2);
			game.host.Press("ShopButton");
			Assert.True(TestGame.Find("ShopWindow"));
			// Completing these six missions and refreshing availability makes mission_buy_item the
			// active one, which is why buying an item later earns its reward.
			foreach (string id in new[] { "mission_10apples", "mission_rocketjump", "mission_score5000", "mission_10pears", "mission_5monsters", "mission_5springs" })
				AchievementsManager.CompleteAchievement(id, 100);
			MissionsScreen.UpdateMissionsAvailibility();
			// The balance is read after the mission rewards, so the later arithmetic only counts
			// the two purchases and the buy-item reward.
			int before = CurrencyManager.GetCurrencyAmmount();
			game.host.Press("ShopUpgradesButton");
			game.Frames(1);
			game.host.Press(Buy("life upgrade").gameObject);
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0));
			// The life upgrade at level 0 costs 50.
			Assert.Equal(before - 50, CurrencyManager.GetCurrencyAmmount());
			game.host.Press("ShopBackButton");
			Assert.False(TestGame.Find("ShopWindow"));
			// Going back closes the shop window and returns to the game-over menu, not to the
			// board.
			Assert.True(TestGame.Find("GameOverMenu"));

			game.host.Press("ShopButton");
			game.host.Press("ShopItemsButton");
			game.Frames(1);
			game.host.Press(Buy("more rockets !!!").gameObject);
			// One press of the rockets pack stores exactly 3 extra rockets, so the press counted
			// once.
			Assert.Equal(3, SaveManager.GetInt(SaveManager.KEY_ADDITIONAL_ROCKETS, 0));
			// paid once (30), and the mission's reward (15) came in
			Assert.Equal(before - 50 - 30 + 15, CurrencyManager.GetCurrencyAmmount());
			Assert.Equal(100, AchievementsManager.GetAchievement("mission_buy_item").progress);
		}
	}

	[Fact]
	public void ABoostIsOfferedAtItsHeightBoughtOnceAndLiftsTheNextRound()
	{
		using (var game = Connected(500))
		{
			// A best height of 25000 unlocks the 10k and 20k boosts but not the 30k one, which
			// shows its not-available marker instead.
			SaveManager.SetInt(SaveManager.KEY_TOP_HEIGHT_STAT, 25000);
			game.host.Scene("UpgradeShopMenu");
			Assert.True(TestGame.Find("BoostBuyButton10k"));
			Assert.True(TestGame.Find("BoostBuyButton20k"));
			Assert.False(TestGame.Find("BoostBuyButton30k"));
			Assert.True(TestGame.Find("BoostNotAvailable30k"));
			Assert.False(TestGame.Find("BoostNotAvailable20k"));
			game.host.Press("BoostBuyButton20k");
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_BOOST_20K, 0));
			// The 20k boost costs 200 (500 → 300). Once it is bought, its buy button goes away and
			// its bar fills to width 100. The 10k boost then costs 100 (300 → 200).
			Assert.Equal(300, CurrencyManager.GetCurrencyAmmount());
			Assert.False(TestGame.Find("BoostBuyButton20k"));
			Assert.Equal(100, TestGame.Find("BoostBar20k").GetComponent<exSprite>().width);
			game.host.Press("BoostBuyButton10k");
			Assert.Equal(200, CurrencyManager.GetCurrencyAmmount());

			game.host.Scene("Game");
			RoundTests.ClearPlatforms();
			game.host.Tap(320, 300);
			Jumper j = GameplayManager.instance.jumper;
			// With both boosts owned, the round targets 20000. Only the 20k key is used up; the
			// 10k boost stays owned for a later round.
			Assert.Equal(20000, j.boostTargetHeight);
			Assert.Equal(0, SaveManager.GetInt(SaveManager.KEY_BOOST_20K, 0));
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_BOOST_10K, 0));
			Assert.True(game.RunUntil(() => j.GetScore() > 20000, 900));
			game.Frames(1);
			// Up to 900 frames are allowed to pass a score of 20000, and one more frame lets the
			// boost switch itself off, clearing the target to 0.
			Assert.Equal(0, j.boostTargetHeight);
		}
	}

	[Fact]
	public void AnOutfitIsBoughtOnceEquippedWornInTheNextRoundAndTakenOff()
	{
		using (var game = Connected(400, "UpgradeShopMenu"))
		{
			Assert.True(TestGame.Find("BunnyBuyButton"));
			Assert.False(TestGame.Find("BunnyEquipButton"));
			game.host.Press("BunnyBuyButton");
			game.Frames(1);
			// The bunny outfit costs 300 of the 400 coins.
			Assert.Equal(100, CurrencyManager.GetCurrencyAmmount());
			Assert.False(TestGame.Find("BunnyBuyButton"));
			game.host.Press("BunnyEquipButton");
			game.Frames(1);
			Assert.True(TestGame.Find("BunnyTakeOffButton"));
			// Once the bunny is equipped, its take-off button appears and the egg's buy button is
			// disabled.
			Assert.True(TestGame.Find("EggBuyButton").GetComponent<exGUIButton>().isDisabled);

			game.host.Scene("Game");
			Jumper j = GameplayManager.instance.jumper;
			Assert.True(j.isClothEasterBunny);
			// Loading the round puts the equipped outfit on the jumper: the bunny node is shown
			// and the hair sprite is hidden.
			Assert.True(j.easterBunnyNode.gameObject.active);
			Assert.False(j.pHairSprite.gameObject.active);

			game.host.Scene("UpgradeShopMenu");
			game.host.Press("BunnyTakeOffButton");
			game.Frames(1);
			Assert.True(TestGame.Find("BunnyEquipButton"));
			// Taking the outfit off stores "none" as the equipped name and offers the equip button
			// again.
			Assert.Equal("none", SaveManager.GetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, null));
		}
	}

	[Fact]
	public void OwnedItemsShowOnTheHudAndAreUsedOnceAndWingsSaveAFall()
	{
		// This game is not connected to the coin service; only saved item keys matter here.
		using (var game = new TestGame("Ann"))
		{
			SaveManager.SetInt(SaveManager.KEY_INSTANT_MEDIKIT, 1);
			SaveManager.SetInt(SaveManager.KEY_INSTANT_SPRING, 1);
			SaveManager.SetInt(SaveManager.KEY_INSTANT_WINGS, 1);
			game.host.Scene("Game");
			// Owned items fill the HUD slots in the order wings, spring, medikit, whatever order
			// the keys were set in.
			Assert.Equal("wings2", TestGame.Find("ItemButton0").GetComponent<exSprite>().spriteName);
			Assert.Equal("spring_titan", TestGame.Find("ItemButton1").GetComponent<exSprite>().spriteName);
			Assert.Equal("first_aid_kit", TestGame.Find("ItemButton2").GetComponent<exSprite>().spriteName);
			Jumper j = GameplayManager.instance.jumper;
			RoundTests.ClearPlatforms();
			game.host.Tap(320, 300);
			game.Frames(20);
			j.gainLife(-0.5f);
			game.host.Press("ItemButton2");
			// After losing half a life, pressing the medikit slot brings life back to 1, clears
			// the owned key and removes the slot's button.
			Assert.Equal(1, j.GetLife());
			Assert.Equal(0, SaveManager.GetInt(SaveManager.KEY_INSTANT_MEDIKIT, 0));
			Assert.False(TestGame.Find("ItemButton2"));

			// falling below the view (here after the camera climbed) uses the owned wings by itself
			GameplayManager.instance.cameraFollow.mBricksScrollY = 2000;
			// Raising the camera's scroll to 2000 puts the jumper below the view. Up to 600 frames
			// are allowed for the wings key to drop to 0, after which the wings sprite shows and
			// the jumper moves upward again.
			Assert.True(game.RunUntil(() => SaveManager.GetInt(SaveManager.KEY_INSTANT_WINGS, 0) == 0, 600));
			Assert.True(j.pWingsSprite[2].gameObject.active);
			Assert.True(j.mVelocityY > 0);
		}
	}

	[Fact]
	public void ACoinAndAPowerUpOfAPresetGroupAreCaughtAndGone()
	{
		using (var game = Connected(0, "Game"))
		{
			RoundTests.ClearPlatforms();
			game.host.Tap(320, 300);
			Jumper j = GameplayManager.instance.jumper;
			Assert.True(game.RunUntil(() => j.mVelocityY < -100, 200));
			// The first preset brick group is copied into the scene. Its children named GroupCoin
			// and GroupPowerup are moved onto the jumper in turn.
			var group = (GameObject)Object.Instantiate(PlatformSpawner.instance.mPredefBricks3[0]);
			Transform coin = group.transform.Find("GroupCoin"), power = group.transform.Find("GroupPowerup");
			coin.position = j.transform.position;
			game.Frames(1);
			// A caught pickup is destroyed, and a destroyed Unity object tests as false.
			Assert.False(coin.gameObject);
			Assert.InRange(CurrencyManager.GetCurrencyAmmount(), 1, 5);
			Assert.True(game.RunUntil(() => j.mVelocityY < -100, 200));
			power.position = j.transform.position;
			game.Frames(1);
			Assert.False(power.gameObject);
			// Catching the group's power-up leaves the jumper with 5 rockets. The run must also
			// end with no logged errors.
			Assert.Equal(5, j.GetRocketsCount());
			Assert.Empty(Debug.errors);
		}
	}
}

public class ShopRuleTests
{
	[Fact]
	public void PayingRefusesAShortBalanceAndCountsWhatWasSpent()
	{
		using (var game = ShopTests.Connected(40))
		{
			CurrencyManager.PayCurrency(50);
			// A payment of 50 against 40 coins is refused outright: the balance stays 40 and the
			// spent statistic stays 0.
			Assert.Equal(40, CurrencyManager.GetCurrencyAmmount());
			Assert.Equal(0, SaveManager.GetInt(SaveManager.KEY_STAT_COINS_SPENT, 0));
			CurrencyManager.PayCurrency(15);
			Assert.Equal(25, CurrencyManager.GetCurrencyAmmount());
			// A payment within the balance goes through (40 − 15 = 25) and is added to the spent
			// statistic.
			Assert.Equal(15, SaveManager.GetInt(SaveManager.KEY_STAT_COINS_SPENT, 0));
		}
	}

	[Fact]
	public void AwardsAndSpendingAreSyncedWithTheService()
	{
		using (var game = ShopTests.Connected(90))
		{
			Assert.Equal(90, TapjoyPlugin.QueryTapPoints());
			CurrencyManager.AddCurrency(10, false);
			CurrencyManager.PayCurrency(30);
			IncentivizedAdManager.SyncCurrency();
			// The service is busy right after SyncCurrency, so the final checks wait up to 60
			// frames for it.
			Assert.True(CurrencyManager.IsCurrencyBusy());
			Assert.True(game.RunUntil(() => !CurrencyManager.IsCurrencyBusy(), 60));
			// The award and the payment are synced as a net change: 90 + 10 − 30 = 70 on both the
			// service and the local balance.
			Assert.Equal(70, TapjoyPlugin.QueryTapPoints());
			Assert.Equal(70, CurrencyManager.GetCurrencyAmmount());
		}
	}

	[Fact]
	public void ShopRowsShowTheirIconTierHideWhenMaxedAndAtThreeItems()
	{
		using (var game = ShopTests.Connected(1000))
		{
			SaveManager.SetInt(SaveManager.KEY_UPGRADE_WINGS, 4);
			SaveManager.SetInt(SaveManager.KEY_UPGRADE_CHILI, 7);
			SaveManager.SetInt(SaveManager.KEY_UPGRADE_LIFE, 10);
			SaveManager.SetInt(SaveManager.KEY_INSTANT_DIET_PILL, 1);
			SaveManager.SetInt(SaveManager.KEY_INSTANT_WINGS, 1);
			game.host.Scene("UpgradeShopMenu");
			InGameShopRow wings = RowOf("wings upgrade"), chili = RowOf("chili upgrade"), rockets = RowOf("rocket upgrade");
			// The icon tier follows the upgrade level: wings at 4 shows icon2, chili at 7 shows
			// icon3, and rockets at 0 shows icon1.
			Assert.True(wings.icon2.gameObject.active && !wings.icon1.gameObject.active);
			Assert.True(chili.icon3.gameObject.active && !chili.icon2.gameObject.active);
			Assert.True(rockets.icon1.gameObject.active);
			// Life at level 10 is maxed, so its buy button is hidden. With only two items owned,
			// the medikit is still offered.
			Assert.False(RowOf("life upgrade").buyButton.gameObject.active);
			Assert.True(RowOf("medikit").buyButton.gameObject.active);
			// a third owned item hides every item offer but the rockets
			SaveManager.SetInt(SaveManager.KEY_INSTANT_SPRING, 1);
			game.Frames(1);
			// After one frame, a third owned item hides the medikit offer, while the rockets pack
			// stays for sale.
			Assert.False(RowOf("medikit").buyButton.gameObject.active);
			Assert.True(RowOf("more rockets !!!").buyButton.gameObject.active);
			// the rockets pack adds three a press up to 99
			game.host.Press(RowOf("more rockets !!!").buyButton.gameObject);
			Assert.Equal(3, SaveManager.GetInt(SaveManager.KEY_ADDITIONAL_ROCKETS, 0));
		}
	}

	static InGameShopRow RowOf(string title)
	{
		// Unlike Row, this also matches rows that are inactive in the hierarchy.
		return Engine.Live().Select(g => g.GetComponent<InGameShopRow>()).First(r => r && r.titleLabel.text == title);
	}

	[Fact]
	public void BoostsKeepTheirHeightBandsAndOutfitsTheirRules()
	{
		using (var game = ShopTests.Connected(0, "Game"))
		{
			Jumper j = GameplayManager.instance.jumper;
			j.EnableBoost(15000);
			// A boost toward 15000 plays the 20k particle effect.
			Assert.True(j.boost20kPS.isPlaying);
			j.OnBoostDisable();
			j.EnableBoost(60000);
			Assert.False(j.boost50kPS.isPlaying);
			// A boost toward 60000 keeps that exact target but doesn't play the 50k effect.
			Assert.Equal(60000, j.boostTargetHeight);

			// the egg halves monster damage; the bunny jumps a fifth higher
			SaveManager.SetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, SaveManager.KEY_CLOTH_EASTER_EGG);
			GameplayManager.instance.RestartGame();
			GameObject monster = PickupablesFactory.instance.CreateObject(PickupablesFactory.MO_FLY);
			j.onMonsterCollision(monster.transform);
			// With the egg worn, one fly hit leaves life at 1 − FlyLifeAffect / 2, compared to
			// three decimal places.
			Assert.Equal(1 - Host.Tuning.FlyLifeAffect / 2, j.GetLife(), 3);
			SaveManager.SetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, SaveManager.KEY_CLOTH_EASTER_BUNNY);
			GameplayManager.instance.RestartGame();
			j.mVelocityY = -j.JUMP_SPEED;
			j.stepOnBrick(GameplayManager.instance.startPad.transform);
			game.Frames(8);
			// The jumper lands on the start pad falling at jump speed. After 8 frames it must be
			// rising faster than 1.15 times JUMP_SPEED.
			Assert.True(j.mVelocityY > j.JUMP_SPEED * 1.15f);
		}
	}
}
