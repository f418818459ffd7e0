/*
 * Drives a poisonous mushroom platform: OnInit caches the Platform and the starting eye animation,
 * Reset restores shadow and height, OnBreak plays a sound and a poison burst at the platform, and
 * Update now and then starts a new eye animation.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable] public class PlatformMushroomBad : MonoBehaviour{
	private Platform platform;
	private Transform myTransform;
	private exSprite sprite;
	public exSpriteAnimation eyesSprAnim;
	public exSpriteAnimClip[] eyesAnimations;
	private string currentEyeAnim;
	private float breakVelocity;
	public Transform destroyPSPrefab;
	public AudioClip[] jumpMushroomSounds;
	public AudioClip breakMushroomClip;
	public Transform shadow;
	public Animation breakAnimation;
	private float mAnimationTime;
	
	public virtual void  OnInit (){
		myTransform = base.transform;
		platform = (Platform)myTransform.GetComponent(typeof(Platform));
		sprite = platform.GetSprite();
		currentEyeAnim = eyesAnimations[0].name;
		Reset();
	}
	
	public virtual void  Reset (){
		shadow.gameObject.active = true;
		platform.mHeight = sprite.height;
		mAnimationTime = UnityEngine.Random.Range(0, 1f) * (float)Math.PI * 2;
	}
	
	public virtual void  OnBreak (){
		int index = (int)(UnityEngine.Random.value * 100 % 4);
		MusicManager.instance.PlayClip(jumpMushroomSounds[index]);
		breakAnimation.Play();
		ParticlesManager.instance.EmitParticles(ParticlesManager.instance.poisonMushroomPS, 15, transform.position);
	}
	
	public virtual void  OnDestroyPlatform (){
	}
	
	public virtual void  Update (){
		mAnimationTime += Time.deltaTime;
		// A new animation starts only after the current one ends; Range(0, 101) gives 0..100, and
		// 0, 50 and 100 pass the % 50 test, about 3% per frame.
		if (!eyesSprAnim.IsPlaying(currentEyeAnim) && UnityEngine.Random.Range(0, 101) % 50 == 0) {
			// The integer Range(0, 2) returns 0 or 1, so only the first two clips are picked.
			currentEyeAnim = eyesAnimations[UnityEngine.Random.Range(0, 2)].name;
			eyesSprAnim.Play(currentEyeAnim);
		}
	}
	
	public virtual void  Main (){
	}
	
}
