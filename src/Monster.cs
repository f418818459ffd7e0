/*
 * Holds the state every monster type shares and handles its hits and death. Companion scripts
 * drive mVelocity while mIsDestroyed is false; after onDeath sets it, this Update spins the body
 * and lets it fall. A living monster tied to a platform follows that platform's anchor each frame.
 * onDeath also awards score, saves kill counters and checks kill missions.
 */
using UnityEngine;

[System.Serializable]
public class Monster : MonoBehaviour
{
    // Public members:

    public float velocityXAffect = 200;
    public float velocityYAffect = 1400;
    public float lifeAffect;
    public bool mIsDestroyed = false;

    public int mScoreRevard = 100;
    public AudioClip monsterShieldSound;

    public AudioClip[] monsterDeathSounds;

    // Private members:
    private Transform myTransform;
    public Vector3 mVelocity;
    float mAngle;
    float mAngularVelocity;
	
	public Platform parentPlatform =  null;
	public bool isMonsterSit =  false;
	
	public bool predefMonster = false;
	
	/// <summary>
	/// Platform id seen on the previous frame; -1 means none yet, which skips the id comparison.
	/// </summary>
	private int lastPlatformId = -1;

    public virtual void Awake()
    {
        myTransform = transform;
		
		// Only predefined monsters keep a platform assigned beforehand; all others start detached.
		if (!predefMonster)
			parentPlatform = null;
    }

    public virtual void Update()
    {
        if (mIsDestroyed)
        {
            mAngle += mAngularVelocity * Time.deltaTime;

            myTransform.rotation = Quaternion.Euler(0f, 0f, mAngle);

            // A downward pull of 2000 units/s² bends the upward death velocity into an arc; for
            // example, 800 up is spent after 0.4 s.
            mVelocity.y -= 2000f * Time.deltaTime;
            myTransform.position += mVelocity * Time.deltaTime;

  
        }
        else
		{
			// A change of the platform's id since the last frame drops the link, and so does an
			// inactive platform below.
			if (parentPlatform != null && lastPlatformId >= 0)
			if (parentPlatform.platformId != lastPlatformId)
				parentPlatform = null;
			
			if (parentPlatform!=null && parentPlatform.gameObject.active == false)
				parentPlatform = null;
			
			if (parentPlatform != null)
			{
				if (parentPlatform!=null && parentPlatform.gameObject.active == true)
				transform.position = new Vector3
				(
					parentPlatform.objectsAnchor.position.x, 
					parentPlatform.objectsAnchor.position.y, 
					transform.position.z
				);
				
				lastPlatformId = parentPlatform.platformId;
			}
		}
    }

    public virtual void onCollision(Transform _jumper)
    {
		// The checks run in order. A shield only plays a sound, and with neither shield nor
		// bloodlust the hit only emits particles at the jumper. Bloodlust without a shield kills
		// the monster, and with both the shield branch wins.
		if (((Jumper)(_jumper.GetComponent(typeof(Jumper)))).isPowerUpShieldEnable())
		{
            MusicManager.instance.PlayClip(monsterShieldSound);
		}
        else if (!((Jumper)(_jumper.GetComponent(typeof(Jumper)))).isBloodlust() && !((Jumper)(_jumper.GetComponent(typeof(Jumper)))).isPowerUpShieldEnable())
		{
			if (isMonsterSit)
				ParticlesManager.instance.EmitParticles(ParticlesManager.instance.monsterSitHitPS, 10, _jumper.position);
			else 
				ParticlesManager.instance.EmitParticles(ParticlesManager.instance.monsterFlyHitPS, 10, _jumper.position);
		}
        else if (((Jumper)(_jumper.GetComponent(typeof(Jumper)))).isBloodlust())
        {
            onDeath((myTransform.position - _jumper.position).normalized);
        }
    }

    public virtual void onRocketCollision(Transform _rocket)
    {
        if (!mIsDestroyed)
            onDeath((myTransform.position - _rocket.position).normalized);
    }

    public virtual void onDeath(Vector3 _dir)
    {
		if (isMonsterSit)
			ParticlesManager.instance.EmitParticles(ParticlesManager.instance.monsterSitHitPS, 10, myTransform.position);
		else 
			ParticlesManager.instance.EmitParticles(ParticlesManager.instance.monsterFlyHitPS, 10, myTransform.position);

        // Only the sign of x matters. A positive x flings the body right and up, spinning one way;
        // anything else, including a zero vector, flings it left with the opposite spin.
        if (_dir.x > 0)
        {
            mAngularVelocity = 360f;
            mVelocity = new Vector3(200, 800, 0);
        }
        else
        {
            mAngularVelocity = -360f;
            mVelocity = new Vector3(-200, 800, 0);
        }

        mIsDestroyed = true;
        // Disabling the collider stops further collision callbacks on the falling body.
        myTransform.collider.enabled = false;

        GameplayManager.instance.jumper.addScore(mScoreRevard);
        GameplayManager.instance.jumper.showFloatingSign
        (
            null,
            "+" + mScoreRevard,
            new Color(1.0f, 1.0f, 0.0f, 1.0f),
            transform.position
        );

        string key = SaveManager.KEY_MONSTER_LEVEL_STAT;
        int killsLevelCount = SaveManager.GetInt(key, 0) + 1;
        SaveManager.SetInt(key, killsLevelCount);

        // Save overall monster stats
        string totalKey = SaveManager.KEY_MONSTER_TOTAL_STAT;
        SaveManager.SetInt(totalKey, SaveManager.GetInt(totalKey, 0) + 1);

        // Random.Range with ints excludes its max, so the clip index is below the array length.
        int i = Random.Range(0, monsterDeathSounds.Length);
        MusicManager.instance.PlayClip(monsterDeathSounds[i]);

        // show kills count
        HUD.instance.StartCoroutine(HUD.instance.showItemCounter(killsLevelCount, "monster_icon"));
		
        // Mission check - monster kills
        if (killsLevelCount == 5)
            GameplayManager.instance.CheckSingleMission("mission_5monsters", 100);
		
		// Each mission is checked only on the kill that makes the count equal its threshold.
		if (killsLevelCount == 10)
			GameplayManager.instance.CheckSingleMission("mission_10monsters", 100);
		
		if (killsLevelCount == 15)
			GameplayManager.instance.CheckSingleMission("mission_15monsters", 100);
		
		if (killsLevelCount == 20)
			GameplayManager.instance.CheckSingleMission("mission_20monsters", 100);
		
		if (killsLevelCount == 25)
			GameplayManager.instance.CheckSingleMission("mission_25monsters", 100);
    }
}
