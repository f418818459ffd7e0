/*
 * Builds the level upward ahead of the camera. Update keeps calling addNewBrick while the next
 * brick would sit below the height the camera reaches. Each call either instantiates a predefined
 * group when the current height has passed a threshold in mPredefBricksHeights, or takes a pooled
 * platform, places it at a random x and dresses it with a coin, food, bonus, monster or falling
 * stone chosen by ObjectSpawner. mLastBrickY and mNextBrickOffset carry the position between
 * calls, platformsList tracks live platforms, and DestroyPlatform hands pooled ones back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable] public class PlatformSpawner : MonoBehaviour{
	[NonSerialized]
	public static PlatformSpawner instance;
	public Transform platformPrefab;
	public Transform badPlatformPrefab;
	public Transform platformParent;
	public Transform monstersParent;
	public Transform pickupsParent;
	public GameObject objectSpawner;
	public GameObject pickupablesFactory;
	public AudioClip[] mMonsterLaugh;
	public int[] mPredefBricksHeights;
	public float mLastPredefSpawnHeight;
	public int mHeightsIter;
	public GameObject[] mPredefBricks1;
	public GameObject[] mPredefBricks2;
	public GameObject[] mPredefBricks3;
	public GameObject mFallingStonePrefab;
	private float mLastBrickY;
	private float mNextBrickOffset;
	private float mMaxBricksOffsetY;
	private CameraFollowJumper cameraFollow;
	private float mLastEnemySoundPlayed;
	private int mBricksCount;
	[NonSerialized]
	private static int uniquePlatformId;
	private float mPlatformOffset;
	public bool spawningMonstersEnabled = true;
	private GameObjectPool platformsPool;
	private GameObjectPool badPlatformsPool;
	public ArrayList platformsList;
	
	public virtual void  Start (){
		instance = this;
		// The list must exist before Reset, which clears it.
		platformsList = new ArrayList();
		Reset();
		cameraFollow = (CameraFollowJumper)Camera.main.GetComponent(typeof(CameraFollowJumper));
		platformsPool = new GameObjectPool(platformPrefab.gameObject, 15, InitializeGameObject, true);
		platformsPool.PrePopulate(15);
		// The bad pool exists only when a prefab is set; without it addNewBrick uses the normal pool.
		if (badPlatformPrefab) {
			badPlatformsPool = new GameObjectPool(badPlatformPrefab.gameObject, 5, InitializeGameObject, true);
			badPlatformsPool.PrePopulate(5);
		}
	}
	
	public virtual void  OnDestroy (){
		instance = null;
	}
	
	/// <summary>
	/// Unparents the object, drops its Platform from platformsList and returns it to the pool
	/// matching GetIsBad, clearing mIsPredefined so a reused object starts as an ordinary platform.
	/// </summary>
	public virtual void  DestroyPlatform ( GameObject _obj  ){
		_obj.transform.parent = null;
		Platform platform = (Platform)_obj.GetComponent(typeof(Platform));
		platformsList.Remove(platform);
		if (!platform.GetIsBad()) {
			platform.mIsPredefined = false;
			platformsPool.Unspawn(_obj);
		} else {
			platform.mIsPredefined = false;
			badPlatformsPool.Unspawn(_obj);
		}
	}
	
	public virtual void  InitializeGameObject ( GameObject target  ){
	}
	
	/// <summary>
	/// The first brick lands at -0.6 + 0.2 = -0.4 screen heights; e.g. with a 960-unit screen, at
	/// -384, with later gaps capped near 240. mLastPredefSpawnHeight starts far below so the
	/// 5000-unit spacing cannot hold back the first group.
	/// </summary>
	public virtual void  Reset (){
		mBricksCount = 0;
		mLastBrickY = -(Config.screenHeight * 0.6f);
		mNextBrickOffset = Config.screenHeight * 0.2f;
		mMaxBricksOffsetY = Config.screenHeight * 0.25f;
		mLastEnemySoundPlayed = 0;
		mHeightsIter = 0;
		mLastPredefSpawnHeight = -15000;
		spawningMonstersEnabled = true;
		platformsList.Clear();
	}
	
	public virtual void  addNewBrick (){
		bool shouldSpawnPredefined = true;
		// Leaves mHeightsIter at the last threshold not above mLastBrickY, or 0 when below all;
		// e.g. heights {-100, 2000, 8000} and y 3000 stop at i = 2 and give 1. If none is larger
		// the loop ends on the last index.
		for (int i = 0; i < mPredefBricksHeights.Length; i++) {
			mHeightsIter = i;
			if (mLastBrickY < mPredefBricksHeights[i]) {
				mHeightsIter = i - 1;
				if (mHeightsIter < 0) {
					mHeightsIter = 0;
				}
				break;
			}
		}
		if (mPredefBricksHeights.Length > 0) {
			// A negative threshold marks the tutorial band: its groups appear unless the tutorial
			// flag is saved as 0 (default 1). Other thresholds follow spawningMonstersEnabled.
			if (mPredefBricksHeights[mHeightsIter] < 0) {
				if (SaveManager.GetInt(SaveManager.KEY_TUTORIAL_ENABLED, 1) == 0) {
					shouldSpawnPredefined = false;
				}
			} else {
				shouldSpawnPredefined = spawningMonstersEnabled;
			}
		} else {
			shouldSpawnPredefined = false;
		}
		Transform platform = null;
		// Short-circuits on shouldSpawnPredefined, so an empty heights array is never indexed. A
		// group needs y strictly above its threshold and at least 5000 units since the last group.
		if (shouldSpawnPredefined && (mLastBrickY > mPredefBricksHeights[mHeightsIter]) && !((mLastBrickY - mLastPredefSpawnHeight) < 5000)) {
			GameObject[] curBrickPredefArray = getCurrentPredefArray(mPredefBricksHeights[mHeightsIter]);
			int index = UnityEngine.Random.Range(0, curBrickPredefArray.Length);
			Debug.Log("len " + curBrickPredefArray.Length + " rand " + index);
			// Predefined groups are instantiated, not pooled, and register their platforms through
			// SetupPlatforms with platformsList.
			platform = (Transform)Instantiate(curBrickPredefArray[index].transform, Vector3.zero, Quaternion.identity);
			PredefPlatforms predefPlatform = (PredefPlatforms)platform.GetComponent(typeof(PredefPlatforms));
			predefPlatform.SetupPlatforms(platformsList);
			platform.parent = platformParent;
			platform.localScale = Vector3.one;
			mHeightsIter += 1;
			mLastBrickY += mNextBrickOffset;
			// Zeroing the world position puts the group at world x 0 before its local y is set to
			// the new height.
			platform.position = new Vector3(0, 0, 0);
			platform.localPosition = new Vector3(platform.localPosition.x, mLastBrickY, 0);
			// The gap after a group covers its full height plus half to all of the usual maximum
			// gap.
			mNextBrickOffset = predefPlatform.GetObjectHeight() + mMaxBricksOffsetY * UnityEngine.Random.Range(0.5f, 1f);
			mLastPredefSpawnHeight = mLastBrickY;
		} else {
			mLastBrickY += mNextBrickOffset;
			// Only on level 1 with a bad pool; the integer Range(0, 7) gives 0..6, so about one
			// pooled brick in seven is bad.
			if ((Config.currentLevel == 1) && (badPlatformsPool != null) && (UnityEngine.Random.Range(0, 7) == 0)) {
				platform = badPlatformsPool.Spawn(Vector3.zero, Quaternion.identity).transform;
			} else {
				platform = platformsPool.Spawn(Vector3.zero, Quaternion.identity).transform;
			}
			// Pooled objects keep old state, so each component on the platform that handles
			// "Reset" restores itself here; a receiver is optional.
			platform.gameObject.SendMessage("Reset", null, SendMessageOptions.DontRequireReceiver);
			Platform newPlatform = (Platform)platform.GetComponent(typeof(Platform));
			platformsList.Add(newPlatform);
			newPlatform.platformId = uniquePlatformId++;
			exSprite sprite = newPlatform.GetSprite();
			platform.parent = platformParent;
			platform.localScale = Vector3.one;
			float halfWidth = sprite.width * 0.5f;
			// Keeps the whole sprite on screen: e.g. screen width 640 and sprite width 100 give x
			// in -270..270.
			float x = UnityEngine.Random.Range(-1f, 1f) * ((Config.screenWidth * 0.5f) - halfWidth);
			// x is set in world space first, then y in the parent's local space.
			platform.position = new Vector3(x, 0, 0);
			platform.localPosition = new Vector3(platform.localPosition.x, mLastBrickY, 0);
			mBricksCount += 1;
			ObjectSpawner objectSpawn = (ObjectSpawner)objectSpawner.GetComponent(typeof(ObjectSpawner));
			objectSpawn.spawnBrick(platform.gameObject, mLastBrickY);
			// A platform reporting a positive max offset gets that range plus 1.4 sprite heights;
			// otherwise the gap is 20–100% of mMaxBricksOffsetY, e.g. 48..240 on a 960-unit
			// screen.
			if (newPlatform.getMaxOffsetY() > 0) {
				mNextBrickOffset = newPlatform.getMaxOffsetY() + sprite.height * 1.4f;
			}
			else {
				mNextBrickOffset = (UnityEngine.Random.Range(0, 1f) * 0.8f + 0.2f) * mMaxBricksOffsetY;
			}
			// Keeps at least 1.5 platform heights between bricks; e.g. mHeight 40 lifts a gap of
			// 50 to 60.
			if (mNextBrickOffset < newPlatform.mHeight * 1.5f) {
				mNextBrickOffset = newPlatform.mHeight * 1.5f;
			}
			if (Config.currentLevel == 1) {
				mPlatformOffset = ((Platform)platform.gameObject.GetComponent(typeof(Platform))).GetSprite().height;
			}
			ESpawnType spawnType = objectSpawn.spawnObject(mLastBrickY);
			// Every fifteenth pooled brick gets a coin in place of the chosen pickup.
			if (mBricksCount % 15 == 0) {
				addMoneyToBrick(platform.gameObject);
			} else {
				switch (spawnType) {
				case ESpawnType.ST_FOOD_GOOD_LVL1:
				case ESpawnType.ST_FOOD_GOOD_LVL2:
				case ESpawnType.ST_FOOD_GOOD_LVL3:
				case ESpawnType.ST_FOOD_GOOD_LVL4:
					// Adds the level's distance from LVL1 to the base food id, so it relies on the
					// four levels and the food ids being in the same consecutive order.
					addFoodToBrick(platform.gameObject, PickupablesFactory.FO_APPLE + ((int)(spawnType - ESpawnType.ST_FOOD_GOOD_LVL1)));
					break;
				case ESpawnType.ST_FOOD_BAD_LVL1:
				case ESpawnType.ST_FOOD_BAD_LVL2:
				case ESpawnType.ST_FOOD_BAD_LVL3:
				case ESpawnType.ST_FOOD_BAD_LVL4:
					addFoodToBrick(platform.gameObject, PickupablesFactory.FO_BISCUIT + ((int)(spawnType - ESpawnType.ST_FOOD_BAD_LVL1)));
					break;
				default:
					if (spawnType == ESpawnType.ST_POWERUP_WINGS) {
						addBonusToBrick(platform.gameObject, PickupablesFactory.PO_WINGS);
					} else if (spawnType == ESpawnType.ST_POWERUP_SPRING) {
						addBonusToBrick(platform.gameObject, PickupablesFactory.PO_SPRING);
					} else if (spawnType == ESpawnType.ST_POWERUP_SHIELD) {
						addBonusToBrick(platform.gameObject, PickupablesFactory.PO_SHIELD);
					} else if (spawnType == ESpawnType.ST_POWERUP_ROCKET) {
						addBonusToBrick(platform.gameObject, PickupablesFactory.PO_ROCKET);
					} else if (spawnType == ESpawnType.ST_POWERUP_PROPELLER) {
						addBonusToBrick(platform.gameObject, PickupablesFactory.PO_PROPELLER);
					} else if (spawnType == ESpawnType.ST_POWERUP_LIFE) {
						addBonusToBrick(platform.gameObject, PickupablesFactory.PO_LIFE);
					} else if (spawnType == ESpawnType.ST_POWERUP_CHILI) {
						addBonusToBrick(platform.gameObject, PickupablesFactory.PO_CHILI);
					}
					break;
				}
			}
			// Runs after the coin case too, so a coin brick can still get a monster or stone.
			if (spawningMonstersEnabled) {
				if (spawnType == ESpawnType.ST_MONSTER_SIT) {
					addMonsterToBrick(platform.gameObject);
					if (mLastEnemySoundPlayed == 0) {
						mLastEnemySoundPlayed = 2;
					}
				} else if (spawnType == ESpawnType.ST_MONSTER_FLY) {
					addFlyingMonster(platform.gameObject);
					if (mLastEnemySoundPlayed == 0) {
						mLastEnemySoundPlayed = 2;
					}
				} else if (spawnType == ESpawnType.ST_FALLING_STONE) {
					// The stone's x is random across the screen width; the half-height y only
					// reaches the HUD indicator.
					StartCoroutine_Auto(addFallingStone(new Vector2(UnityEngine.Random.Range(-(Config.screenWidth) / 2, (Config.screenWidth) / 2), (Config.screenHeight) / 2)));
				}
			}
		}
	}
	
	public virtual void  Update (){
		// Adds bricks until the next one would sit above camera y plus one screen height, scaled
		// by displayScale, so a fast climb can add several in one frame.
		while ((mLastBrickY + mNextBrickOffset) < (Camera.main.transform.position.y + (Config.screenHeight)) / Config.displayScale) {
			addNewBrick();
		}
		// Drops every frame; addNewBrick sets it to 2 only when it is exactly 0.
		mLastEnemySoundPlayed -= Time.deltaTime;
	}
	
	/// <summary>
	/// Places a coin 40 units above the platform's anchor under pickupsParent with local z 0 and
	/// links it to the platform; the food and bonus helpers repeat this with a given id.
	/// </summary>
	public virtual void  addMoneyToBrick ( GameObject brick  ){
		GameObject newObject = ((PickupablesFactory)pickupablesFactory.GetComponent(typeof(PickupablesFactory))).CreateObject(PickupablesFactory.CO_COIN);
		newObject.transform.parent = pickupsParent;
		Platform platform = (Platform)brick.GetComponent(typeof(Platform));
		Vector3 itemAnchor = platform.objectsAnchor.position;
		newObject.transform.position = new Vector3(itemAnchor.x, itemAnchor.y + 40, 0);
		newObject.transform.localPosition = new Vector3(newObject.transform.localPosition.x, newObject.transform.localPosition.y, 0);
		newObject.transform.localScale = Vector3.one;
		((PickupableFood)newObject.GetComponent(typeof(PickupableFood))).Reset();
		((PickupableFood)newObject.GetComponent(typeof(PickupableFood))).parentPlatform = platform;
	}
	
	public virtual void  addFoodToBrick ( GameObject brick , int type  ){
		GameObject newObject = ((PickupablesFactory)pickupablesFactory.GetComponent(typeof(PickupablesFactory))).CreateObject(type);
		newObject.transform.parent = pickupsParent;
		Platform platform = (Platform)brick.GetComponent(typeof(Platform));
		Vector3 itemAnchor = platform.objectsAnchor.position;
		newObject.transform.position = new Vector3(itemAnchor.x, itemAnchor.y + 40, 0);
		newObject.transform.localPosition = new Vector3(newObject.transform.localPosition.x, newObject.transform.localPosition.y, 0);
		newObject.transform.localScale = Vector3.one;
		((PickupableFood)newObject.GetComponent(typeof(PickupableFood))).Reset();
		((PickupableFood)newObject.GetComponent(typeof(PickupableFood))).parentPlatform = platform;
	}
	
	public virtual void  addBonusToBrick ( GameObject brick , int type  ){
		GameObject newObject = ((PickupablesFactory)pickupablesFactory.GetComponent(typeof(PickupablesFactory))).CreateObject(type);
		newObject.transform.parent = pickupsParent;
		Platform platform = (Platform)brick.GetComponent(typeof(Platform));
		Vector3 itemAnchor = platform.objectsAnchor.position;
		newObject.transform.position = new Vector3(itemAnchor.x, itemAnchor.y + 40, 0);
		newObject.transform.localPosition = new Vector3(newObject.transform.localPosition.x, newObject.transform.localPosition.y, 0);
		newObject.transform.localScale = Vector3.one;
		((PickupableFood)newObject.GetComponent(typeof(PickupableFood))).Reset();
		((PickupableFood)newObject.GetComponent(typeof(PickupableFood))).parentPlatform = platform;
	}
	
	/// <summary>
	/// Monsters sit on the anchor itself, under monstersParent; this one is linked to its platform
	/// and plays the first laugh clip.
	/// </summary>
	public virtual void  addMonsterToBrick ( GameObject brick  ){
		GameObject newObject = ((PickupablesFactory)pickupablesFactory.GetComponent(typeof(PickupablesFactory))).CreateObject(PickupablesFactory.MO_SIT);
		newObject.transform.parent = monstersParent;
		Platform platform = (Platform)brick.GetComponent(typeof(Platform));
		Vector3 itemAnchor = platform.objectsAnchor.position;
		newObject.transform.position = new Vector3(itemAnchor.x, itemAnchor.y, 0);
		newObject.transform.localPosition = new Vector3(newObject.transform.localPosition.x, newObject.transform.localPosition.y, 0);
		newObject.transform.localScale = Vector3.one;
		MusicManager.instance.PlayClip(mMonsterLaugh[0]);
		((Monster)newObject.GetComponent(typeof(Monster))).parentPlatform = platform;
	}
	
	/// <summary>
	/// Unlike addMonsterToBrick, the flying monster is not linked to the platform and plays the
	/// second laugh clip.
	/// </summary>
	public virtual void  addFlyingMonster ( GameObject brick  ){
		GameObject newObject = ((PickupablesFactory)pickupablesFactory.GetComponent(typeof(PickupablesFactory))).CreateObject(PickupablesFactory.MO_FLY);
		newObject.transform.parent = monstersParent;
		Platform platform = (Platform)brick.GetComponent(typeof(Platform));
		Vector3 itemAnchor = platform.objectsAnchor.position;
		newObject.transform.position = new Vector3(itemAnchor.x, itemAnchor.y, 0);
		newObject.transform.localPosition = new Vector3(newObject.transform.localPosition.x, newObject.transform.localPosition.y, 0);
		newObject.transform.localScale = Vector3.one;
		MusicManager.instance.PlayClip(mMonsterLaugh[1]);
	}
	
	/// <summary>
	/// As a coroutine, the HUD warning starts at once and the stone appears 4 seconds later, 440
	/// units plus its own offset above the camera's y at that moment.
	/// </summary>
	public virtual IEnumerator  addFallingStone ( Vector2 _pos  ){
		HUD.instance.StartCoroutine_Auto(HUD.instance.AddFallingStoneIndicator(_pos));
		yield return new WaitForSeconds(4);
		GameObject go = (GameObject)Instantiate(mFallingStonePrefab);
		go.transform.parent = monstersParent;
		go.transform.position = new Vector3(_pos.x, 440 + ((FallingStone)go.GetComponent(typeof(FallingStone))).GetHeightOffset() + Camera.main.transform.position.y, 4);
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
		go.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Matches by exact equality against the first three thresholds; any other value falls back to
	/// mPredefBricks1.
	/// </summary>
	public virtual GameObject[] getCurrentPredefArray ( float _height  ){
		if (_height == mPredefBricksHeights[0]) {
			return mPredefBricks1;
		} else if (_height == mPredefBricksHeights[1]) {
			return mPredefBricks2;
		} else if (_height == mPredefBricksHeights[2]) {
			return mPredefBricks3;
		} else {
			return mPredefBricks1;
		}
	}
	
	public virtual void  Main (){
	}
}
