using System;

/// <summary>
/// What ObjectSpawner rolls for a platform. The first 18 values are the columns of its spawn-chance
/// table, in order; ST_NONE is a roll that hits no column.
/// </summary>
[Serializable]
public enum ESpawnType
{
	ST_POWERUP_ROCKET,
	ST_POWERUP_SPRING,
	ST_POWERUP_PROPELLER,
	ST_POWERUP_WINGS,
	ST_POWERUP_SHIELD,
	ST_POWERUP_CHILI,
	ST_POWERUP_LIFE,
	ST_FOOD_GOOD_LVL1,
	ST_FOOD_GOOD_LVL2,
	ST_FOOD_GOOD_LVL3,
	ST_FOOD_GOOD_LVL4,
	ST_FOOD_BAD_LVL1,
	ST_FOOD_BAD_LVL2,
	ST_FOOD_BAD_LVL3,
	ST_FOOD_BAD_LVL4,
	ST_MONSTER_SIT,
	ST_MONSTER_FLY,
	ST_FALLING_STONE,
	ST_NONE
}
