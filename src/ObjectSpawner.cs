/*
 * Chooses, by the player's height, what to spawn and how each new brick behaves. A height maps to
 * one of eleven levels through heightLimitLevels, and each level selects a row from the chance
 * tables. A roll from 0 to 100 is then walked along the row's running sum. timeForHeight gives a
 * per-level time value, spawnObject picks a spawn type, and spawnBrick sets a platform's break
 * state, tilt and movement.
 */
using UnityEngine;

[System.Serializable]
public class ObjectSpawner : MonoBehaviour {
	
    [System.NonSerialized]
    public static int HEIGHT_LIMIT_LEVELS_COUNT = 11;

    [System.NonSerialized]
    private static float[] heightLimitLevels = { 
        0, 5000, 10000, 15000, 20000, 25000, 30000, 35000, 40000, 45000, 50000 };

    [System.NonSerialized]
    private static float[] timeForHeights = { 
        200.0f, 100.0f, 30.0f, 10.0f, 7.5f, 5.0f, 2.5f };
	
	/// <summary>
	/// Four columns per level, one per brick state; each row sums to 100.
	/// </summary>
	private int[] brickBreakStateChance = {
        90, 10,  0,  0,
        90, 10,  0,  0,
        85, 15,  0,  0,
        85, 15,  0,  0,
        80, 15,  5,  0,
        70, 20, 10,  0,
        60, 20, 15,  5,
        50, 25, 20,  5,
        50, 25, 20,  5,
        45, 25, 20, 10,
        35, 25, 25, 15
    };
	
	private int[] movableBrickChance = { 
				0,  5,  7,  9, 11, 15, 25, 35, 40, 45, 50 
	};
	
	private int[] verticalMovableChance = { 
				50,  50,  40,  30,  20,  10,  12,  15,  20,  30,  50 
	};
	
	private int[] rotatedBrickChance = { 
				20,  20,  10,  15,  20,  25,  30,  30,  30,  30,  30 
	};
	
    // Spawn Chances
    [System.NonSerialized]
    private static float[] spawnChances = 
    {
        3, 0, 0, 0, 0, 0, 0,     10, 0,  0,  0,  10, 0, 0, 0,     1, 0, 0,
        4, 2, 0, 0, 0, 0, 0,     15, 0,  0,  0,  15, 0, 0, 0,     1, 0, 0,
        3, 3, 0, 0, 2, 0, 0.5f,  5,  10, 0,  0,  4,  9, 0, 0,     3, 0, 0,
        2, 2, 2, 1, 2, 0, 0.5f,  5,  10, 0,  0,  4,  9, 0, 0,     5, 0, 0,
        2, 2, 2, 1, 1, 1, 0.75f, 5,  10, 0,  0,  4,  9, 0, 0,     5, 2, 0,
        2, 2, 2, 1, 2, 1, 0.75f, 5,  5,  10, 0,  4,  4, 9, 0,     6, 3, 0,
        2, 2, 2, 1, 2, 1, 0.75f, 5,  5,  10, 0,  4,  4, 9, 0,     5, 5, 0,
        2, 2, 2, 1, 2, 1, 0,     5,  5,  10, 0,  4,  4, 9, 0.85f, 5, 5, 0,
        2, 2, 2, 1, 3, 1, 0.85f, 5,  5,  5,  10, 4,  4, 4, 9,     6, 6, 0,
        2, 2, 2, 2, 3, 2, 1,     5,  5,  5,  10, 4,  4, 4, 9,     7, 7, 3,
        2, 2, 2, 2, 4, 2, 1,     5,  5,  5,  10, 4,  4, 4, 9,     7, 7, 5
	};
	
    public virtual void Start()
    {
		
    }

    public virtual void Update()
    {
		
    }
	
    public virtual float timeForHeight(float _height)
    {
        // level is the last index whose limit the height exceeds. For example, 12000 passes 0,
        // 5000 and 10000, giving level 2, while a height of 0 or below stays at level 0.
        int level = 0;
        for (int i = 0; i < HEIGHT_LIMIT_LEVELS_COUNT; ++i)
            if (_height > heightLimitLevels[i])
                level = i;

        // Levels past the seven time entries reuse the last one, so 12000 returns 30 and any
        // height above 30000 returns 2.5.
        if (level >= timeForHeights.Length)
            level = timeForHeights.Length - 1;

        return timeForHeights[level];
    }

    public virtual ESpawnType spawnObject(float _height)
    {
        int level = 0;
        for (int i = 0; i < HEIGHT_LIMIT_LEVELS_COUNT; ++i)
            if (_height > heightLimitLevels[i])
                level = i;

        float random = Random.value*100;
        float accChance = 0;

        ESpawnType type = ESpawnType.ST_NONE;
		
		// rowLength is the row stride, and it has to match the 18 ESpawnType values used below.
		int rowLength = 18;
		
        // Each column of the 18-wide row is a weight, and the first column whose running sum
        // exceeds the roll wins, so zero weights never win. At level 0 the weights 3, 10, 10 and 1
        // sit in columns 0, 7, 11 and 15: a roll of 5 gives column 7, and any roll of 24 or more
        // gives ST_NONE.
        for (int j = 0; j < rowLength; ++j)
        {
            accChance += spawnChances[rowLength*level + j];
            if (random < accChance)
            {
                type = (ESpawnType)j;
                break;
            }
        }

        return type;
    }

    public virtual void doTest(float _height, int _count)
    {
        int[] counts = new int[(int)ESpawnType.ST_NONE + 1];

        for (int i = 0; i < _count; ++i)
        {
            ESpawnType type = spawnObject(_height);
            // The index relies on ESpawnType having values 0..17 for the columns, then ST_NONE.
            counts[(int)type]++;
        }

		for (int i = 0; i < counts.Length; ++i)
            Debug.Log(i + ". count " + counts[i]);
    }

    public virtual void spawnBrick(GameObject _brick, float _height)
    {
        // set brick state
        int level = 0;
        for (int i = 0; i < HEIGHT_LIMIT_LEVELS_COUNT; ++i)
            if (_height > heightLimitLevels[i])
                level = i;

        float random = Random.value*100;

        float accChance = 0;
        int brickState = 0;

        // The same running-sum walk runs over the brick state row. At level 0 a roll of 95 passes
        // 90 and stops at 100, giving state 1; because rows total 100, only a roll of exactly 100
        // falls through and leaves state 0.
        for (int j = 0; j < Platform.BRICK_STATES; ++j)
        {
            accChance += brickBreakStateChance[Platform.BRICK_STATES*level + j];                    
            if (random < accChance)
            {
                brickState = j;
                break;
            }
        }

        ((Platform)_brick.GetComponent(typeof(Platform))).setBrickState(brickState);
		
		
		random = Random.value * 100;
        // A rotated brick tilts 15 degrees either way with equal odds. Otherwise the angle is set
        // to 0, so every call assigns a tilt.
        if (random < rotatedBrickChance[level])
        {
			random = Random.value * 100;
			if (random < 50)
				((Platform)_brick.GetComponent(typeof(Platform))).setRotatedWithAngle(15);
			else
				((Platform)_brick.GetComponent(typeof(Platform))).setRotatedWithAngle(-15);
		}
		else
		{
			((Platform)_brick.GetComponent(typeof(Platform))).setRotatedWithAngle(0);
		}

		
        random = Random.value * 100;
        if (random < movableBrickChance[level])
		{
			// move brick
			random = Random.value * 100;
			if (random < verticalMovableChance[level])
				((Platform)_brick.GetComponent(typeof(Platform))).setMovableVertically(Config.screenHeight * 0.2f);
			else
				((Platform)_brick.GetComponent(typeof(Platform))).setMovableHorizontally();
		}
    }
}
