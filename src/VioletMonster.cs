/*
 * Idles a platform monster with a gentle rock and pulse and an occasional jump animation. When its
 * platform is destroyed, the monster is killed through Monster.onDeath.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VioletMonster : MonoBehaviour
{
    public Transform displayObject;
	
	private float mAnimationTime;
	
	private Transform myTransform;
	
	private bool mJumped;
	
    private Monster monster;

    public virtual void Start()
    {
        myTransform = transform;

        monster = (Monster)myTransform.GetComponent(typeof(Monster));
    }
	
	public virtual IEnumerator JumpAction()
	{
        displayObject.animation.Play();
        yield return new WaitForSeconds(0.2f);
		mJumped = false;
	}

    public virtual void Update()
	{
        mAnimationTime += Time.deltaTime;
        
		if (!monster.mIsDestroyed)
		{
			displayObject.rotation = Quaternion.Euler(0, 0, 4*Mathf.Sin(mAnimationTime*1f));	
			
			float sc = 1 + 0.1f * Mathf.Sin(mAnimationTime * 4);
			Vector3 v3 = displayObject.localScale;
			v3.y = sc;
			displayObject.localScale = v3;
			
			// About one frame in 100 starts a jump, and mJumped blocks another until JumpAction
			// clears it 0.2 s later.
			if (!mJumped && (Random.Range(0,100)==0))
			{
				StartCoroutine(JumpAction());
				mJumped = true;
			}
		}
	}
	
	public virtual void OnDestroyPlatform() 
	{
		// A zero direction takes onDeath's non-positive branch, which flings the body left.
		monster.onDeath(new Vector3(0, 0, 0));
	}
}
