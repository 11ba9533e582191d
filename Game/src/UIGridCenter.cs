using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its active children out in one row, cellWidth apart, centred on its own position.
/// </summary>
public class UIGridCenter : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        Transform myTrans = transform;
        List<Transform> children = new List<Transform>();
        foreach (Transform t in GetComponentsInChildren<Transform>())
        {
            if (t.parent == myTrans) children.Add(t);
        }
        float x = -cellWidth * (children.Count - 1) * 0.5f;
        foreach (Transform child in children)
        {
            child.localPosition = new Vector3(x, 0f, child.localPosition.z);
            x += cellWidth;
        }
    }
}
