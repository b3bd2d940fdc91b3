// Stand-in for PathologicalGames SpawnPool: a pool object that registers itself in PoolManager.Pools.
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        // Empty means the GameObject's name.
        public string poolName = "";

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }
    }
}
