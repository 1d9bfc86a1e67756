// A plain stand-in for the game engine, the host, which is not on these machines: the members the scripts
// call, and the host's part (Engine.Step, Input.Press...) for the example and the tests.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static System.Math;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => (float)Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Clamp(t, 0, 1);
    /// <summary>
    /// Unlike Unity's Slerp, which turns at an even angle rate, this lerps the unit directions and
    /// renormalizes, and opposite vectors give a zero direction.
    /// </summary>
    public static Vector3 Slerp(Vector3 a, Vector3 b, float t) => Lerp(a.normalized, b.normalized, t).normalized * (a.magnitude + (b.magnitude - a.magnitude) * Clamp(t, 0, 1));
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// Held as the way it faces: every rotation here comes from LookRotation, which never rolls.
public struct Quaternion
{
    internal Vector3 facing;
    public static Quaternion identity => LookRotation(new Vector3(0, 0, 1));
    public static Quaternion LookRotation(Vector3 forward) => new Quaternion { facing = forward.normalized };
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => LookRotation(Vector3.Slerp(a.facing, b.facing, t));
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color red => new Color(1, 0, 0);
    public static Color white => new Color(1, 1, 1);
    public static Color Lerp(Color a, Color b, float t)
    {
        t = Clamp(t, 0, 1);
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
    public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
}

public static class Time
{
    public static float deltaTime;
}

public static class Random
{
    public static float RandomRange(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
}

public struct Keyframe
{
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

public class AnimationCurve
{
    Keyframe[] keys;
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    // Straight lines between keys, flat outside them.
    public float Evaluate(float time)
    {
        Keyframe a = keys.LastOrDefault(k => k.time <= time, keys[0]), b = keys.FirstOrDefault(k => k.time > time, keys[^1]);
        return b.time == a.time ? a.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
    }
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Object
{
    // The copy has no components but its transform: the prefabs here hold no others.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    // Takes effect at the end of the frame; the scripts destroy whole objects only.
    public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }

    public static T FindObjectOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
}

public class ScriptableObject : Object { }
public class Texture2D : Object { }
public class AudioClip : Object { }

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    internal List<Component> components = new List<Component>();

    // Joins the running scene.
    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    // The object's started behaviours hear of a change; no script toggles the parent of a started one.
    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        activeSelf = value;
        foreach (var behaviour in components.OfType<Behaviour>().Where(b => b.started && b.enabled && was != activeInHierarchy))
        {
            Engine.Call(behaviour, value ? "OnEnable" : "OnDisable");
        }
    }

    public T AddComponent<T>() where T : Component, new()
    {
        // Unity calls Awake and OnEnable at once when a component is added to an active object,
        // whereas this stub calls nothing until the next Engine.Step starts it.
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    // Calls the method, private or not, on each behaviour of the object.
    public void SendMessage(string methodName, object value)
    {
        // A behaviour without the method is skipped silently, whereas Unity's default options log
        // an error when nothing receives the message.
        foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
        {
            Engine.Call(behaviour, methodName, value);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    /// <summary>
    /// Inactive children are searched too, unlike Unity's default, which skips inactive objects.
    /// </summary>
    public T GetComponentInChildren<T>() => Engine.objects.Prepend(gameObject).Where(o => o.transform.IsChildOf(transform)).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
}

// A child's position is its parent's plus its local one; a parent neither turns nor scales its children.
public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Quaternion localRotation = Quaternion.identity;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
    public Quaternion rotation { get => localRotation; set => localRotation = value; }
    public Vector3 forward { get => rotation.facing; set => rotation = Quaternion.LookRotation(value); }

    public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    internal bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(string methodName, object value = null) { StartCoroutine((IEnumerator)Engine.Call(this, methodName, value)); }
    public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine); }
    // The engine's log, apart from what the game shows.
    public static void print(object message) { System.Console.Error.WriteLine(message); }
}

public class Camera : Behaviour
{
    /// <summary>
    /// Takes the first active Camera, whereas Unity returns the camera tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectOfType<Camera>();
    // Looks straight down: a screen point is an offset in world units (x, z) from the camera.
    public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = transform.position + new Vector3(pos.x, 0, pos.y), direction = new Vector3(0, -1, 0) };
}

public struct Ray { public Vector3 origin, direction; }
public struct RaycastHit { public Vector3 point; }

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        // Only the ground plane y = 0 is hit, whatever colliders stand in the way, unlike Unity,
        // which hits colliders only.
        float distance = -ray.origin.y / ray.direction.y;
        hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance };
        return distance >= 0 && distance <= maxDistance;
    }
}

public class Collider : Component { }

public class CharacterController : Collider
{
    public void Move(Vector3 motion)
    {
        var to = transform.position + motion;
        // Clamps at y = 0 and passes through every collider, unlike Unity's controller, which
        // colliders stop.
        transform.position = new Vector3(to.x, Max(to.y, 0), to.z);
    }
}

public class Animator : Behaviour
{
    Dictionary<string, bool> values = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) { values[name] = value; }
    // Stays set: nothing here plays the animation that would use it up.
    public void SetTrigger(string name) { values[name] = true; }
    public bool GetBool(string name) => values.GetValueOrDefault(name);
}

public class ParticleSystem : Component
{
    public float emissionRate;
    public int emitted;
    public void Emit(int count) { emitted += count; }
}

public class AudioSource : Behaviour
{
    public float volume = 1;
    public int played;
    public void PlayOneShot(AudioClip clip) { played++; }
}

// The host sets what the player holds, presses and lets go; a press or a release lasts one frame.
public static class Input
{
    internal static Dictionary<string, float> axes = new Dictionary<string, float>();
    static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
    public static Vector3 mousePosition;
    /// <summary>
    /// An axis or button never set reads as 0 or false here, where Unity throws for a name missing
    /// from its input settings.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
    public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    public static void Press(string buttonName) { down.Add(buttonName); }
    public static void Release(string buttonName) { up.Add(buttonName); }
    internal static void EndFrame() { down.Clear(); up.Clear(); }
}

// The host's frame loop.
public static class Engine
{
    public static List<GameObject> objects = new List<GameObject>();
    internal static List<GameObject> doomed = new List<GameObject>();
    static List<(MonoBehaviour owner, IEnumerator body, int frame, double until)> routines = new();
    static double time;
    static int frame;

    // Ends the scene and the input, for a new scene.
    public static void Reset()
    {
        objects.Clear();
        doomed.Clear();
        routines.Clear();
        Input.axes.Clear();
        Input.EndFrame();
        SceneManagement.SceneManager.loaded = -1;
    }

    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        time += deltaTime;
        frame++;
        foreach (var behaviour in Behaviours().Where(b => !b.started && Live(b)))
        {
            behaviour.started = true;
            Call(behaviour, "OnEnable");
            Call(behaviour, "Start");
        }
        foreach (var behaviour in Behaviours().Where(b => b.started))
        {
            if (Live(behaviour))
            {
                Call(behaviour, "Update");
            }
        }
        foreach (var routine in routines.ToList())
        {
            bool there = objects.Contains(routine.owner.gameObject) && routine.owner.gameObject.activeInHierarchy;
            if (!there || routine.frame < frame && time >= routine.until - 1e-6)
            {
                routines.Remove(routine);
                if (there)
                {
                    Run(routine.owner, routine.body);
                }
            }
        }
        objects.RemoveAll(o => doomed.Any(gone => o.transform.IsChildOf(gone.transform)));
        doomed.Clear();
        Input.EndFrame();
    }

    static List<Behaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<Behaviour>().ToList();
    static bool Live(Behaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

    // Runs to the routine's next yield: null waits a frame, WaitForSeconds waits game time.
    internal static void Run(MonoBehaviour owner, IEnumerator body)
    {
        if (body.MoveNext())
        {
            routines.Add((owner, body, frame, time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    internal static object Call(object target, string methodName, object value = null)
    {
        var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}
