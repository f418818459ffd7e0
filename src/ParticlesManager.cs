/*
 * Gives global access to the scene's shared particle systems and places bursts from them. Awake
 * stores the instance in a static field and OnDestroy clears it, so callers such as Monster reach
 * it through ParticlesManager.instance.
 */
using UnityEngine;

[System.Serializable]
public class ParticlesManager : MonoBehaviour
{

    // Public members:
    [System.NonSerialized]
    public static ParticlesManager instance;

    public ParticleSystem foodPickupPS;
    public ParticleSystem coinPickupPS;
    public ParticleSystem lifePickupPS;
    public ParticleSystem rocketExplosionPS;
    public ParticleSystem rocketSparksPS;
    public ParticleSystem chiliExplosionPS;
    public ParticleSystem jumpDust1PS;
    public ParticleSystem jumpDust2PS;
    public ParticleSystem stoneDestroyPS;

    public ParticleSystem monsterSitHitPS;
	public ParticleSystem monsterFlyHitPS;
    public ParticleSystem powerupWearPS;
    public ParticleSystem powerupWearClonePS;
    public ParticleSystem rocketPickupPS;
    public ParticleSystem poisonPS;
    public ParticleSystem poisonMushroomPS;

    public virtual void Awake()
    {
        instance = this;
    }

    public virtual void OnDestroy()
    {
        instance = null;
    }

    // Gameplay
    public virtual void EmitParticles(
        ParticleSystem _ps, int _count, Vector3 _position)
    {
        // The system is moved to the point before Emit so the burst appears there. Its own z is
        // kept so it stays on its depth layer.
        _ps.transform.position =
            new Vector3(_position.x, _position.y, _ps.transform.position.z);
        _ps.Emit(_count);
    }
}
