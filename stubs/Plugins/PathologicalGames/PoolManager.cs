// Stand-in for PathologicalGames PoolManager: the registry of spawn pools by name.
using System.Collections.Generic;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        // A pool that was never created (or was destroyed) gives null.
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                pools.TryGetValue(poolName, out pool);
                return pool;
            }
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            if (pools.ContainsKey(pool.poolName) && pools[pool.poolName] == pool)
            {
                pools.Remove(pool.poolName);
            }
        }
    }
}
