using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// Pools are keyed by prefab name, so prefabs sharing a name share one pool. All state is
    /// static.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        static Dictionary<string, Transform> pools = new Dictionary<string, Transform>();
        
        static Transform _poolsContainer;

        static Transform poolsContainer
        {
            get
            {
                if (_poolsContainer) return _poolsContainer;
                else return _poolsContainer = new GameObject("POOLS").transform;
            }
            set
            {
                _poolsContainer = value;
            }
        }

        void Awake()
        {
            // A PoolManager in the scene becomes the container. Otherwise a "POOLS" object is
            // created on demand.
            _poolsContainer = transform;
        }

        // Getting a recycleur and activating-it
        public static Transform GetInstance(GameObject prefab)
        {
            // Brute Search
            foreach (Transform item in GetPool(prefab.name))
            {
                // An inactive child counts as free. The first one found is activated before it is
                // returned.
                if (!item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(true);
                    return item;
                }
            }

            // Auto-Duplication
            return Instantiate(prefab, GetPool(prefab.name)).transform;
        }

        public static Transform GetPool(string poolName)
        {
            // One pool object is created per name on first request, or again once it has been
            // destroyed (with a scene), and parented under the container.
            if (!pools.ContainsKey(poolName) || !pools[poolName])
            {
                GameObject go = new GameObject(poolName);
                go.transform.parent = poolsContainer.transform;

                pools[poolName] = go.transform;
            }

            return pools[poolName];
        }
    }
}
