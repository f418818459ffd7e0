// The scene "Game": the round (GameplayManager and everything it drives), the HUD, the pause menu and the
// game-over board, built with blank placeholders and the inspector values in Tuning.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static class GameScene
	{
		public static void Build()
		{
			// Objects under GameLayer are scaled by Config.displayScale, so their positions and
			// sizes are in unscaled game units. The HUD, menus and windows are children of the
			// camera instead.
			Camera cam = Scenes.MainCamera();
			Transform camT = cam.transform;
			GameObject layer = Obj("GameLayer");
			layer.transform.localScale = Vector3.one * Config.displayScale;
			Transform L = layer.transform;

			// The jumper is made first because the camera follow, the HUD, the game-over menu and
			// the manager all take it.
			Jumper jumper = MakeJumper(L);
			cam.gameObject.Add<CameraFollowJumper>().jumper = jumper;

			// The pad's box is 40 high and centred on its y, so its top edge lands at JumperStartY
			// + JumperFeet, the height of the jumper's feet. Its width of 640 / displayScale
			// becomes 640 once the layer scale applies; with a scale of 2 it is 320 locally.
			GameObject pad = Obj("start_pad", L, 0, Tuning.JumperStartY + Tuning.JumperFeet - 20);
			Box(pad, 640 / Config.displayScale, 40);
			Sprite(pad, 640 / Config.displayScale, 40);
			StartPad startPad = pad.Add<StartPad>();

			Obj("GUIMgr").Add<GUIMgr>();
			MakeParticles();
			PlatformSpawner spawner = MakeSpawner(L);

			// The dead jumper sits outside the scaled layer at z -5, with its ghost sprite as a
			// child.
			GameObject dead = Obj("DeadJumper", null, 0, 0, -5);
			DeadJumper deadJumper = dead.Add<DeadJumper>();
			deadJumper.deadSprite = SpriteObj("Ghost", dead.transform, 60, 90).transform;
			deadJumper.mDeathPlayerSound = Clip("ghost");

			GameObject bg = Obj("Background", null, 0, 0, 50).Tagged("ScrollLayer");
			bg.Add<ScrollLayer>().scrollScale = 0.5f;
			var clouds = bg.Add<BackgroundSpawner>();
			// The cloud prefab starts on the cloud1 frame. The spawner is given the three cloud
			// frame names and offsets between 200 and 600.
			clouds.prefab = Prefab(() => { GameObject c = Obj("Cloud"); Sprite(c, 200, 100, "cloud1"); return c; });
			clouds.spriteNames = new[] { "cloud1", "cloud2", "cloud3" };
			clouds.spawnX = 0.25f;
			clouds.minOffset = 200; clouds.maxOffset = 600;

			HUD hud = MakeHud(camT, jumper);
			GameOverMenu gameOver = MakeGameOver(camT, jumper);
			// This is an empty holder under the camera at z 100; the manager only keeps its
			// transform.
			GameObject gameOverMainMenu = Obj("GameOverMainMenu", camT, 0, 0, 100);

			GameObject gm = Obj("GameplayManager");
			// The manager is added only after every part it references exists. Its cameraFollow is
			// the CameraFollowJumper added to the camera above.
			var manager = gm.Add<GameplayManager>();
			manager.jumper = jumper;
			manager.gameOverMenu = gameOver;
			manager.gameOverMainMenu = gameOverMainMenu.transform;
			manager.cameraFollow = cam.GetComponent<CameraFollowJumper>();
			manager.platformSpawner = spawner;
			manager.startPad = startPad;
			manager.deadJumper = deadJumper;
			manager.rocketParent = Obj("Rockets", L).transform;
			manager.rocketPrefab = MakeRocket();
			manager.gameplayMusic = new[] { Clip("gameplayMusic") };
			manager.gameOverJingle = Clip("gameOverJingle");

			// The pause menu must come after MakeHud because it looks up PauseButton by name. The
			// windows must come after MakeGameOver because they attach their opening buttons to
			// its upper menu.
			MakePauseMenu(camT);
			MakeWindows(camT, gameOver);
		}

		/// <summary>A button of the game-over board that swaps one window for another.</summary>
		static void Switch(string name, Transform parent, float x, float y, GameObject from, GameObject to)
		{
			// Button returns the object, so the switch goes on the same object that holds the
			// collider and exGUIButton; its size is Button's default of 120 by 60.
			InGameWindowSwitch s = Button(name, parent, x, y).Add<InGameWindowSwitch>();
			s.oldMenu = from;
			s.newMenu = to;
		}

		/// <summary>The stats and missions windows, opened from the game-over board.</summary>
		static void MakeWindows(Transform camT, GameOverMenu gameOver)
		{
			// Each window's back button reactivates this board, and the three opening buttons sit
			// on its upper menu.
			GameObject board = gameOver.gameObject;
			Transform upper = gameOver.upperMenu;

			// The stats window is a child of the camera at z 55. Each label starts at the window's
			// origin and holds one counter.
			GameObject stats = Obj("StatsWindow", camT, 0, 0, 55);
			StatsScreen s = stats.Add<StatsScreen>();
			Transform t = stats.transform;
			s.kilometerJumped = Font("KilometersJumped", t); s.monstersKilled = Font("MonstersKilled", t);
			s.coinsCatched = Font("CoinsCaught", t); s.coinsSpent = Font("CoinsSpent", t);
			s.rocketsFired = Font("RocketsFired", t); s.rocketJumps = Font("RocketJumps", t); s.deaths = Font("Deaths", t);
			s.catchedApples = Font("Apples", t); s.catchedPears = Font("Pears", t); s.catchedCarrots = Font("Carrots", t);
			s.catchedFishes = Font("Fishes", t); s.catchedBiscuits = Font("Biscuits", t); s.catchedMuffins = Font("Muffins", t);
			s.catchedHamburgers = Font("Hamburgers", t); s.catchedHotdogs = Font("Hotdogs", t);
			s.catchedLifes = Font("Lifes", t); s.catchedRockets = Font("RocketPickups", t);
			s.usedSprings = Font("Springs", t); s.usedPropellers = Font("Propellers", t); s.usedWings = Font("Wings", t);
			s.usedChillis = Font("Chillis", t); s.usedShields = Font("Shields", t);
			Switch("StatsBackButton", t, 0, -400, stats, board);

			GameObject missions = Obj("MissionsWindow", camT, 0, 0, 55);
			MissionsScreen m = missions.Add<MissionsScreen>();
			// The mission rows' parent is 200 above the window's centre, and the completed label
			// is at 350.
			m.elementsParent = Obj("MissionRows", missions.transform, 0, 200).transform;
			m.completedLabel = Font("CompletedLabel", missions.transform, 0, 350);
			// Each row is tagged InGameMissionItem and carries a description label, with a reward
			// label 200 to its right.
			m.missionElementPrefab = Prefab(() =>
			{
				GameObject row = Obj("MissionRow").Tagged("InGameMissionItem");
				MissionElement e = row.Add<MissionElement>();
				e.descriptionLabel = Font("MissionDescription", row.transform);
				e.rewardLabel = Font("MissionReward", row.transform, 200);
				return row;
			});
			Switch("MissionsBackButton", missions.transform, 0, -400, missions, board);

			GameObject shop = Obj("ShopWindow", camT, 0, 0, 55);
			// The shop window's contents come from ShopWindow.Build, which is also given the
			// game-over menu.
			ShopWindow.Build(shop.transform, gameOver);

			// The three opening buttons lie in a row 250 below the upper menu's centre, at x -200,
			// 0 and 200, each naming the board as the old menu.
			Switch("StatsButton", upper, -200, -250, board, stats);
			Switch("MissionsButton", upper, 0, -250, board, missions);
			Switch("ShopButton", upper, 200, -250, board, shop);
			// The windows are deactivated only after every switch holds references to them, so
			// they start hidden along with their children. The board itself is hidden at the end
			// of MakeGameOver.
			stats.SetActiveRecursively(false);
			missions.SetActiveRecursively(false);
			shop.SetActiveRecursively(false);
		}

		static Jumper MakeJumper(Transform parent)
		{
			// The jumper lives in the scaled layer at JumperStartY, tagged Player and on the layer
			// found by the name Player.
			GameObject go = Obj("Jumper", parent, 0, Tuning.JumperStartY).Tagged("Player");
			go.layer = LayerMask.NameToLayer("Player");
			go.Add<Rigidbody>();
			// The collider centre is raised by JumperFeet + JumperHeight / 2, so its bottom edge
			// is at JumperFeet and its top at JumperFeet + JumperHeight above the jumper's origin.
			Box(go, Tuning.JumperWidth, Tuning.JumperHeight, 0, Tuning.JumperFeet + Tuning.JumperHeight / 2);
			Transform t = go.transform;

			// The visual parts hang off Display, which starts at foot height, so the body sprites
			// below are positioned relative to the feet.
			GameObject display = Obj("Display", t, 0, Tuning.JumperFeet);
			display.Add<Animation>();
			Transform d = display.transform;

			Jumper j = go.Add<Jumper>();
			j.GRAVITY = Tuning.Gravity; j.JUMP_SPEED = Tuning.JumpSpeed; j.POWER_JUMP_SPEED = Tuning.PowerJumpSpeed; j.DEAD_JUMP_SPEED = Tuning.DeadJumpSpeed;
			// The tuning arrays are cloned, so changes the jumper makes to its own copies do not
			// reach Tuning's shared arrays.
			j.velocityToJumpMod = (float[])Tuning.VelocityToJumpMod.Clone();
			j.minJumpSpeed = (float[])Tuning.MinJumpSpeed.Clone();
			j.maxJumpSpeed = (float[])Tuning.MaxJumpSpeed.Clone();
			j.displayObject = d;
			// There are two floating-sign prefabs: one with a blank 40 by 40 sprite and one with a
			// sprite font.
			j.floatingSpritePrefab = Prefab(() => { GameObject f = Obj("FloatingSprite"); Sprite(f, 40, 40); f.Add<FloatingSign>(); return f; });
			j.floatingFontPrefab = Prefab(() => { GameObject f = Obj("FloatingText"); f.Add<exSpriteFont>(); f.Add<FloatingSign>(); return f; });
			// The particle placeholders are children of the jumper itself, not of Display.
			j.chiliSmokePS = PS("ChiliSmoke", t);
			j.propellerSmokePS = PS("PropellerSmoke", t);
			j.boost10kPS = PS("Boost10k", t); j.boostStartEnd10kPS = PS("BoostEdge10k", t);
			j.boost20kPS = PS("Boost20k", t); j.boostStartEnd20kPS = PS("BoostEdge20k", t);
			j.boost30kPS = PS("Boost30k", t); j.boostStartEnd30kPS = PS("BoostEdge30k", t);
			j.boost40kPS = PS("Boost40k", t); j.boostStartEnd40kPS = PS("BoostEdge40k", t);
			j.boost50kPS = PS("Boost50k", t); j.boostStartEnd50kPS = PS("BoostEdge50k", t);
			j.itemWingsSmokePS = PS("ItemWingsSmoke", t);
			j.itemWingsExplosionPS = PS("ItemWingsExplosion", t);

			j.pHairSprite = SpriteObj("Hair", d, 40, 20, 0, 80).transform;
			j.pHandLSprtite = SpriteObj("HandL", d, 20, 30, -35, 30).transform;
			j.pHandRSprtite = SpriteObj("HandR", d, 20, 30, 35, 30).transform;
			j.easterEggNode = Obj("EasterEgg", d).transform;
			j.easterEggHandL = SpriteObj("EggHandL", j.easterEggNode, 20, 30, -35, 30).transform;
			j.easterEggHandR = SpriteObj("EggHandR", j.easterEggNode, 20, 30, 35, 30).transform;
			j.easterBunnyNode = Obj("EasterBunny", d).transform;
			j.easterBunnyEarL = SpriteObj("BunnyEarL", j.easterBunnyNode, 15, 40, -15, 90).transform;
			j.easterBunnyEarR = SpriteObj("BunnyEarR", j.easterBunnyNode, 15, 40, 15, 90).transform;

			// There are three wing and three helmet variants. Each wings entry is an empty holder
			// with two blank sprites, and each helmet is a single sprite 90 above the feet.
			j.pWingsSprite = new Transform[3];
			j.pHelmetSprite = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				Transform wings = Obj("Wings" + i, d).transform;
				SpriteObj("wingL", wings, 50, 40);
				SpriteObj("wingR", wings, 50, 40);
				j.pWingsSprite[i] = wings;
				j.pHelmetSprite[i] = SpriteObj("Helmet" + i, d, 60, 30, 0, 90).transform;
			}
			j.pFaceSprite = new Transform[8];
			// The eight face sprites overlap at the same spot, 50 above the feet.
			for (int i = 0; i < 8; i++) j.pFaceSprite[i] = SpriteObj("Face" + i, d, 50, 30, 0, 50).transform;
			j.pFatStateSprite = new Transform[5];
			j.pBunnyFatStateSprite = new Transform[5];
			// Each fat state is as tall as the jumper and centred half its height up, so it stands
			// on the feet. Widths come from Tuning.FatSpriteWidth, which needs at least five
			// entries. Only the normal states show the jumper frame; the bunny states stay blank.
			for (int i = 0; i < 5; i++)
			{
				j.pFatStateSprite[i] = SpriteObj("Fat" + i, d, Tuning.FatSpriteWidth[i], Tuning.JumperHeight, 0, Tuning.JumperHeight / 2, "jumper").transform;
				j.pBunnyFatStateSprite[i] = SpriteObj("BunnyFat" + i, d, Tuning.FatSpriteWidth[i], Tuning.JumperHeight, 0, Tuning.JumperHeight / 2).transform;
			}
			j.pShield = SpriteObj("Shield", d, 120, 140, 0, 45).transform;
			// The shield carries its own Animation, separate from the one on Display.
			j.pShield.gameObject.Add<Animation>();
			j.pChiliGlow = SpriteObj("ChiliGlow", d, 100, 120, 0, 45).transform;
			j.pIllGlow = SpriteObj("IllGlow", d, 100, 120, 0, 45).transform;

			// Clip arrays are named by index, so this gives happy0 to happy4.
			j.mHappySounds = Clips("happy", 5);
			j.boostJingle = Clip("boostJingle");
			j.mPierdSounds = Clips("pierd", 3);
			j.mHitSounds = Clips("hit", 2);
			j.mTiredSounds = Clips("tired", 2);
			j.mShieldPowerupSound = Clip("shield"); j.mChiliPowerupSound = Clip("chili"); j.mChiliPowerupEndSound = Clip("chiliEnd");
			j.mPropellerPowerupSound = Clip("propeller"); j.mWingsPowerupSound = Clip("wings"); j.mWingsJetPowerupSound = Clip("wingsJet");
			j.mSpringPowerupSound = Clip("spring"); j.mChiliJumpSound = Clip("chiliJump"); j.lifePickupSound = Clip("life");
			return j;
		}

		static void MakeParticles()
		{
			// Each particle placeholder here is a child of the ParticlesManager root, outside the
			// scaled layer.
			GameObject go = Obj("ParticlesManager");
			Transform t = go.transform;
			var p = go.Add<ParticlesManager>();
			p.foodPickupPS = PS("FoodPickup", t); p.coinPickupPS = PS("CoinPickup", t); p.lifePickupPS = PS("LifePickup", t);
			p.rocketExplosionPS = PS("RocketExplosion", t); p.rocketSparksPS = PS("RocketSparks", t); p.chiliExplosionPS = PS("ChiliExplosion", t);
			p.jumpDust1PS = PS("JumpDust1", t); p.jumpDust2PS = PS("JumpDust2", t); p.stoneDestroyPS = PS("StoneDestroy", t);
			p.monsterSitHitPS = PS("MonsterSitHit", t); p.monsterFlyHitPS = PS("MonsterFlyHit", t);
			p.powerupWearPS = PS("PowerupWear", t); p.powerupWearClonePS = PS("PowerupWearClone", t);
			p.rocketPickupPS = PS("RocketPickup", t); p.poisonPS = PS("Poison", t); p.poisonMushroomPS = PS("PoisonMushroom", t);
		}

		/// <summary>A rock platform (Platform with PlatformRock): four break-step sprites and an anchor for pickups.</summary>
		static GameObject RockPlatform(string name, Transform parent, float x, float y, bool predefined)
		{
			GameObject p = Obj(name, parent, x, y).Tagged("Platform");
			// The collider matches the platform size and is centred on the platform's origin.
			Box(p, Tuning.PlatformWidth, Tuning.PlatformHeight);
			p.Add<Renderer>();
			// The shared platform parts are built first, so the break animation below can go on
			// the Display object that BasePlatform created.
			Platform platform = BasePlatform(p);
			platform.mIsPredefined = predefined;
			var rock = p.Add<PlatformRock>();
			rock.rocksPS = PS("Rocks", p.transform);
			rock.destroyPSPrefab = PSPrefab("RockDust");
			rock.breakAnimation = platform.platformDisplay.gameObject.Add<Animation>();
			rock.jumpBrickSounds = Clips("jumpBrick", 4);
			rock.breakRockClip = Clip("breakRock");
			p.Add<DestroyObjectAfterEdge>();
			return p;
		}

		static Platform BasePlatform(GameObject p)
		{
			Transform display = Obj("Display", p.transform).transform;
			// There is one brick sprite per Platform.BRICK_STATES; all sit at the same spot and
			// show the brick frame.
			var bricks = new Transform[Platform.BRICK_STATES];
			for (int i = 0; i < bricks.Length; i++)
				bricks[i] = SpriteObj("Brick" + i, display, Tuning.PlatformWidth, Tuning.PlatformHeight, 0, 0, "brick").transform;
			Platform platform = p.Add<Platform>();
			platform.platformDisplay = display;
			// The anchor sits PlatformHeight / 2 above the centre, which is the top face of the
			// centred collider.
			platform.objectsAnchor = Obj("Anchor", p.transform, 0, Tuning.PlatformHeight / 2).transform;
			platform.pBrickSprite = bricks;
			platform.canBeRotated = true;
			return platform;
		}

		static GameObject MushroomPlatform(string name, Transform parent, float x, float y)
		{
			GameObject p = Obj(name, parent, x, y).Tagged("Platform");
			Box(p, Tuning.PlatformWidth, Tuning.PlatformHeight);
			Platform platform = BasePlatform(p);
			// Mushroom platforms are always marked predefined; in this file they are built only
			// inside MushroomGroup.
			platform.mIsPredefined = true;
			var m = p.Add<PlatformMushroom>();
			m.mushroomPS = PS("Spores", p.transform);
			m.destroyPSPrefab = PSPrefab("MushroomDust");
			// The three leg sprites are the same size and all placed at the platform's origin.
			m.legsSprites = new[] { SpriteObj("Legs0", p.transform, 40, 30).transform, SpriteObj("Legs1", p.transform, 40, 30).transform, SpriteObj("Legs2", p.transform, 40, 30).transform };
			m.jumpMushroomSounds = Clips("jumpMushroom", 4);
			m.breakMushroomClip = Clip("breakMushroom");
			m.shadow = SpriteObj("Shadow", p.transform, 100, 10).transform;
			m.shadowDmg = SpriteObj("ShadowDamaged", p.transform, 100, 10).transform;
			m.breakAnimation = platform.platformDisplay.gameObject.Add<Animation>();
			p.Add<Renderer>();
			p.Add<DestroyObjectAfterEdge>();
			return p;
		}

		static Transform BadPlatformPrefab()
		{
			// The bad platform exists only as a prefab. It is flagged mIsBad, and its eye
			// animation is given two clips that carry only names.
			return Prefab(() =>
			{
				GameObject p = Obj("BadPlatform").Tagged("Platform");
				Box(p, Tuning.PlatformWidth, Tuning.PlatformHeight);
				p.Add<Renderer>();
				Platform platform = BasePlatform(p);
				platform.mIsBad = true;
				var m = p.Add<PlatformMushroomBad>();
				m.eyesSprAnim = SpriteObj("Eyes", p.transform, 40, 20).gameObject.Add<exSpriteAnimation>();
				m.eyesAnimations = new[] { new exSpriteAnimClip { name = "eyes_blink" }, new exSpriteAnimClip { name = "eyes_roll" } };
				m.destroyPSPrefab = PSPrefab("BadMushroomDust");
				m.jumpMushroomSounds = Clips("jumpBadMushroom", 4);
				m.breakMushroomClip = Clip("breakBadMushroom");
				m.shadow = SpriteObj("Shadow", p.transform, 100, 10).transform;
				m.breakAnimation = platform.platformDisplay.gameObject.Add<Animation>();
				p.Add<DestroyObjectAfterEdge>();
				return p;
			});
		}

		static PlatformSpawner MakeSpawner(Transform L)
		{
			GameObject go = Obj("PlatformSpawner");
			var s = go.Add<PlatformSpawner>();
			// The regular platform prefab is a rock platform built at the root and not marked
			// predefined, unlike the ones inside the preset groups.
			s.platformPrefab = Prefab(() => RockPlatform("Platform", null, 0, 0, false));
			s.badPlatformPrefab = BadPlatformPrefab();
			// Spawned platforms, monsters and pickups go under the scaled layer, while the object
			// spawner stays at the root.
			s.platformParent = Obj("Platforms", L).transform;
			s.monstersParent = Obj("Monsters", L).transform;
			s.pickupsParent = Obj("Pickups", L).transform;
			s.objectSpawner = Obj("ObjectSpawner");
			s.objectSpawner.Add<ObjectSpawner>();
			s.pickupablesFactory = MakeFactory();
			s.mMonsterLaugh = Clips("monsterLaugh", 2);
			// The preset heights are cloned from Tuning, and each of the three preset slots holds
			// exactly one group.
			s.mPredefBricksHeights = (int[])Tuning.PresetHeights.Clone();
			s.mPredefBricks1 = new[] { TutorialGroup() };
			s.mPredefBricks2 = new[] { MushroomGroup() };
			s.mPredefBricks3 = new[] { TreasureGroup() };
			s.mFallingStonePrefab = Prefab(() =>
			{
				GameObject st = Obj("FallingStone");
				Sprite(st, Tuning.StoneSize, Tuning.StoneSize);
				Box(st, Tuning.StoneSize, Tuning.StoneSize);
				st.Add<FallingStone>().stoneDestroyPS = PSPrefab("StoneDust");
				st.Add<DestroyObjectAfterEdge>();
				return st;
			}).gameObject;
			return s;
		}

		/// <summary>The tutorial band: three platforms and a hint.</summary>
		static GameObject TutorialGroup()
		{
			// The platforms step up 180 at a time, and the hint, tagged TutText, sits 100 above
			// the top platform at 360.
			return Prefab(() =>
			{
				GameObject g = Obj("TutorialGroup");
				RockPlatform("TutorialPlatform0", g.transform, -150, 0, true);
				RockPlatform("TutorialPlatform1", g.transform, 150, 180, true);
				RockPlatform("TutorialPlatform2", g.transform, 0, 360, true);
				Font("TutorialHint", g.transform, 0, 460, "Tap while jumping to fire a rocket").gameObject.Tagged("TutText");
				g.Add<PredefPlatforms>();
				return g;
			}).gameObject;
		}

		static GameObject MushroomGroup()
		{
			return Prefab(() =>
			{
				GameObject g = Obj("MushroomGroup");
				MushroomPlatform("Mushroom0", g.transform, -200, 0);
				RockPlatform("GroupPlatform1", g.transform, 200, 200, true);
				MushroomPlatform("Mushroom2", g.transform, 0, 400);
				// Monster builds the ameba at the root. It is parented first and only then given
				// its local position, because the parent setter keeps the world position. At 250
				// it sits between the platforms at 200 and 400.
				GameObject ameba = Monster("GroupAmeba", "Flying Enemy", Tuning.FlyLifeAffect, false);
				ameba.transform.parent = g.transform;
				ameba.transform.localPosition = new Vector3(0, 250, 0);
				ameba.GetComponent<Monster>().predefMonster = true;
				SpriteObj("Body", ameba.transform, Tuning.MonsterSize, Tuning.MonsterSize);
				ameba.Add<Ameba>();
				g.Add<PredefPlatforms>();
				return g;
			}).gameObject;
		}

		/// <summary>A group with a coin and a power-up placed on its platforms.</summary>
		static GameObject TreasureGroup()
		{
			return Prefab(() =>
			{
				GameObject g = Obj("TreasureGroup");
				RockPlatform("TreasurePlatform0", g.transform, -100, 0, true);
				RockPlatform("TreasurePlatform1", g.transform, 150, 200, true);

				// The coin sits 60 above the first platform at x -100. The power-up sits 60 above
				// the second platform, at 150, 260.
				GameObject coin = Obj("GroupCoin", g.transform, -100, 60).Tagged("Pickupable");
				Box(coin, Tuning.PickupSize, Tuning.PickupSize);
				var c = coin.Add<PickupableCoin>();
				c.spriteNode = SpriteObj("Sprite", coin.transform, 40, 40, 0, 0, "gold_coin_game").transform;
				c.coinPickupSound = Clip("coin");
				c.coinPickupPSPrefab = PSPrefab("CoinSparkle");
				coin.Add<Renderer>();
				coin.Add<DestroyObjectAfterEdge>();

				GameObject power = Obj("GroupPowerup", g.transform, 150, 260).Tagged("Pickupable");
				Box(power, Tuning.PickupSize, Tuning.PickupSize);
				var pu = power.Add<PickupablePowerup>();
				// This power-up is fixed to the rocket type and shows the rocket frame.
				pu.powerupType = PickupablesFactory.PO_ROCKET;
				pu.spriteNode = SpriteObj("Sprite", power.transform, 40, 40, 0, 0, "rocket").transform;
				pu.rocketPickupSound = Clip("rocketPickup");
				pu.lifePickupSound = Clip("life");
				power.Add<Renderer>();
				power.Add<DestroyObjectAfterEdge>();
				g.Add<PredefPlatforms>();
				return g;
			}).gameObject;
		}

		static GameObject MakeFactory()
		{
			GameObject go = Obj("PickupablesFactory");
			var f = go.Add<PickupablesFactory>();
			// One pickup prefab carries PickupableFood with the sounds for food, coins, rockets
			// and life, and starts on the apple frame. The item frame names are kept on the
			// factory below.
			f.pickupPrefab = Prefab(() =>
			{
				GameObject p = Obj("Pickup").Tagged("Pickupable");
				Box(p, Tuning.PickupSize, Tuning.PickupSize);
				p.Add<Renderer>();
				var food = p.Add<PickupableFood>();
				food.spriteNode = SpriteObj("Sprite", p.transform, 40, 40, 0, 0, "apple").transform;
				food.goodPickupSound = Clip("goodFood"); food.junkPickupSound = Clip("junkFood"); food.coinPickupSound = Clip("coin");
				food.rocketPickupSound = Clip("rocketPickup"); food.lifePickupSound = Clip("life");
				p.Add<DestroyObjectAfterEdge>();
				return p;
			});
			f.coinSprite = "gold_coin_game";
			// The food name lists are cloned from Tuning; the other frame names are written here.
			f.goodFoodSprite = (string[])Tuning.GoodFood.Clone();
			f.badFoodSprite = (string[])Tuning.BadFood.Clone();
			f.springSprite = new[] { "spring1", "spring2", "spring3" };
			f.propellerSprite = new[] { "helmet1", "helmet2", "helmet3" };
			f.wingsSprite = new[] { "wings_1", "wings_2", "wings_3" };
			f.rocketSprite = "rocket"; f.shieldSprite = "shield"; f.chiliSprite = "chili"; f.lifeSprite = "life";
			f.monsterOnePrefab = Prefab(() =>
			{
				GameObject m = Monster("MonsterSit", "Standing Enemy", Tuning.SitLifeAffect, true);
				var v = m.Add<VioletMonster>();
				// The sitting monster's display is raised by half its size, so it rests on the
				// origin just like its collider.
				v.displayObject = SpriteObj("Display", m.transform, Tuning.MonsterSize, Tuning.MonsterSize, 0, Tuning.MonsterSize / 2).transform;
				v.displayObject.gameObject.Add<Animation>();
				return m;
			});
			f.monsterTwoPrefab = Prefab(() =>
			{
				GameObject m = Monster("MonsterFly", "Flying Enemy", Tuning.FlyLifeAffect, false);
				// The flying monster's body is centred on its origin, with one leg sprite 40
				// below.
				SpriteObj("Body", m.transform, Tuning.MonsterSize, Tuning.MonsterSize);
				m.Add<Overlord>().pMonsterLegs = new[] { SpriteObj("Legs", m.transform, 60, 20, 0, -40).transform };
				return m;
			});
			return go;
		}

		static GameObject Monster(string name, string tag, float lifeAffect, bool sits)
		{
			GameObject m = Obj(name).Tagged(tag);
			// A sitting monster's box is raised by MonsterSize / 2, so its bottom edge is at the
			// origin; a flying monster's box is centred.
			Box(m, Tuning.MonsterSize, Tuning.MonsterSize, 0, sits ? Tuning.MonsterSize / 2 : 0);
			m.Add<Renderer>();
			var monster = m.Add<Monster>();
			// Push, score and sounds come from Tuning and are the same for both kinds; only
			// lifeAffect and sits differ per call.
			monster.lifeAffect = lifeAffect;
			monster.isMonsterSit = sits;
			monster.velocityXAffect = Tuning.MonsterVelocityX;
			monster.velocityYAffect = Tuning.MonsterVelocityY;
			monster.mScoreRevard = Tuning.MonsterScore;
			monster.monsterShieldSound = Clip("monsterShield");
			monster.monsterDeathSounds = Clips("monsterDeath", 2);
			m.Add<DestroyObjectAfterEdge>();
			return m;
		}

		static Transform MakeRocket()
		{
			// The rocket prefab is a 20 by 50 sprite with a smoke child, and it references
			// separate prefabs for the explosion and the sparks.
			return Prefab(() =>
			{
				GameObject r = Obj("Rocket");
				Sprite(r, 20, 50, "rocket");
				var rocket = r.Add<Rocket>();
				rocket.smokePS = PS("Smoke", r.transform);
				rocket.explosionPSPrefab = PSPrefab("Explosion");
				rocket.sparksPSPrefab = PSPrefab("Sparks");
				rocket.mRocketShootSounds = Clips("rocketShoot", 2);
				rocket.mRocketExplodeSounds = Clips("rocketExplode", 2);
				return r;
			});
		}

		static HUD MakeHud(Transform camT, Jumper jumper)
		{
			// The HUD is a child of the camera at z 50, and its labels sit in a row 440 above its
			// centre.
			GameObject go = Obj("HUD", camT, 0, 0, 50);
			Transform t = go.transform;
			HUD hud = go.Add<HUD>();
			hud.jumper = jumper;
			hud.score = Font("ScoreLabel", t, 0, 440);
			hud.rockets = Font("RocketsLabel", t, -260, 440);
			hud.bonusRockets = Font("BonusRocketsLabel", t, -220, 440);
			GameObject counter = Obj("CountIndicator", t, 200, 380);
			counter.Add<Animation>();
			var ci = counter.Add<CountIndicator>();
			ci.label = Font("CountLabel", counter.transform);
			ci.sprite = SpriteObj("CountIcon", counter.transform, 40, 40);
			hud.counIndicator = counter.transform;
			hud.itemButtons = new ItemUseButton[3];
			// Three item buttons are stacked at x 240, and i = 0, 1, 2 gives y -200, -100 and 0.
			// Each takes the exSprite that Button created as its sprite.
			for (int i = 0; i < 3; i++)
			{
				GameObject b = Button("ItemButton" + i, t, 240, -200 + 100 * i, 80, 80);
				var item = b.Add<ItemUseButton>();
				item.sprite = b.GetComponent<exSprite>();
				hud.itemButtons[i] = item;
			}
			// The achievement and mission boards share one layout and differ only in the object
			// and label names.
			hud.achievementsBoardPrefab = BoardPrefab("AchievementBoard");
			hud.missionBoardPrefab = BoardPrefab("MissionBoard");
			hud.achievementsBoardParent = Obj("Boards", t, 0, 300).transform;
			hud.lifeBarSprite = SpriteObj("LifeBar", t, Tuning.LifeBarWidth, 20, -150, 400);
			hud.weightBarSprite = SpriteObj("WeightBar", t, Tuning.WeightBarWidth, 20, 150, 400);
			// The stone warning prefab is kept as a GameObject and carries exScreenPosition.
			hud.mZnakPrefab = Prefab(() => { GameObject z = Obj("StoneWarning"); Sprite(z, 40, 40); z.Add<exScreenPosition>(); return z; }).gameObject;
			hud.newAchievementClip = Clip("newAchievement");
			hud.missionCompleteClip = Clip("missionComplete");

			// MakePauseMenu looks this button up by name, so the name has to stay PauseButton and
			// the HUD has to be built first.
			GameObject pause = Button("PauseButton", t, 270, 440, 60, 60);
			pause.Add<PauseButton>();
			return hud;
		}

		static Transform BoardPrefab(string name)
		{
			return Prefab(() =>
			{
				GameObject b = Obj(name);
				var board = b.Add<AchievementBoard>();
				board.icon = SpriteObj("Icon", b.transform, 60, 60, -200, 0, "icon");
				board.title = Font(name + "Title", b.transform, 0, 20);
				board.coins = Font(name + "Coins", b.transform, 0, -20);
				return b;
			});
		}

		static GameOverMenu MakeGameOver(Transform camT, Jumper jumper)
		{
			GameObject go = Obj("GameOverMenu", camT, 0, 0, 60);
			Transform t = go.transform;
			GameOverMenu menu = go.Add<GameOverMenu>();
			menu.jumper = jumper;
			// The fade sprite spans 640 by 960 over the board's origin.
			menu.fadeBG = SpriteObj("FadeBG", t, 640, 960);
			GameObject upper = Obj("UpperMenu", t);
			upper.Add<Animation>();
			Transform u = upper.transform;
			menu.upperMenu = u;
			menu.bonusScoreLabel = Font("BonusScoreLabel", u, 0, 300);
			menu.baseScoreLabel = Font("BaseScoreLabel", u, 0, 250);
			menu.yourHiScoreLabel = Font("YourHiScoreLabel", u, 0, 200);
			menu.worldScoreLabel = Font("WorldScoreLabel", u, 0, 150);
			menu.hiscoreTableParent = Obj("HiscoreTable", u, 0, 50).transform;
			menu.loadingIndicator = SpriteObj("LoadingIndicator", u, 40, 40).transform;
			// Score rows are tagged HiscoreRow, with rank, nick, score and time laid out from left
			// to right.
			menu.scoreRowPrefab = Prefab(() =>
			{
				GameObject row = Obj("ScoreRow").Tagged("HiscoreRow");
				var r = row.Add<InGameScoreRow>();
				r.rankLabel = Font("Rank", row.transform, -250);
				r.nickLabel = Font("Nick", row.transform, -150);
				r.scoreLabel = Font("Score", row.transform, 50);
				r.timeLabel = Font("Time", row.transform, 200);
				return row;
			});
			// The top-five buttons get the menu, and the menu gets their exGUIButton components
			// back, so each side holds the other.
			GameObject daily = Button("DailyTopFiveButton", u, -120, 100);
			daily.Add<DailyTopFiveButton>().gameOverMenu = menu;
			menu.topDailyButton = daily.GetComponent<exGUIButton>();
			GameObject friends = Button("FriendsTopFiveButton", u, 120, 100);
			friends.Add<FriendsTopFiveButton>().gameOverMenu = menu;
			menu.topFriendsButton = friends.GetComponent<exGUIButton>();
			Button("RestartButton", u, 0, -350).Add<RestartButton>();
			Button("FBPostButton", u, -200, -150).Add<FBPostButton>();
			Button("ChallengeFriendButton", u, 0, -150).Add<ChallengeFriendButton>();
			Button("TwitterPostButton", u, 200, -150).Add<TwitterPostButton>();
			menu.newHighScoreClip = Clip("newHighScore");
			menu.newRecordScoreClip = Clip("newRecord");
			// There are twelve motivator clips, named motivator0 to motivator11.
			menu.motivatorClip = Clips("motivator", 12);
			// The menu is deactivated only after all the wiring above, so the board and its
			// children start hidden.
			go.SetActiveRecursively(false);
			return menu;
		}

		static void MakePauseMenu(Transform camT)
		{
			GameObject menu = Obj("PauseMenu", camT, 0, 0, 40);
			Sprite(menu, 640, 960);
			Button("ResumeButton", menu.transform, 0, 100).Add<PauseMenuResumeButton>().pauseMenu = menu;
			Button("ExitButton", menu.transform, 0, -100).Add<PauseMenuExitButton>().pauseMenu = menu;
			// GameObject.Find only sees active objects, so this relies on the HUD's PauseButton
			// still being active. The menu is deactivated only after both its own buttons and the
			// pause button hold a reference to it.
			GameObject.Find("PauseButton").GetComponent<PauseButton>().pauseMenu = menu;
			menu.SetActiveRecursively(false);
		}
	}
}
