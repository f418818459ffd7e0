// The scenes, built in code by the host with blank placeholders for art, sound and particles: each holds
// the objects and inspector values its scripts look up.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		public static void Build(string name)
		{
			switch (name)
			{
				case "MainMenu": MainMenu(); break;
				case "LevelSelection": LevelSelection(); break;
				case "Game": GameScene.Build(); break;
				case "Options": Options(); break;
				case "Hiscores": Hiscores(); break;
				case "Achievements": AchievementsScene(); break;
				case "BuyCoinsScene": BuyCoins(); break;
				case "UpgradeShopMenu": UpgradeShopMenu(); break;
				// An unknown name prints a message and builds nothing.
				default: Console.WriteLine("[scene] no scene named " + name); break;
			}
		}

		/// <summary>The main camera: orthographic, one world unit a pixel of the 640x960 layout.</summary>
		public static Camera MainCamera()
		{
			GameObject go = Obj("Main Camera", null, 0, 0, -100).Tagged("MainCamera");
			Camera cam = go.Add<Camera>();
			// The orthographic size is half the view height, so 480 shows the 960 units of the
			// layout's height.
			cam.orthographicSize = 480;
			go.Add<SetCameraSize>();
			return cam;
		}

		/// <summary>
		/// One prefab per manager for SingletonCreator; each factory makes a named object with its
		/// script, and the music manager also gets three audio children, for music, clips and
		/// looping clips.
		/// </summary>
		static GameObject[] SingletonPrefabs()
		{
			return new[]
			{
				Prefab(() => { GameObject g = Obj("Config"); g.Add<Config>(); return g; }).gameObject,
				Prefab(() =>
				{
					GameObject g = Obj("MusicManager");
					var m = g.Add<MusicManager>();
					m.currentMusic = Audio("Music", g.transform);
					m.clipSource = Audio("Clips", g.transform);
					m.clipLoopingSource = Audio("LoopingClips", g.transform);
					return g;
				}).gameObject,
				Prefab(() => { GameObject g = Obj("AchievementsManager"); g.Add<AchievementsManager>(); return g; }).gameObject,
				Prefab(() => { GameObject g = Obj("ScoreManager"); g.Add<ScoreManager>(); return g; }).gameObject,
				Prefab(() => { GameObject g = Obj("FacebookiOSManager"); g.Add<FacebookiOSManager>(); return g; }).gameObject,
				Prefab(() => { GameObject g = Obj("IncentivizedAdManager"); g.Add<IncentivizedAdManager>(); return g; }).gameObject,
				Prefab(() => { GameObject g = Obj("AdUnionInstance"); g.Add<AdUnionInstance>(); return g; }).gameObject,
				Prefab(() => { GameObject g = Obj("FadeInOut", null, 0, 0, -50); g.Add<Renderer>(); g.Add<FadeInOut>(); return g; }).gameObject,
			};
		}

		static void MainMenu()
		{
			MainCamera();
			Background(false);
			// The singleton prefabs are handed over in the main menu scene.
			Obj("SingletonCreator").Add<SingletonCreator>().singletons = SingletonPrefabs();
			Obj("PlayButton").Add<PlayButton>();
			Obj("UpgradesButton").Add<UpgradesButton>();
			GameObject coins = Obj("GoldCoinsButton");
			coins.Add<GoldCoinsButton>().coinsLabel = Label("CoinsLabel", coins.transform);
			Obj("RateButton").Add<RateButton>();
			Obj("MoreGamesButton").Add<MoreGamesButton>();
			Obj("TwitterButton").Add<TwitterButton>();
			Obj("IntroButton").Add<IntroButton>();
			// These two get a UIButton as well as their script; the other buttons here get only
			// their script.
			UIButtonObj<FBLoginButton>("FBLoginButton");
			UIButtonObj<FBLogoutButton>("FBLogoutButton");
			GameObject window = Obj("SelectPlayerWindow");
			// The profile popup is a child of the window and is given to the window script.
			window.Add<SelectPlayerWindow>().profileSelection = Obj("ProfileList", window.transform).Add<UIPopupList>();
		}

		static void UpgradeShopMenu()
		{
			MainCamera();
			Background(false);
			Obj("UpgradeShop").Add<UpgradeShop>();
			// Reuses the in-game shop window with no game-over board, so this shop gets no back
			// button.
			ShopWindow.Build(Obj("Shop").transform, null);
		}

		static void LevelSelection()
		{
			MainCamera();
			// Level selection builds no background, only a camera and the state manager.
			Obj("GameStateManager").Add<GameStateManager>();
		}
	}
}
