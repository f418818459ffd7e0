// The shop (scene "UpgradeShopMenu" and the in-game shop window of "Game"): item and upgrade rows, boosts,
// clothes and the coin balance, with the inspector values the shop scripts look up.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static class ShopWindow
	{
		/// <summary>The shop's content under <paramref name="parent"/>; with a game-over board, also its back button.</summary>
		public static InGameShopMenu Build(Transform parent, GameOverMenu gameOver)
		{
			Transform t = parent;
			// The menu script goes on the parent's own object; the rows, boosts and buttons below
			// are all built under that parent.
			InGameShopMenu menu = t.gameObject.Add<InGameShopMenu>();
			menu.itemsParent = Obj("ItemRows", t, -160, 380).transform;
			menu.upgradesParent = Obj("UpgradeRows", t, 160, 380).transform;
			menu.boostsParent = Obj("Boosts", t, 0, -300).transform;
			// Each row's three icons sit at the same spot, and its buy script shares them and uses
			// the level bar as its fill bar.
			menu.upgradeShopRowPrefab = Prefab(() =>
			{
				GameObject row = Obj("ShopRow").Tagged("InGameShopItem");
				InGameShopRow r = row.Add<InGameShopRow>();
				r.titleLabel = Font("ShopRowTitle", row.transform, -80, 20);
				r.descriptionLabel = Font("ShopRowDescription", row.transform, -80, -10);
				r.icon1 = SpriteObj("Icon1", row.transform, 50, 50, -130, 0, "icon");
				r.icon2 = SpriteObj("Icon2", row.transform, 50, 50, -130, 0, "icon");
				r.icon3 = SpriteObj("Icon3", row.transform, 50, 50, -130, 0, "icon");
				GameObject b = Button("BuyButton", row.transform, 100, 0, 80, 60);
				InGameShopBuy buy = b.Add<InGameShopBuy>();
				buy.priceLabel = Font("Price", b.transform);
				buy.fillBar = SpriteObj("LevelBar", row.transform, 100, 10, 0, -30);
				buy.icon1 = r.icon1; buy.icon2 = r.icon2; buy.icon3 = r.icon3;
				buy.buySound = Clip("buy");
				r.buyButton = buy;
				return row;
			});
			GameObject coins = Obj("ShopCoins", t, 200, 440);
			coins.Add<InGameShopCoins>().coinsLabel = Font("ShopCoinsLabel", coins.transform);
			Button("ShopItemsButton", t, -200, 440).Add<InGameShopItems>().shopMenu = menu;
			Button("ShopUpgradesButton", t, 0, 440).Add<InGameShopUpgrades>().shopMenu = menu;
			// Null, as UpgradeShopMenu passes, leaves out the back button, the only part that
			// links to the game-over board.
			if (gameOver != null)
			{
				InGameShopBack back = Button("ShopBackButton", t, -250, -440).Add<InGameShopBack>();
				back.shopMenu = menu;
				back.gameOverMenu = gameOver;
			}

			// One boost element per BoostHeights entry, priced from BoostPrices at the same index,
			// so that array needs at least as many entries; elements run from x -250 in steps of
			// 125, so five span -250 to 250. Names count thousands: 10000 gives Boost10k, with the
			// label "reach 10000 first".
			for (int i = 0; i < Tuning.BoostHeights.Length; i++)
			{
				int h = Tuning.BoostHeights[i];
				GameObject element = Obj("Boost" + h / 1000 + "k", menu.boostsParent, -250 + 125 * i, 0);
				Transform notAvailable = Font("BoostNotAvailable" + h / 1000 + "k", element.transform, 0, 40, "reach " + h + " first").transform;
				exSprite bar = SpriteObj("BoostBar" + h / 1000 + "k", element.transform, 100, 10, 0, -40);
				GameObject b = Button("BoostBuyButton" + h / 1000 + "k", element.transform, 0, 0, 100, 60);
				InGameBoostBuy boost = b.Add<InGameBoostBuy>();
				boost.destinationHeight = h;
				boost.price = Tuning.BoostPrices[i];
				boost.coinsLabel = Font("BoostPrice" + h / 1000 + "k", b.transform);
				boost.notAvailableLabel = notAvailable;
				boost.fillBar = bar;
				boost.buySound = Clip("buyBoost");
			}

			// Both clothes sit at y -400, 150 units left and right of centre, each tied to its own
			// save key.
			Cloth("Bunny", SaveManager.KEY_CLOTH_EASTER_BUNNY, t, -150);
			Cloth("Egg", SaveManager.KEY_CLOTH_EASTER_EGG, t, 150);
			return menu;
		}

		static void Cloth(string name, string key, Transform parent, float x)
		{
			GameObject element = Obj(name + "Cloth", parent, x, -400);
			InGameClothShopElement e = element.Add<InGameClothShopElement>();
			e.clothKey = key;
			e.price = Tuning.ClothPrice;
			GameObject buy = Button(name + "BuyButton", element.transform, 0, 0);
			e.clothBuyButton = buy.Add<InGameClothBuy>();
			e.clothBuyButton.priceLabel = Font(name + "Price", buy.transform);
			e.clothBuyButton.buySound = Clip("buyCloth");
			// The buy, equip and take-off buttons all sit at the element's origin; the element
			// script holds all three.
			e.clothEquipButton = Button(name + "EquipButton", element.transform, 0, 0).Add<InGameClothEquip>();
			e.clothEquipButton.equipSound = Clip("equip");
			e.clothTakeOffButton = Button(name + "TakeOffButton", element.transform, 0, 0).Add<InGameClothTakeOff>();
		}
	}
}
