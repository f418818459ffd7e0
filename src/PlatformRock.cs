/*
 * Animates a rock platform: OnInit caches the Platform, copies its sprite height and calls Reset,
 * which picks a random sway phase and restarts the dust particles. Update sways the platform
 * display, OnBrickStateChange raises particle output as the brick is damaged, and OnBreak and
 * OnDestroyPlatform play hit and destruction effects.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable] public class PlatformRock : MonoBehaviour{
	private Platform platform;
	private Transform myTransform;
	private exSprite sprite;
	private float breakVelocity;
	public ParticleSystem rocksPS;
	public Transform destroyPSPrefab;
	public Animation breakAnimation;
	public AudioClip[] jumpBrickSounds;
	public AudioClip breakRockClip;
	private float mAnimationTime;
	
	public virtual void  OnInit (){
		myTransform = base.transform;
		platform = (Platform)myTransform.GetComponent(typeof(Platform));
		sprite = platform.GetSprite();
		platform.mHeight = sprite.height;
		Reset();
	}
	
	public virtual void  Reset (){
		// A random phase in 0..2π keeps neighbouring rocks from swaying in step.
		mAnimationTime = UnityEngine.Random.Range(0, 1f) * (float)Math.PI * 2;
		rocksPS.Clear();
		rocksPS.Play();
	}
	
	public virtual void  Update (){
		mAnimationTime += Time.deltaTime;
		// Swings between -4 and +4 degrees about the view axis; sin(2t) repeats every π seconds,
		// about 3.1 s.
		platform.platformDisplay.rotation = Quaternion.AngleAxis(4 * Mathf.Sin(mAnimationTime * 2), Vector3.forward);
	}
	
	public virtual void  OnBrickStateChange ( System.Int32 _state  ){
		// Reads mBrickState from the Platform, not _state; e.g. state 5 gives 1.5 particles per
		// second.
		rocksPS.emissionRate = ((Platform)transform.GetComponent(typeof(Platform))).mBrickState * 0.3f;
	}
	
	public virtual void  OnBreak (){
		int index = (int)(UnityEngine.Random.value * 100 % 4);
		MusicManager.instance.PlayClip(jumpBrickSounds[index]);
		breakAnimation.Play();
		rocksPS.Emit(8);
	}
	
	public virtual void  OnDestroyPlatform (){
		rocksPS.Stop();
		MusicManager.instance.PlayClip(breakRockClip);
		Transform destroyPS = (Transform)UnityEngine.Object.Instantiate(destroyPSPrefab, myTransform.position, Quaternion.identity);
		destroyPS.parent = myTransform.parent;
		destroyPS.localScale = Vector3.one;
		UnityEngine.Object.Destroy(destroyPS.gameObject, 2);
	}
	
	public virtual void  Main (){
	}
	
}
