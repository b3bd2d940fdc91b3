/*
 * Publishes this object's transform and the "ParticleSpawn" pool through static fields for other
 * code to reach.
 */
using UnityEngine;
using PathologicalGames;

public class ParticleSpawner : MonoBehaviour
{
    public static SpawnPool ParticlePool;
    public static Transform PartiplePoolRoot;

    void Awake()
    {
        PartiplePoolRoot = transform;
    }
    void Start()
    {
        // Done in Start so the pool can be registered with PoolManager before this lookup.
        ParticlePool = PoolManager.Pools["ParticleSpawn"];
    }
}
