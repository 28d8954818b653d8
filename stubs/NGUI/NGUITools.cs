// Stand-in for NGUI: NGUITools, helpers for the UI hierarchy (children, layers, cameras).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new empty child of the parent, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A copy of the prefab under the parent, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null) return AddChild(parent);
        GameObject go = Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            SetLayer(go, parent.layer);
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>The first component of the type on the object or above it.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = Existing<T>(t.gameObject);
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>The first component of the type on the object, or null: a lookup that never adds one
    /// (GetComponent on a placeholder adds what is missing, as the game's own lookups expect).</summary>
    internal static T Existing<T>(GameObject go) where T : class
    {
        if (go == null) return null;
        T[] found = go.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }

    /// <summary>The first component of the type on the object or its active children, never adding one.</summary>
    internal static T ExistingInChildren<T>(GameObject go) where T : class
    {
        if (go == null) return null;
        T[] found = go.GetComponentsInChildren<T>(false);
        return found.Length > 0 ? found[0] : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans == null ? null : FindInParents<T>(trans.gameObject);
    }

    /// <summary>The camera that draws this layer: a UICamera's first, then any camera.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        UICamera uicam = UICamera.FindCameraForLayer(layer);
        if (uicam != null && uicam.cachedCamera != null) return uicam.cachedCamera;
        int bit = 1 << layer;
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
            if ((cam.cullingMask & bit) != 0) return cam;
        return null;
    }

    /// <summary>The camera of the first UICamera.</summary>
    public static Camera FindUICamera()
    {
        for (int i = 0; i < UICamera.list.size; ++i)
            if (UICamera.list[i] != null && UICamera.list[i].cachedCamera != null) return UICamera.list[i].cachedCamera;
        UICamera uicam = Object.FindObjectOfType<UICamera>();
        return uicam != null ? uicam.cachedCamera : null;
    }

    /// <summary>Puts the object and everything under it on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.SetParent(null);
        Object.Destroy(obj);
    }
}
