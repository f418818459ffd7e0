using System;

/// <summary>
/// Prices and buys upgrade levels and item packs kept in SaveManager, paid from CurrencyManager.
/// </summary>
[Serializable]
public class UpgradeShopBuy
{
	/// <summary>The highest upgrade level (the upgrade tables have 11 entries).</summary>
	public static int MAX_LEVEL = 10;
	public static int LEVEL_PRICE = 50;

	/// <summary>
	/// A constant price of 0 or more is used as it is; otherwise the next level of the upgrade
	/// costs 50 coins per level, and at the top level the last price stays.
	/// </summary>
	public static int GetCurrentPrice(string _key, int _constantPrice)
	{
		if (_constantPrice >= 0)
			return _constantPrice;

		int level = Math.Max(0, Math.Min(SaveManager.GetInt(_key, 0), MAX_LEVEL - 1));
		return LEVEL_PRICE * (level + 1);
	}

	public static bool CanBuy(int _price)
	{
		return CurrencyManager.GetCurrencyAmmount() >= _price;
	}

	/// <summary>
	/// Returns the new level, or -1 when nothing was bought: the level is already at _levels, the
	/// balance is short, or the currency is busy or unavailable.
	/// </summary>
	public static int BuyUpgrade(string _key, int _levels, int _step, int _constantPrice)
	{
		int level = SaveManager.GetInt(_key, 0);
		int price = GetCurrentPrice(_key, _constantPrice);
		if (level >= _levels || !CanBuy(price) || CurrencyManager.IsCurrencyBusy() || !CurrencyManager.IsCurrencyAvailable())
			return -1;

		CurrencyManager.PayCurrency(price);
		int newLevel = Math.Min(level + _step, _levels);
		SaveManager.SetInt(_key, newLevel);
		SaveManager.SaveData();
		return newLevel;
	}
}
