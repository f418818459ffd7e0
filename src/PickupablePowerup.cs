/*
 * Stand-alone powerup collectible that bobs around its sprite's starting position. When a jumper
 * picks it up, it applies the effect chosen by powerupType. It then records the pickup in the
 * per-level and total SaveManager counters and shows the level count on the HUD.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public class PickupablePowerup : MonoBehaviour
{
	//
	// Configuration
	//
	public int powerupType;
	//
	// Sound config
	//
	public AudioClip rocketPickupSound;
	public AudioClip lifePickupSound;
	//
	// Components
	//
	public Transform spriteNode;
	private float mAnimationTime;
	private Vector3 startPos;

	public virtual void Start()
	{
		mAnimationTime = UnityEngine.Random.value * Mathf.PI * 2;
		// Captured once, so the bob in Update is relative to the sprite's authored offset and not
		// to the origin.
		startPos = spriteNode.localPosition;
	}

	public virtual void Update()
	{
		mAnimationTime += Time.deltaTime;

		float yOffset = Mathf.Sin(mAnimationTime * 3);

		spriteNode.eulerAngles = new Vector3(0, 0, 8 * Mathf.Sin(mAnimationTime * 4));

		// Moves ±10 units around startPos.y; unlike PickupableFood, the x and z offsets are kept.
		spriteNode.localPosition = new Vector3(startPos.x, startPos.y + 10 * yOffset, startPos.z);
	}

	public virtual void OnPickup(Jumper _jumper)
	{
		if (powerupType == PickupablesFactory.PO_SHIELD)
			_jumper.enablePowerUpShield();
		else
		{
			if (powerupType == PickupablesFactory.PO_PROPELLER)
				_jumper.StartCoroutine_Auto(_jumper.enablePowerUpPropeller(-1));
			else
			{
				if (powerupType == PickupablesFactory.PO_WINGS)
					_jumper.StartCoroutine_Auto(_jumper.enablePowerUpWings(-1));
				else
				{
					if (powerupType == PickupablesFactory.PO_SPRING)
						_jumper.enablePowerUpJump(-1);
					else
					{
						if (powerupType == PickupablesFactory.PO_LIFE)
						{
							MusicManager.instance.PlayClip(lifePickupSound);
							_jumper.gainLife(0.5f);
							_jumper.showFloatingSign(null, "+50", new Color(1f, 0, 0, 1f), _jumper.transform.position);
						}
						else
						{
							if (powerupType == PickupablesFactory.PO_ROCKET)
							{
								MusicManager.instance.PlayClip(rocketPickupSound);
								_jumper.addRockets(2);
								_jumper.showFloatingSign(null, "+2", new Color(0.11f, 1, 0, 1), _jumper.transform.position);
							}
							else
							{
								if (powerupType == PickupablesFactory.PO_CHILI)
									_jumper.enablePowerUpChili();
								else
								{
									// An unknown type still reaches the stat update below.
									Debug.LogError("PickupablePowerUp -> wrong type selected");
								}
							}
						}
					}
				}
			}
		}
		string pickupCountKey = (SaveManager.KEY_POWERUP_LEVEL_STAT_PREFIX + powerupType);
		int pickupCount = SaveManager.GetInt(pickupCountKey, 0) + 1;
		SaveManager.SetInt(pickupCountKey, pickupCount);
		string totalPickupCountKey = (SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX + powerupType);
		SaveManager.SetInt(totalPickupCountKey, SaveManager.GetInt(totalPickupCountKey, 0) + 1);
		HUD.instance.StartCoroutine_Auto(HUD.instance.showItemCounter(pickupCount, ((exSprite)spriteNode.GetComponent(typeof(exSprite)))
			.GetCurrentElement().name));
	}

	/// <summary>
	/// Receives the OnDestroyPlatform message when it shares a GameObject with the Platform sending
	/// it, and removes the whole object.
	/// </summary>
	public virtual void OnDestroyPlatform()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
