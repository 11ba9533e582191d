/*
 * Keeps deactivated copies of one prefab for reuse. Recycle stores and hides an object, and Get
 * reactivates the oldest stored one or, when none is stored, instantiates a new copy under the
 * given parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectRecyclePool
{
    public GameObject prefab;

    List<GameObject> recycleList = new List<GameObject>();

    public GameObjectRecyclePool(GameObject prefab)
    {
        this.prefab = prefab;
    }

    public GameObjectRecyclePool()
    {

    }
    public void Recycle(GameObject go)
    {
        recycleList.Add(go);
        NGUITools.SetActive(go, false);
    }

    public GameObject Get(Transform parent)
    {
        GameObject go = null;
        if (recycleList.Count > 0)
        {
            // A reused object keeps its current parent and position; only a new copy gets the
            // parent, zero local position and prefab scale.
            go = recycleList[0];
            recycleList.Remove(go);
            go.SetActive(true);
        }

        else
        {
            go = GameObject.Instantiate(prefab) as GameObject;
            Transform trans = go.transform;
            trans.parent = parent;
            trans.localPosition = Vector3.zero;
            trans.localScale = prefab.transform.localScale;
        }

        return go;
    }

    public void DestroyAll()
    {
    }
}
