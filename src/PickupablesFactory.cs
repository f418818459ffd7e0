/*
 * Central spawner for pickups and monsters, reached through the static instance set in Awake.
 * Pickups come from a pool of pickupPrefab copies prefilled with 10. CreateObject takes one from
 * the pool and configures its PickupableFood component with the sprite name and type code for the
 * requested constant. The two monster types are instantiated fresh from their prefabs, bypassing
 * the pool. DestroyPickup is the return path for pooled pickups. The static codes defined here are
 * the shared vocabulary PickupableFood uses to decide what a pickup does.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public class PickupablesFactory : MonoBehaviour
{
	//
	// Properties
	//
	public UnityEngine.Transform pickupPrefab;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so callers can reach the factory only while it
	/// exists.
	/// </summary>
	public static PickupablesFactory instance;

	public string coinSprite;

	/// <summary>
	/// Indexed 0..3 for apple, pear, carrot and fish in CreateObject, so it needs at least four
	/// entries; badFoodSprite likewise serves biscuit, muffin, hamburger and hotdog.
	/// </summary>
	public string[] goodFoodSprite;

	public string[] badFoodSprite;

	/// <summary>
	/// Indexed by GetGfxLevel, so the spring, propeller and wings arrays each need three entries,
	/// one per graphics level.
	/// </summary>
	public string[] springSprite;

	public string[] propellerSprite;

	public string[] wingsSprite;

	public string rocketSprite;

	public string shieldSprite;

	public string chiliSprite;

	public string lifeSprite;

	public UnityEngine.Transform monsterOnePrefab;

	public UnityEngine.Transform monsterTwoPrefab;

	public static int CO_COIN = 0x00;

	public static int FO_APPLE = 10;

	public static int FO_PEAR = 11;

	public static int FO_CARROT = 12;

	public static int FO_FISH = 13;

	public static int FO_BISCUIT = 14;

	public static int FO_MUFFIN = 15;

	public static int FO_HAMBURGER = 16;

	public static int FO_HOTDOG = 17;

	/// <summary>
	/// Range bounds used by PickupableFood.OnPickup; a new food code must fall between FO_APPLE and
	/// FO_HOTDOG to be handled as food.
	/// </summary>
	public static int FO_FOOD_FIRST = PickupablesFactory.FO_APPLE;

	public static int FO_FOOD_LAST = PickupablesFactory.FO_HOTDOG;

	public static int PO_ROCKET = 30;

	public static int PO_SPRING = 31;

	public static int PO_PROPELLER = 32;

	public static int PO_WINGS = 33;

	public static int PO_SHIELD = 34;

	public static int PO_CHILI = 35;

	public static int PO_LIFE = 36;

	/// <summary>
	/// Powerups follow the same rule with the range 30..36.
	/// </summary>
	public static int PO_POWRUP_FIRST = PickupablesFactory.PO_ROCKET;

	public static int PO_POWRUP_LAST = PickupablesFactory.PO_LIFE;
	//
	// monsters
	//
	public static int MO_FLY = 50;

	public static int MO_SIT = 51;
	//
	// objects
	//
	public static int OO_FALLING_STONE = 70;

	private GameObjectPool pickupsPool;

	public int currentLevel;

	public virtual void Awake()
	{
		instance = this;
		// The empty InitializeGameObject method is passed as the pool's initialisation callback.
		pickupsPool = new GameObjectPool(pickupPrefab.gameObject, 10, InitializeGameObject, true);
		pickupsPool.PrePopulate(10);
	}

	public virtual void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Unparents the pickup and clears its platform link and predefined flag before returning it to
	/// the pool. A reused instance then does not follow an old platform, and PickupableFood.Reset
	/// does not keep that platform.
	/// </summary>
	public virtual void DestroyPickup(GameObject _obj)
	{
		_obj.transform.parent = null;
		((PickupableFood)_obj.GetComponent(typeof(PickupableFood)))
			.parentPlatform = null;
		((PickupableFood)_obj.GetComponent(typeof(PickupableFood)))
			.predefPickup = false;
		pickupsPool.Unspawn(_obj);
	}

	public virtual void InitializeGameObject(GameObject target)
	{
	}

	/// <summary>
	/// Returns the graphics level (0, 1 or 2) for an upgrade level.
	/// </summary>
	/// <param name="_uplevel">
	/// A <see cref="System.Int32"/>
	/// </param>
	public virtual int GetGfxLevel(int _uplevel)
	{
		// Upgrade levels 0..2 map to 0, 3..5 to 1, and 6 and above to 2; for example, level 4
		// gives index 1. Negative levels map to 0.
		return _uplevel > 2 ? (_uplevel > 5 ? 2 : 1) : 0;
	}
	/// <summary>
	/// Create requested object
	/// </summary>
	/// <param name="type">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="GameObject"/>
	/// </returns>
	public virtual GameObject CreateObject(int type)
	{
		GameObject spriteInstance = null;
		// Monsters skip the pool because spriteInstance is replaced by a fresh prefab instance
		// below.
		if (type != PickupablesFactory.MO_SIT && type != PickupablesFactory.MO_FLY)
			spriteInstance = pickupsPool.Spawn(Vector3.zero, Quaternion.identity);
		if (type == CO_COIN)
			((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood))).SetSpriteAndType(coinSprite,
				type);
		else
		{
			if (type == FO_APPLE)
				((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
					.SetSpriteAndType(goodFoodSprite[0], type);
			else
			{
				if (type == FO_PEAR)
					((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
						.SetSpriteAndType(goodFoodSprite[1], type);
				else
				{
					if (type == FO_CARROT)
						((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
							.SetSpriteAndType(goodFoodSprite[2], type);
					else
					{
						if (type == FO_FISH)
							((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
								.SetSpriteAndType(goodFoodSprite[3], type);
						else
						{
							if (type == FO_BISCUIT)
								((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
									.SetSpriteAndType(badFoodSprite[0], type);
							else
							{
								if (type == FO_MUFFIN)
									((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
										.SetSpriteAndType(badFoodSprite[1], type);
								else
								{
									if (type == FO_HAMBURGER)
										((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
											.SetSpriteAndType(badFoodSprite[2], type);
									else
									{
										if (type == FO_HOTDOG)
											((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
												.SetSpriteAndType(badFoodSprite[3], type);
										else
										{
											if (type == PO_ROCKET)
												((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
													.SetSpriteAndType(rocketSprite, type);
											else
											{
												if (type == PO_SPRING)
													((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
														.SetSpriteAndType(springSprite[GetGfxLevel(SaveManager.GetInt(SaveManager.KEY_UPGRADE_SPRING, 0)
														)], type);
												else
												{
													if (type == PO_PROPELLER)
														((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
															.SetSpriteAndType(propellerSprite[GetGfxLevel(SaveManager.GetInt(SaveManager.KEY_UPGRADE_PROPELLER, 0))
															], type);
													else
													{
														if (type == PO_WINGS)
															((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
																.SetSpriteAndType(wingsSprite[GetGfxLevel(SaveManager.GetInt(SaveManager.KEY_UPGRADE_WINGS, 0)
																)], type);
														else
														{
															if (type == PO_SHIELD)
																((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
																	.SetSpriteAndType(shieldSprite, type);
															else
															{
																if (type == PO_CHILI)
																	((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
																		.SetSpriteAndType(chiliSprite, type);
																else
																{
																	if (type == PO_LIFE)
																		((PickupableFood)spriteInstance.GetComponent(typeof(PickupableFood)))
																			.SetSpriteAndType(lifeSprite, type);
																	else
																	{
																		if (type == MO_SIT)
																			spriteInstance =
																				(GameObject)GameObject.Instantiate(monsterOnePrefab.gameObject
																					, Vector3.zero, Quaternion.identity)
																				;
																		else
																		{
																			if (type == MO_FLY)
																				spriteInstance =
																					(GameObject)GameObject.Instantiate(monsterTwoPrefab.gameObject
																						, Vector3.zero, Quaternion.identity);
																			else
																				Debug.LogWarning("Pickupables Factory : Undefined object type !");
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return spriteInstance;
	}
}
