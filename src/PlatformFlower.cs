/*
 * Makes a platform drift in a slow looping path around where it was first seen and sway its
 * display. It adds sounds, particles and an animation when the platform breaks or is destroyed. It
 * depends on the OnInit message from Platform.Reset to cache the Platform and sprite before Update
 * uses them.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public class PlatformFlower : MonoBehaviour
{
	private Platform platform;

	private Transform myTransform;

	private exSprite sprite;

	private float breakVelocity;

	public ParticleSystem flowersPS;

	public Transform destroyPSPrefab;

	public AudioClip[] jumpFlowerSounds;

	public AudioClip breakFlowerClip;

	public Animation breakAnimation;

	public virtual void OnInit()
	{
		myTransform = transform;
		platform = (Platform)myTransform.GetComponent(typeof(Platform));
		sprite = platform.GetSprite();
		platform.mHeight = sprite.height;
		mAnimationTime = UnityEngine.Random.Range(0f, 1f) * Mathf.PI * 2;
	}

	public virtual void Reset()
	{
		rotationAngle = 0;
		startPositioneSet = false;
		platform.mHeight = sprite.height;
		mAnimationTime = UnityEngine.Random.Range(0f, 1f) * Mathf.PI * 2;
		flowersPS.Clear();
		flowersPS.Play();
	}

	public virtual void OnSetRotatedWithAngle(float _angle)
	{
		rotationAngle = _angle;
	}

	public virtual void OnSetMovableHorizontally()
	{
	}

	public virtual void OnSetMovableVertically(float _maxHeight)
	{
	}

	private float mAnimationTime;

	private Vector3 startPosition;

	private bool startPositioneSet;

	private float rotationAngle;

	public virtual void Update()
	{
		// Animation time advances at 0.33 to 0.99 of real time, speeding up and slowing down with
		// its own sine.
		mAnimationTime += Time.deltaTime * (Mathf.Sin(mAnimationTime) + 2) * 0.33f;
		if (!startPositioneSet)
		{
			// The first Update after OnInit or Reset records the anchor that the ±50-unit drift
			// circles.
			startPosition = platform.transform.position;
			startPositioneSet = true;
		}
		platform.transform.position = new Vector3(startPosition.x + 50 * Mathf.Sin(mAnimationTime * 0.5f),
			startPosition.y + 50 * Mathf.Cos(mAnimationTime * 0.8f), startPosition.z);
		// Overwrites Platform's rotation each frame, so the angle from OnSetRotatedWithAngle is
		// kept here and swayed by ±5 degrees.
		platform.platformDisplay.rotation = Quaternion.AngleAxis(rotationAngle +
			5 * Mathf.Sin(mAnimationTime * 2), Vector3.forward);
	}

	public virtual void OnBrickStateChange(int _state)
	{
	}

	public virtual void OnBreak()
	{
		// Gives an index from 0 to 3, so jumpFlowerSounds needs at least four clips.
		int randomFlowerSound = (int)(UnityEngine.Random.value * 100 % 4);
		MusicManager.instance.PlayClip(jumpFlowerSounds[randomFlowerSound]);
		breakAnimation.Play();
		flowersPS.Emit(15);
	}

	public virtual void OnDestroyPlatform()
	{
		MusicManager.instance.PlayClip(breakFlowerClip);
		Transform destroyPS = (Transform)Object.Instantiate(destroyPSPrefab, myTransform.position, Quaternion.identity);
		destroyPS.parent = myTransform.parent;
		destroyPS.localScale = Vector3.one;
		// The spawned particle effect is placed beside the platform under the same parent and
		// removed after two seconds.
		UnityEngine.Object.Destroy(destroyPS.gameObject, 2f);
	}
}
