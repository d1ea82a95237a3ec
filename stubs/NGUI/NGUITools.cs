// Stand-in for NGUI: NGUITools (widget colliders, searches up the hierarchy, activity, the camera drawing a layer).
using UnityEngine;

public static class NGUITools
{
    /// <summary>Adds (or resizes) a flat BoxCollider around the object's widgets.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        Bounds b = CalculateBounds(go.transform, go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    /// <summary>Bounds, in relativeTo's space, of the enabled widgets under content.</summary>
    public static Bounds CalculateBounds(Transform relativeTo, Transform content)
    {
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            foreach (Vector3 c in w.localCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(c));
                if (any) b.Encapsulate(p);
                else { b = new Bounds(p, Vector3.zero); any = true; }
            }
        }
        return b;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            Component c = t.GetComponent(typeof(T));
            if (c != null) return (T)c;
        }
        return null;
    }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    /// <summary>The camera whose culling mask has the layer, a UI camera first.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera any = null;
        foreach (GameObject go in EngineHost.Objects)
        {
            Camera cam = go.GetComponent<Camera>();
            if (cam == null || !go.activeInHierarchy || (cam.cullingMask & mask) == 0) continue;
            if (go.GetComponent<UICamera>() != null) return cam;
            if (any == null) any = cam;
        }
        return any;
    }
}
