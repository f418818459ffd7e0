/*
 * Drops the object with growing speed while spinning it. When it touches a collider tagged Player,
 * it emits stone particles, notifies the jumper and destroys itself.
 */
using UnityEngine;
 
[System.Serializable]
public class FallingStone : MonoBehaviour {
	
	public Transform				stoneDestroyPS;
	
	private Transform myTransform;
	private float mVelocity = 300;
	private float mAcceleration = 400;
	private int mRotationSign = 1;
	
	private float mOffset;
	
	public virtual void Start () {
		myTransform = transform;
		// Half the sprite height, exposed through GetHeightOffset.
		mOffset = myTransform.GetComponent<exSprite>().height / 2;
		
		// The spin direction is chosen at random, with about even odds.
		if(Random.value <= 0.5f)
			mRotationSign = -1;
		else
			mRotationSign = 1;

		Debug.Log("FALLING STONE !");
	}
	
	public virtual void Update () {
		// The speed starts at 300 and grows by 400 per second, so after one second the stone falls
		// at 700 units per second.
		mVelocity += mAcceleration * Time.deltaTime;
		myTransform.position += new Vector3(0,-mVelocity*Time.deltaTime,0);
		
		myTransform.RotateAround (Vector3.forward, mRotationSign*10*Time.deltaTime);
	}
	
	public virtual float GetHeightOffset() {
		return mOffset;
	}
		
	public virtual void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			// Fifteen particles are emitted at the stone's position before the stone is destroyed.
			ParticlesManager.instance.EmitParticles(ParticlesManager.instance.stoneDestroyPS, 15, transform.position);
			other.GetComponent<Jumper>().onStoneCollision();
			Destroy(gameObject);
		}
	}
	
}
