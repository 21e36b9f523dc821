// Stand-in for NGUI's NGUITools (the NGUI UI plugin for Unity).
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // Unlike NGUI's AddChild, the child keeps its own layer instead of taking the parent's.
        GameObject child = Object.Instantiate(prefab, parent.transform);
        child.name = prefab.name;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        return child;
    }

    public static void Destroy(Object obj)
    {
        if (obj is GameObject go)
        {
            go.transform.SetParent(null);
        }
        Object.Destroy(obj);
    }
}
