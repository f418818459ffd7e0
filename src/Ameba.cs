/*
 * Moves a monster toward a wandering target point in the x-y plane. Start fetches the sibling
 * Monster and picks a first target. Each Update steers the Monster's shared mVelocity toward that
 * target and moves the transform, and wander picks a new target once the monster is within 20
 * units. Nothing here moves the monster after Monster marks itself destroyed.
 */
using UnityEngine;

[System.Serializable]
public class Ameba : MonoBehaviour	
{
    private Monster monster;
    private Transform myTransform;

    public virtual void Start()
    {
        monster = (Monster)transform.GetComponent(typeof(Monster));
        myTransform = transform;

        mWanderDistance = 200.0f;
        mWanderRadius = 20.0f;
        mWanderTheta = 0.0f;
        wander();
    }

    public virtual void Update()
    {
        if (!monster.mIsDestroyed)
        {
            // Depth is zeroed so only the x-y distance decides arrival.
            Vector3 diff = mTarget - myTransform.position;
            diff.z = 0;

            float distance = diff.magnitude;
            Vector3 dir = diff.normalized;
            mDirection = dir;

            // On arrival the velocity is left as it was for this frame, and wander uses it to
            // place the next target ahead of or behind the current heading.
            if (distance < 20.0f)
            {
                wander();
            }
            else
            {
                monster.mVelocity = dir * 100.0f;
            }

            Vector3 pos = myTransform.position;
            pos.x = myTransform.position.x + monster.mVelocity.x * Time.deltaTime;
            myTransform.position = pos;

            pos = myTransform.position;
            pos.y = myTransform.position.y + monster.mVelocity.y * Time.deltaTime;
            myTransform.position = pos;
        }

    }

    public virtual void wander()
    {
        mWanderTheta += Random.value * 360;
        if (mWanderTheta > 360)
            mWanderTheta -= 360;

        // The int Random.Range excludes its max, so 0 or 1 picks the sign at random.
        mMoveSign = (Random.Range(0,2) == 1 ? 1 : -1);

        // The new target starts 200 units ahead of or behind the monster along its velocity. A
        // zero velocity normalizes to zero, so the circle centre is then the monster itself.
        Vector3 rCircle = monster.mVelocity * mMoveSign;
        rCircle = rCircle.normalized;
        rCircle *= mWanderDistance;
        rCircle += myTransform.position;

        Vector3 rOffset = new Vector3(
                            mWanderRadius * Mathf.Sin(mWanderTheta),
                            mWanderRadius * Mathf.Cos(mWanderTheta),
                            0);

        Vector3 targetForce = rCircle + rOffset;
		// A target past either half-width edge is pulled back toward the centre by half a screen
		// width.
		if (targetForce.x < -Config.screenWidth * 0.5f)
		{
			targetForce.x = targetForce.x + Config.screenWidth * 0.5f;
		}
		else if (targetForce.x > Config.screenWidth * 0.5f)
		{
			targetForce.x = targetForce.x - Config.screenWidth * 0.5f;
		}
		
        mTarget = targetForce;
    }
	
	private float mMoveSign;

	private float mWanderRadius;
    private float mWanderDistance;
    private float mWanderTheta;

    private Vector3 mTarget;

    private Vector3 mDirection;
}
