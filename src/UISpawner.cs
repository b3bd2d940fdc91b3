/*
 * Looks up the "UIPool" spawn pool by name and exposes it statically.
 */
using UnityEngine;
using PathologicalGames;
public class UISpawner : MonoBehaviour
{
    public static SpawnPool UIPool;

    void Start()
    {
        UIPool = PoolManager.Pools["UIPool"];
    }
}
