// The menu scenes: "Options", "Hiscores", "Achievements", "BuyCoinsScene", with the objects and inspector
// values their scripts look up (blank placeholders for art).
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>A menu button: an object with the UI's button and the script that answers its click.</summary>
		static T UIButtonObj<T>(string name, Transform parent = null) where T : Component
		{
			GameObject go = Obj(name, parent);
			go.Add<UIButton>();
			// Returns the click script, not the button; callers that need the UIButton fetch it
			// with GetComponent, as Options and Hiscores do.
			return go.Add<T>();
		}

		/// <summary>The screen helpers a menu background carries.</summary>
		static void Background(bool uiTexture)
		{
			// Placed at z 100, the farthest from the camera, which MainCamera puts at z -100.
			GameObject bg = Obj("Background", null, 0, 0, 100);
			// Hiscores and Achievements pass true and get an NGUI texture fitted by
			// FitUITextureScale; the other menus get a 640x960 sprite fitted by FitExSpriteScale.
			if (uiTexture)
			{
				bg.Add<UITexture>().mainTexture = new Texture { width = 640, height = 960 };
				bg.Add<FitUITextureScale>();
			}
			else
			{
				Sprite(bg, 640, 960);
				bg.Add<FitExSpriteScale>();
			}
			Obj("Logo", null, 0, 300).Add<ScaleToSreenWidth>();
			Obj("ChiliEye", null, 200, 300).Add<ChiliEyeRotate>();
		}

		static void Options()
		{
			MainCamera();
			Background(false);
			Obj("OptionsMenu").Add<OptionsMenu>();
			GameObject go = Obj("OptionsManager");
			OptionsManager m = go.Add<OptionsManager>();
			m.mMusicSlider = Obj("MusicSlider").Add<UISlider>();
			m.mSFXSlider = Obj("SfxSlider").Add<UISlider>();
			m.mCrazySoundsOn = UIButtonObj<CrazySoundsButton>("CrazySoundsOn").GetComponent<UIButton>();
			// Both sound buttons carry the same script; only the On one has isOn set, and that
			// flag is what tells the two apart.
			m.mCrazySoundsOn.GetComponent<CrazySoundsButton>().isOn = true;
			m.mCrazySoundsOff = UIButtonObj<CrazySoundsButton>("CrazySoundsOff").GetComponent<UIButton>();
			// The Facebook login, logout and score buttons are handed over as transforms, not as
			// their UIButtons.
			m.fbOnButton = UIButtonObj<FBLoginButton>("FBLoginButton").transform;
			m.fbOffButton = UIButtonObj<FBLogoutButton>("FBLogoutButton").transform;
			m.scoreOnButton = UIButtonObj<FBScoreOnButton>("FBScoreOnButton").transform;
			m.scoreOffButton = UIButtonObj<FBScoreOffButton>("FBScoreOffButton").transform;
			TutorialOnOffButton tutorial = UIButtonObj<TutorialOnOffButton>("TutorialOnOffButton");
			tutorial.label = Label("TutorialLabel", tutorial.transform);
			UIButtonObj<OptionsBackButton>("OptionsBackButton");
			// The Game Center button gets a UIButton but no click script here, and is flagged to
			// be disabled on Android.
			GameObject gc = Obj("GameCenterButton");
			gc.Add<UIButton>();
			gc.Add<DisableOnPlatform>().disableAndroid = true;
		}

		static void Hiscores()
		{
			MainCamera();
			Background(true);
			GameObject go = Obj("HiscoresTable");
			go.Add<UIDraggablePanel>();
			HiscoresTable table = go.Add<HiscoresTable>();
			// The loading indicator is a child of the table, and the table's object is also the
			// draggable panel.
			table.loadingIndicator = Obj("LoadingIndicator", go.transform).transform;
			// Rows come from a prefab built by this factory; each row is tagged HiscoreRow and
			// holds its four labels as children.
			table.scoreRowPrefab = Prefab(() =>
			{
				GameObject row = Obj("HiscoreRow").Tagged("HiscoreRow");
				HiscoreRow r = row.Add<HiscoreRow>();
				r.rankLabel = Label("Rank", row.transform);
				r.nickLabel = Label("Nick", row.transform);
				r.scoreLabel = Label("Score", row.transform);
				r.timeLabel = Label("Time", row.transform);
				return row;
			});
			table.buttonDaily = UIButtonObj<DailyButton>("DailyButton").GetComponent<UIButton>();
			table.buttonWeekly = UIButtonObj<WeeklyButton>("WeeklyButton").GetComponent<UIButton>();
			table.buttonAllTime = UIButtonObj<AllTimeButton>("AllTimeButton").GetComponent<UIButton>();
			table.next25Button = UIButtonObj<NextScores>("NextButton").GetComponent<UIButton>();
			table.prev25Button = UIButtonObj<PrevScores>("PrevButton").GetComponent<UIButton>();
			table.gcButton = UIButtonObj<GCButton>("GCButton").GetComponent<UIButton>();
			// Flagged to be disabled on Android, like the Game Center button of the options
			// screen.
			table.gcButton.gameObject.Add<DisableOnPlatform>().disableAndroid = true;
			// The link runs both ways: the table holds these six buttons, and each button's script
			// gets the table back.
			table.buttonDaily.GetComponent<DailyButton>().hiscoresTable = table;
			table.buttonWeekly.GetComponent<WeeklyButton>().hiscoresTable = table;
			table.buttonAllTime.GetComponent<AllTimeButton>().hiscoresTable = table;
			table.next25Button.GetComponent<NextScores>().hiscoresTable = table;
			table.prev25Button.GetComponent<PrevScores>().hiscoresTable = table;
			table.gcButton.GetComponent<GCButton>().hiscoresTable = table;
			// The World, Local and Friends buttons are not kept by the table; only their scripts
			// hold it.
			UIButtonObj<WorldButton>("WorldButton").hiscoresTable = table;
			UIButtonObj<LocalButton>("LocalButton").hiscoresTable = table;
			UIButtonObj<FriendsButton>("FriendsButton").hiscoresTable = table;
			UIButtonObj<HiscoresBackButton>("HiscoresBackButton");
		}

		static void AchievementsScene()
		{
			MainCamera();
			Background(true);
			Obj("AchievementsMenu").Add<AchievementsMenu>();
			Font("LabelCompleteness", null);
			SpriteObj("GFX_ChartBG", null, 300, 20);
		}

		static void BuyCoins()
		{
			MainCamera();
			Background(false);
			GameObject go = Obj("IAPScreen");
			IAPScreen screen = go.Add<IAPScreen>();
			// This is the standalone coin scene, so the screen is not configured for in-game use.
			screen.configureForInGame = false;
			screen.loadingLabel = Font("LoadingLabel", go.transform, 0, 0, "Loading...").transform;
			screen.noIAPLabel = Font("NoPurchasesLabel", go.transform, 0, 0, "Purchases are not available").transform;
			screen.shopElements = Obj("ShopElements", go.transform).transform;
			// Three buy buttons for products 0 to 2, stacked 150 units apart downward from y 200:
			// i = 2 sits at 200 - 300 = -100.
			for (int i = 0; i < 3; i++)
			{
				GameObject b = Button("BuyIAPButton" + i, screen.shopElements, 0, 200 - 150 * i);
				BuyIAPButton buy = b.Add<BuyIAPButton>();
				buy.productNumber = i;
				buy.priceLabel = Font("Price" + i, b.transform);
			}
			screen.backButton = UIButtonObj<IAPScreenBack>("IAPBackButton").transform;
		}
	}
}
