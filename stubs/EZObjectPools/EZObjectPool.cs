// Stand-in for EZObjectPools: a pool of copies of a template object. An object taken from the pool
// is made active where asked; one handed back (deactivated, as GeneralUtils.RecycleToPool does) is
// taken again next time, so copies are made only when every one is in use. Shared pools are found
// again by name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        static readonly Dictionary<string, EZObjectPool> shared = new Dictionary<string, EZObjectPool>();
        [NonSerialized]
        GameObject template;
        [NonSerialized]
        bool autoResize;
        [NonSerialized]
        readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>Makes a pool of `size` copies of the template (made now when instantiateImmediate, else
        /// as they are asked for). A shared pool of that name that still exists is returned instead.</summary>
        public static EZObjectPool CreateObjectPool(GameObject template, string poolName, int size, bool autoResize,
            bool instantiateImmediate, bool shared)
        {
            if (shared && EZObjectPool.shared.TryGetValue(poolName, out EZObjectPool existing) && existing != null)
                return existing;
            var pool = new GameObject(poolName).AddComponent<EZObjectPool>();
            pool.template = template;
            pool.autoResize = autoResize;
            if (instantiateImmediate)
                for (int i = 0; i < size; i++)
                    pool.MakeCopy();
            if (shared)
                EZObjectPool.shared[poolName] = pool;
            return pool;
        }

        GameObject MakeCopy()
        {
            GameObject copy = Instantiate(template, transform);
            copy.SetActive(false);
            PooledObject mark = copy.GetComponent<PooledObject>() ?? copy.AddComponent<PooledObject>();
            mark.ParentPool = this;
            objects.Add(copy);
            return copy;
        }

        /// <summary>Takes an inactive object from the pool (a new copy when none is free and the pool
        /// may grow), puts it at the position and rotation and activates it. False when none is free.</summary>
        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            objects.RemoveAll(o => o == null);
            obj = objects.Find(o => !o.activeSelf);
            if (obj == null && autoResize)
                obj = MakeCopy();
            if (obj == null)
                return false;
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }

        /// <summary>Drops an object of this pool for good and destroys it.</summary>
        public void HandleDestoryObject(GameObject obj)
        {
            objects.Remove(obj);
            Destroy(obj);
        }
    }

    /// <summary>Marks an object made by a pool, naming the pool it goes back to.</summary>
    public class PooledObject : MonoBehaviour
    {
        public EZObjectPool ParentPool;
    }
}
