/*
 * Steers a flying monster toward a target point: a random point ahead of or behind its heading, or
 * the jumper's position once the jumper is near. Start caches the transform and sibling Monster,
 * then Reset revives the monster and picks the first target. Each Update pulses the scale, moves
 * at 90 units/s toward the target and picks again on arrival. wander also flips scale.x so the
 * body faces its target.
 */
using UnityEngine;

[System.Serializable]
public class Overlord : MonoBehaviour
{
    // Public members:
    public Transform[] pMonsterLegs;

    // Private members:
    private Transform myTransform;
    private int mMoveSign;
    private float mWanderRadius;
    private float mWanderDistance;
    private float mWanderTheta;
    private Vector3 mTarget;
    private Vector3 mDirection;
    private float mStartDistance;
    private float mCCRot;
    private float mAnimationTime;
    private float gravity;

    private Transform collisionPS;

    private Monster monster;

    public virtual void Start()
    {
        gravity = Config.GRAVITY;

        myTransform = transform;
        monster = (Monster)myTransform.GetComponent(typeof(Monster));

        Reset();
    }

    public virtual void Reset()
    {
        mAnimationTime = 0;

        monster.mIsDestroyed = false;
        monster.mVelocity = new Vector3(100, 100, 0);

        mWanderDistance = 100.0f;
        mWanderRadius = 20.0f;
        mWanderTheta = 0.0f;

        mCCRot = 0;
        // wander treats a zero-length point as a request for a random target; any other point
        // becomes the target itself.
        wander(new Vector3(0, 0, myTransform.position.z));
    }

    public virtual void Update()
    {
        mAnimationTime += Time.deltaTime;

        if (!monster.mIsDestroyed)
        {

			// Height pulses between 0.9 and 1.1, and the width takes the same size below.
			float sc = 1 + 0.1f * Mathf.Sin(mAnimationTime * 4);
			Vector3 v3 = myTransform.localScale;
			v3.y = sc;
			myTransform.localScale = v3;

			sc = 1 + 0.1f * Mathf.Sin(mAnimationTime * 4);
			v3 = myTransform.localScale;
			// Scale.x keeps the sign set by wander, so the facing flip lasts.
			v3.x = v3.x < 0 ? -sc : sc;
			myTransform.localScale = v3;
			
			
			
            // diff points from the target to the monster, so the velocity points away from the
            // target and the subtraction below moves the monster toward it.
            Vector3 diff = myTransform.position - mTarget;
            float distance = diff.magnitude;
            Vector3 dir = diff.normalized;
            mDirection = dir;
            
            if (distance < 10.0f)
            {
                wander(new Vector3(0, 0, myTransform.position.z));
            }
            else
            {
                monster.mVelocity.x = dir.x*90;
                monster.mVelocity.y = dir.y*90;  
            }

            myTransform.position -= monster.mVelocity * Time.deltaTime;


            Vector3 dist = GameplayManager.instance.jumper.transform.position - myTransform.position;
            float d = dist.magnitude;
            // Half the sum of screen width and height is the chase range; for example, a 640 by
            // 960 screen gives 800.
            float maxVisibleDistance = (Config.screenWidth + Config.screenHeight);
            maxVisibleDistance /= 2;

            // Inside that range the target is reset to the jumper every frame, replacing any
            // random target.
            if (d < maxVisibleDistance)
                wander(GameplayManager.instance.jumper.transform.position);
        }
    }

    public virtual void wander(Vector3 _pt)
    {
        if (_pt.magnitude <= 0)
        {
            mWanderTheta += Random.value * 360;
            if (mWanderTheta > 360)
                mWanderTheta -= 360;

            // The integer part of Random.value*10 is even or odd at random, giving either sign.
            mMoveSign = ((int)(Random.value * 10) % 2 != 0 ? 1 : -1);
            Vector3 rCircle = monster.mVelocity * mMoveSign;
            rCircle = rCircle.normalized;
            rCircle *= mWanderDistance;
            rCircle += myTransform.position;

            Vector3 rOffset = new Vector3(
                mWanderRadius * Mathf.Sin(mWanderTheta),
                mWanderRadius * Mathf.Cos(mWanderTheta));

            Vector3 targetForce = rCircle + rOffset;
            // A negative x is mirrored, so -30 becomes 30. An x beyond the screen width wraps back
            // by one width, and a negative y is mirrored.
            if (targetForce.x < 0)
            {
                targetForce.x = targetForce.x * -1;
            }
            else if (targetForce.x > Config.screenWidth)
            {
                targetForce.x = targetForce.x - Config.screenWidth;
            }

            if (targetForce.y < 0)
            {
                targetForce.y = targetForce.y * -1;
            }

            mTarget = targetForce;
        }
        else
        {
            mTarget = _pt;
        }

        Vector3 startDiff = mTarget - myTransform.position;
        mStartDistance = startDiff.magnitude;

        // flip legs scale

        if (mTarget.x > myTransform.position.x)
        {
            // A target to the right sets scale.x to -1, and one at or left of the monster sets it
            // to 1; Update keeps that sign while pulsing.
            Vector3 v3 = myTransform.localScale;
            v3.x = -1;
            myTransform.localScale = v3;
        }
        else
        {
            Vector3 v3 = myTransform.localScale;
            v3.x = 1;
            myTransform.localScale = v3;
        }
    }
}
