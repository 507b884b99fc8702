// Stand-in for the Unity engine's objects and components (UnityEngine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    public static implicit operator bool(Object obj) => obj != null;
    /// <summary>
    /// Empty here; in Unity it keeps the object alive across scene loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;
    /// <summary>
    /// This stub has no parents, so the value equals activeSelf; in Unity an inactive parent also
    /// makes it false.
    /// </summary>
    public bool activeInHierarchy => activeSelf;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    /// <summary>
    /// Unlike Unity, changing activity here calls no OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        Engine.Call(component, "Awake");
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;
}

public class MonoBehaviour : Behaviour { }

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Quaternion localRotation { get => rotation; set => rotation = value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    public void Rotate(float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
}

public class Rigidbody : Component { }

public class Camera : Behaviour { }

public class Collision
{
    public GameObject gameObject;
}

public interface ICanvasRaycastFilter
{
    bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera);
}

public class Collider : Component
{
    public bool enabled = true;
    internal virtual Vector3 extents => new Vector3(0, 0);
    /// <summary>
    /// Bounds ignore rotation and scale here, unlike Unity, whose collider bounds enclose the
    /// rotated, scaled shape.
    /// </summary>
    public Bounds bounds => new Bounds { center = transform.position, extents = extents };
}

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
    internal override Vector3 extents => size * 0.5f;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
    internal override Vector3 extents => new Vector3(radius, radius, radius);
}

public class CapsuleCollider : Collider
{
    public float height = 2, radius = 0.5f;
    internal override Vector3 extents => new Vector3(radius, System.Math.Max(height / 2, radius), radius);
}

public class CharacterController : Collider
{
    public float height = 2, radius = 0.5f;
    internal override Vector3 extents => new Vector3(radius, System.Math.Max(height / 2, radius), radius);
}

public class Animator : Behaviour
{
    public string state;
    public float speed = 1;
    public readonly Dictionary<string, float> floats = new();
    public readonly Dictionary<string, bool> bools = new();
    public void SetFloat(string name, float value) => floats[name] = value;
    public void SetBool(string name, bool value) => bools[name] = value;
    public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) => state = stateName;
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
}

public struct AnimatorStateInfo
{
    internal string state;
    public bool IsName(string name) => name == state;
}
