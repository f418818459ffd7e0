using UnityEngine;

/// <summary>
/// The ground a round starts on; its object carries the collider the jumper lands on. Once the
/// jumper has left the pad, coming back down to the pad's top ends the round: the point is kept
/// for the ghost and the jumper is told it died, once.
/// </summary>
[System.Serializable]
public class StartPad : MonoBehaviour
{
	private bool mJumperLeft = false;
	private bool mDeathSent = false;
	private Vector3 mRIPPosition;

	public virtual void Reset()
	{
		mJumperLeft = false;
		mDeathSent = false;
		mRIPPosition = Vector3.zero;
	}

	public virtual void Update()
	{
		Jumper jumper = GameplayManager.instance.jumper;
		if (mDeathSent || !jumper.IsActive())
			return;

		float top = collider.bounds.max.y;
		float y = jumper.displayObject.position.y;
		// One unit above the top counts as gone, so the landing snap onto the pad does not.
		if (!mJumperLeft)
		{
			if (y > top + 1)
				mJumperLeft = true;
		}
		else if (y <= top)
		{
			mRIPPosition = new Vector3(jumper.transform.position.x, top, 0);
			mDeathSent = true;
			jumper.OnDeath();
		}
	}

	public virtual Vector3 GetRIPPosition()
	{
		return mRIPPosition;
	}
}
