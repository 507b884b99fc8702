// Stand-in for the Unity engine's player loop, input and physics queries (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> objects = new();
    static HashSet<(Collider, Collider)> contacts = new();

    public static List<T> All<T>() => objects.SelectMany(o => o.components.OfType<T>()).ToList();

    /// <summary>
    /// Each frame here runs FixedUpdate exactly once, whereas Unity runs it zero or more times per
    /// frame depending on elapsed time.
    /// </summary>
    public static void Run(int frames, params string[] held)
    {
        Input.Hold(held);
        for (int i = 0; i < frames; i++)
        {
            foreach (var step in new[] { "FixedUpdate", "OnCollision", "Update", "LateUpdate" })
            {
                var behaviours = All<MonoBehaviour>().Where(b => b.enabled && b.gameObject.activeSelf).ToList();
                foreach (var b in behaviours.Where(b => !b.started))
                {
                    b.started = true;
                    Call(b, "Start");
                }
                if (step == "OnCollision")
                {
                    Collide();
                }
                else
                {
                    behaviours.ForEach(b => Call(b, step));
                }
            }
            Input.EndFrame();
        }
    }

    public static void Clear()
    {
        objects.Clear();
        contacts.Clear();
        Input.Hold(new string[0]);
        Input.EndFrame();
        Photon.Pun.PhotonNetwork.Reset();
    }

    internal static void Call(Component component, string method, params object[] args)
    {
        if (component is Behaviour b && b.enabled && b.gameObject.activeSelf)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);
        }
    }

    internal static List<Collider> Colliders() => All<Collider>().Where(c => c.enabled && c.gameObject.activeSelf).ToList();

    static void Collide()
    {
        var colliders = Colliders();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) && Touch(a.bounds, b.bounds))
                {
                    now.Add((a, b));
                }
            }
        }
        foreach (var pair in now.Where(p => !contacts.Contains(p)))
        {
            Both(pair, "OnCollisionEnter");
        }
        foreach (var pair in contacts.Where(p => !now.Contains(p)))
        {
            Both(pair, "OnCollisionExit");
        }
        contacts = now;
    }

    static bool Touch(Bounds a, Bounds b) => Enumerable.Range(0, 3).All(i => a.min[i] <= b.max[i] && b.min[i] <= a.max[i]);

    static void Both((Collider a, Collider b) pair, string message)
    {
        foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                // Collision messages reach only enabled behaviours in this stub, while Unity also
                // sends them to disabled MonoBehaviours.
                Call(b, message, new Collision { gameObject = other.gameObject });
            }
        }
    }
}

public static class Input
{
    static HashSet<string> held = new(), before = new();
    static Dictionary<string, float> axes = new();

    internal static void Hold(string[] tokens)
    {
        held = new HashSet<string>(tokens.Where(t => !t.Contains('=')));
        axes = tokens.Where(t => t.Contains('=')).ToDictionary(t => t.Split('=')[0], t => float.Parse(t.Split('=')[1], CultureInfo.InvariantCulture));
    }

    internal static void EndFrame() => before = held;

    /// <summary>
    /// The axis is the exact value given, with no smoothing, unlike Unity's keyboard axes, which
    /// ramp toward it.
    /// </summary>
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
    public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
}

public static class Physics
{
    /// <summary>
    /// Colliders are tested as axis-aligned bounds here, whereas Unity tests each collider's own
    /// shape.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -5)
    {
        hitInfo = default;
        var d = direction * (1 / direction.magnitude);
        float nearest = maxDistance;
        foreach (var c in Engine.Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) == 1))
        {
            float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
            for (int a = 0; a < 3; a++)
            {
                float t1 = (c.bounds.min[a] - origin[a]) / d[a], t2 = (c.bounds.max[a] - origin[a]) / d[a];
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            if (enter > 0 && enter <= leave && enter <= nearest)
            {
                nearest = enter;
                hitInfo.transform = c.transform;
            }
        }
        return hitInfo.transform != null;
    }
}
