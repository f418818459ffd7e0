/*
 * Drives a single collectible object in the level. Each frame it bobs and sways its sprite, and it
 * can ride on a parent platform. When a jumper touches it, it applies the effect chosen by the
 * integer pickupType. OnPickup routes by type range to the coin, food or powerup handler. Each
 * handler plays feedback, changes the jumper's state and increments persistent counters through
 * SaveManager. PickupablesFactory sets type and sprite through SetSpriteAndType and takes
 * instances back into its pool, while Reset clears the per-use platform link and animation phase.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public class PickupableFood : MonoBehaviour
{
	//
	// Configuration
	//
	public int pickupType;
	//
	// Sound config
	//
	public AudioClip goodPickupSound;
	public AudioClip junkPickupSound;
	public AudioClip coinPickupSound;
	public AudioClip rocketPickupSound;
	public AudioClip lifePickupSound;
	//
	// Components
	//
	public Transform spriteNode;
	private float caloriesFactor;
	private float mAnimationTime;
	/// <summary>
	/// When true, Reset keeps the parentPlatform assigned in the scene instead of clearing it.
	/// </summary>
	public bool predefPickup;
	public Platform parentPlatform;
	/// <summary>
	/// -1 means no platform id has been recorded yet; otherwise it holds the platformId seen last
	/// frame, which is how a reused platform is noticed.
	/// </summary>
	private int lastPlatformId = -1;

	public virtual void Awake()
	{
		Reset();
		// A null sprite name leaves the current sprite untouched, so this only stores the
		// inspector's pickupType.
		SetSpriteAndType(null, pickupType);
	}

	public virtual void Reset()
	{
		lastPlatformId = -1;
		if (!predefPickup)
			parentPlatform = null;
		gameObject.collider.enabled = true;
		// Random phase in [0, 2π), so pickups created together bob out of step with each other.
		mAnimationTime = UnityEngine.Random.value * Mathf.PI * 2;
	}

	public virtual void SetSpriteAndType(string _spriteName, int _type)
	{
		if (!string.IsNullOrEmpty(_spriteName))
		{
			exSprite exsprite = (exSprite)spriteNode.GetComponent(typeof(exSprite));
			exsprite.SetSprite(exsprite.atlas, exsprite.atlas.GetIndexByName(_spriteName), false);
		}
		pickupType = _type;
	}

	public virtual void Update()
	{
		// If the platform's id changed since last frame, the Platform object now stands for
		// another platform, so the pickup stops following it.
		if (parentPlatform && lastPlatformId >= 0 && lastPlatformId != parentPlatform.platformId)
			parentPlatform = null;
		if (parentPlatform && !parentPlatform.gameObject.active)
			parentPlatform = null;
		if (parentPlatform)
		{
			if (parentPlatform && parentPlatform.gameObject.active)
				transform.position = new Vector3(parentPlatform.objectsAnchor.position.x, parentPlatform.objectsAnchor.position.y + 40, transform.position.z);
			lastPlatformId = parentPlatform.platformId;
		}
		mAnimationTime += Time.deltaTime;
		// The sprite bobs ±10 units in local y and sways ±8 degrees, at animation-time frequencies
		// of 3 and 4.
		float yOffset = Mathf.Sin(mAnimationTime * 3);
		spriteNode.eulerAngles = new Vector3(0, 0, 8 * Mathf.Sin(mAnimationTime * 4));
		spriteNode.localPosition = new Vector3(0, 10 * yOffset, 0);
	}

	public virtual void OnPickup(Jumper _jumper)
	{
		// Coins are checked first because CO_COIN (0) lies outside both ranges; food is 10..17 and
		// powerups are 30..36.
		if (pickupType == PickupablesFactory.CO_COIN)
			_OnPickupCoin(_jumper);
		else
		{
			if (pickupType >= PickupablesFactory.FO_FOOD_FIRST && pickupType <= PickupablesFactory.FO_FOOD_LAST)
				_OnPickupFood(_jumper);
			else
			{
				if (pickupType >= PickupablesFactory.PO_POWRUP_FIRST && pickupType <= PickupablesFactory.PO_POWRUP_LAST)
					_OnPickupPowerup(_jumper);
			}
		}
	}

	public virtual void _OnPickupCoin(Jumper _jumper)
	{

		MusicManager.instance.PlayClip(coinPickupSound);
		ParticlesManager.instance.EmitParticles(ParticlesManager.instance.coinPickupPS, 10, transform.position);

		// 100 * value lies in [0, 100), and modulo 3 gives [0, 3), so the reward is 1, 2 or 3. For
		// example, value 0.42 gives 42 % 3 = 0, which is 1 coin.
		int value = (int)(100 * UnityEngine.Random.value % 3 + 1);
		_jumper.catchMoney(value);
		_jumper.showFloatingSign(null, "+" + value, new Color(0.87f, 0.87f, 0.13f, 1), _jumper.transform.position);

		SaveManager.SetInt(SaveManager.KEY_STAT_COINS_CATHCHED, SaveManager.GetInt(SaveManager.KEY_STAT_COINS_CATHCHED, 0) + value);
	}

	public virtual void _OnPickupFood(Jumper _jumper)
	{
		// Healthy foods (apple to fish) get score, calories and a negative fat factor. Junk foods
		// (biscuit to hotdog) get only a positive fat factor, and the sign of that factor picks
		// the branch below.
		int scorePts = 0;
		int calories = 0;
		float fatFactor = 0;
		if (pickupType == PickupablesFactory.FO_APPLE)
		{
			scorePts = 50;
			calories = 10;
			fatFactor = -0.5f;
		}
		else
		{
			if (pickupType == PickupablesFactory.FO_PEAR)
			{
				scorePts = 50;
				calories = 20;
				fatFactor = -0.75f;
			}
			else
			{
				if (pickupType == PickupablesFactory.FO_CARROT)
				{
					scorePts = 50;
					calories = 30;
					fatFactor = -1;
				}
				else
				{
					if (pickupType == PickupablesFactory.FO_FISH)
					{
						scorePts = 50;
						calories = 40;
						fatFactor = -1.25f;
					}
					else
					{
						if (pickupType == PickupablesFactory.FO_BISCUIT)
							fatFactor = 0.75f;
						else
						{
							if (pickupType == PickupablesFactory.FO_MUFFIN)
								fatFactor = 1;
							else
							{
								if (pickupType == PickupablesFactory.FO_HAMBURGER)
									fatFactor = 1.25f;
								else
								{
									if (pickupType == PickupablesFactory.FO_HOTDOG)
										fatFactor = 1.5f;
								}
							}
						}
					}
				}
			}
		}
		ParticlesManager.instance.EmitParticles(ParticlesManager.instance.foodPickupPS, 10, transform.position);

		// The jumper's current healthy-food combo is added on top of the base 50 points.
		scorePts += _jumper.getHealthyFoodCombo();

		// Per-level count; its new value is what the HUD counter shows, while the total key below
		// is incremented separately.
		string pickupCountKey = (SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + pickupType);
		int foodCount = SaveManager.GetInt(pickupCountKey, 0) + 1;
		SaveManager.SetInt(pickupCountKey, foodCount);

		string totalFoodCountKey = (SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + pickupType);
		SaveManager.SetInt(totalFoodCountKey, SaveManager.GetInt(totalFoodCountKey, 0) + 1);//total

		// The HUD shows the name of the sprite element currently on spriteNode, so the sprite must
		// already match the type.
		HUD.instance.StartCoroutine_Auto(HUD.instance.showItemCounter(foodCount, (((exSprite)spriteNode.GetComponent(typeof(exSprite)))).GetCurrentElement().name));

		// A negative fat factor means healthy food, which awards and shows score; otherwise only
		// fat is added and no score is shown.
		if (fatFactor < 0)
		{
			MusicManager.instance.PlayClip(goodPickupSound);
			_jumper.eatHealthyFood(fatFactor, calories);
			_jumper.showFloatingSign("waga minus", "+" + scorePts, new Color(1, 1, 0, 1), _jumper.transform.position);
			_jumper.addScore(scorePts);
		}
		else
		{
			MusicManager.instance.PlayClip(junkPickupSound);
			_jumper.eatFatFood(fatFactor);
			_jumper.showFloatingSign("waga plus", null, new Color(1, 1, 0, 1), _jumper.transform.position);
		}
	}

	/// <summary>
	/// Uses the same dispatch as PickupablePowerup.OnPickup, plus particle effects for life and
	/// rocket.
	/// </summary>
	public virtual void _OnPickupPowerup(Jumper _jumper)
	{
		if (pickupType == PickupablesFactory.PO_SHIELD)
			_jumper.enablePowerUpShield();
		else
		{
			if (pickupType == PickupablesFactory.PO_PROPELLER)
				_jumper.StartCoroutine_Auto(_jumper.enablePowerUpPropeller(-1));
			else
			{
				if (pickupType == PickupablesFactory.PO_WINGS)
					_jumper.StartCoroutine_Auto(_jumper.enablePowerUpWings(-1));
				else
				{
					if (pickupType == PickupablesFactory.PO_SPRING)
						_jumper.enablePowerUpJump(-1);
					else
					{
						if (pickupType == PickupablesFactory.PO_LIFE)
						{
							MusicManager.instance.PlayClip(lifePickupSound);
							ParticlesManager.instance.EmitParticles(ParticlesManager.instance.lifePickupPS, 10, transform.position);

							_jumper.gainLife(0.5f);
							_jumper.showFloatingSign(null, "+50", new Color(1f, 0, 0, 1f), _jumper.transform.position);
						}
						else
						{
							if (pickupType == PickupablesFactory.PO_ROCKET)
							{
								MusicManager.instance.PlayClip(rocketPickupSound);
								ParticlesManager.instance.EmitParticles(ParticlesManager.instance.rocketPickupPS, 10, transform.position);

								_jumper.addRockets(2);
								_jumper.showFloatingSign(null, "+2", new Color(0.11f, 1, 0, 1), _jumper.transform.position);
							}
							else
							{
								if (pickupType == PickupablesFactory.PO_CHILI)
									_jumper.enablePowerUpChili();
								else
								{
									// An unknown type is logged, but the counters below are still
									// incremented under that type's keys.
									Debug.LogError("PickupablePowerUp -> wrong type selected");
								}
							}
						}
					}
				}
			}
		}
		string pickupCountKey = (SaveManager.KEY_POWERUP_LEVEL_STAT_PREFIX + pickupType);
		int pickupCount = SaveManager.GetInt(pickupCountKey, 0) + 1;
		SaveManager.SetInt(pickupCountKey, pickupCount);
		string totalPickupCountKey = (SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX + pickupType);
		SaveManager.SetInt(totalPickupCountKey, SaveManager.GetInt(totalPickupCountKey, 0) + 1);
		HUD.instance.StartCoroutine_Auto(HUD.instance.showItemCounter(pickupCount, ((exSprite)spriteNode.GetComponent(typeof(exSprite)))
			.GetCurrentElement().name));
	}
}
