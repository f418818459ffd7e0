// Rules of the game's own types added with the build: UpgradeShopBuy and ObjectSpawner's roll.
using UnityEngine;
using Xunit;

public class UpgradeShopBuyTests
{
	/// <summary>A profile whose coin service is connected (the second start connects it), with coins.</summary>
	static TestGame Connected(int coins)
	{
		// The coin service is not connected on the first start, so this helper runs a second start
		// before it uses the coins.
		var game = new TestGame("Ann");
		game.Restart();
		// The coins are added only once the service is available and not busy. The Assert fails
		// the test if that does not happen within the bound of 120.
		Assert.True(game.RunUntil(() => CurrencyManager.IsCurrencyAvailable() && !CurrencyManager.IsCurrencyBusy(), 120));
		CurrencyManager.AddCurrency(coins, false);
		return game;
	}

	[Fact]
	public void PriceIsConstantOrFiftyPerNextLevelAndStaysAtTheTop()
	{
		using (var game = new TestGame("Ann"))
		{
			// A fixed price (30) is returned as given, while -1 asks for the price that depends on
			// the stored level.
			Assert.Equal(30, UpgradeShopBuy.GetCurrentPrice(SaveManager.KEY_UPGRADE_LIFE, 30));
			Assert.Equal(50, UpgradeShopBuy.GetCurrentPrice(SaveManager.KEY_UPGRADE_LIFE, -1));
			SaveManager.SetInt(SaveManager.KEY_UPGRADE_LIFE, 3);
			// At stored level 3 the price is 50 × (3 + 1) = 200. At level 10 it stays at 500
			// instead of rising to 550.
			Assert.Equal(200, UpgradeShopBuy.GetCurrentPrice(SaveManager.KEY_UPGRADE_LIFE, -1));
			SaveManager.SetInt(SaveManager.KEY_UPGRADE_LIFE, 10);
			Assert.Equal(500, UpgradeShopBuy.GetCurrentPrice(SaveManager.KEY_UPGRADE_LIFE, -1));
		}
	}

	[Fact]
	public void BuyPaysStoresTheLevelAndSaves()
	{
		using (var game = Connected(120))
		{
			Assert.True(UpgradeShopBuy.CanBuy(100));
			// From level 0 the next level costs 50. The balance goes from 120 to 70, the return
			// value is the new level 1, and the 50 is added to the coins-spent statistic.
			Assert.Equal(1, UpgradeShopBuy.BuyUpgrade(SaveManager.KEY_UPGRADE_SPRING, 10, 1, -1));
			Assert.Equal(70, CurrencyManager.GetCurrencyAmmount());
			Assert.Equal(50, SaveManager.GetInt(SaveManager.KEY_STAT_COINS_SPENT, 0));
			// saved: a new start reads the level back
			game.Restart();
			Assert.Equal(1, SaveManager.GetInt(SaveManager.KEY_UPGRADE_SPRING, 0));
		}
	}

	[Fact]
	public void BuyRefusesAShortBalanceAMaxedLevelAndABusyOrMissingCurrency()
	{
		using (var game = Connected(60))
		{
			Assert.False(UpgradeShopBuy.CanBuy(61));
			// The fourth argument is the price, and 61 against a balance of 60 is refused with -1.
			Assert.Equal(-1, UpgradeShopBuy.BuyUpgrade(SaveManager.KEY_ADDITIONAL_ROCKETS, 99, 10, 61));
			SaveManager.SetInt(SaveManager.KEY_UPGRADE_WINGS, 10);
			// Wings are already stored at 10, the value given as the second argument here, so no
			// further level is sold.
			Assert.Equal(-1, UpgradeShopBuy.BuyUpgrade(SaveManager.KEY_UPGRADE_WINGS, 10, 1, -1));
			// After a sync the currency reads busy. A buy made then returns -1 and changes neither
			// the balance nor the chili level.
			IncentivizedAdManager.SyncCurrency();
			Assert.True(CurrencyManager.IsCurrencyBusy());
			Assert.Equal(-1, UpgradeShopBuy.BuyUpgrade(SaveManager.KEY_UPGRADE_CHILI, 10, 1, -1));
			Assert.Equal(60, CurrencyManager.GetCurrencyAmmount());
			Assert.Equal(0, SaveManager.GetInt(SaveManager.KEY_UPGRADE_CHILI, 0));
		}
		using (var offline = new TestGame("Bob", offline: true))
		{
			Assert.False(CurrencyManager.IsCurrencyAvailable());
			// With no coin service at all, the buy is refused even at a price of 0.
			Assert.Equal(-1, UpgradeShopBuy.BuyUpgrade(SaveManager.KEY_UPGRADE_CHILI, 10, 1, 0));
		}
	}
}

public class ObjectSpawnerTests
{
	[Fact]
	public void ARollHitsATableColumnOrNothing()
	{
		var spawner = new GameObject("spawner").AddComponent<ObjectSpawner>();
		// The fixed seed makes the 400 rolls repeatable, so the same set of types is seen on every
		// run.
		Random.seed = 7;
		var seen = new System.Collections.Generic.HashSet<ESpawnType>();
		// The seen types are compared as a sorted set, so the expected array is in enum order and
		// repeats across rolls do not count. ST_NONE is the roll that hits no column.
		for (int i = 0; i < 400; i++) seen.Add(spawner.spawnObject(0));
		// level 0: only rocket (3), good food 1 (10), bad food 1 (10) and sitting monsters (1) have chances
		Assert.Equal(new[] { ESpawnType.ST_POWERUP_ROCKET, ESpawnType.ST_FOOD_GOOD_LVL1, ESpawnType.ST_FOOD_BAD_LVL1, ESpawnType.ST_MONSTER_SIT, ESpawnType.ST_NONE },
			new System.Collections.Generic.SortedSet<ESpawnType>(seen));
		// No assertion follows this call, so the test only needs doTest to run without throwing.
		spawner.doTest(0, 200);
	}
}
