/*
 * Drives the look and sound of a mushroom platform that shares its object with a Platform
 * component. OnInit caches that Platform and its sprite, then Reset restores the shadows, shows
 * the standing legs and restarts the spore particles. The OnSet handlers swap in the legs for
 * rotated or moving platforms, and Update keeps the moving legs facing the current direction.
 * OnBreak and OnDestroyPlatform play the hit and destruction effects.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable] public class PlatformMushroom : MonoBehaviour{
	private Platform platform;
	private Transform myTransform;
	private exSprite sprite;
	private exSpriteAnimation legsAnimation;
	private float breakVelocity;
	public ParticleSystem mushroomPS;
	public Transform destroyPSPrefab;
	public Transform[] legsSprites;
	public AudioClip[] jumpMushroomSounds;
	public AudioClip breakMushroomClip;
	public Transform shadow;
	public Transform shadowDmg;
	public Animation breakAnimation;
	public int mMoveDirection;
	private float mAnimationTime;
	
	public virtual void  OnInit (){
		myTransform = base.transform;
		platform = (Platform)myTransform.GetComponent(typeof(Platform));
		sprite = platform.GetSprite();
		Reset();
	}
	
	/// <summary>
	/// Also reached through the "Reset" message PlatformSpawner sends to each pooled platform it
	/// spawns, so every leg, flip state and shadow is put back here. Legs 1 end flipped and legs 2
	/// unflipped, the known start that Update and OnSetRotatedWithAngle toggle from.
	/// </summary>
	public virtual void  Reset (){
		shadow.gameObject.active = true;
		shadowDmg.gameObject.active = false;
		legsSprites[0].gameObject.active = true;
		if ( ! ((exSprite)legsSprites[1].GetComponent(typeof(exSprite))).isHFlipped) {
			((exSprite)legsSprites[1].GetComponent(typeof(exSprite))).HFlip();
		}
		legsSprites[1].gameObject.active = false;
		if (((exSprite)legsSprites[2].GetComponent(typeof(exSprite))).isHFlipped) {
			((exSprite)legsSprites[2].GetComponent(typeof(exSprite))).HFlip();
		}
		legsSprites[2].gameObject.active = false;
		platform.mHeight = sprite.height;
		// Recording the direction now keeps Update from flipping the moving legs on the first
		// frame after reuse.
		mMoveDirection = platform.GetMoveDirection();
		mAnimationTime = UnityEngine.Random.Range(0, 1f) * (float)Math.PI * 2;
		mushroomPS.Clear();
		mushroomPS.Play();
	}
	
	public virtual void  OnSetRotatedWithAngle ( float _angle  ){
		if (_angle != 0) {
			legsSprites[0].gameObject.active = false;
			legsSprites[1].gameObject.active = false;
			legsSprites[2].gameObject.active = true;
			// Legs 2 start unflipped after Reset, so a positive angle flips them once and a
			// negative one keeps the default facing.
			if (!(_angle < 0)) {
				((exSprite)legsSprites[2].GetComponent(typeof(exSprite))).HFlip();
			}
		}
	}
	
	public virtual void  OnSetMovableHorizontally (){
		legsSprites[0].gameObject.active = false;
		legsSprites[1].gameObject.active = true;
		legsSprites[2].gameObject.active = false;
	}
	
	public virtual void  OnSetMovableVertically ( float _maxHeight  ){
		legsSprites[0].gameObject.active = false;
		legsSprites[1].gameObject.active = true;
		legsSprites[2].gameObject.active = false;
	}
	
	public virtual void  OnBrickStateChange ( System.Int32 _state  ){
		// From state 3 upward the damaged shadow replaces the normal one; only Reset switches
		// back.
		if (_state >= 3) {
			shadow.gameObject.active = false;
			shadowDmg.gameObject.active = true;
		}
	}
	
	public virtual void  OnBreak (){
		// Random.value lies in 0..1, so value*100 % 4 truncates to 0..3; e.g. 0.57 gives 57 % 4 =
		// 1. The array needs at least four clips.
		int index = (int)(UnityEngine.Random.value * 100 % 4);
		MusicManager.instance.PlayClip(jumpMushroomSounds[index]);
		mushroomPS.Emit(12);
		breakAnimation.Play();
	}
	
	public virtual void  OnDestroyPlatform (){
		mushroomPS.Stop();
		MusicManager.instance.PlayClip(breakMushroomClip);
		legsSprites[0].gameObject.active = false;
		legsSprites[1].gameObject.active = false;
		legsSprites[2].gameObject.active = false;
		shadow.gameObject.active = false;
		shadowDmg.gameObject.active = false;
		// The burst is parented beside this platform, not under it, and removes itself after two
		// seconds.
		Transform destroyPS = (Transform)UnityEngine.Object.Instantiate(destroyPSPrefab, myTransform.position, Quaternion.identity);
		destroyPS.parent = myTransform.parent;
		destroyPS.localScale = Vector3.one;
		UnityEngine.Object.Destroy(destroyPS.gameObject, 2);
	}
	
	public virtual void  Update (){
		mAnimationTime += Time.deltaTime;
		// Flips only on a frame whose direction differs from the last frame's, so each change
		// turns the legs once.
		if ((platform.GetIsMovableX() || platform.GetIsMovableY()) && (platform.GetMoveDirection() != mMoveDirection)) {
			((exSprite)legsSprites[1].GetComponent(typeof(exSprite))).HFlip();
		}
		mMoveDirection = platform.GetMoveDirection();
	}
	
	public virtual void  Main (){
	}
	
}
