/*
 * Drives a rocket toward a fixed point. FireAtTarget stores the target and starts the motion, and
 * Update steers toward it each frame until the rocket passes it. On passing, the rocket hides its
 * sprite, stops its smoke, emits explosion particles and notifies tagged enemies and the player
 * within 150 units. The object then lingers until its smoke is gone.
 */
using UnityEngine;

[System.Serializable]
public class Rocket : MonoBehaviour {
    public ParticleSystem smokePS;
    
    public Transform explosionPSPrefab;
    
    public Transform sparksPSPrefab;
    
    public AudioClip[] mRocketShootSounds;
    
    public AudioClip[] mRocketExplodeSounds;
    
    private bool mIsMoving;
    
    private Vector3 mTarget;
    
    private Vector3 mDirection;
    
    private Vector3 mVelocity;
    
    private Vector3 mLastDir;
    
    private exSprite pRocketSprite;
    
    private Transform myTransform;
    
    /// <summary>
    /// Speed in units per second, since Update scales it by Time.deltaTime.
    /// </summary>
    private float ROCKET_SPEED_TARGETED;
    
    private CameraFollowJumper cameraFollow;

    public Rocket() {
        ROCKET_SPEED_TARGETED = 3800.0f;
    }
    
    public virtual void Start() {
        myTransform = transform;
        pRocketSprite = (exSprite)GetComponent(typeof(exSprite));
        cameraFollow = (CameraFollowJumper)Camera.main.GetComponent(typeof(CameraFollowJumper));
    }
    
    public virtual void FireAtTarget(Vector3 _target) {
        // The target is stored in the parent's local space with z cleared, because Update compares
        // it with the rocket's localPosition.
        mTarget = transform.parent.InverseTransformPoint(_target);
        mTarget.z = 0;
        
        // Random.value * 100 lies between 0 and 100, so the remainder truncates to 0 or 1, and
        // each sound array needs at least two clips.
        int rand_value = (int)(Random.value * 100 % 2);
        MusicManager.instance.PlayClip(mRocketShootSounds[rand_value]);
        mIsMoving = true;
        // A zero last direction makes the first dot product zero, so the rocket cannot explode on
        // its first moving frame.
        mLastDir = Vector3.zero;
    }
    
    public virtual void Update() {
        if (mIsMoving) {
            var toTarget = mTarget - myTransform.localPosition;
            toTarget.z = 0;
            var direction = toTarget.normalized;
            mDirection = direction;
            
            // A negative dot product means the direction to the target flipped since the previous
            // frame, which means the rocket overshot it; this triggers the explosion.
            if (!(Vector3.Dot(direction, mLastDir) >= 0)) {
                int rand_value = (int)(Random.value * 100 % 2);
                MusicManager.instance.PlayClip(mRocketExplodeSounds[rand_value]);
                mIsMoving = false;
                Color spriteColor = pRocketSprite.color;
                spriteColor.a = 0;
                pRocketSprite.color = spriteColor;
                smokePS.Stop();
                ParticlesManager.instance.EmitParticles(ParticlesManager.instance.rocketExplosionPS, 15, transform.position);
                ParticlesManager.instance.EmitParticles(ParticlesManager.instance.rocketSparksPS, 15, transform.position);
                GameObject[] monsters = GameObject.FindGameObjectsWithTag("Flying Enemy");
                for (int j = 0; j < monsters.Length; j++) {
                    var diff = monsters[j].transform.position - myTransform.position;
                    diff.z = 0;
                    // Distance is measured in the x-y plane only, and enemies closer than 150
                    // units are hit.
                    if (!(diff.magnitude >= 150)) {
                        var monster = monsters[j].GetComponent<Monster>();
                        if (monster) {
                            monster.onRocketCollision(myTransform);
                        }
                    }
                }
                
                monsters = GameObject.FindGameObjectsWithTag("Standing Enemy");
                for (int i = 0; i < monsters.Length; i++) {
                    var diff = monsters[i].transform.position - myTransform.position;
                    diff.z = 0;
                    if (!(diff.magnitude >= 150)) {
                        var monster = monsters[i].GetComponent<Monster>();
                        if (monster) {
                            monster.onRocketCollision(myTransform);
                        }
                    }
                }
                
                var toJumper = GameplayManager.instance.jumper.transform.position - myTransform.position;
                toJumper.z = 0;
                // The player is launched only within the same radius, and only while its rocket
                // lock time is not positive.
                if (!(toJumper.magnitude >= 150) && !(GameplayManager.instance.jumper.getRocketLockTime() > 0)) {
                    GameplayManager.instance.jumper.onRocketJump(myTransform);
                }
            }
            else {
                mVelocity = direction * ROCKET_SPEED_TARGETED;
                // EulerAngles takes radians, and negating Atan2(x, y) turns the sprite's up axis
                // toward the travel direction.
                myTransform.rotation = Quaternion.EulerAngles(0, 0, -Mathf.Atan2(direction.x, direction.y));
            }
            
            // On the exploding frame the previous velocity still applies, so the rocket completes
            // its overshooting step.
            myTransform.position = myTransform.position + mVelocity * Time.deltaTime;
            Vector3 localPos = myTransform.localPosition;
            localPos.z = 0;
            myTransform.localPosition = localPos;
        }
        
        mLastDir = mDirection;
        // After exploding, the rocket stays alive until its smoke trail has no particles left.
        if (!mIsMoving && smokePS.particleCount == 0)
            Object.Destroy(gameObject);
    }
    
    public virtual void Main() {
    }
}
