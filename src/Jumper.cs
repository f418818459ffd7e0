/*
 * Runs the player character of a vertical jumping game. Each frame Update reads tilt or arrow keys
 * into horizontal acceleration and applies gravity minus any jet power to the velocities. It then
 * wraps x across the screen edges and, while falling, tests the start pad and spawned platforms
 * for a landing. A landing goes through stepOnBrick, which clamps a bounce speed by fat state and
 * starts the jump coroutine, and that coroutine applies the speed after a short animation delay.
 * Trigger contacts route pickups and monsters into the food, life and power-up methods, which
 * share flags, counters and jetPower and end themselves through timed coroutines. Start calls
 * Reset, which restores every field and reads upgrade levels from SaveManager, and the jumper
 * stays inactive until its first jump.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

/* Main game object Jumper*/
public class Jumper : MonoBehaviour
{
	
	/// <summary>
	/// Reset copies this into mGravity, and Update subtracts (mGravity - jetPower) per second from
	/// mVelocityY, so any jetPower above this value makes the jumper accelerate upward.
	/// </summary>
	public float GRAVITY = 2000.0f;
	/// <summary>
	/// Base bounce speed: stepOnBrick scales it by minJumpSpeed and maxJumpSpeed for the current
	/// fat state, and the end of a boost uses it as a floor for vertical velocity.
	/// </summary>
	public float JUMP_SPEED = 1400.0f;
	/// <summary>
	/// Vertical velocity set at once when the propeller or wings power-up starts.
	/// </summary>
	public float POWER_JUMP_SPEED = 1200.0f;
	/// <summary>
	/// Upward velocity given by performCucumberDeath before the body falls away.
	/// </summary>
	public float DEAD_JUMP_SPEED = 1200.0f;

	[NonSerialized]
	public static int JUMPER_FAT_STATES = 5;
	[NonSerialized]
	public static float MIN_FAT_VALUE = 0.0f;
	[NonSerialized]
	public static float MAX_FAT_LIMIT = 5.0f;
	
	/// <summary>
	/// Caps mRocketCounter only inside addRockets; the saved additional rockets are not capped
	/// here.
	/// </summary>
	public int MAX_ROCKET_VALUE = 99;
	
	public int JUMPER_FACES = 7;
	
	[NonSerialized]
	public static int FACE_NEUTRAL = 1;
	[NonSerialized]
	public static int FACE_HAPPY = 2;
	[NonSerialized]
	public static int FACE_HAPPY_MORE = 3;
	[NonSerialized]
	public static int FACE_TIRED = 4;
	[NonSerialized]
	public static int FACE_SCARED = 5;
	[NonSerialized]
	public static int FACE_CHILI = 6;
	[NonSerialized] 
	public static int FACE_ILL = 7;
	[NonSerialized]
	public static int FACE_SAD;
	
	public Transform floatingSpritePrefab;
	public Transform floatingFontPrefab;
	public ParticleSystem chiliSmokePS;
	public ParticleSystem propellerSmokePS;

	public ParticleSystem boost10kPS;
	public ParticleSystem boostStartEnd10kPS;
	public ParticleSystem boost20kPS;
	public ParticleSystem boostStartEnd20kPS;
	public ParticleSystem boost30kPS;
	public ParticleSystem boostStartEnd30kPS;
	public ParticleSystem boost40kPS;
	public ParticleSystem boostStartEnd40kPS;
	public ParticleSystem boost50kPS;
	public ParticleSystem boostStartEnd50kPS;

	public ParticleSystem itemWingsSmokePS;
	public ParticleSystem itemWingsExplosionPS;

	/// <summary>
	/// Absolute Time.time at which the current face expires; _switchFace compares it with its own
	/// copy to tell whether a newer face was set meanwhile.
	/// </summary>
	private float mFaceSwitchTime = 0;

	/// <summary>
	/// Indexed by fat state in stepOnBrick, where it turns the landing fall speed into the raw
	/// bounce speed before clamping.
	/// </summary>
	public float[] velocityToJumpMod;
	
	/// <summary>
	/// Each upgrade table has 11 entries, indexed by saved levels 0 to 10. Here the value is the
	/// minimum upward velocity after a rocket jump.
	/// </summary>
	public static float[] rocketJumpUpgrade = new float[]{1600f, 1700f, 1800f,1900f, 2000f, 2100f, 2200f,2300f, 2400f, 2500f, 2600f};
	/// <summary>
	/// Multiplies the whole spring jump vector; level 0 gives 1.6 times the normal bounce.
	/// </summary>
	public static float[] springJumpUpgrade = new float[]{1.6f, 1.7f, 1.8f,1.9f, 2.0f, 2.1f, 2.2f,2.3f, 2.4f, 2.5f, 2.6f};
	
	/// <summary>
	/// Propeller jetPower per level. With GRAVITY 2000, level 0 gives zero net acceleration, so the
	/// jumper rises at a steady POWER_JUMP_SPEED; level 10 (4500) gives +2500 per second.
	/// </summary>
	public static float[] propellerUpgrade = new float[]{2000f, 2250f, 2500f, 2750f, 3000f, 3250f, 3500f, 3750f, 4000f, 4250f, 4500f};
	/// <summary>
	/// Seconds the normal wings power-up lasts; the shield and chili tables below are likewise
	/// durations in seconds.
	/// </summary>
	public static float[] wingsUpgrade=new float[]{1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f, 6f};
	public static float[] shieldUpgrade=new float[]{10f, 12f, 14f, 16f, 18f, 20f, 22f, 24f, 26f, 28f, 30f};
	public static float[] chiliUpgrade=new float[]{4f, 4.5f, 5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f};
	/// <summary>
	/// Starting and maximum life per upgrade level; level 0 gives 1.0.
	/// </summary>
	public static float[] lifeUpgrade=new float[]{1f,1.2f,1.4f,1.6f,1.8f,2f,2.2f,2.4f,2.6f,2.8f,3f};
	
	/// <summary>
	/// Multiplies the bounce speed in stepOnBrick: 0.8 while ill, 1.0 otherwise.
	/// </summary>
	public float mIllVelMod;
	
	/// <summary>
	/// Per-fat-state multipliers of JUMP_SPEED that bound the bounce speed; each needs an entry for
	/// every fat state from 0 to 4.
	/// </summary>
	public float[] minJumpSpeed;
	public float[] maxJumpSpeed;

	public Transform easterEggNode;
	public Transform easterEggHandL;
	public Transform easterEggHandR;

	public Transform easterBunnyNode;
	public Transform easterBunnyEarL;
	public Transform easterBunnyEarR;

	public Transform displayObject;
	public Transform pHairSprite;
	public Transform pHandLSprtite;
	public Transform pHandRSprtite;

	public Transform[] pWingsSprite;
	/// <summary>
	/// Chosen in Reset from the wings upgrade level (0 to 2) and used to pick which pWingsSprite
	/// entry is shown and moved.
	/// </summary>
	private int wingsLvl = 0;
	
	public Transform[] pHelmetSprite;
	private int helmetLvl = 0;
	
	public Transform[] pFaceSprite;
	public Transform[] pFatStateSprite;//fat state
	public Transform[] pBunnyFatStateSprite;
	public Transform pShield;
	public Transform pChiliGlow;
	public Transform pIllGlow;

	private Transform myTransform;
	private Rigidbody myRigidbody;
	private BoxCollider myCollider;
	
	/// <summary>
	/// Index into pFaceSprite of the face now shown.
	/// </summary>
	private int mCurrentFace;
	
	/// <summary>
	/// Upward thrust that offsets gravity in Update. Boost, propeller and wings set it, and their
	/// disable paths set it back to 0.
	/// </summary>
	public float jetPower;
	/// <summary>
	/// Zero means no boost is active; otherwise it is the local y height the boost carries the
	/// jumper to.
	/// </summary>
	public int boostTargetHeight = 0;
	
	public float mVelocityY = 0;
	public float mVelocityX = 0;
	public float mAccelerationX = 0;
	
	/// <summary>
	/// False after Reset and set true by jump, so Update does nothing until the first jump.
	/// </summary>
	private bool mIsActive = true;
	
	public AudioClip[] mHappySounds;
	private int mHappySoundId = 0;
	public AudioClip boostJingle;
	public AudioClip[] mPierdSounds;
	public AudioClip[] mHitSounds;
	
	public AudioClip mShieldPowerupSound;
	public AudioClip mChiliPowerupSound;
	public AudioClip mChiliPowerupEndSound;
	public AudioClip mPropellerPowerupSound;
	public AudioClip mWingsPowerupSound;
	public AudioClip mWingsJetPowerupSound;
	public AudioClip mSpringPowerupSound;
	public AudioClip mChiliJumpSound;
	public AudioClip[] mTiredSounds;
	
	public AudioClip lifePickupSound;
	
	private int mCurrentFatState = 0;
	public bool isClothEasterBunny = false;
	public bool isClothEasterEgg = false;
	
	private int mHealthyFoodCombo = 0;
	
	/// <summary>
	/// Fat from MIN_FAT_VALUE to MAX_FAT_LIMIT; its integer part is the fat state, and Update lets
	/// it decay over time.
	/// </summary>
	private float mFatCounter = MIN_FAT_VALUE;
	private float mLifeCounter = 1;
	private float  mMaxLife = 1;
	
	private bool mIsDead = false;
	/// <summary>
	/// Set by performCucumberDeath. It stops leaning and landing while the body keeps moving under
	/// gravity.
	/// </summary>
	private bool mFallDownDeath = false;
	
	private int mCurrentScore = 0;
	private int mBonusScore=0;
	
	/// <summary>
	/// Highest whole height reached so far; the score only rises past it.
	/// </summary>
	private int mLastPosY;
	
	/// <summary>
	/// World position of displayObject before this frame's move; collisionWithBrick compares it
	/// with the new position to detect crossing a platform top.
	/// </summary>
	private Vector3 prevPosition;
	private float mAnimationTime;
	
	/// <summary>
	/// True if either the per-run rockets or the saved extra rockets remain.
	/// </summary>
	public bool HaveRockets()
	{
		return mRocketCounter>0 || mAdditionalRockets>0;
	}
	
	/// <summary>
	/// Spends per-run rockets first. Only saved extras are written back to SaveManager, so they
	/// persist across runs.
	/// </summary>
	public void DecraseRocketCount()
	{
		if(mRocketCounter>0)
			mRocketCounter--;
		else if(mAdditionalRockets>0)
		{
			mAdditionalRockets--;
			SaveManager.SetInt(SaveManager.KEY_ADDITIONAL_ROCKETS, mAdditionalRockets);
		}
	}
	
	/// <summary>
	/// Picks one of five particle bands by target height; for example, 25000 falls in the 30k band.
	/// Above 50000 no particles play, but the boost still starts. Update then holds jetPower while
	/// below the target, and monster spawning stays off until OnBoostDisable.
	/// </summary>
	public void EnableBoost(int _targetHeight)
	{
		if(_targetHeight <= 10000)
		{
			boost10kPS.Play();
			boostStartEnd10kPS.Emit(20);
		}
		else if(_targetHeight <= 20000)
		{
			boost20kPS.Play();
			boostStartEnd20kPS.Emit(20);
		}
		else if(_targetHeight <= 30000)
		{
			boost30kPS.Play();
			boostStartEnd30kPS.Emit(20);
		}
		else if(_targetHeight <= 40000)
		{
			boost40kPS.Play();
			boostStartEnd40kPS.Emit(20);
		}
		else if(_targetHeight <= 50000)
		{
			boost50kPS.Play();
			boostStartEnd50kPS.Emit(20);
		}
		
		boostTargetHeight = _targetHeight;
		MusicManager.instance.PlayClip(mChiliPowerupSound);
		MusicManager.instance.FadeOutMusic();
		MusicManager.instance.PlayLoopClip(boostJingle, false);
		PlatformSpawner.instance.spawningMonstersEnabled = false;
	}
	/// <summary>
	/// Must read the same boostTargetHeight that EnableBoost used, so the matching particle band is
	/// stopped. That is why the field is zeroed only at the end.
	/// </summary>
	public void OnBoostDisable()
	{
		if(boostTargetHeight <= 10000)
		{
			boost10kPS.Stop();
			boostStartEnd10kPS.Emit(20);
		}
		else if(boostTargetHeight <= 20000)
		{
			boost20kPS.Stop();
			boostStartEnd20kPS.Emit(20);
		}
		else if(boostTargetHeight <= 30000)
		{
			boost30kPS.Stop();
			boostStartEnd30kPS.Emit(20);
		}
		else if(boostTargetHeight <= 40000)
		{
			boost40kPS.Stop();
			boostStartEnd40kPS.Emit(20);
		}
		else if(boostTargetHeight <= 50000)
		{
			boost50kPS.Stop();
			boostStartEnd50kPS.Emit(20);
		}
		
		MusicManager.instance.PlayClip(mChiliPowerupSound);
		MusicManager.instance.FadeInMusic();
		MusicManager.instance.StopLoopClip(true);
		PlatformSpawner.instance.spawningMonstersEnabled = true;
		jetPower=0;
		boostTargetHeight=0;
	}
	
	/// <summary>
	/// Landing test. It requires the jumper not to have moved up this frame and x to lie within the
	/// brick's bounds. It also requires a crossing from at or above the brick centre to at or below
	/// its top. On a hit it lifts myTransform by the overshoot: a top at 100 and a current y of 95
	/// give distanceNew -5, so y rises by 5.
	/// </summary>
	public bool collisionWithBrick(Transform _brick)
	{
		Vector3 currentPosition=displayObject.position;
		if(prevPosition.y >= currentPosition.y)
		{
			// A hard cast: a brick whose collider is not a BoxCollider throws InvalidCastException
			// here.
			BoxCollider box=(BoxCollider)_brick.GetComponent<Collider>();


			float minX=box.bounds.min.x;
			float maxX=box.bounds.max.x;
			
			
			if(minX <= currentPosition.x && maxX >= currentPosition.x)
			{		
				// The old distance is measured to the centre, not the top, so a previous position
				// between the centre and the top still counts as coming from above.
				float distanceOld=prevPosition.y - box.bounds.center.y;
				float distanceNew=currentPosition.y - (box.bounds.center.y + box.bounds.extents.y);
				
				if(distanceOld >= 0 && distanceNew <= 0)
				{
					float finalY=myTransform.position.y-distanceNew;
					Vector3 finalPos=myTransform.position;
					finalPos.y=finalY;
					myTransform.position=finalPos;
					//already falling down and got to brick
					return true;
				}
			}
		}
		
		return false;
	}
	
	private bool mIsInvulnerable = false;
	private float mInvulnerabilitySwitchTime = 0;
	private float mRocketLockTime = 0;
	
	private float mRotationZ = 0;
	private float mGravity;
	
	private bool mInvertedSteering = false;
	
	/// <summary>
	/// Caches the transform and colliders before Reset, which depends on myTransform.
	/// </summary>
	public void Start()
	{

		myTransform = transform;

		myCollider = myTransform.GetComponent<Collider>() as BoxCollider;

		myRigidbody = myTransform.rigidbody;
		Reset();
	}

	bool isPowerUpJumpEnable = false;
	bool isPowerUpPropellerEnable = false;
	bool mIsPowerUpShieldEnable = false;
	bool isPowerUpWingsEnable = false;
	bool isPowerUpChiliEnable = false;
	bool mIsIll = false;

	private int mPowerUpChiliCounter = 0;
	private int mPowerUpShieldCounter = 0;
	private int mIllnessCounter = 0;
	
	private bool mIsPowerUpEnable = false;
	private float mPowerUpEnableTime = 0.0f; //time in seconds
	
	/// <summary>
	/// Three rockets each run, restored by Reset; mAdditionalRockets is loaded from and saved to
	/// SaveManager.
	/// </summary>
	private int mRocketCounter = 3;
	private int mAdditionalRockets = 0;
	
	private bool mBloodlust = false;
	private float mBloodlustTime = 0;
	
	private float mShieldTime = 0;
	

	/// <summary>
	/// Restores all run state, so it must be able to run again for a new game. It also loads the
	/// costume and upgrade levels from SaveManager before any visuals depend on them.
	/// </summary>
	public virtual void Reset ()
	{		
		mAnimationTime = 0;
		boostTargetHeight=0;
		
		isClothEasterBunny = false;
		isClothEasterEgg = false;
		
		// A saved cloth name may match the egg or bunny key. The egg hides hair and hands; the
		// bunny hides hair.
		string clothName = SaveManager.GetString(SaveManager.KEY_CLOTH_EQUIPED_NAME_KEY, null);
		
		if(!string.IsNullOrEmpty(clothName))
		{
			if(SaveManager.KEY_CLOTH_EASTER_EGG == clothName)
				isClothEasterEgg = true;
						
			if(SaveManager.KEY_CLOTH_EASTER_BUNNY == clothName)
				isClothEasterBunny = true;
		}

		upgradeLevelRockets = SaveManager.GetInt(SaveManager.KEY_UPGRADE_ROCKETS, 0);
		upgradeLevelSpring = SaveManager.GetInt(SaveManager.KEY_UPGRADE_SPRING, 0);
		upgradeLevelPropeller = SaveManager.GetInt(SaveManager.KEY_UPGRADE_PROPELLER, 0);
		upgradeLevelWings = SaveManager.GetInt(SaveManager.KEY_UPGRADE_WINGS, 0);
		upgradeLevelShield = SaveManager.GetInt(SaveManager.KEY_UPGRADE_SHIELD, 0);
		upgradeLevelChili = SaveManager.GetInt(SaveManager.KEY_UPGRADE_CHILI, 0);
		upgradeLevelLife = SaveManager.GetInt(SaveManager.KEY_UPGRADE_LIFE, 0);




		// Maps upgrade level to sprite tier: levels 0 to 2 give 0, 3 to 5 give 1, 6 and above give
		// 2 (so level 4 gives 1). The same mapping is used for helmets below.
		if(upgradeLevelWings<=2)
			wingsLvl=0;
		else if(upgradeLevelWings<=5)
			wingsLvl=1;
		else
			wingsLvl=2;
		
		if(upgradeLevelPropeller<=2)
			helmetLvl=0;
		else if(upgradeLevelPropeller<=5)
			helmetLvl=1;
		else
			helmetLvl=2;
		
		mAdditionalRockets = SaveManager.GetInt(SaveManager.KEY_ADDITIONAL_ROCKETS, 0);
		
		displayObject.rotation = Quaternion.identity;
		displayObject.localScale = Vector3.one;
		
		Vector3 dispPos = displayObject.localPosition;
		dispPos.y = -55;
		displayObject.localPosition = dispPos;
		
		// Places the jumper near the screen bottom: a screenHeight of 960 gives 960*0.5/0.75 - 115
		// = 525, so y is -525.
		myTransform.localPosition = new Vector3(0,-(Config.screenHeight *0.5f / 0.75f - 115),0);//screen height in this moment
		myTransform.gameObject.SetActiveRecursively(true);
		myTransform.gameObject.layer = LayerMask.NameToLayer("Player");
		
		prevPosition = myTransform.position;
		
		mBloodlust = false;
		mBloodlustTime = 0;
		if(isClothEasterEgg)
		{
			easterEggNode.gameObject.SetActiveRecursively(true);
			
			pHairSprite.gameObject.SetActiveRecursively(false);
			pHandLSprtite.gameObject.SetActiveRecursively(false);
			pHandRSprtite.gameObject.SetActiveRecursively(false);
		}
		else
		{
			easterEggNode.gameObject.SetActiveRecursively(false);
			
			pHairSprite.gameObject.SetActiveRecursively(true);
			pHandLSprtite.gameObject.SetActiveRecursively(true);
			pHandRSprtite.gameObject.SetActiveRecursively(true);
		}
		
		if(isClothEasterBunny)
		{
			easterBunnyNode.gameObject.SetActiveRecursively(true);
			
			pHairSprite.gameObject.SetActiveRecursively(false);
		}
		else
		{
			easterBunnyNode.gameObject.SetActiveRecursively(false);
			pHairSprite.gameObject.SetActiveRecursively(true);
		}
		
		foreach(Transform t in pHelmetSprite)
			t.gameObject.SetActiveRecursively(false);
		
		foreach(Transform t in pWingsSprite)
			t.gameObject.SetActiveRecursively(false);
		
		foreach(Transform t in pFatStateSprite)
			t.gameObject.SetActiveRecursively(false);
		
		foreach(Transform t in pBunnyFatStateSprite)
			t.gameObject.SetActiveRecursively(false);
		
		foreach(Transform t in pFaceSprite)
			t.gameObject.SetActiveRecursively(false);
		
		pShield.gameObject.SetActiveRecursively(false);
		pChiliGlow.gameObject.SetActiveRecursively(false);
		pIllGlow.gameObject.SetActiveRecursively(false);
		
		mCurrentFatState = 0;
		mFatCounter = MIN_FAT_VALUE;
		
		// upgradeLevelLife must be 0 to 10 for this table lookup.
		mLifeCounter = lifeUpgrade[upgradeLevelLife]; 
		mMaxLife = mLifeCounter;
		
		mRocketCounter = 3;
		mRocketLockTime = 0;
		
		mIsInvulnerable = false;
		mInvulnerabilitySwitchTime = 0;
		
		// mBloodlust was cleared above; setCurrentFatState returns early while it is set, so this
		// order lets the fat sprite be applied.
		setCurrentFatState(mCurrentFatState);
		setCurrentFaceState(FACE_NEUTRAL, 0);
		
		mVelocityY = 0;
		mVelocityX = 0;
		mCalculatedJumpSpeed = new Vector3(0,0,0);
		mJumpStarted = false;
		
		// Update stays idle until jump sets this back to true.
		mIsActive = false;
		
		myTransform.localScale = Vector3.one;
		myTransform.rotation = Quaternion.identity;

		pHairSprite.rotation = Quaternion.identity;
		pHandLSprtite.rotation = Quaternion.identity;
		pHandRSprtite.rotation = Quaternion.identity;
		easterEggHandL.rotation = Quaternion.identity;
		easterEggHandR.rotation = Quaternion.identity;
		easterBunnyEarL.rotation = Quaternion.identity;
		easterBunnyEarR.rotation = Quaternion.identity;
		
		mHealthyFoodCombo = 0;
		
		mBonusScore=0;
		jetPower=0;
		mCurrentScore = 0;
		mLastPosY = 0;
		
		isPowerUpJumpEnable = false;
		isPowerUpPropellerEnable = false;
		mIsPowerUpShieldEnable = false;
		isPowerUpWingsEnable = false;
		mIsPowerUpEnable = false;
		mIsIll = false;
		mIllVelMod = 1.0f;
		
		mPowerUpEnableTime = 0.0f;
		// Hiding the shield is a coroutine: the off animation plays, and the sprite is hidden
		// after 0.5 s.
		StartCoroutine( disablePowerUpShield() );
		disablePowerUpPropeller(false);
		disablePowerUpWings(false);
		disablePowerUpChili(false);
		
		mPowerUpChiliCounter = 0;
		mPowerUpShieldCounter = 0;
		mIllnessCounter = 0;
		
		mShieldTime = 0;
		
		mAccelerationX = 0;
		
		mIsDead = false;
		mFallDownDeath = false;
		
		mInvertedSteering = false;
		// Restores the sign that inverseGravity may have flipped.
		mGravity = GRAVITY;
		
		mHappySoundId = 0;
	}
	
	/// <summary>
	/// Keys override tilt. The factor 15*480 = 7200 means a tilt of 0.25 gives 1800, the same as a
	/// held key. Inverted steering flips both.
	/// </summary>
	public virtual void UpdateInput()
	{
		int mult = 1;

		
		if(mInvertedSteering)
			mult = -1;
		
		// The game is locked to portrait, where left/right tilt is the x axis.
		float tilt = Input.acceleration.x;
		
		mAccelerationX = 15 * 480 * mult * tilt;
		
		if(Input.GetKey("left") || Input.GetKey("a"))
			mAccelerationX = -mult * 1800.0f;
		else if(Input.GetKey("right")  || Input.GetKey("d"))
			mAccelerationX = mult  * 1800.0f;
	}

	/// <summary>
	/// Adds this run's height to the total and counts the death. The count is read before the
	/// increment, so the tutorial is switched off on the third death.
	/// </summary>
	public virtual void OnDeath ()
	{
		mIsDead = true;
		GameplayManager.instance.StartCoroutine(GameplayManager.instance.PlayDeathJingle());

		SaveManager.SetInt(SaveManager.KEY_TOTAL_JUMPED_STAT, SaveManager.GetInt(SaveManager.KEY_TOTAL_JUMPED_STAT, 0) + mCurrentScore);
		int deaths = SaveManager.GetInt(SaveManager.KEY_STAT_DEATHS, 0);
		SaveManager.SetInt(SaveManager.KEY_STAT_DEATHS, deaths + 1);
		
		if(deaths == 2)
			SaveManager.SetInt(SaveManager.KEY_TUTORIAL_ENABLED, 0);
	}
	
	public virtual void DeactivateJumper ()
	{
		myTransform.gameObject.SetActiveRecursively(false);
	}
	
	public virtual bool IsDead ()
	{
		return mIsDead;
	}
	
	public virtual bool IsActive ()
	{
		return mIsActive;
	}

	public virtual bool IsFallingDown()
	{
		return mFallDownDeath;
	}
	
	public virtual int GetScore ()
	{
		return mCurrentScore;
	}
	
	public virtual int GetBonusScore()
	{
		return mBonusScore;
	}
	
	public virtual int GetRocketsCount ()
	{
		return mRocketCounter;
	}
	
	public virtual float GetLife ()
	{
		return mLifeCounter;
	}
	
	public virtual float GetMaxLife ()
	{
		return mMaxLife;
	}
	
	public virtual float GetFat ()
	{
		return mFatCounter;
	}
	
	public virtual int GetAdditionalRocketsCount ()
	{
		return mAdditionalRockets;
	}
	
	public virtual void Update()
	{
		if(IsActive())
		{
			if(!IsDead())
			{
				mAnimationTime += Time.deltaTime;
				UpdateInput();
				
				// Steering is stronger (1.8 instead of 1.5) when the input pushes against the
				// current motion, so reversing is quicker than speeding up.
				float mult = 1.5f;
				
				if((mAccelerationX <0 && mVelocityX >0) || (mAccelerationX > 0 && mVelocityX < 0))
					mult = 1.8f;
				
				mVelocityX += mAccelerationX * Time.deltaTime * mult;
				// Horizontal speed is held within ±1000 before air resistance.
				if(mVelocityX > 1000)
					mVelocityX = 1000;
				if(mVelocityX < -1000)
					mVelocityX = -1000;
				
				float targetZRot = 0;
				
				// The lean target is ±15 degrees once |acceleration| exceeds 600; the lean eases
				// toward it at a rate of 5 per second.
				if(mAccelerationX > 600)
					targetZRot = 15;
				else if(mAccelerationX < -600)
					targetZRot = -15;
				
				if(!mFallDownDeath)
				{
					mRotationZ += (targetZRot - mRotationZ) * Time.deltaTime * 5;
					
					if(mRotationZ >15)
						mRotationZ = 15;
					else if(mRotationZ < -15)
						mRotationZ = -15;
					
					displayObject.rotation = Quaternion.AngleAxis(-mRotationZ, Vector3.forward);
				}

			// Height is the truncated local y, which drives the boost, the score and the boost
			// end.
			int currentHeight=(int)myTransform.localPosition.y;

			// While below the target, jetPower 2500 gives +500 net with default gravity. In the
			// last 10 percent (for a target of 20000, the final 2000 units), velocity decays by
			// deltaTime each frame but never below JUMP_SPEED.
			if(boostTargetHeight!=0 && currentHeight<boostTargetHeight)
			{
				jetPower=2500;
				int distanceToBoostEnd=(boostTargetHeight-currentHeight);
				
				if(distanceToBoostEnd<boostTargetHeight*0.1f)
				{
					mVelocityY-=mVelocityY*Time.deltaTime;
					
					if(mVelocityY<JUMP_SPEED)
						mVelocityY=JUMP_SPEED;
				}
				
			}
			
			
			// Passing the target ends the boost, restores music and monster spawning, and clears
			// jetPower.
			if( currentHeight>boostTargetHeight && boostTargetHeight>0)
			{
				OnBoostDisable();
			}




				
				// The score is the best height reached; bonus points are kept separately in
				// mBonusScore.
				if(currentHeight > mLastPosY)
				{
					mCurrentScore = currentHeight;
					
					mLastPosY = currentHeight;
				}
			}
			
			// From here on, code also runs after death, so a dead jumper keeps falling and
			// wrapping.
			mVelocityY -= ( mGravity - jetPower)* Time.deltaTime;
			
			// Removes a fraction of x velocity each frame, capped at 1 for long frames. At
			// deltaTime 0.02 the factor is 0.072, so 7.2 percent is lost.
			float airResFactor = Time.deltaTime * 3.6f;
			if(airResFactor>1) 
				airResFactor=1;
							
			mVelocityX -= mVelocityX * airResFactor;
			
			// Hair and hands swing 0.05 degrees per unit of x velocity, so 1000 gives 50 degrees;
			// the costume parts copy these rotations.
			pHairSprite.rotation = Quaternion.AngleAxis(mVelocityX * 0.05f, Vector3.forward);
			pHandLSprtite.rotation = Quaternion.AngleAxis(transform.localRotation.eulerAngles.z + mVelocityX * 0.05f, Vector3.forward);
			pHandRSprtite.rotation = pHandLSprtite.rotation;
			
			if(isClothEasterEgg)
			{
				easterEggHandL.rotation = pHandLSprtite.rotation;
				easterEggHandR.rotation = pHandLSprtite.rotation;
			}
			
			if(isClothEasterBunny)
			{
				easterBunnyEarL.rotation = pHairSprite.rotation;
				easterBunnyEarR.rotation = pHairSprite.rotation;
			}
			
			// Recorded before the move so collisionWithBrick can see this frame's path.
			prevPosition = displayObject.position;
			myTransform.localPosition = myTransform.localPosition + new Vector3(mVelocityX * Time.deltaTime, mVelocityY * Time.deltaTime, 0);
			
			
			// Wraps horizontally by one screen width: with a width of 640, x = 330 becomes -310.
			if(myTransform.position.x > Config.screenWidth * 0.5f)
			{
				float finalX= myTransform.position.x - Config.screenWidth;
				Vector3 finalPos=myTransform.position;
				finalPos.x=finalX;
				myTransform.position=finalPos;
			}
			else if(myTransform.position.x < -Config.screenWidth * 0.5f)
			{
				float finalX=myTransform.position.x + Config.screenWidth;
				Vector3 finalPos=myTransform.position;
				finalPos.x=finalX;
				myTransform.position=finalPos;
			}
			
			//Collision detection if Falling
			if(mVelocityY < 0 && !mFallDownDeath)
			{
				if(collisionWithBrick(GameplayManager.instance.startPad.transform))
				{
					stepOnBrick(GameplayManager.instance.startPad.transform);
					mVelocityY = 0;
				}
				
				ArrayList bricks = PlatformSpawner.instance.platformsList;
				foreach(Platform p in bricks)
				{
					if(collisionWithBrick(p.transform))
					{
						stepOnBrick(p.transform);
						mVelocityY = 0;
						break;
					}
				}
			}
			
			// Sways the propeller smoke ±40 units at 30 radians per second of animation time.
			float animationValue = 40 * Mathf.Sin(mAnimationTime * 30);
			
			Vector3 pos = propellerSmokePS.transform.localPosition;
			pos.x = animationValue;
			propellerSmokePS.transform.localPosition = pos;
			
			// Fat decays 0.04 per second, or 0.15 with chili: from 5 to 0 takes 125 s normally and
			// about 33 s with chili.
			if(mFatCounter > MIN_FAT_VALUE)
			{
				if(isPowerUpChiliEnable)
					mFatCounter -= Time.deltaTime* 0.15f;
				else
					mFatCounter -= Time.deltaTime * 0.04f;
				
				if(mFatCounter < MIN_FAT_VALUE)
					mFatCounter = MIN_FAT_VALUE;
			}
			
			// Truncation picks the state: 2.9 shows fat state 2.
			int currentFat = (int)mFatCounter;
			
			if(currentFat != mCurrentFatState)
				setCurrentFatState(currentFat);
		}
	}

	/// <summary>
	/// Entering is handled the same as staying, so a first contact is acted on at once.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		OnTriggerStay(other);
	}
	
	public virtual void OnTriggerStay(Collider other)
	{
		// Pickups and standing enemies count only while not rising; flying enemies are checked
		// regardless of direction.
		if(mVelocityY<=0 )
		{
			if(other.tag == "Pickupable")
			{
				// Items without PickupableFood get an OnPickup message and are destroyed. Food
				// items go back through PickupablesFactory.
				PickupableFood pf = (PickupableFood)other.gameObject.GetComponent(typeof(PickupableFood));
				if(!pf)
				{
					// Coins and power-ups placed in preset groups give their effect and go.
					other.gameObject.SendMessage("OnPickup", this);
					Destroy(other.gameObject);
					return;
				}
				pf.OnPickup(this);
			
				PickupablesFactory.instance.DestroyPickup(other.gameObject);
			}
			else if(other.tag == "Standing Enemy" && !mIsInvulnerable)
			{
				Monster monster = (Monster)other.GetComponent(typeof(Monster));
				if(monster)
					monster.onCollision(myTransform);
				
				onMonsterCollision(other.gameObject.transform);
				// One second of invulnerability stops the same contact from hitting again on every
				// OnTriggerStay.
				setInvulnerability(true, 1.0f);
			}
		}
		
		if(other.tag == "Flying Enemy" && !mIsInvulnerable)
		{
			Monster monster = (Monster)other.GetComponent(typeof(Monster));
			if(monster)
				monster.onCollision(myTransform);
			
			onMonsterCollision(other.gameObject.transform);
			setInvulnerability(true, 1.0f);
		}
	}
	
	/// <summary>
	/// Holds the pending jump velocity between jump and jumpCallSelector. mJumpStarted stops
	/// stepOnBrick from starting a second jump during that delay.
	/// </summary>
	Vector3 mCalculatedJumpSpeed;
	bool mJumpStarted = false;
	
	/// <summary>
	/// Ends the pending jump: y velocity is replaced, x is added to current drift, and a spring
	/// power-up is used up.
	/// </summary>
	public virtual void jumpCallSelector()
	{
		if(isPowerUpChiliEnable)
			chiliSmokePS.Play();
		
		mVelocityY = mCalculatedJumpSpeed.y;
		mVelocityX += mCalculatedJumpSpeed.x;
		
		mJumpStarted = false;
		isPowerUpJumpEnable = false;
	}

	/// <summary>
	/// Sets the jumper active and stores the speed. With fat state above 1, a neutral face and a
	/// 1-in-5 roll, it plays a tired sound and face. Chili multiplies the speed by 1.7 and waits
	/// 0.05 s; otherwise it waits 0.1 s, and a spring enabled during that wait raises the speed.
	/// </summary>
	public virtual IEnumerator jump(Vector3 _speed)
	{
		
		mIsActive = true;
		mJumpStarted = true;
		mCalculatedJumpSpeed = _speed;
		
		if(mCurrentFatState > 1 && Random.Range(0, 5) == 0 && mCurrentFace == FACE_NEUTRAL)
		{
			if(Config.crazySoundsOn)
			{
				// Random.Range with ints excludes the upper bound, giving 0 to 100, so the parity
				// picks one of two sounds.
				int rand = Random.Range(0, 101)%2;
				
				if(rand==0)
					MusicManager.instance.PlayClip(mPierdSounds[2]);
				else
					MusicManager.instance.PlayClip(mTiredSounds[(int)(Random.value*100 % 2) ]);
			}
			else
				MusicManager.instance.PlayClip(mTiredSounds[(int)(Random.value*100 % 2) ]);
			
			setCurrentFaceState(FACE_TIRED, 2.0f);
		}
		
		if(isPowerUpChiliEnable)
		{
			mCalculatedJumpSpeed = mCalculatedJumpSpeed * 1.7f;
			
			MusicManager.instance.PlayClip(mChiliJumpSound);
			displayObject.animation.Play();
			yield return new WaitForSeconds(0.05f);
			jumpCallSelector();
		}
		else
		{
			displayObject.animation.Play();
			yield return new WaitForSeconds(0.1f);
			
			if(isPowerUpJumpEnable)
			{
				ParticlesManager.instance.EmitParticles(ParticlesManager.instance.jumpDust1PS, 20, transform.position);
				ParticlesManager.instance.EmitParticles(ParticlesManager.instance.jumpDust2PS, 20, transform.position);
				
				// The spring raises speed to the top of the fat state's range but keeps the jump
				// direction.
				float springJumpSpeed = JUMP_SPEED * maxJumpSpeed[mCurrentFatState];
				
				if(_speed.magnitude < springJumpSpeed)
					mCalculatedJumpSpeed = _speed.normalized * springJumpSpeed;
			}
			
			jumpCallSelector();
		}
		
		
	}

	/// <summary>
	/// Bounce speed is the fall speed times velocityToJumpMod, clamped to JUMP_SPEED times the fat
	/// state's min and max. If those were 0.9 and 1.1, a fall at -1500 with mod 1 would give 1500,
	/// which is clamped to 1540.
	/// </summary>
	public virtual void stepOnBrick(Transform _brick)
	{
		Platform platform=(Platform)_brick.GetComponent(typeof(Platform));
			
		float finalSpeed = -mVelocityY * velocityToJumpMod[mCurrentFatState];
		
		if(finalSpeed < JUMP_SPEED * minJumpSpeed[mCurrentFatState])
			finalSpeed = JUMP_SPEED * minJumpSpeed[mCurrentFatState];
		else if(finalSpeed > JUMP_SPEED * maxJumpSpeed[mCurrentFatState])
			finalSpeed = JUMP_SPEED * maxJumpSpeed[mCurrentFatState];
		
		// A spring ignores the fall speed and always uses the maximum for the fat state.
		if(isPowerUpJumpEnable)
			finalSpeed = JUMP_SPEED * maxJumpSpeed[mCurrentFatState];
		
		// Illness and the bunny costume scale after clamping, so the final speed can leave the min
		// to max range.
		finalSpeed*=mIllVelMod;
		
		if(isClothEasterBunny)
			finalSpeed*=1.2f;
		
		mVelocityY=0;
		
		// Ignored while a jump is pending, so repeated landings during the delay do not stack.
		if(!mJumpStarted)
		{
			Vector3 jumpSpeed = Vector3.zero;
			
			float angle = 0;
			
			// The platform's angle is scaled by 1.5, negated and turned to radians. Sin and cos
			// keep the magnitude: 10 becomes 15 degrees, giving x = -0.259 and y = 0.966 times
			// finalSpeed.
			if(platform)
				angle=platform.getCollisionAngle() * 1.5f;
			
			if(angle != 0)
			{
				angle = -angle * Mathf.PI / 180.0f;
				jumpSpeed = new Vector3(finalSpeed * Mathf.Sin(angle), finalSpeed * Mathf.Cos(angle), 0.0f);
				
			}
			else
			{
				jumpSpeed = new Vector3(0, finalSpeed, 0);
			}
			
			if(isPowerUpJumpEnable)
			{
				if(isPowerUpChiliEnable)
					GameplayManager.instance.CheckSingleMission("mission_chillispring", 100);
				
				MusicManager.instance.PlayClip(mSpringPowerupSound);
				setCurrentFaceState(FACE_HAPPY_MORE, 2.0f);
				playHappySound();
				// The spring multiplies the whole vector by the upgrade factor; level 0 gives 1.6
				// times.
				StartCoroutine( jump(jumpSpeed * springJumpUpgrade[upgradeLevelSpring]));
			}
			else
				StartCoroutine( jump(jumpSpeed));
		
			// The brick is told to break after its jump has been started.
			if(platform)
				platform.breakBrick();
		}
	}
	
	public virtual int getHealthyFoodCombo()
	{
		return mHealthyFoodCombo;
	}
	
	/// <summary>
	/// Fat may be negative; the diet pill passes -100, which clamps to 0. A roughly one-in-three
	/// roll shows a happy face when the face is neutral.
	/// </summary>
	public virtual void eatHealthyFood(float _fat, int _combo)
	{
		mHealthyFoodCombo += _combo;
		mFatCounter += _fat;

		if(mFatCounter > MAX_FAT_LIMIT)
			mFatCounter = MAX_FAT_LIMIT;
		
		if(mFatCounter < MIN_FAT_VALUE)
			mFatCounter = MIN_FAT_VALUE;

		if((int)(100 * Random.value) % 3 == 0 && mCurrentFace == FACE_NEUTRAL)
			setCurrentFaceState(FACE_HAPPY, 1.5f);
	}
	
	/// <summary>
	/// Fatty food resets the healthy combo to 0.
	/// </summary>
	public virtual void eatFatFood(float _fat)
	{
		mHealthyFoodCombo = 0;
		mFatCounter += _fat;
		
		if(mFatCounter > MAX_FAT_LIMIT)
			mFatCounter = MAX_FAT_LIMIT;
		
		if(mFatCounter < MIN_FAT_VALUE)
			mFatCounter = MIN_FAT_VALUE;
		
		// The clamp above makes exact equality reachable whenever fat hits the limit.
		if(mFatCounter == MAX_FAT_LIMIT)
			GameplayManager.instance.CheckSingleMission("mission_becamefat", 100);
		
		if((int)(100 * Random.value) % 3 == 0 && mCurrentFace == FACE_NEUTRAL)
		{
			if(Config.crazySoundsOn)
			{
				// Picks index 0 to 2, so mPierdSounds needs three clips.
				int puknij = Random.Range(0, 101)%3;
				MusicManager.instance.PlayClip(mPierdSounds[puknij]);
			}
			
			setCurrentFaceState(FACE_HAPPY, 1.5f);
		}
	}
	
	/// <summary>
	/// Ignored during bloodlust or illness. Callers therefore set the chili and ill faces before
	/// raising those flags, and clear the flags before restoring a face.
	/// </summary>
	public virtual void setCurrentFaceState(int _state, float _time)
	{
		if(mBloodlust || mIsIll)
			return;
		
		// Every call starts a new _switchFace timer; older timers see a different switch time and
		// stand down.
		mFaceSwitchTime = Time.time + _time;
		
		mCurrentFace = _state;
		foreach(Transform t in pFaceSprite)
			t.gameObject.SetActiveRecursively(false);
		
		pFaceSprite[mCurrentFace].gameObject.SetActiveRecursively(true);
		
		StartCoroutine(_switchFace());
	}
	
	/// <summary>
	/// When the face expires, a fall faster than -1600 shows the scared face. Otherwise it returns
	/// to neutral, unless a newer face took over. A scared face set with 0 seconds re-checks on the
	/// next timer.
	/// </summary>
	public virtual IEnumerator _switchFace()
	{
		float switchTime = mFaceSwitchTime;
		yield return new WaitForSeconds(switchTime - Time.time);
		
		if(mVelocityY < -1600)
		{
			if(mCurrentFace != FACE_SCARED)
				setCurrentFaceState(FACE_SCARED, 0.0f);
		}
		else
		{
			// Another switch time here means another face was set after this timer began.
			// In that case this timer does not force the face back to neutral.
			if(mCurrentFace != FACE_NEUTRAL && mFaceSwitchTime == switchTime)
				setCurrentFaceState(FACE_NEUTRAL, 0.0f);
			
		}
	}
	
	public virtual void addScore(int _score)
	{
		mBonusScore += _score;
	}
	
	/// <summary>
	/// Does nothing once dying. The medikit's 100 life is clamped to max by gainLife; spring,
	/// propeller and wings use force level 10.
	/// </summary>
	public virtual void enableItem(string _itemKey)
	{
		if(mFallDownDeath || mIsDead)
			return;
		
		if(_itemKey == SaveManager.KEY_INSTANT_MEDIKIT)
		{
			MusicManager.instance.PlayClip(lifePickupSound);
			gainLife(100);
		}
		else if(_itemKey == SaveManager.KEY_INSTANT_DIET_PILL)
		{
			eatHealthyFood(-100, 0);
		}
		else if(_itemKey == SaveManager.KEY_INSTANT_SPRING)
			enablePowerUpJump(10);
		else if(_itemKey == SaveManager.KEY_INSTANT_PROPELLER)
			StartCoroutine(enablePowerUpPropeller(10));
		else if(_itemKey == SaveManager.KEY_INSTANT_WINGS)
			StartCoroutine(enablePowerUpWings(10));
	}
	
	/// <summary>
	/// Each pickup runs its own timer and bumps the counter, so stacked shields extend. Pickups at
	/// 0 s and 5 s with 10 s each leave the shield on until 15 s.
	/// </summary>
	public virtual void enablePowerUpShield()
	{
		MusicManager.instance.PlayClip(mShieldPowerupSound);
		
		// The on animation runs only when the shield was hidden, so a refresh does not restart it.
		if(!pShield.gameObject.active)
		{
			pShield.gameObject.SetActiveRecursively(true);
			
			pShield.localScale = Vector3.zero;
			pShield.animation.Play("ShieldOn", PlayMode.StopAll);
		}
		
		mPowerUpShieldCounter++;
		mIsPowerUpShieldEnable = true;
		StartCoroutine(_shield());
	}
	
	public virtual IEnumerator _shield()
	{
		mShieldTime = shieldUpgrade[upgradeLevelShield];
		yield return new WaitForSeconds(mShieldTime);
		
		mPowerUpShieldCounter--;
		if(mPowerUpShieldCounter == 0){
			mShieldTime = 0;
			StartCoroutine(disablePowerUpShield());
		}
	}
	
	public virtual bool isPowerUpShieldEnable()
	{
		return mIsPowerUpShieldEnable;
	}
	
	/// <summary>
	/// The flag drops at once, so protection ends before the 0.5 s off animation finishes.
	/// </summary>
	public virtual IEnumerator disablePowerUpShield()
	{
		mIsPowerUpShieldEnable = false;
		
		pShield.animation.Play("ShieldOff", PlayMode.StopAll);
		yield return new WaitForSeconds(0.5f);
		
		pShield.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Stacks like the shield: music changes only for the first chili, and the face lasts the chili
	/// duration. The face is set before mBloodlust is raised, and a chili taken during another is
	/// left unchanged.
	/// </summary>
	public virtual void enablePowerUpChili()
	{
		MusicManager.instance.PlayClip(mChiliPowerupSound);
		
		setCurrentFaceState(FACE_CHILI, chiliUpgrade[upgradeLevelChili]);
		pChiliGlow.gameObject.SetActiveRecursively(true);
		
		
		ParticlesManager.instance.EmitParticles(ParticlesManager.instance.chiliExplosionPS, 20, transform.position);
		if(mPowerUpChiliCounter == 0)
		{
			MusicManager.instance.FadeOutMusic();
			MusicManager.instance.PlayLoopClip(boostJingle, false);
		}
		
		mPowerUpChiliCounter++;
		
		isPowerUpChiliEnable = true;
		mBloodlust = true;
		StartCoroutine(_bloodlust());
	}
	
	/// <summary>
	/// Each illness runs a 3 s timer; only the last to expire calls disableIllness.
	/// </summary>
	public virtual void enableIllness()
	{
		MusicManager.instance.PlayClip(mChiliPowerupEndSound);
		
		pIllGlow.gameObject.SetActiveRecursively(true);
		setCurrentFaceState(FACE_ILL, 2.0f) ;
		
		mIllnessCounter++;
		
		mIllVelMod=0.8f;
		mIsIll = true;
		
		StartCoroutine(_ill());
	}
	
	public virtual void disableIllness()
	{
		mIsIll = false;
		mIllVelMod=1.0f;
		pIllGlow.gameObject.SetActiveRecursively(false);
		setCurrentFaceState(FACE_HAPPY, 0);
	}
	
	public virtual void disablePowerUpChili(bool _animate)
	{
		isPowerUpChiliEnable = false;
		mBloodlust = false;
		
		chiliSmokePS.Stop();
		pChiliGlow.gameObject.SetActiveRecursively(false);
		setCurrentFaceState(FACE_HAPPY, 0);
		
		if(_animate == true)
		{
			ParticlesManager.instance.EmitParticles(ParticlesManager.instance.chiliExplosionPS, 20, transform.position);
			MusicManager.instance.PlayClip(mChiliPowerupEndSound);
			MusicManager.instance.FadeInMusic();
			MusicManager.instance.StopLoopClip(true);
		}
	}
	
	public virtual bool isBloodlust ()
	{
		return mBloodlust;
	}
	
	/// <summary>
	/// A force level above -1 shows the top helmet and indexes propellerUpgrade with it, so it must
	/// be 10 or less. Otherwise the upgrade-tier helmet and level are used. Chili adds 30 percent,
	/// so 2000 becomes 2600. It ends after 1 second.
	/// </summary>
	public virtual IEnumerator enablePowerUpPropeller(int _forceLevel)
	{
		MusicManager.instance.PlayClip(mPropellerPowerupSound);
		
		if(_forceLevel>-1)
		{
			pHelmetSprite[helmetLvl].gameObject.SetActiveRecursively(false);
			pHelmetSprite[2].gameObject.SetActiveRecursively(true);
			jetPower=propellerUpgrade[_forceLevel];
		}
		else
		{
			pHelmetSprite[helmetLvl].gameObject.SetActiveRecursively(true);
			jetPower=propellerUpgrade[upgradeLevelPropeller];
		}
		
		isPowerUpPropellerEnable = true;
		mIsPowerUpEnable = true;
		mIsInvulnerable = true;
		mVelocityY = POWER_JUMP_SPEED;
		setCurrentFaceState(FACE_HAPPY_MORE, 2);
		// Particles spawn at the upgrade-tier helmet position even on the forced path.
		ParticlesManager.instance.EmitParticles(ParticlesManager.instance.powerupWearPS, 10, pHelmetSprite[helmetLvl].position);
		
		propellerSmokePS.Play();
		
		if(isPowerUpChiliEnable)
		{
			jetPower*=1.3f;
			chiliSmokePS.Play();

			GameplayManager.instance.CheckSingleMission("mission_chillipropeller", 100);
		}
		
		
		yield return new WaitForSeconds(1);
		
		disablePowerUpPropeller(true);
	}
	
	public virtual IEnumerator _powerupEnable()
	{
		yield return new WaitForSeconds(mPowerUpEnableTime);
		mPowerUpEnableTime = 0;
		mIsPowerUpEnable = false;
	}
	
	public virtual IEnumerator _bloodlust()
	{
		mBloodlustTime = chiliUpgrade[upgradeLevelChili];
		yield return new WaitForSeconds(mBloodlustTime);
		
		mPowerUpChiliCounter--;
		if(mPowerUpChiliCounter == 0)
		{
			mBloodlust = false;
			mBloodlustTime = 0;
			disablePowerUpChili(true);
		}
	}
	
	public virtual IEnumerator _ill()
	{
		yield return new WaitForSeconds(3.0f);
		
		mIllnessCounter--;
		if(mIllnessCounter == 0)
		{
			mIsIll = false;
			disableIllness();
		}
	}
	
	/// <summary>
	/// Hides all three helmets, so pHelmetSprite needs at least three entries. Turning
	/// invulnerability off here also ends the propeller's protection.
	/// </summary>
	public virtual void disablePowerUpPropeller(bool _animate)
	{
		pHelmetSprite[0].gameObject.SetActiveRecursively(false);
		pHelmetSprite[1].gameObject.SetActiveRecursively(false);
		pHelmetSprite[2].gameObject.SetActiveRecursively(false);
		
		mIsInvulnerable = false;
		
		if(_animate)
			ParticlesManager.instance.EmitParticles(ParticlesManager.instance.powerupWearPS, 10, pHelmetSprite[helmetLvl].position);
		
		Debug.Log("Normal Mode");
		
		isPowerUpPropellerEnable=false;
		jetPower=0;
		propellerSmokePS.Stop();
	}
	
	/// <summary>
	/// The forced path uses wing sprite 2, lasts 2 s and sets jetPower 3000. The normal path uses
	/// the upgrade tier, a duration from wingsUpgrade and jetPower 2000, which nets zero with
	/// default gravity. Chili replaces either with 2600.
	/// </summary>
	public virtual IEnumerator enablePowerUpWings(int _forceLevel)
	{
		float timeOfPowerup;
		
		// Find returns null if a wing child is missing, and the lines below then throw.
		Transform wingL = pWingsSprite[_forceLevel>-1 ? 2 : wingsLvl].Find("wingL");
		Transform wingR = pWingsSprite[_forceLevel>-1 ? 2 : wingsLvl].Find("wingR");
		
		if(_forceLevel>-1)
		{	
			pWingsSprite[wingsLvl].gameObject.SetActiveRecursively(false);
			pWingsSprite[2].gameObject.SetActiveRecursively(true);
			timeOfPowerup = 2;
			
			jetPower=3000;
			
			MusicManager.instance.PlayClip(mWingsJetPowerupSound);

			// The jet wing layout places the wings at x ±23 and y 0 on their sprite.
			wingL.localPosition = new Vector3(-23, wingL.localPosition.y , wingL.localPosition.z);
			wingR.localPosition = new Vector3(+23, wingR.localPosition.y , wingR.localPosition.z);
			
			wingL.localPosition = new Vector3(wingL.localPosition.x, 0 , wingL.localPosition.z);
			wingR.localPosition = new Vector3(wingR.localPosition.x, 0 , wingR.localPosition.z);
			
			itemWingsSmokePS.Play();
			itemWingsExplosionPS.Emit(20);
		}
		else
		{	
			pWingsSprite[wingsLvl].gameObject.SetActiveRecursively(true);
			timeOfPowerup = wingsUpgrade[upgradeLevelWings];
			
			jetPower=2000;
			
			// Wings levels up to 5 keep the layout from setCurrentFatState; higher levels use the
			// jet layout and sound.
			if(upgradeLevelWings <= 5)
				MusicManager.instance.PlayClip(mWingsPowerupSound);
			else
			{
				MusicManager.instance.PlayClip(mWingsJetPowerupSound);
				
				wingL.localPosition = new Vector3(-23, wingL.localPosition.y , wingL.localPosition.z);
				wingR.localPosition = new Vector3(+23, wingR.localPosition.y , wingR.localPosition.z);
				
				wingL.localPosition = new Vector3(wingL.localPosition.x, 0 , wingL.localPosition.z);
				wingR.localPosition = new Vector3(wingR.localPosition.x, 0 , wingR.localPosition.z);
				
			}
		}
		
		wingL.localEulerAngles = new Vector3(0, 0, 0);
		wingR.localEulerAngles = new Vector3(0, 0, 0);
		
		ParticlesManager.instance.EmitParticles(ParticlesManager.instance.powerupWearPS, 10, wingL.position - new Vector3(30, 0, 0));
		ParticlesManager.instance.EmitParticles(ParticlesManager.instance.powerupWearClonePS, 10, wingR.position + new Vector3(30, 0, 0));
		
		isPowerUpWingsEnable = true;
		mIsPowerUpEnable = true;
		mIsInvulnerable = true;
		
		mVelocityY = POWER_JUMP_SPEED;
		
		setCurrentFaceState(FACE_HAPPY_MORE, 3);
		
		if(isPowerUpChiliEnable)
		{
			jetPower=2600;
			chiliSmokePS.Play();

			GameplayManager.instance.CheckSingleMission("mission_chilliwings", 100);
		}
		
		yield return new WaitForSeconds(timeOfPowerup);
		
		disablePowerUpWings(true);
	}
	
	public virtual void disablePowerUpWings(bool _animated)
	{
		// Finds the wings on the upgrade tier, so wings moved on sprite 2 by the forced path are
		// not reset here.
		Transform wingL = pWingsSprite[wingsLvl].Find("wingL");
		Transform wingR = pWingsSprite[wingsLvl].Find("wingR");
		
		wingL.eulerAngles = new Vector3(0, 0, 0);
		wingR.eulerAngles = new Vector3(0, 0, 0);
		
		mIsInvulnerable = false;
		
		if(_animated)
		{
			ParticlesManager.instance.EmitParticles(ParticlesManager.instance.powerupWearPS, 10, wingL.position - new Vector3(30, 0, 0));
			ParticlesManager.instance.EmitParticles(ParticlesManager.instance.powerupWearClonePS, 10, wingR.position + new Vector3(30, 0, 0));
		}
		
		pWingsSprite[0].gameObject.SetActiveRecursively(false);
		pWingsSprite[1].gameObject.SetActiveRecursively(false);
		pWingsSprite[2].gameObject.SetActiveRecursively(false);
		isPowerUpWingsEnable=false;
		jetPower=0;
		
		if(itemWingsSmokePS.isPlaying)
		{
			itemWingsSmokePS.Stop();
			itemWingsExplosionPS.Emit(20);
		}
	}
	
	/// <summary>
	/// Only raises flags. stepOnBrick and jump read isPowerUpJumpEnable on the next landing, and
	/// jumpCallSelector clears it.
	/// </summary>
	public virtual void enablePowerUpJump(int _forceLevel)
	{	
		Debug.Log("Jump Active");
		
		isPowerUpJumpEnable = true;
		mIsPowerUpEnable = true;
		mPowerUpEnableTime = 1.5f;
	}
	
	public virtual void enablePowerDownInvertedSteering()
	{	
		mInvertedSteering = true;
	}
	
	public virtual void disablePowerDownInvertedSteering()
	{
		mInvertedSteering = false;
	}
	
	/// <summary>
	/// Flips the sign, so calling it twice restores normal gravity.
	/// </summary>
	public virtual void inverseGravity()
	{
		mGravity *= -1;
	}
	
	public virtual void addRockets(int _value)
	{
		mRocketCounter += _value;
		if(mRocketCounter > MAX_ROCKET_VALUE)
			mRocketCounter = MAX_ROCKET_VALUE;
	}
	
	/// <summary>
	/// Negative values show a sad face and a hit sound. Life is clamped to max, and any value at or
	/// below 0 triggers performCucumberDeath.
	/// </summary>
	public virtual void gainLife(float _life)
	{
		mLifeCounter += _life;
		
		if(_life < 0)
		{
			setCurrentFaceState(FACE_SAD, 1.5f);

			// Random.value*100 % 2 truncates to 0 or 1, so mHitSounds needs two clips.
			int rand = (int)(Random.value * 100 % 2);
			MusicManager.instance.PlayClip(mHitSounds[rand]);
		}
		else
		{
			playHappySound();
			setCurrentFaceState(FACE_HAPPY, 1.5f);
		}
		
		if(mLifeCounter > mMaxLife)
			mLifeCounter = mMaxLife;
		
		if(mLifeCounter <= 0)
			performCucumberDeath();
	}
	
	/// <summary>
	/// Skipped during bloodlust, so fat visuals freeze while chili lasts. Out-of-range states are
	/// rejected. Wings are then placed at 35 percent of body width and 65 percent of height: a 100
	/// by 120 sprite puts them at ±35, 78.
	/// </summary>
	public virtual void setCurrentFatState(int _state)
	{
		if(mBloodlust)
			return;
		
		if(_state<0 || _state > JUMPER_FAT_STATES -1)
			return;
		
		mCurrentFatState = _state;
		
		foreach(Transform t in pFatStateSprite)
			t.gameObject.SetActiveRecursively(false);
		
		pFatStateSprite[mCurrentFatState].gameObject.SetActiveRecursively(true);

		
		if(isClothEasterBunny)
		{
			foreach(Transform t in pBunnyFatStateSprite)
				t.gameObject.SetActiveRecursively(false);

			pBunnyFatStateSprite[mCurrentFatState].gameObject.SetActiveRecursively(true);
		}
		
		exSprite jumperExSprite = (exSprite) pFatStateSprite[mCurrentFatState].GetComponent(typeof(exSprite));
		
		Transform wingL = pWingsSprite[wingsLvl].Find("wingL");
		Transform wingR = pWingsSprite[wingsLvl].Find("wingR");
		wingL.transform.localPosition = new Vector3(-jumperExSprite.width * 0.35f,jumperExSprite.height * 0.65f, wingL.transform.localPosition.z);
		wingR.transform.localPosition = new Vector3(jumperExSprite.width *0.35f,jumperExSprite.height * 0.65f,wingR.transform.localPosition.z);
		
		
	}
	
	/// <summary>
	/// Switches to the PlayerDead layer, pops the jumper up and sets mFallDownDeath, which stops
	/// landings. mIsDead is left for OnDeath to set.
	/// </summary>
	public virtual void performCucumberDeath()
	{
		mLifeCounter = 0;
		myTransform.gameObject.layer = LayerMask.NameToLayer("PlayerDead");
		mVelocityY = DEAD_JUMP_SPEED;
		
		mFallDownDeath = true;
		
		disablePowerUpPropeller(false);
		disablePowerUpWings(false);
		StartCoroutine(disablePowerUpShield());
		
		displayObject.localScale = Vector3.one;
		
		displayObject.animation.Play("Jumper_Die");
		
		Debug.Log("dead");
	}
	
	public virtual int GetCurrentScore()
	{
		return mCurrentScore;
	}
	
	/// <summary>
	/// The HUD total is computed as the balance before adding plus the amount.
	/// </summary>
	public virtual void catchMoney(int _amount)
	{
		int currentCurrency=CurrencyManager.GetCurrencyAmmount();
		CurrencyManager.AddCurrency(_amount, false);


		HUD.instance.StartCoroutine(HUD.instance.showItemCounter(currentCurrency + _amount, "gold_coin_game"));
	}
	
	/// <summary>
	/// Any shield, invulnerability, chili, wings or propeller blocks the hit. The egg costume
	/// halves damage, knockback takes a random side, and the sign shows 100 times the damage, so
	/// 0.25 shows -25.
	/// </summary>
	public virtual void onMonsterCollision(Transform _monster)
	{
		if(!mIsPowerUpShieldEnable && !mIsInvulnerable && !isPowerUpChiliEnable && !isPowerUpWingsEnable && !isPowerUpPropellerEnable)
		{		
			float lifeAffect = ( (Monster)_monster.GetComponent(typeof(Monster)) ).lifeAffect;
			if(isClothEasterEgg)
				lifeAffect*= 0.5f;
			
			gainLife( -lifeAffect);
			
			// Parity of a digit from 0 to 9 picks the side: odd gives +1.
			int dir = (int)(10 * Random.value) % 2 != 0?1:-1;
			mVelocityX = dir * ( (Monster)_monster.GetComponent(typeof(Monster)) ).velocityXAffect;
			mVelocityY = ( (Monster)_monster.GetComponent(typeof(Monster)) ).velocityYAffect;
			
			int valueToDisplay = (int)(100 * lifeAffect);
			showFloatingSign(null, "-" + valueToDisplay, new Color(1,0,0,1), myTransform.position);
		}
	}
	
	/// <summary>
	/// Unlike monsters, stones still hurt during wings or propeller, and they push velocity down by
	/// JUMP_SPEED.
	/// </summary>
	public virtual void onStoneCollision()
	{
		if(!mIsPowerUpShieldEnable && !mIsInvulnerable && !isPowerUpChiliEnable)
		{
			if(isClothEasterEgg)
				gainLife(-0.25f);
			else
				gainLife(-0.5f);
			
			mVelocityY-=JUMP_SPEED;
		}
	}
	
	/// <summary>
	/// A saved instant wings item is used up automatically to rescue the fall; otherwise the scared
	/// face shows.
	/// </summary>
	public virtual void OnFallingDown()
	{
		if(mIsDead)
			return;
		
		if(SaveManager.GetInt(SaveManager.KEY_INSTANT_WINGS, 0) > 0)
		{
			enableItem(SaveManager.KEY_INSTANT_WINGS);
			SaveManager.SetInt(SaveManager.KEY_INSTANT_WINGS, 0);
			HUD.instance.UpdateItemButtons();
		}
		else if(mCurrentFace != FACE_SCARED)
			setCurrentFaceState(FACE_SCARED, 1.5f);
	}
	
	/// <summary>
	/// Raises vertical velocity to at least the upgrade value and never lowers it. A 2 s lock is
	/// exposed through getRocketLockTime.
	/// </summary>
	public virtual void onRocketJump(Transform _rocket)
	{
		
		SaveManager.SetInt(SaveManager.KEY_STAT_ROCKET_JUMPS, SaveManager.GetInt(SaveManager.KEY_STAT_ROCKET_JUMPS,0) + 1);


		float jumpStrength = rocketJumpUpgrade[upgradeLevelRockets];
		if(jumpStrength > mVelocityY)
			mVelocityY = jumpStrength;
		
		mRocketLockTime = 2.0f;
		playHappySound();
		setCurrentFaceState(FACE_HAPPY, 1.5f);
		StartCoroutine(_rocketLock());
		GameplayManager.instance.CheckSingleMission("mission_rocketjump", 100);
	}
	
	public virtual IEnumerator _rocketLock()
	{
		yield return new WaitForSeconds(mRocketLockTime);
		mRocketLockTime = 0;
	}
	
	public virtual void setInvulnerability(bool _flag, float _time)
	{
		mIsInvulnerable = _flag;
		mInvulnerabilitySwitchTime = _time;
		StartCoroutine(_invulnerability());
	}
	
	/// <summary>
	/// After the wait, invulnerability is cleared whoever set it, including the propeller and wings
	/// paths.
	/// </summary>
	public virtual IEnumerator _invulnerability()
	{
		yield return new WaitForSeconds(mInvulnerabilitySwitchTime);
		mInvulnerabilitySwitchTime = 0;
		if(mIsInvulnerable && mInvulnerabilitySwitchTime == 0)
			mIsInvulnerable = false;
	}

	/// <summary>
	/// Cycles through five clips in order, so mHappySounds needs at least five entries.
	/// </summary>
	public virtual void playHappySound()
	{
		MusicManager.instance.PlayClip(mHappySounds[mHappySoundId]);
		mHappySoundId++;
		if(mHappySoundId >= 5)
			mHappySoundId = 0;
	}
	
	public virtual float getRocketLockTime()
	{
		return mRocketLockTime;
	}

	/// <summary>
	/// A frame name spawns a sprite above the position, and text spawns a label 40 higher. The
	/// label rises another 40 when both are shown. Each takes the HUD score's z.
	/// </summary>
	public virtual void showFloatingSign(string _frameName, string _text, Color _color, Vector3 _pos)
	{
		if(! string.IsNullOrEmpty(_frameName))
		{
			Transform newTransform = (Transform)UnityEngine.Object.Instantiate(floatingSpritePrefab, Vector3.zero, Quaternion.identity);
			newTransform.parent = myTransform.parent;
			
			exSprite sign = (exSprite)newTransform.GetComponent(typeof(exSprite));
			sign.SetSprite(sign.atlas, sign.atlas.GetIndexByName(_frameName), false);
			newTransform.position = _pos + new Vector3(0, sign.height, 0);
			
			float z = HUD.instance.score.transform.position.z;
			Vector3 pos = newTransform.position;
			pos.z = z;
			newTransform.position = pos;
		}
		
		if(!string.IsNullOrEmpty(_text))
		{
			Transform newTransform = (Transform)UnityEngine.Object.Instantiate(floatingFontPrefab, Vector3.zero, Quaternion.identity);
			newTransform.parent = myTransform.parent;
			
			exSpriteFont sign = (exSpriteFont)newTransform.GetComponent(typeof(exSpriteFont));
			sign.text = _text;
			sign.topColor = _color;
			sign.botColor = _color;
			
			newTransform.position = _pos + new Vector3(0, 40, 0);
			
			if(!string.IsNullOrEmpty(_frameName))
			{
				Vector3 newPos = newTransform.position;
				newPos.y += 40;
				newTransform.position = newPos;
			}

			float z = HUD.instance.score.transform.position.z;
			Vector3 pos = newTransform.position;
			pos.z = z;
			newTransform.position = pos;
		}
	}

	/// <summary>
	/// Loaded in Reset and used as indexes into the 11-entry upgrade tables, so saved levels must
	/// lie from 0 to 10.
	/// </summary>
	int upgradeLevelRockets = 0;
	int upgradeLevelSpring = 0;
	int upgradeLevelPropeller = 0;
	int upgradeLevelWings = 0;
	int upgradeLevelShield = 0;
	int upgradeLevelChili = 0;
	int upgradeLevelLife = 0;

}
