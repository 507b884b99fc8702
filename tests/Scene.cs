/*
 * Builds test objects. Make creates a tagged GameObject at a position and adds one component, and
 * Box uses it to make a sized BoxCollider. Tests run one at a time because they share the engine.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    public static T Make<T>(float x, float y, float z, string tag = "Untagged") where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name) { tag = tag };
        go.transform.position = new Vector3(x, y, z);
        return go.AddComponent<T>();
    }

    public static GameObject Box(float x, float y, float z, Vector3 size, string tag = "Untagged")
    {
        var box = Make<BoxCollider>(x, y, z, tag);
        box.size = size;
        return box.gameObject;
    }
}
