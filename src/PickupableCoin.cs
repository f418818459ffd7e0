/*
 * Animates a coin and pays the jumper when it is picked up. Update rocks the sprite up to 8
 * degrees and bobs it 10 units around its starting local position. OnPickup plays a sound and
 * particles and credits the money.
 */
using UnityEngine;

[System.Serializable]
public class PickupableCoin : MonoBehaviour
{
    // Public members:

    public Transform coinPickupPSPrefab;

    public AudioClip coinPickupSound;

    public Transform spriteNode;

    // Private members:

    private float mAnimationTime;
    private Vector3 startPos;

    public virtual void Start()
    {
        // A random starting phase keeps coins from moving in step.
        mAnimationTime = Random.value * (Mathf.PI * 2);
		startPos = spriteNode.localPosition;
    }

    public virtual void Update()
    {
        mAnimationTime += Time.deltaTime;
        float sc = Mathf.Sin(mAnimationTime * 3);

        spriteNode.eulerAngles = new Vector3(0, 0, 8*Mathf.Sin(mAnimationTime*4));
		
		spriteNode.localPosition = new Vector3(startPos.x, startPos.y+10*sc, startPos.z);
    }

    public virtual void OnPickup(Jumper _jumper)
    {
        // play pickup sound
        MusicManager.instance.PlayClip(coinPickupSound);

        // play particles
        Transform ps = (Transform)Object.Instantiate
        (
            coinPickupPSPrefab,
            transform.position,
            Quaternion.Euler(-90, 0, 0)
        );
        // The effect is parented beside the coin, not under it, and is removed after two seconds.
        ps.parent = transform.parent;
        ps.localScale = Vector3.one;
        Object.Destroy(ps.gameObject, 2.0f);

        // One bonus coin is added per 10000 points, capped at 5; for example, 34000 points gives
        // 3.
        int scoreBonus = _jumper.GetCurrentScore() / 10000;
        if (scoreBonus > 5)
            scoreBonus = 5;

        // The payout is scoreBonus plus 1..5, e.g. a roll of 37 gives 37%5 = 2, so 2+2+1 = 5 for
        // scoreBonus = 2.
        int money = scoreBonus + (int)(Random.value * 100) % 5 + 1;

        _jumper.catchMoney(money);
        _jumper.showFloatingSign
        (
            null,
            "+" + money,
            new Color(0.87f, 0.87f, 0.13f, 1.0f),
            _jumper.transform.position
        );
    }
	
    public virtual void OnDestroyPlatform()
	{
        Object.Destroy(gameObject);
	}
}
