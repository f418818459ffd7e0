/*
 * Runs the end-of-run score screen. ShowAndUpdateStats activates the object and starts a coroutine
 * that reads the jumper's base and bonus scores, saves a new personal best and posts the total.
 * After one second, Update counts the bonus into the base score frame by frame and plays at most
 * one result clip. A daily or friends leaderboard request then fills up to five rows through
 * ScoresRecieved, and Hide resets the shared flags.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameOverMenu : MonoBehaviour
{
	public Transform upperMenu;
	public Jumper jumper;
	public exSprite fadeBG;
	public exSpriteFont bonusScoreLabel;
	public exSpriteFont baseScoreLabel;
	public exSpriteFont yourHiScoreLabel;
	public exSpriteFont worldScoreLabel;
	
	public Transform scoreRowPrefab;
	public Transform hiscoreTableParent;
	public Transform loadingIndicator;
	
	public exGUIButton topDailyButton;
	public exGUIButton topFriendsButton;
	
	public AudioClip newHighScoreClip;
	public AudioClip newRecordScoreClip;
	public AudioClip[] motivatorClip;
	
	/// <summary>
	/// True while a leaderboard request is pending; both load methods cancel it before issuing
	/// another, and ScoresRecieved clears it.
	/// </summary>
	private bool loadingScore;
	
	private bool isHidden = false;
	private float time = 0;
	private bool mAppeared = false;
	
	/// <summary>
	/// Remaining bonus still to move into mBaseScore; mBonusStep is the amount moved per frame.
	/// </summary>
	private int mBonusScore = 0;
	private int mBonusStep = 0;
	private int mBaseScore = 0;
	/// <summary>
	/// Personal best read before this run's total is saved, so the comparisons in Update see the
	/// old value.
	/// </summary>
	private int mLastRecord = 0;
	/// <summary>
	/// -1 means no world high score is known, and the record clip is then skipped.
	/// </summary>
	private int mLastWorldHighScore = -1;
	
	private bool mCountingFinished = false;
	private float bonusFadeTime = 0; 
	private bool bonusFading = false;
	
	
	
	public virtual void  Start ()
	{
		// Parks the upper menu at y 1500 until its animation plays in _ShowAndUpdateStats; Hide
		// does the same.
		Vector3 upperMenuPosition = upperMenu.localPosition;
		upperMenuPosition.y = 1500;
		upperMenu.localPosition = upperMenuPosition;
	}
	
	
	
	public virtual void  countingFinished ()
	{
	}
	
	public virtual void  Update ()
	{
		// Nothing counts while hidden, or before the one-second delay in _ShowAndUpdateStats sets
		// mAppeared.
		if (isHidden)
			return;		
			
		if (mAppeared)
		{
			if (mBonusScore > 0)
			{
				// Clamps the last step so the bonus never goes negative: a bonus of 95 gives a
				// step of 3, so after 31 frames 2 remain and the final step moves 2.
				int stepSize = mBonusStep;
				if (stepSize > mBonusScore)
					stepSize = mBonusScore;
					
				mBonusScore = mBonusScore - stepSize;
				mBaseScore = mBaseScore + stepSize;
				
				bonusScoreLabel.text = "" + mBonusScore;
				baseScoreLabel.text = "" + mBaseScore;
			}
			
			
			// Runs once per showing, when the whole bonus has moved into mBaseScore, which then
			// equals the run's total.
			if (mBonusScore == 0 && !mCountingFinished)
			{
				countingFinished();
				mCountingFinished = true;
				
				
				// Stays true until a clip plays, so at most one plays: world record first, then
				// personal best, then a motivator.
				bool soundPlayed = true;
				if (mLastWorldHighScore != -1 && mBaseScore > mLastWorldHighScore)
				{
					MusicManager.instance.PlayClip(newRecordScoreClip);
					soundPlayed = false;
				}
				
				if (soundPlayed && mBaseScore > mLastRecord)
				{
					MusicManager.instance.PlayClip(newHighScoreClip);
					soundPlayed = false;
				}
				
				if (soundPlayed && mBaseScore > 10000)
				{
					// Picks one clip per 10000 points above 10000, capped at index 11: a score of
					// 35000 gives 25000 / 10000 = 2.
					int motivatorScore = (mBaseScore - 10000) / 10000;
					if (motivatorScore > 11)
						motivatorScore = 11;
					
					MusicManager.instance.PlayClip(motivatorClip[motivatorScore]);
				}
			}
		}
		
		
	}
	
	public virtual void  OnEnable ()
	{
		loadingIndicator.gameObject.SetActiveRecursively(false);
	}

	public virtual IEnumerator _ShowAndUpdateStats()
	{
		Config.UpdateInternetConnection();
		
		fadeBG.gameObject.SetActiveRecursively(true);
		ClearTable();
		upperMenu.animation.Play();
		isHidden = false;
		mAppeared = false;
		
		mCountingFinished = false;
		mBonusScore = jumper.GetBonusScore();
		mBaseScore = jumper.GetScore();
		int totalScore = mBonusScore + mBaseScore;
		
		// Spreads the bonus over about 30 frames; a bonus under 30 would give a step of 0, so the
		// step is raised to 1.
		mBonusStep = mBonusScore / 30;
		if (mBonusStep == 0)
			mBonusStep = 1;
		
		bonusScoreLabel.text = "" + mBonusScore;
		baseScoreLabel.text = "" + mBaseScore;
		
		int record = SaveManager.GetInt(SaveManager.KEY_TOP_HEIGHT_STAT, 0);
		mLastRecord = record;
		mLastWorldHighScore = GameplayManager.instance.worldHighScore;
		
		// Only a higher total replaces the saved best, while the label still shows the previous
		// record.
		if (record < totalScore)
			SaveManager.SetInt(SaveManager.KEY_TOP_HEIGHT_STAT, totalScore);
		
		if (record > 0)
		{
			yourHiScoreLabel.text = "" + record;
		}else
		{
			yourHiScoreLabel.text = "-";
		}
		
		
		if (GameplayManager.instance.worldHighScore != -1)
		{
			worldScoreLabel.text = "" + GameplayManager.instance.worldHighScore;
			
			// Raised only after the label and mLastWorldHighScore took the old value, so the
			// record check in Update still compares against it.
			if (totalScore > GameplayManager.instance.worldHighScore)
				GameplayManager.instance.worldHighScore = totalScore;
		}else
		{
			worldScoreLabel.text = "-";
		}
		
		
		
		bonusFadeTime = 0;
		bonusFading = false;
		
		ScoreManager.PostScore(totalScore, ScoreManager.DEFAULT_SCORE_CATEGORY, null, true, true, true, true, Config.gcLeaderboardId);
		SaveManager.SaveData();
		// Waits one second so the menu animation can run before counting and score loading begin.
		yield return new WaitForSeconds(1);
		mAppeared = true;
		
		LoadWorldScores();
	}
	
	public virtual void  ShowAndUpdateStats ()
	{
		// The object is activated first because a coroutine cannot start on an inactive
		// GameObject.
		gameObject.SetActiveRecursively(true);
		StartCoroutine(_ShowAndUpdateStats());
	}
	
	public virtual void  Hide ()
	{
		fadeBG.gameObject.SetActiveRecursively(false);
		Vector3 upperMenuPosition = upperMenu.localPosition;
		upperMenuPosition.y = 1500;
		upperMenu.localPosition = upperMenuPosition;
		isHidden = true;
		mAppeared = false;
		mCountingFinished = false;
		bonusFadeTime = 0;
		bonusFading = false;
		
		gameObject.SetActiveRecursively(false);
		
		
	}
	
	
	public virtual void  ScoresRecieved ( UnityScript.Lang.Array _scores  )
	{
		// Results arriving after Hide are dropped, leaving loadingScore set until the next load
		// cancels the request.
		if (!transform.gameObject.active)
			return;
			
		if (_scores != null)
		{
			int rowIndex = 0;
			
			foreach(ScoreInfo scoreEntry in _scores)
			{
				// Each row sits 63 units below the previous one, with ranks starting at 1; the
				// loop stops after five rows even if more arrive.
				Transform newRowTransform = (Transform)Instantiate(scoreRowPrefab, Vector3.zero, Quaternion.identity);
				newRowTransform.parent = hiscoreTableParent;
				newRowTransform.localPosition = new Vector3(0, 0-rowIndex*63, 0);
				
				InGameScoreRow rowScript = (InGameScoreRow) newRowTransform.GetComponent(typeof(InGameScoreRow));
				rowScript.rankLabel.text = "" + (rowIndex+1);
				rowScript.nickLabel.text = scoreEntry.nickname;
				rowScript.scoreLabel.text = "" + scoreEntry.score;
				rowScript.timeLabel.text = HiscoresTable.GetTimeString(scoreEntry.timeNow - scoreEntry.time);
				
				rowIndex++;
				
				if (rowIndex >= 5)
				{
					break;
				}
				
			}
		
		}
		
		
		// Reached for a null result too, so a failed request still hides the indicator.
		loadingScore = false;
		loadingIndicator.gameObject.SetActiveRecursively(false);
	}
	
	public virtual void  ClearTable ()
	{
		// Removes rows by tag, so the row prefab needs the HiscoreRow tag to be cleared.
		GameObject[] goArray = GameObject.FindGameObjectsWithTag("HiscoreRow");
		foreach (GameObject go in goArray)
		Destroy(go);
	}
	
	public virtual void  LoadWorldScores ()
	{
		if (loadingScore)
			ScoreManager.CancelScoreRequest();
		
		loadingScore = true;
		loadingIndicator.gameObject.SetActiveRecursively(true);
		ClearTable();
		// Requests the top five daily scores from index 0, with ScoresRecieved as the callback
		// shared with the friends tab.
		ScoreManager.GetScores(0, 5, ScoreManager.DEFAULT_SCORE_CATEGORY, ScoreManager.SCORE_WHEN_DAILY, new FacebookiOSManager.ScoresCallback(ScoresRecieved));
		topDailyButton.isSelected = true;
		topFriendsButton.isSelected = false;
	}
	
	public virtual void  LoadFriendsScores ()
	{
		if (loadingScore)
			ScoreManager.CancelScoreRequest();
		
		loadingScore = true;
		loadingIndicator.gameObject.SetActiveRecursively(true);
		ClearTable();
		FacebookiOSManager.GetScoreForUserAndFriends (new FacebookiOSManager.ScoresCallback(ScoresRecieved));
		topDailyButton.isSelected = false;
		topFriendsButton.isSelected = true;
	}
	
	public virtual void Main ()
	{
	}
}
