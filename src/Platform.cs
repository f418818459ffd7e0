/*
 * Behaviour for one platform. It can slide left and right within the screen, slide up and down
 * between two local heights, or be rotated. It tracks a brick state that advances each time the
 * platform is broken. Reset, the setters and the state changes broadcast messages such as OnInit,
 * OnBreak and OnDestroyPlatform with SendMessage, so optional components on the same GameObject,
 * like PlatformFlower, can react. Predefined platforms keep their inspector values instead of the
 * random ones Reset assigns.
 */
using System;
using UnityEngine;
public class Platform : MonoBehaviour
{
	/// <summary>
	/// Number of visible brick stages; reaching this state destroys the platform, and pBrickSprite
	/// needs this many entries.
	/// </summary>
	public static int BRICK_STATES = 4;

	public Transform platformDisplay;

	public Transform objectsAnchor;

	public int platformId;

	private bool mIsDestroyed;

	private bool mIsLastState;

	public bool mIsPredefined;

	public int mBrickState;

	public bool mIsMovableX;

	public bool mIsMovableY;

	public float mMaxMoveY;

	public float mMinMoveY;

	private float mOffsetY;

	public float mCollisionAngle;

	public int mMoveDirection;

	public float mMoveSpeed;

	public bool canBeRotated;

	public float mHeight;

	public bool mIsBad;

	private Transform myTransform;

	private exSprite sprite;

	public Transform[] pBrickSprite;

	public virtual void Awake()
	{
		Reset();
	}

	public virtual void Reset()
	{
		gameObject.collider.enabled = true;
		mIsDestroyed = false;
		mIsLastState = false;
		mOffsetY = 0;
		myTransform = transform;
		// The first brick sprite supplies the height here and the width used for the horizontal
		// movement bounds.
		sprite = ((exSprite)pBrickSprite[0].GetComponent(typeof(exSprite)));
		mHeight = sprite.height;
		if (!mIsPredefined)
		{
			mMoveDirection = 0;
			mMoveSpeed = 0;
			mBrickState = 0;
			mMoveDirection = 1;
			if (UnityEngine.Random.Range(0, 2) == 0)
				mMoveDirection = -1;
			mIsMovableX = false;
			mIsMovableY = false;
			mMaxMoveY = 0;
			mMinMoveY = 0;
			platformDisplay.rotation = Quaternion.identity;
			mCollisionAngle = 0;
			// Gives a random direction and a speed between 80 and 160 units per second.
			mMoveSpeed = 80 + UnityEngine.Random.Range(0f, 1f) * 80;
		}
		setBrickState(mBrickState);
		// Sent last, so receivers see the sprite and brick state already set.
		gameObject.SendMessage("OnInit", null, SendMessageOptions.DontRequireReceiver);
	}

	public virtual exSprite GetSprite()
	{
		return sprite;
	}

	public virtual void setMovableHorizontally()
	{
		if (!mIsPredefined && !mIsBad)
		{
			mIsMovableX = true;
			mIsMovableY = false;
		}
		gameObject.SendMessage("OnSetMovableHorizontally", null, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void setRotatedWithAngle(float _angle)
	{
		if (!canBeRotated)
			return;
		if (!mIsPredefined)
		{
			mCollisionAngle = _angle;
			platformDisplay.rotation = Quaternion.Euler(0, 0, _angle);
		}
		gameObject.SendMessage("OnSetRotatedWithAngle", _angle, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void setMovableVertically(float _maxHeight)
	{
		if (!mIsPredefined && !mIsBad)
		{
			mIsMovableX = false;
			mIsMovableY = true;
			mOffsetY = _maxHeight;
			mMinMoveY = myTransform.localPosition.y;
			mMaxMoveY = myTransform.localPosition.y + _maxHeight;
		}
		// Applied even to predefined or bad platforms: the platform jumps to a random height in
		// [0, _maxHeight] above its current one.
		myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y + UnityEngine.Random.Range(0f, 1f) * _maxHeight, myTransform.position.z);
		gameObject.SendMessage("OnSetMovableVertically", _maxHeight, SendMessageOptions.DontRequireReceiver);
	}

	public virtual float getMaxOffsetY()
	{
		return !mIsMovableY ? 0 : mOffsetY;
	}

	public virtual void setBrickState(int _state)
	{
		mBrickState = _state;
		gameObject.SendMessage("OnBrickStateChange", _state, SendMessageOptions.DontRequireReceiver);
		// Only the sprite for the current state is shown; bad platforms leave their sprites as
		// they are.
		for (int i = 0; i < Platform.BRICK_STATES; i++)
		{
			if (!mIsBad)
			{
				if (i == _state)
					pBrickSprite[i].gameObject.SetActiveRecursively(true);
				else
					pBrickSprite[i].gameObject.SetActiveRecursively(false);
			}
		}
		// At state 4 the platform broadcasts OnDestroyPlatform and is handed to PlatformSpawner.
		if (mBrickState >= Platform.BRICK_STATES)
		{
			mIsLastState = true;
			mIsDestroyed = true;
			gameObject.SendMessage("OnDestroyPlatform", null, SendMessageOptions.DontRequireReceiver);
			PlatformSpawner.instance.DestroyPlatform(gameObject);
		}
	}

	public virtual float getCollisionAngle()
	{
		return mCollisionAngle;
	}

	public virtual void breakBrick()
	{
		mBrickState++;
		// Breaking a bad platform makes the jumper ill and emits poison particles at the jumper's
		// position.
		if (mIsBad)
		{
			GameplayManager.instance.jumper.enableIllness();
			ParticlesManager.instance.EmitParticles(ParticlesManager.instance.poisonPS, 10, GameplayManager.instance.jumper.transform.position);
		}
		gameObject.SendMessage("OnBreak", null, SendMessageOptions.DontRequireReceiver);
		setBrickState(mBrickState);
	}

	public virtual void Update()
	{
		if (mIsMovableX)
		{
			Vector3 vecMove = new Vector3(mMoveDirection * Time.deltaTime * mMoveSpeed, 0, 0);
			myTransform.position += vecMove;
			// The platform turns around once its sprite's right edge passes half the screen width,
			// or its left edge passes minus half. For example, a width of 100 on a 640 screen
			// reverses at x > 270 or x < -270.
			if (!(myTransform.position.x + sprite.width * 0.5f <= Config.screenWidth * 0.5f))
			{
				mMoveDirection = -1;
			}
			else if (!(myTransform.position.x - sprite.width * 0.5f >= -Config.screenWidth * 0.5f))
			{
				mMoveDirection = 1;
			}
		}
		else
		{
			if (mIsMovableY)
			{
				Vector3 vecMoveY = new Vector3(0, mMoveDirection * Time.deltaTime * mMoveSpeed, 0);
				myTransform.position += vecMoveY;
				// Reverses above mMaxMoveY and below mMinMoveY, the range set by
				// setMovableVertically.
				if (!(myTransform.localPosition.y <= mMaxMoveY))
				{
					mMoveDirection = -1;
				}
				else if (!(myTransform.localPosition.y >= mMinMoveY))
				{
					mMoveDirection = 1;
				}
			}
		}
	}

	public virtual int GetMoveDirection()
	{
		return mMoveDirection;
	}

	public virtual bool GetIsMovableX()
	{
		return mIsMovableX;
	}

	public virtual bool GetIsMovableY()
	{
		return mIsMovableY;
	}

	public virtual bool GetIsBad()
	{
		return mIsBad;
	}
}
