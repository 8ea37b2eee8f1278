// Stand-in for the parts of the Unity engine that src/ and the start call: Unity cannot be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

//.................MATHS................//
#region Maths

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 up => new(0, 1, 0);
    public static Vector3 forward => new(0, 0, 1);

    public float this[int i]
    {
        get => i == 0 ? x : i == 1 ? y : z;
        set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
    }

    /// <summary>
    /// Unity returns zero for any vector shorter than 1e-5; here such a vector is divided by 1e-5
    /// instead, so only an exact zero stays zero.
    /// </summary>
    public Vector3 normalized => this * (1 / MathF.Max(MathF.Sqrt(x * x + y * y + z * z), 1e-5f));   // zero stays zero

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    N.Quaternion q;

    public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

    // Degrees, turned about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
    public static Vector3 operator *(Quaternion a, Vector3 v)
    {
        var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
        return new Vector3(r.X, r.Y, r.Z);
    }
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180;

    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public enum Color { white, black }              // white, the gizmos' default

public struct LayerMask
{
    public int value;                           // a bit a layer

    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

#endregion

//.................OBJECTS................//
#region Objects

public class Object
{
    /// <summary>
    /// Copies only the original's own components, by MemberwiseClone, and no child objects, whereas
    /// Unity clones the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)");
        foreach (var component in original.components.Skip(1))    // all but its Transform
            clone.components.Add(component.CopyTo(clone));
        clone.transform.localPosition = position;
        clone.transform.localRotation = rotation;
        return clone;
    }

    /// <summary>
    /// Removes the object at once, while Unity delays destruction until after the current Update
    /// loop.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);
}

public class GameObject : Object
{
    public string name;
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy =>
        active && Engine.objects.Contains(this) && (transform.parent?.gameObject.activeInHierarchy ?? true);
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : class => components.Find(c => c is T) as T;
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Vector3 position                     // in the world; set on roots alone
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        // On a child this sets the local offset, while Unity converts a world position to a local
        // one.
        set => localPosition = value;
    }
    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * new Vector3(1, 0, 0);

    public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);   // about its own axes
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    public void Invoke(string methodName, float time) => Engine.Schedule(this, time, Call(methodName));

    IEnumerator Call(string methodName)
    {
        Engine.Send(this, methodName);
        yield break;
    }
}

public class WaitForSeconds(float seconds)
{
    public readonly float seconds = seconds;
}

public class Camera : Component { }

public class Animator : Component
{
    /// <summary>
    /// Prints a line instead of setting an animator parameter as Unity does.
    /// </summary>
    public void SetTrigger(string name) => Console.WriteLine($"{gameObject.name} animator: trigger {name}");
}

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

#endregion

//.................PHYSICS................//
#region Physics

public class Collider : Component
{
    public Vector3 size = new(1, 1, 1);     // a box about the transform's position
    public bool isTrigger;

    // Whether a box at boxCentre overlaps this one by more than a hair.
    internal bool Touches(Vector3 boxCentre, Vector3 boxSize) =>
        Enumerable.Range(0, 3).All(i => Math.Abs(boxCentre[i] - transform.position[i]) < (size[i] + boxSize[i]) / 2 - 1e-4f);
}

public class CharacterController : Collider
{
    public void Move(Vector3 motion)            // an axis at a time, stopped at a solid collider's face
    {
        var next = transform.position;
        for (int i = 0; i < 3; i++)
        {
            if (motion[i] == 0) continue;
            next[i] += motion[i];
            foreach (var other in Engine.All<Collider>())
                if (other != this && !other.isTrigger && other.Touches(next, size))
                    next[i] = other.transform.position[i] - Math.Sign(motion[i]) * (other.size[i] + size[i]) / 2;
        }
        transform.position = next;
    }
}

public enum ForceMode { Impulse }

/// <summary>
/// No gravity: Step moves a body only by its velocity, whereas a Unity Rigidbody falls by default.
/// </summary>
public class Rigidbody : Component
{
    public Vector3 velocity;

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;   // an impulse on a mass of 1
}

public static class Physics
{
    public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask) =>
        Engine.All<Collider>().Any(c => (layerMask.value & 1 << c.gameObject.layer) != 0 && Enumerable.Range(0, 3).Sum(i =>
            MathF.Pow(Math.Max(Math.Abs(position[i] - c.transform.position[i]) - c.size[i] / 2, 0), 2)) <= radius * radius);
}

#endregion

//.................PLAYER LOOP................//
#region Engine

// What the engine does each frame; the host calls Step once a frame.
public static class Engine
{
    public static readonly List<GameObject> objects = new();   // the scene, in creation order
    static readonly List<(MonoBehaviour owner, float time, IEnumerator routine)> waiting = new();
    static readonly HashSet<(Collider, Collider)> touching = new();

    public static void Reset()                  // a fresh scene
    {
        objects.Clear();
        waiting.Clear();
        touching.Clear();
        Time.time = 0;
        Input.SetFrame(new(), 0, 0);
        Cursor.lockState = CursorLockMode.None;
    }

    public static void Step(float deltaTime)
    {
        Time.time += deltaTime;
        Time.deltaTime = deltaTime;
        foreach (var behaviour in All<MonoBehaviour>().Where(b => !b.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }

        foreach (var body in All<Rigidbody>())
        {
            body.transform.position += body.velocity * deltaTime;
            var own = body.GetComponent<Collider>();
            foreach (var other in All<Collider>().Where(c => c.gameObject != body.gameObject))
                if (!other.Touches(own.transform.position, own.size)) touching.Remove((own, other));
                else if (touching.Add((own, other)))    // starts to touch
                    foreach (var behaviour in All<MonoBehaviour>().Where(b => b.gameObject == body.gameObject))
                        Send(behaviour, "OnTriggerEnter", other);
        }

        foreach (var behaviour in All<MonoBehaviour>().Where(b => b.started)) Send(behaviour, "Update");

        foreach (var wait in waiting.ToArray().Where(w => w.time <= Time.time))
        {
            waiting.Remove(wait);
            if (wait.owner.gameObject.activeInHierarchy) Run(wait.owner, wait.routine);
        }
    }

    public static void DrawGizmos() => All<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnDrawGizmos"));

    // On switched-on objects in the scene, read from a copy of it.
    internal static IEnumerable<T> All<T>() where T : Component =>
        objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

    internal static void Schedule(MonoBehaviour owner, float delay, IEnumerator routine) =>
        waiting.Add((owner, Time.time + delay, routine));

    // To the next yield; a WaitForSeconds resumes after its time, else the next frame.
    internal static void Run(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) Schedule(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, routine);
    }

    internal static void Send(MonoBehaviour behaviour, string message, params object[] args) =>
        behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
}

public static class Time
{
    public static float time, deltaTime;
}

#endregion

//.................INPUT AND DRAWING................//
#region Input

public enum KeyCode { W, A, S, D, Space, LeftShift, Escape, Mouse0 }
public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
}

public static class Input
{
    static HashSet<KeyCode> held = new(), pressed = new();
    static float mouseX, mouseY;

    public static void SetFrame(HashSet<KeyCode> keys, float deltaX, float deltaY)    // by the host
    {
        pressed = keys.Except(held).ToHashSet();
        held = keys;
        (mouseX, mouseY) = (deltaX, deltaY);
    }

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetMouseButtonDown(int button) => pressed.Contains(KeyCode.Mouse0 + button);
    /// <summary>
    /// Any axis name other than "Mouse X" gives the vertical mouse delta, where Unity throws for an
    /// axis that is not set up.
    /// </summary>
    public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : mouseY;

    public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
        ? (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0)
        : (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
}

public static class Gizmos
{
    public static Color color;

    /// <summary>
    /// Prints the sphere instead of drawing it in the scene view as Unity does.
    /// </summary>
    public static void DrawWireSphere(Vector3 center, float radius) =>
        Console.WriteLine($"gizmo: wire sphere at {center} radius {radius} in {color}");
}

#endregion
