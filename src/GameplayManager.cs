/*
 * Runs one round of the jumping game and the steps between rounds. Start seeds the random
 * generator, starts the music, hides the ad banner and publishes the static instance. Each Update
 * first waits for a tap that is not on the HUD to start a jump, spending the largest stored boost.
 * While the jumper flies and has rockets, each tap fires a rocket from the bottom corner opposite
 * the tap. When the jumper is found dead, a latch shows the ghost once, and a coroutine shows the
 * game-over board a second later and then checks achievements and missions against stats kept in
 * SaveManager. RestartGame clears spawned objects by tag and resets each component for the next
 * round.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GameplayManager : MonoBehaviour 
{	
	[NonSerialized]
	public static GameplayManager instance = null;
	
    public Jumper jumper ;
	public GameOverMenu gameOverMenu;
	public Transform gameOverMainMenu;
	public CameraFollowJumper cameraFollow;
	public PlatformSpawner platformSpawner;
	public StartPad startPad;	
	public Transform rocketPrefab;	
	public Transform rocketParent;	
	public DeadJumper deadJumper;	
	/// <summary>
	/// Latch that makes the death sequence in Update run once per round; RestartGame clears it.
	/// </summary>
	public bool jumperDead;

	public AudioClip[] gameplayMusic;
	public AudioClip gameOverJingle;

	/// <summary>
	/// While true, Update returns before it reads input or checks for death.
	/// </summary>
	private bool isPaused = false;

	/// <summary>
	/// Stays -1 until ScoresRecieved stores the top all-time score.
	/// </summary>
	public int worldHighScore = -1;

	public virtual void  Start (){
		AdUnionInstance.instance.HideBanner();
		// The cast keeps only the low 32 bits of the tick count, which change quickly, so each
		// launch gets a different random sequence.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		instance = this;
		FadeInOut.instance.FadeOut(0.5f);
		
		// Plays the first gameplay clip; an empty array throws here, and the high-score request
		// and delegate setup below would not run.
		MusicManager.instance.PlayMusic(gameplayMusic[0]);
	    
	    RefreshWorldHighScore();
	    //setting achievement delegate
	    AchievementsManager.instance.@delegate = gameObject;
	}
	/// <summary>
	/// Clears the delegate and the static handle so later callers do not reach a destroyed manager.
	/// </summary>
	public virtual void  OnDestroy (){
		AchievementsManager.instance.@delegate = null;
		instance = null;
	}
	
	/// <summary>
	/// Returns the scene to its pre-jump state without reloading it: spawned objects are removed by
	/// tag, then the camera, scroll layers, menus, jumper, pad, ghost, spawner and HUD are reset.
	/// </summary>
	public virtual void  RestartGame (){
	 
	    GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("Platform") ;
        foreach (GameObject taggedObject in taggedObjects) {
            // Only Platform-tagged objects that carry a Platform component go back through
            // PlatformSpawner; tagged objects without one are left in the scene. Pickups below
            // follow the same rule with PickupableFood.
            if (taggedObject.GetComponent(typeof(Platform))) {
            	Debug.Log("destroy platform");
				PlatformSpawner.instance.DestroyPlatform(taggedObject);                
            }
        }

	    taggedObjects = GameObject.FindGameObjectsWithTag("Pickupable");
        foreach (GameObject taggedObject in taggedObjects) {
            if (taggedObject.GetComponent(typeof(PickupableFood))) {
				PickupablesFactory.instance.DestroyPickup(taggedObject);                
            }
        }
        
	    // Destroy tutorial texts
	    taggedObjects = GameObject.FindGameObjectsWithTag("TutText");
        // Tutorial texts, enemies and dynamic backgrounds are destroyed outright rather than
        // handed to a factory.
        foreach (GameObject taggedObject in taggedObjects) {
            Destroy(taggedObject);
        }
        
        // Destroy ememies
        taggedObjects = GameObject.FindGameObjectsWithTag("Standing Enemy");
        foreach (GameObject taggedObject in taggedObjects) {
            Destroy(taggedObject);
        } 
        taggedObjects = GameObject.FindGameObjectsWithTag("Flying Enemy");
        foreach (GameObject taggedObject in taggedObjects) {
            Destroy(taggedObject);
        }        
        // Destroy backgrounds        
        taggedObjects = GameObject.FindGameObjectsWithTag("DynamicBackground");
        foreach (GameObject taggedObject in taggedObjects) {
            Destroy(taggedObject);
        }     
        
		cameraFollow.Reset();
		
        GameObject[] scrollLayers = GameObject.FindGameObjectsWithTag("ScrollLayer") ;

        for (int i=0; i<scrollLayers.Length; i++) 
        {
			// DontRequireReceiver lets a layer without a Reset method pass without an error.
			scrollLayers[i].SendMessage("Reset", SendMessageOptions.DontRequireReceiver) ;
		}
		
		gameOverMainMenu.gameObject.SetActiveRecursively(false);
		gameOverMenu.Hide();
		
		jumper.Reset();
		startPad.Reset();
		deadJumper.Reset();
	
		// The ghost is reset and then hidden; Update activates it and resets it again on the next
		// death.
		deadJumper.gameObject.SetActiveRecursively(false);
		
		platformSpawner.Reset();
		// Runs the spawner's per-frame work once now, right after its reset, instead of waiting
		// for the next frame.
		platformSpawner.Update();
		HUD.instance.Reset();
		
		jumperDead = false ;
		isPaused = false;
		
		// Level counters are zeroed here and again when the next jump starts.
		ClearLevelStats();
	}

	/// <summary>
	/// Zeroes the level counters, then starts the jump coroutine on the jumper with an upward
	/// velocity of JUMP_SPEED. Because the coroutine runs on the jumper, it stops if the jumper's
	/// object is deactivated.
	/// </summary>
	public virtual void StartJumping()
	{
		ClearLevelStats();
		jumper.StartCoroutine(jumper.jump(new Vector3(0, jumper.JUMP_SPEED, 0)));
	}
	
	public virtual void  Update (){
		if (isPaused)
			return;
	    
	    if (jumper.IsActive() == false) 
	    {
			// CheckIsGUI refreshes mIsHittedGUI first, so a tap on a HUD button does not start the jump.
			GUIMgr.instance.CheckIsGUI();
			if (!GUIMgr.instance.mIsHittedGUI)
			{
	        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown("space")) {
	        	AdUnionInstance.instance.HideBanner();
				// Boost keys are checked from largest to smallest, so a tap uses and clears only
				// the first nonzero one. For example, with the 40K and 10K keys both set,
				// EnableBoost(40000) runs, the 40K key is cleared and the 10K key stays for a
				// later round.
				if (SaveManager.GetInt(SaveManager.KEY_BOOST_50K, 0) > 0)
	               {
	                   jumper.EnableBoost(50000);
	                   SaveManager.SetInt(SaveManager.KEY_BOOST_50K, 0);
	               }
	               else if (SaveManager.GetInt(SaveManager.KEY_BOOST_40K, 0) > 0)
	               {
	                   jumper.EnableBoost(40000);
	                   SaveManager.SetInt(SaveManager.KEY_BOOST_40K, 0);
	               }
	               else if (SaveManager.GetInt(SaveManager.KEY_BOOST_30K, 0) > 0)
	               {
	                   jumper.EnableBoost(30000);
	                   SaveManager.SetInt(SaveManager.KEY_BOOST_30K, 0);
	               }
	               else if (SaveManager.GetInt(SaveManager.KEY_BOOST_20K, 0) > 0)
	               {
	                   jumper.EnableBoost(20000);
	                   SaveManager.SetInt(SaveManager.KEY_BOOST_20K, 0);
	               }
	               else if (SaveManager.GetInt(SaveManager.KEY_BOOST_10K, 0) > 0)
	               {
	                   jumper.EnableBoost(10000);
	                   SaveManager.SetInt(SaveManager.KEY_BOOST_10K, 0);
	               }
	               // The jump starts on every tap that passes the HUD check, whether or not a
	               // boost was found.
	               StartJumping();
	           }
			}
		} else if (jumper.IsActive() && !jumper.IsDead() && jumper.HaveRockets()) {
	        GUIMgr.instance.CheckIsGUI();
			if (!GUIMgr.instance.mIsHittedGUI)
			{
				if(Input.GetMouseButtonDown(0))
					{					
					// The rocket count and the lifetime rockets-fired stat are updated before the
					// rocket is spawned.
					jumper.DecraseRocketCount();
					SaveManager.SetInt(SaveManager.KEY_STAT_ROCKETS_FIRED, SaveManager.GetInt(SaveManager.KEY_STAT_ROCKETS_FIRED, 0) + 1);
					
					//Fire Rocket
	        		Vector3 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					// Puts the target on the z = 0 plane.
					clickPos.z = 0;

					Vector3 rocketPos = new Vector3();

					// The rocket starts at the bottom edge of the view, on the side opposite the
					// tap relative to world x = 0. With screenWidth 10, screenHeight 16, camera y
					// 30 and a tap at x 2, the rocket starts at (-5, 22).
					if (clickPos.x > 0)
						rocketPos = new Vector3(-Config.screenWidth * 0.5f, Camera.main.transform.position.y - Config.screenHeight * 0.5f);
					else
						rocketPos = new Vector3(Config.screenWidth * 0.5f, Camera.main.transform.position.y - Config.screenHeight * 0.5f);

					Transform rocket = (Transform)GameObject.Instantiate(rocketPrefab, rocketPos, Quaternion.identity);
					 
					// After reparenting, Unity keeps the world position, so scale and local z are
					// reset explicitly to fit the parent.
					rocket.parent = rocketParent;
					rocket.localScale = Vector3.one;
					Vector3 localPos = rocket.localPosition;
					localPos.z = 0;
					rocket.localPosition = localPos;
					((Rocket)rocket.gameObject.GetComponent(typeof(Rocket))).FireAtTarget(clickPos);
				}
			}
		}        
        
	    // Runs on every unpaused frame whatever the input branch did; the jumperDead latch keeps
	    // the sequence to the first frame of death.
	    if (jumper.IsDead() && !jumperDead) {
			jumperDead = true ;
			
			jumper.DeactivateJumper();
			
			deadJumper.gameObject.SetActiveRecursively(true);
			deadJumper.Reset();
			// The ghost is placed at the position the start pad reports.
			Vector3 ripPosition = startPad.GetRIPPosition();
			
			deadJumper.SetGhostPosition(ripPosition);
			
			StartCoroutine(ShowGameOverBoards());
			
			
	    }
        

	}
	
	/// <summary>
	/// Fades the music out, plays the jingle, waits four seconds of scaled time and fades the music
	/// back in.
	/// </summary>
	public virtual IEnumerator  PlayDeathJingle (){
		MusicManager.instance.FadeOutMusic();
		MusicManager.instance.PlayClip(gameOverJingle);
		yield return new WaitForSeconds (4.0f);
		MusicManager.instance.FadeInMusic();
	}
	
	public virtual IEnumerator  ShowGameOverBoards (){
		// WaitForSeconds counts scaled time, so with Time.timeScale at 0 the board waits until
		// time runs again.
		yield return new WaitForSeconds(1f);
		
		AdUnionInstance.instance.ShowBanner();
		
		gameOverMenu.ShowAndUpdateStats();
		
		// Achievements and missions are checked after the board appears; the level counters they
		// read stay intact until the next restart or jump.
		CheckAchievements();
		CheckMissions();
	}
	
	/// <summary>
	/// Only pausing writes Time.timeScale; unpausing clears the flag and leaves the time scale as
	/// it is.
	/// </summary>
	public virtual void  SetIsPaused ( bool _flag ){
		if (_flag)
			Time.timeScale = 0;
		isPaused = _flag;
	}
	
	/// <summary>
	/// Zeroes the per-level counter for each food id from FO_FOOD_FIRST to FO_FOOD_LAST inclusive
	/// and each powerup id in its range, plus the monster counter; lifetime totals are untouched.
	/// Each key is the prefix followed by the id as text.
	/// </summary>
	public virtual void  ClearLevelStats (){
		int i = 0;
		string key = null;
		
		for (i = PickupablesFactory.FO_FOOD_FIRST; i <= PickupablesFactory.FO_FOOD_LAST; i++) 
		{
			key = (SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + i) ;
			SaveManager.SetInt(key, 0);
		}
		
		for (i = PickupablesFactory.PO_POWRUP_FIRST; i <= PickupablesFactory.PO_POWRUP_LAST; i++) 
		{
		key = (SaveManager.KEY_POWERUP_LEVEL_STAT_PREFIX + i) ;
			SaveManager.SetInt(key, 0);
		}
		
		key = (SaveManager.KEY_MONSTER_LEVEL_STAT) ;
		SaveManager.SetInt(key, 0);
	}
	
	public virtual void  CheckSingleAchievement ( string _name , int _done , int _required  ){
		// Integer division truncates: 57 of 100 gives 57 and 57 of 1000 gives 5. Counts above the
		// target give more than 100, for example 250 of 100 gives 250, and the value is passed on
		// unclamped. A _required of 0 would throw, and _done above about 21 million overflows the
		// multiplication.
		var progress = (_done*100)/_required;
		AchievementsManager.CompleteAchievement(_name, progress);
	}
	
	
	/// <summary>
	/// Each lifetime total is reported against tiers of 100, 1000 and 10000 on every game over, so
	/// progress is sent again even when it has not changed.
	/// </summary>
	public virtual void  CheckAchievements (){
		string key = null;
		key = SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_APPLE ;
		CheckSingleAchievement("grp.acv_apple_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_apple_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_apple_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_PEAR ;
		CheckSingleAchievement("grp.acv_pear_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_pear_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_pear_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_CARROT ;
		CheckSingleAchievement("grp.acv_carrot_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_carrot_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_carrot_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_FISH ;
		CheckSingleAchievement("grp.acv_fish_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_fish_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_fish_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_BISCUIT ;
		CheckSingleAchievement("grp.acv_biscuit_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_biscuit_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_biscuit_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_MUFFIN ;
		CheckSingleAchievement("grp.acv_muffin_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_muffin_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_muffin_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_HAMBURGER ;
		CheckSingleAchievement("grp.acv_hamburger_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_hamburger_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_hamburger_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_FOOD_TOTAL_STAT_PREFIX + PickupablesFactory.FO_HOTDOG ;
		CheckSingleAchievement("grp.acv_hotdog_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_hotdog_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_hotdog_gold", SaveManager.GetInt(key, 0), 10000);
		
		
		key = SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX + PickupablesFactory.PO_WINGS ;
		CheckSingleAchievement("grp.acv_wings_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_wings_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_wings_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX + PickupablesFactory.PO_PROPELLER ;
		CheckSingleAchievement("grp.acv_pilot_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_pilot_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_pilot_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX + PickupablesFactory.PO_SPRING ;
		CheckSingleAchievement("grp.acv_pogo_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_pogo_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_pogo_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_POWERUP_TOTAL_STAT_PREFIX + PickupablesFactory.PO_CHILI ;
		CheckSingleAchievement("grp.acv_chili_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_chili_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_chili_gold", SaveManager.GetInt(key, 0), 10000);
		
		key = SaveManager.KEY_MONSTER_TOTAL_STAT ;
		CheckSingleAchievement("grp.acv_monsterkill_bronze", SaveManager.GetInt(key, 0), 100);
		CheckSingleAchievement("grp.acv_monsterkill_silver", SaveManager.GetInt(key, 0), 1000);
		CheckSingleAchievement("grp.acv_monsterkill_gold", SaveManager.GetInt(key, 0), 10000);
	}
	
	public virtual void  CheckSingleMission ( string _missionId , int _progress ){
		var achInfo = AchievementsManager.GetAchievement(_missionId);
		// Reports a mission only when it is found, still below 100 and available, so a completed
		// or locked mission is not reported again.
		if (achInfo && (achInfo.progress < 100) && achInfo.isAvailable)
			AchievementsManager.CompleteAchievement(_missionId, _progress);
	}
	
		
	public virtual void  CheckMissions (){
		// Missions read the per-level counters, so each threshold must be met within one round.
		if ( SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_APPLE, 0) >= 10)
			instance.CheckSingleMission("mission_10apples", 100);
		
		if ( SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_PEAR, 0) >= 10)
			instance.CheckSingleMission("mission_10pears", 100);
		
		if ( SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_CARROT, 0) >= 10)
			instance.CheckSingleMission("mission_10carrots", 100);
				
		if ( SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_BISCUIT, 0) >= 10)
			instance.CheckSingleMission("mission_10biscuits", 100);
		
		if ( (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_APPLE, 0) >= 20) &&
			 (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_FISH, 0) >= 10)) 
			instance.CheckSingleMission("mission_20apples10fishes", 100);

		if ( (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_BISCUIT, 0) >= 10) &&
			 (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_MUFFIN, 0) >= 10)) 
			instance.CheckSingleMission("mission_10biscuits10muffins", 100);

		if ( (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_CARROT, 0) >= 15) &&
			 (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_FISH, 0) >= 15)) 
			instance.CheckSingleMission("mission_15carrots15fishes", 100);
		
		if ( (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_FISH, 0) >= 10) &&
			 (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_CARROT, 0) >= 10) &&
			 (SaveManager.GetInt( SaveManager.KEY_FOOD_LEVEL_STAT_PREFIX + PickupablesFactory.FO_HOTDOG, 0) >= 10)) 
			instance.CheckSingleMission("mission_10fishes10carrots10hotdogs", 100);
		
		if ( SaveManager.GetInt( SaveManager.KEY_POWERUP_LEVEL_STAT_PREFIX + PickupablesFactory.PO_SPRING, 0) >= 5)
			instance.CheckSingleMission("mission_5springs", 100);
		
		if ( SaveManager.GetInt( SaveManager.KEY_POWERUP_LEVEL_STAT_PREFIX + PickupablesFactory.PO_CHILI, 0) >= 2)
			instance.CheckSingleMission("mission_2chillis", 100);
		
		// The score tiers are independent, so a score of 60000 reports the 5000, 15000, 30000 and
		// 50000 missions in one pass.
		if (jumper.GetScore() >= 5000)
			instance.CheckSingleMission("mission_score5000", 100);
		if (jumper.GetScore() >= 15000)
			instance.CheckSingleMission("mission_score15000", 100);
		if (jumper.GetScore() >= 30000)
			instance.CheckSingleMission("mission_score30000", 100);
		if (jumper.GetScore() >= 50000)
			instance.CheckSingleMission("mission_score50000", 100);
		if (jumper.GetScore() >= 75000)
			instance.CheckSingleMission("mission_score75000", 100);
		if (jumper.GetScore() >= 100000)
			instance.CheckSingleMission("mission_score100000", 100);
		
		// Mission availability is refreshed once, after all reports.
		MissionsScreen.UpdateMissionsAvailibility();
	}
	
	/// <summary>
	/// Points are added as currency first. Ids starting with "grp", which are the ones
	/// CheckAchievements uses, go to the achievement board; the mission ids go to the missions
	/// board.
	/// </summary>
	public virtual void  OnAchievementUnlocked ( AchievementInfo _ainfo ){
		CurrencyManager.AddCurrency(_ainfo.points, false);
		if (_ainfo.id.StartsWith("grp"))
			HUD.instance.showAchievementBoard(_ainfo);
		else
			HUD.instance.showMissionsBoard(_ainfo);
	}
	
	public virtual void  RefreshWorldHighScore (){
		// Cancels any pending request, then asks for one entry starting at index 0 in the default
		// category, all-time.
		ScoreManager.CancelScoreRequest();
		ScoreManager.GetScores(0, 1, ScoreManager.DEFAULT_SCORE_CATEGORY, ScoreManager.SCORE_WHEN_ALLTIME, new FacebookiOSManager.ScoresCallback(ScoresRecieved));
	}
	
	public virtual void  ScoresRecieved ( UnityScript.Lang.Array _scores ){
		// A null or empty result leaves worldHighScore unchanged, so it stays -1 if no score has
		// ever arrived.
		if (_scores != null && ((ICollection)_scores).Count > 0) {
			var score = (ScoreInfo)_scores[0];
			worldHighScore = score.score;
		}
		
	}
}
