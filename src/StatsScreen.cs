/*
 * Fills the statistics labels from saved counters whenever the screen is enabled; a missing key
 * shows as 0.
 */
using UnityEngine;

[System.Serializable]
public class StatsScreen : MonoBehaviour
{

	/// <summary>
	/// Each label is written once per enable and is not refreshed while the screen stays active.
	/// </summary>
	public exSpriteFont kilometerJumped;
	public exSpriteFont monstersKilled;
	public exSpriteFont coinsCatched;
	public exSpriteFont coinsSpent;
	public exSpriteFont rocketsFired;
	public exSpriteFont rocketJumps;
	public exSpriteFont deaths;
	public exSpriteFont catchedApples;
	public exSpriteFont catchedPears;
	public exSpriteFont catchedCarrots;
	public exSpriteFont catchedFishes;
	public exSpriteFont catchedBiscuits;
	public exSpriteFont catchedMuffins;
	public exSpriteFont catchedHamburgers;
	public exSpriteFont catchedHotdogs;
	public exSpriteFont catchedLifes;
	public exSpriteFont catchedRockets;
	public exSpriteFont usedSprings;
	public exSpriteFont usedPropellers;
	public exSpriteFont usedWings;
	public exSpriteFont usedChillis;
	public exSpriteFont usedShields;
	
	public virtual void OnEnable ()
	{
		// The stored total is shown with one truncated decimal: 123456 gives 123456/10000 = 12 and
		// (123456 % 10000)/1000 = 3, so the label reads "12.3", while 10500 reads "1.0".
		int statPoints = SaveManager.GetInt(SaveManager.KEY_TOTAL_JUMPED_STAT, 0);
		kilometerJumped.text = "" + (statPoints/10000) + "." + (statPoints%10000)/1000;
		// Each counter is appended to an empty string to turn the int into label text.
		monstersKilled.text = "" + SaveManager.GetInt(SaveManager.KEY_MONSTER_TOTAL_STAT, 0);
		coinsCatched.text = "" + SaveManager.GetInt(SaveManager.KEY_STAT_COINS_CATHCHED, 0);
		coinsSpent.text = "" + SaveManager.GetInt(SaveManager.KEY_STAT_COINS_SPENT, 0);
		rocketsFired.text = "" + SaveManager.GetInt(SaveManager.KEY_STAT_ROCKETS_FIRED, 0);
		rocketJumps.text = "" + SaveManager.GetInt(SaveManager.KEY_STAT_ROCKET_JUMPS, 0);
		deaths.text = "" + SaveManager.GetInt(SaveManager.KEY_STAT_DEATHS, 0);
		
		// Food counters join one shared key prefix with the PickupablesFactory food constant, so
		// each food type has its own saved key.
		catchedApples.text = "" + SaveManager.GetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX+PickupablesFactory.FO_APPLE, 0);
		catchedPears.text = "" + SaveManager.GetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX+PickupablesFactory.FO_PEAR, 0);
		catchedCarrots.text = "" + SaveManager.GetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX+PickupablesFactory.FO_CARROT, 0);
		catchedFishes.text = "" + SaveManager.GetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX+PickupablesFactory.FO_FISH, 0);
		catchedBiscuits.text = "" + SaveManager.GetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX+PickupablesFactory.FO_BISCUIT, 0);
		catchedMuffins.text = "" + SaveManager.GetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX+PickupablesFactory.FO_MUFFIN, 0);
		catchedHamburgers.text = "" + SaveManager.GetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX+PickupablesFactory.FO_HAMBURGER, 0);
		catchedHotdogs.text = "" + SaveManager.GetInt(SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX+PickupablesFactory.FO_HOTDOG, 0);
		// Power-up counters use a separate prefix with the matching power-up constant; the life
		// and rocket counts and the spring, propeller, wings, chili and shield counts all read
		// this kind of key.
		catchedLifes.text = "" + SaveManager.GetInt(SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX+PickupablesFactory.PO_LIFE, 0);
		catchedRockets.text = "" + SaveManager.GetInt(SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX+PickupablesFactory.PO_ROCKET, 0);
		usedSprings.text = "" + SaveManager.GetInt(SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX+PickupablesFactory.PO_SPRING, 0);
		usedPropellers.text = "" + SaveManager.GetInt(SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX+PickupablesFactory.PO_PROPELLER, 0);
		usedWings.text = "" + SaveManager.GetInt(SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX+PickupablesFactory.PO_WINGS, 0);
		usedChillis.text = "" + SaveManager.GetInt(SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX+PickupablesFactory.PO_CHILI, 0);
		usedShields.text = "" + SaveManager.GetInt(SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX+PickupablesFactory.PO_SHIELD, 0);
	}
	
	public virtual void Main ()
	{
	}
	
}
