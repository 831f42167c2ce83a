/*
 * Extension methods over EZObjectPools and GameObjects handle pooled cloning, recycling, handing
 * an object to its pool's destroy handler, and zeroing a Rigidbody2D velocity. Clones are renamed
 * to the prefab's name. Recycling and destroy handling find the owning pool through the object's
 * PooledObject component.
 */
using EZObjectPools;
using UnityEngine;

public static class GeneralUtils {
    public static GameObject CloneObjectFromPool(this GameObject prefab) {
        return CloneObjectFromPool(prefab, Vector3.zero);
    }

    public static GameObject CloneObjectFromPool(this GameObject prefab, Vector3 pos) {
        GameObject clone;
        EZObjectPool pool = EZObjectPool.CreateObjectPool(prefab, prefab.name, 1, true, true, true);
        pool.TryGetNextObject(pos, Quaternion.identity, out clone);
        clone.name = prefab.name;
        return clone;
    }

    public static void RecycleToPool(this GameObject target, bool isResetParent = true) {
        // Objects without a PooledObject are only deactivated and keep their current parent.
        if (isResetParent) {
            PooledObject script = target.GetComponent<PooledObject>();
            if (script != null) {
                target.transform.SetParent(script.ParentPool.transform);
            }
        }
        target.SetActive(false);
    }

    public static void HandleDestoryObj(GameObject target) {
        PooledObject script = target.GetComponent<PooledObject>();
        if (script != null) {
            script.ParentPool.HandleDestoryObject(target);
        }
    }

    public static void ResetVelocity2D(this GameObject _target) {
        _target.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
    }

    public static string GetString(this System.Numerics.BigInteger number) {
        return "";
    }
}
