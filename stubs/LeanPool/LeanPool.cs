// Stand-in for Lean Pool (Lean.Pool.LeanPool): real pooling of clones; despawned clones are deactivated, kept and reused.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Pool
{
    public static class LeanPool
    {
        private class Delayed
        {
            public GameObject clone;
            public float delay;
        }

        // prefab -> its despawned clones; clone -> the prefab it came from
        private static readonly Dictionary<GameObject, List<GameObject>> despawned = new Dictionary<GameObject, List<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> links = new Dictionary<GameObject, GameObject>();
        private static readonly List<Delayed> delayed = new List<Delayed>();
        private static bool hooked;

        public static GameObject Spawn(GameObject prefab)
        {
            GameObject clone = null;
            List<GameObject> free;
            // A null prefab throws ArgumentNullException here, because it is used as a dictionary
            // key; Lean Pool logs an error and returns null instead.
            if (despawned.TryGetValue(prefab, out free))
            {
                free.RemoveAll(c => c == null);
                if (free.Count > 0)
                {
                    clone = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                }
            }
            if (clone != null)
            {
                // placed as a new clone would be: at the root, with the prefab's local position and rotation
                clone.transform.SetParent(null, false);
                clone.transform.localPosition = prefab.transform.localPosition;
                clone.transform.localRotation = prefab.transform.localRotation;
            }
            else
            {
                Forget();
                clone = Object.Instantiate(prefab);
                links[clone] = prefab;
            }
            clone.SetActive(true);
            foreach (IPoolable p in clone.GetComponentsInChildren<IPoolable>(true))
            {
                p.OnSpawn();
            }
            return clone;
        }

        public static void Despawn(GameObject clone, float delay = 0f)
        {
            if (clone == null)
            {
                return;
            }
            if (delay > 0f)
            {
                if (!hooked)
                {
                    hooked = true;
                    Player.FrameUpdate += Update;
                }
                delayed.Add(new Delayed { clone = clone, delay = delay });
                return;
            }
            GameObject prefab;
            if (!links.TryGetValue(clone, out prefab))
            {
                Debug.LogWarning("LeanPool: " + clone.name + " was not spawned from a pool; it is destroyed.");
                Object.Destroy(clone);
                return;
            }
            List<GameObject> free;
            if (!despawned.TryGetValue(prefab, out free))
            {
                free = new List<GameObject>();
                despawned[prefab] = free;
            }
            if (free.Contains(clone))
            {
                return;
            }
            foreach (IPoolable p in clone.GetComponentsInChildren<IPoolable>(true))
            {
                p.OnDespawn();
            }
            clone.SetActive(false);
            free.Add(clone);
        }

        // drops what destroyed clones and prefabs (an earlier scene or session) left behind
        private static void Forget()
        {
            foreach (GameObject c in new List<GameObject>(links.Keys))
            {
                if (c == null)
                {
                    links.Remove(c);
                }
            }
            foreach (GameObject p in new List<GameObject>(despawned.Keys))
            {
                if (p == null)
                {
                    despawned.Remove(p);
                }
            }
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Delayed d in delayed.ToArray())
            {
                d.delay -= dt;
                if (d.delay <= 1e-4f)
                {
                    delayed.Remove(d);
                    Despawn(d.clone);
                }
            }
        }
    }
}
