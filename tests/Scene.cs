using UnityEngine;

// Scene objects as a scene load makes them: the component added while inactive, its inspector
// fields set, then woken.
static class Scene
{
    public static T Load<T>(string name, params object[] fields) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(c, (string)fields[i], fields[i + 1]);
        go.SetActive(true);
        return c;
    }
}
