/*
 * Shows the jumper's score, rocket counts, life and weight on screen each frame, and queues pop-up
 * boards and indicators. Labels are rewritten only when their value changes, and the two bars ease
 * toward the jumper's current values. Start caches the full bar widths and calls Reset, which
 * clears the cached values so the next Update redraws everything, and refills the three item
 * buttons from saved item counts. The count indicator and the achievement and mission boards are
 * coroutines that use queue counters, so each call waits behind the ones still pending. The static
 * instance is set in Start and cleared in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HUD : MonoBehaviour
{
	public Jumper jumper;
	public exSpriteFont score;
	public exSpriteFont rockets;
	public exSpriteFont bonusRockets;
	public Transform counIndicator;	
	
	public ItemUseButton[] itemButtons;
	
	public Transform achievementsBoardPrefab;
	public Transform missionBoardPrefab;
	public Transform achievementsBoardParent;
	
	public exSprite lifeBarSprite;
	public exSprite weightBarSprite;
	public GameObject mZnakPrefab;
	public AudioClip newAchievementClip;
	public AudioClip missionCompleteClip;
	Transform myTransform;
	
	UnityScript.Lang.Array mFSIndicators;
	int mFSIndicatorIterator;
	float lastLife;
	float lastFat;
	int lastScore;
	int lastRocketsCount;
	int lastBonusRocketsCount;
	float lifeBarWidth;
	float weightBarWidth;
	
	[NonSerialized]
	public static HUD instance;
	
	public void Start ()
	{
		instance = this;		
		myTransform = transform;
		lifeBarWidth = lifeBarSprite.width;
		weightBarWidth = weightBarSprite.width;
		mFSIndicators = new UnityScript.Lang.Array();
		Reset();
	}
	
	public void OnDestroy ()
	{
		instance = null;
	}
	
	/// <summary>
	/// Counts the owned item kinds in a fixed order (diet pill, medikit, spring, propeller, wings)
	/// and returns the save key of the _next-th one, counting from 1. For example, if only the
	/// medikit and wings are owned, 1 gives the medikit key, 2 the wings key, and 3 or 0 gives
	/// null.
	/// </summary>
	public string GetNextItem(int _next)
	{
		int items = 0;
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_DIET_PILL, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return SaveManager.KEY_INSTANT_DIET_PILL;
		}
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_MEDIKIT, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return SaveManager.KEY_INSTANT_MEDIKIT;
		}
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_SPRING, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return SaveManager.KEY_INSTANT_SPRING;
		}
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_PROPELLER, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return SaveManager.KEY_INSTANT_PROPELLER;
		}
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_WINGS, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return SaveManager.KEY_INSTANT_WINGS;
		}
		return null;
	}
	
	/// <summary>
	/// Uses the same order and counting as GetNextItem, so the same _next gives the icon name for
	/// the key that GetNextItem returns. Both lists must change together.
	/// </summary>
	public string GetNextItemSprite(int _next)
	{
		int items = 0;
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_DIET_PILL, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return "diet_pill";
		}
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_MEDIKIT, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return "first_aid_kit";
		}
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_SPRING, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return "spring_titan";
		}
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_PROPELLER, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return "helmet_i1";
		}
		if( SaveManager.GetInt( SaveManager.KEY_INSTANT_WINGS, 0 ) > 0 )
		{
			items++;
			if(items == _next)
				return "wings2";
		}
		return null;		
	}
	
	/// <summary>
	/// Button i gets the (3 - i)-th owned item, so button 2 shows the first item and button 0 the
	/// third. Buttons with no item are hidden. The loop indexes 0 to 2, so itemButtons needs at
	/// least three entries.
	/// </summary>
	public void UpdateItemButtons()
	{
		for(int i = 2; i>=0; --i)
		{
			itemButtons[i].itemKey = GetNextItem( 3-i );
			if(!String.IsNullOrEmpty(itemButtons[i].itemKey))
			{
				itemButtons[i].gameObject.SetActiveRecursively( true );
				// Every button reads the atlas and the icon's index from button 1, so that button must
				// have an atlas set.
				itemButtons[i].sprite.SetSprite( itemButtons[1].sprite.atlas, itemButtons[1].sprite.atlas.GetIndexByName(GetNextItemSprite( 3-i )), false );
				// An icon wider than 75 is scaled by 75 divided by its width, so a width of 150
				// gives 0.5. A narrower icon is set back to scale 1, which clears any scale left
				// by the item the button showed before.
				if(itemButtons[i].sprite.width>75) // scale icons
				{
					float scale = 75f/itemButtons[i].sprite.width;
					Vector2 spriteScale = itemButtons[i].sprite.scale;
					spriteScale.x = scale;
					itemButtons[i].sprite.scale = spriteScale;
					scale = 75f/itemButtons[i].sprite.width;
					spriteScale = itemButtons[i].sprite.scale;
					spriteScale.y = scale;
					itemButtons[i].sprite.scale = spriteScale;
				} else {
					Vector2 spriteScale = itemButtons[i].sprite.scale;
					spriteScale.x = 1;
					itemButtons[i].sprite.scale = spriteScale;
					spriteScale = itemButtons[i].sprite.scale;
					spriteScale.y = 1;
					itemButtons[i].sprite.scale = spriteScale;
				}
			} else {
				itemButtons[i].gameObject.SetActiveRecursively( false );
			}
		}
	}
	
	/// <summary>
	/// The -1 values can't match the current score, counts, life or fat, so the next Update
	/// rewrites every label. The bars then jump straight to the current value instead of easing
	/// from an old one. mFSIndicators is created in Start, so Reset must not run before Start.
	/// </summary>
	public void Reset ()
	{
		lastLife = -1;
		lastFat = -1;
		lastScore = -1;
		lastRocketsCount = -1;
		lastBonusRocketsCount = -1;
		mFSIndicatorIterator = 0;
		
		mFSIndicators.Clear();
		
		UpdateItemButtons();
		counIndicator.gameObject.SetActiveRecursively( false );
	}

	public void Update ()
	{
		int newScore = jumper.GetScore();
		int newRockets;
		int newBonusRockets;
		float newLife, newFat;
		
		if(lastScore != newScore)
		{
			score.text = String.Empty + newScore;
			lastScore = newScore;
			
		}
		
		newRockets = jumper.GetRocketsCount();
		if(lastRocketsCount != newRockets)
		{
			rockets.text = String.Empty + newRockets;
			lastRocketsCount = newRockets;
			
		}

		newBonusRockets = jumper.GetAdditionalRocketsCount();
		if(lastBonusRocketsCount != newBonusRockets)
		{
			bonusRockets.text = "+" + newBonusRockets;
			lastBonusRocketsCount = newBonusRockets;
		}
		
		// The shown life closes 10 × deltaTime of the gap each frame. With a gap of 50 and
		// deltaTime 0.02 it moves 10, leaving 40. Both the bar width and the texture's x scale are
		// set to the same fraction of max life, so the texture is cropped rather than squashed.
		if(lastLife != jumper.GetLife())
		{
			if(lastLife<0)
				lastLife = jumper.GetLife();
			else
				lastLife += (jumper.GetLife()-lastLife) * 10 * Time.deltaTime;
			newLife = lastLife / jumper.GetMaxLife();
			lifeBarSprite.width = lifeBarWidth * newLife;
			Vector2 lifeTextureScale = lifeBarSprite.transform.renderer.material.mainTextureScale;
			lifeTextureScale.x = newLife;
			lifeBarSprite.transform.renderer.material.mainTextureScale = lifeTextureScale;
		}

		if(lastFat != jumper.GetFat())
		{
			if(lastFat<0)
				lastFat = jumper.GetFat();
			else
				lastFat += (jumper.GetFat()-lastFat) * 10 * Time.deltaTime;
			// Maps the eased fat onto 0–1 between MIN_FAT_VALUE and MAX_FAT_LIMIT, then sizes the
			// bar as the life bar is sized. The renderer is hidden only when the fraction is
			// exactly zero.
			newFat = (lastFat - Jumper.MIN_FAT_VALUE) / (Jumper.MAX_FAT_LIMIT - Jumper.MIN_FAT_VALUE );
			
			weightBarSprite.width = weightBarWidth * newFat;
			Vector2 weightTextureScale = weightBarSprite.transform.renderer.material.mainTextureScale;
			weightTextureScale.x = newFat;
			weightBarSprite.transform.renderer.material.mainTextureScale = weightTextureScale;
			
			if(newFat == 0)
				weightBarSprite.transform.renderer.enabled = false;
			else
				weightBarSprite.transform.renderer.enabled = true;
		}
	}
	
	int mItemCounterQueueSize;
	int mAchievementBoardQueueSize;
	
	/// <summary>
	/// Each call adds itself to the queue and waits one second for every call already pending, so
	/// the counts show one per second. The shared indicator is hidden only after the last queued
	/// call ends. This must run through StartCoroutine.
	/// </summary>
	public IEnumerator showItemCounter(int _count, String _frameName )
	{
        if(!counIndicator.gameObject.active)
            counIndicator.gameObject.SetActiveRecursively(true);
		mItemCounterQueueSize++;
		yield return new WaitForSeconds(1 * (mItemCounterQueueSize-1));
		CountIndicator indicator = (CountIndicator)counIndicator.GetComponent(typeof(CountIndicator));
		
		indicator.label.text = String.Empty + _count;
		exAtlas atlas = indicator.sprite.atlas;
		indicator.sprite.SetSprite( atlas, atlas.GetIndexByName(_frameName), false );
		counIndicator.animation.Play();
		
		yield return new WaitForSeconds(1);
		mItemCounterQueueSize--;
		if(mItemCounterQueueSize == 0)
			counIndicator.gameObject.SetActiveRecursively(false);		
	}
	
	/// <summary>
	/// The counter is shared with mission boards. The sound plays only when no board is pending,
	/// and each board waits 2.1 seconds for every earlier one, so the third queued board appears
	/// after 4.2 seconds.
	/// </summary>
	public IEnumerator _showAchievementBoard( AchievementInfo _ainfo )
	{
		if( mAchievementBoardQueueSize == 0 )
			MusicManager.instance.PlayClip( newAchievementClip );
		mAchievementBoardQueueSize++;
		yield return new WaitForSeconds(2.1f * (mAchievementBoardQueueSize-1));
		
		Transform clone = (Transform)Instantiate( achievementsBoardPrefab, Vector3.zero, Quaternion.identity );
		clone.parent = achievementsBoardParent;
		clone.localPosition = Vector3.zero;
		AchievementBoard board = (AchievementBoard) clone.GetComponent(typeof(AchievementBoard));
		
		board.title.text = String.Empty + _ainfo.description;
		board.coins.text = String.Empty + _ainfo.points;

		yield return new WaitForSeconds(2.1f);
		mAchievementBoardQueueSize--;
	}
	
	public void showAchievementBoard( AchievementInfo _ainfo )
	{
		StartCoroutine(_showAchievementBoard( _ainfo ));
	}
	
	/// <summary>
	/// Same queueing as _showAchievementBoard, with the mission prefab and clip.
	/// </summary>
	public IEnumerator _showMissionBoard( AchievementInfo _ainfo )
	{
		if( mAchievementBoardQueueSize == 0 )
			MusicManager.instance.PlayClip( missionCompleteClip );
		mAchievementBoardQueueSize++;
		yield return new WaitForSeconds(2.1f * (mAchievementBoardQueueSize-1));
		
		Transform clone = (Transform)Instantiate( missionBoardPrefab, Vector3.zero, Quaternion.identity );
		clone.parent = achievementsBoardParent;
		clone.localPosition = Vector3.zero;
		AchievementBoard board = (AchievementBoard) clone.GetComponent(typeof(AchievementBoard));
		
		board.title.text = String.Empty + _ainfo.description;
		board.coins.text = String.Empty + _ainfo.points;

		yield return new WaitForSeconds(2.1f);
		mAchievementBoardQueueSize--;		
	}
	
	public void showMissionsBoard( AchievementInfo _ainfo )
	{
		StartCoroutine(_showMissionBoard( _ainfo ));
	}		
	/// <summary>
	/// Only the x screen position is taken from _position. The marker is parented to the HUD and
	/// destroyed after four seconds. The caller must start this as a coroutine.
	/// </summary>
	public IEnumerator AddFallingStoneIndicator(Vector2 _position)
	{
		var indicator = (GameObject)Instantiate(mZnakPrefab);
		
		indicator.transform.parent = myTransform;
		exScreenPosition sp = (exScreenPosition)indicator.transform.GetComponent(typeof(exScreenPosition));
		sp.x = _position.x;
		indicator.transform.localScale = Vector3.one;
		
		yield return new WaitForSeconds(4f);
		Destroy(indicator);
		yield return new WaitForSeconds(0.5f);
	}
	
}
