// Stand-in for the Unity engine's core (UnityEngine): a plain engine with no renderer that gives the
// scripts their objects, components, lifecycle, frames, coroutines, main-thread await, physics ray,
// camera, input and the rendering settings they set. Only what the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    /// <summary>Takes a game object out of the scene at once.</summary>
    public static void Destroy(Object obj)
    {
        // Only a GameObject can be passed, as the cast shows, and removal is immediate; Unity also
        // destroys single components and defers destruction to the end of the frame.
        var gameObject = (GameObject)obj;
        gameObject.transform.parent = null;
        Engine.roots.Remove(gameObject);
        gameObject.MarkDestroyed();
    }

    /// <summary>A destroyed object equals null.</summary>
    public static bool operator ==(Object a, Object b)
    {
        return (a is null || a.destroyed) && (b is null || b.destroyed) || ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
        return !(a == b);
    }

    public override string ToString()
    {
        return name;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    public string tag = "Untagged";
    public int layer;

    /// <summary>Only a RectTransform is taken from the types; other components are added after.</summary>
    public GameObject(string name, params Type[] componentTypes)
    {
        this.name = name;
        // Unity adds every listed component type; here each type but RectTransform is ignored.
        transform = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
        transform.owner = this;
        components.Add(transform);
        Engine.roots.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.Awaken(this);
    }

    public Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.owner = this;
        components.Add(component);
        Engine.Awaken(this);
        return component;
    }

    public T AddComponent<T>() where T : Component
    {
        return (T)AddComponent(typeof(T));
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    public T[] GetComponents<T>()
    {
        return components.OfType<T>().ToArray();
    }

    public T[] GetComponentsInChildren<T>()
    {
        return Engine.Walk(this).SelectMany(gameObject => gameObject.components.OfType<T>()).ToArray();
    }

    public static GameObject FindWithTag(string value)
    {
        // A tag that is not defined gives null in this stub, unlike Unity, which throws.
        return Engine.roots.SelectMany(Engine.Walk).FirstOrDefault(gameObject => gameObject.tag == value);
    }

    internal void MarkDestroyed()
    {
        destroyed = true;
        components.ForEach(component => component.destroyed = true);
        transform.children.ForEach(child => child.gameObject.MarkDestroyed());
    }
}

public class Component : Object
{
    internal GameObject owner;

    public GameObject gameObject => owner;
    public Transform transform => owner.transform;
    public override string name { get => owner.name; set => owner.name = value; }
    public string tag => owner.tag;

    public T GetComponent<T>()
    {
        return owner.GetComponent<T>();
    }

    public T[] GetComponentsInChildren<T>()
    {
        return owner.GetComponentsInChildren<T>();
    }

    public bool CompareTag(string value)
    {
        return owner.tag == value;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        // The first step runs even on an inactive object, where Unity refuses to start the
        // coroutine.
        var coroutine = new Coroutine { owner = this, routine = routine };
        if (Engine.Step(coroutine))
        {
            Engine.coroutines.Add(coroutine);
        }
        return coroutine;
    }
}

public class Transform : Component, IEnumerable
{
    internal readonly List<Transform> children = new();
    private Transform parentTransform;
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            // Setting null leaves the object outside roots, so Walk, FindWithTag and Raycast no
            // longer reach it, while Unity makes it a root; localPosition is kept, so the world
            // position shifts, where Unity keeps it.
            parentTransform?.children.Remove(this);
            parentTransform = value;
            if (value == null)
            {
                return;
            }
            value.children.Add(this);
            Engine.roots.Remove(gameObject);
            Engine.Awaken(gameObject);
        }
    }

    public Vector3 position
    {
        // Parent scale and rotation are ignored, unlike Unity: the world position is the sum of
        // local positions up the chain.
        get => (parentTransform?.position ?? Vector3.zero) + localPosition;
        set => localPosition = value - (parentTransform?.position ?? Vector3.zero);
    }

    public Transform GetChild(int index)
    {
        return children[index];
    }

    public IEnumerator GetEnumerator()
    {
        return children.ToList().GetEnumerator();
    }
}

public class RectTransform : Transform
{
    /// <summary>Bottom left, top left, top right, bottom right of the rect that position and scale span.</summary>
    public void GetWorldCorners(Vector3[] corners)
    {
        var half = localScale * 0.5f;
        corners[0] = position + new Vector3(-half.x, -half.y, 0);
        corners[1] = position + new Vector3(-half.x, half.y, 0);
        corners[2] = position + new Vector3(half.x, half.y, 0);
        corners[3] = position + new Vector3(half.x, -half.y, 0);
    }
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float resumeTime;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

/// <summary>The main thread's queue: await continues here, and the frames run it.</summary>
public class MainThreadContext : SynchronizationContext
{
    private readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new();

    public override void Post(SendOrPostCallback callback, object state)
    {
        queue.Enqueue((callback, state));
    }

    public override SynchronizationContext CreateCopy()
    {
        return this;
    }

    internal void Pump()
    {
        while (queue.TryDequeue(out var item))
        {
            try
            {
                item.Item1(item.Item2);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
    }
}

/// <summary>The host's side of the engine: the scene's roots, the frames and the lifecycle calls.</summary>
public static class Engine
{
    internal static readonly List<GameObject> roots = new();
    internal static readonly List<MonoBehaviour> behaviours = new();
    internal static readonly List<Coroutine> coroutines = new();
    private static MainThreadContext context = new();

    public static IEnumerable<GameObject> Roots => roots.ToList();

    /// <summary>The object and its descendants, depth first, while active in the hierarchy.</summary>
    public static IEnumerable<GameObject> Walk(GameObject gameObject)
    {
        return gameObject.activeInHierarchy ? gameObject.transform.children.ToList().SelectMany(child => Walk(child.gameObject)).Prepend(gameObject) : Enumerable.Empty<GameObject>();
    }

    /// <summary>Runs an action on the main thread's context, logging what escapes it.</summary>
    public static void Do(Action action)
    {
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(context);
        try
        {
            action();
        }
        catch (Exception exception)
        {
            Debug.LogException(exception);
        }
        finally
        {
            context.Pump();
            SynchronizationContext.SetSynchronizationContext(previous);
        }
    }

    public static void Frame()
    {
        Do(() =>
        {
            foreach (var behaviour in Live().Where(behaviour => !behaviour.started).ToList())
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in Live().ToList())
            {
                Call(behaviour, "Update");
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy || Time.time >= coroutine.resumeTime && !Step(coroutine))
                {
                    coroutines.Remove(coroutine);
                }
            }
            InputSystem.Mouse.current.leftButton.wasPressedThisFrame = false;
        });
    }

    /// <summary>Runs frames for the given real seconds, at least one.</summary>
    public static void Run(float seconds)
    {
        var end = Time.time + seconds;
        do
        {
            Frame();
            Thread.Sleep(5);
        }
        while (Time.time < end);
    }

    /// <summary>Empties the scene, for a fresh one.</summary>
    public static void Reset()
    {
        roots.ToList().ForEach(Object.Destroy);
        behaviours.Clear();
        coroutines.Clear();
        context = new MainThreadContext();
        Input.mousePosition = Vector3.zero;
        EventSystems.EventSystem.current = new EventSystems.EventSystem();
        InputSystem.Mouse.current = new InputSystem.Mouse();
    }

    internal static void Awaken(GameObject gameObject)
    {
        foreach (var active in Walk(gameObject).ToList())
        {
            foreach (var behaviour in active.components.OfType<MonoBehaviour>().Where(behaviour => !behaviour.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviours.Add(behaviour);
                Do(() => Call(behaviour, "Awake"));
            }
        }
    }

    internal static bool Step(Coroutine coroutine)
    {
        try
        {
            var running = coroutine.routine.MoveNext();
            // A nested coroutine or IEnumerator is not waited for: any yield but WaitForSeconds
            // resumes on the next frame.
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return running;
        }
        catch (Exception exception)
        {
            Debug.LogException(exception);
            return false;
        }
    }

    private static IEnumerable<MonoBehaviour> Live()
    {
        return behaviours.Where(behaviour => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy);
    }

    private static void Call(MonoBehaviour behaviour, string method)
    {
        var info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        try
        {
            info?.Invoke(behaviour, null);
        }
        catch (TargetInvocationException exception)
        {
            Debug.LogException(exception.InnerException);
        }
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    /// <summary>
    /// A zero vector gives NaN components here; Unity returns zero when the magnitude is tiny.
    /// </summary>
    public Vector3 normalized => this / magnitude;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);

    public static float Distance(Vector3 a, Vector3 b)
    {
        return (a - b).magnitude;
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
}

public struct Vector2
{
    public static Vector2 zero => new();
}

public struct Vector2Int
{
    public int x;
    public int y;

    public Vector2Int(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public override string ToString()
    {
        return $"{x}x{y}";
    }
}

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white => new(1, 1, 1);

    public override string ToString()
    {
        // Unity prints RGBA with float channels; here it is hex, so white prints #FFFFFFFF.
        return "#" + string.Concat(new[] { r, g, b, a }.Select(channel => ((int)MathF.Round(channel * 255)).ToString("X2")));
    }
}

public static class ColorUtility
{
    /// <summary>Reads #RRGGBB and #RRGGBBAA.</summary>
    public static bool TryParseHtmlString(string htmlString, out Color color)
    {
        color = default;
        // Unlike Unity, #RGB, #RGBA and colour names are not read, and an empty string throws at
        // the slice instead of returning false.
        var hex = htmlString[1..];
        if (htmlString[0] != '#' || hex.Length != 6 && hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, null, out var value))
        {
            return false;
        }
        // Six digits get full alpha appended: #FF8000 becomes 0xFF8000FF, giving r 1, g 128/255, b
        // 0, a 1.
        value = hex.Length == 6 ? value << 8 | 0xFF : value;
        color = new Color((value >> 24) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
        return true;
    }
}

public struct Ray
{
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction.normalized;
    }
}

public struct RaycastHit
{
    public Collider collider;
    public float distance;
}

public struct Bounds
{
    public Vector3 center;
    public Vector3 size;

    public Bounds(Vector3 center, Vector3 size)
    {
        this.center = center;
        this.size = size;
    }

    /// <summary>The distance along the ray to the box, by the slab method.</summary>
    public bool IntersectRay(Ray ray, out float distance)
    {
        float near = 0, far = float.PositiveInfinity;
        var origin = new[] { ray.origin.x, ray.origin.y, ray.origin.z };
        var direction = new[] { ray.direction.x, ray.direction.y, ray.direction.z };
        var low = new[] { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
        var high = new[] { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
        for (var i = 0; i < 3; i++)
        {
            var t1 = (low[i] - origin[i]) / direction[i];
            var t2 = (high[i] - origin[i]) / direction[i];
            if (float.IsNaN(t1) || float.IsNaN(t2))
            {
                t1 = origin[i] >= low[i] && origin[i] <= high[i] ? float.NegativeInfinity : float.PositiveInfinity;
                t2 = -t1;
            }
            near = MathF.Max(near, MathF.Min(t1, t2));
            far = MathF.Min(far, MathF.Max(t1, t2));
        }
        distance = near;
        return near <= far;
    }
}

public class Collider : Component
{
    public bool enabled = true;
}

public class BoxCollider : Collider
{
    /// <summary>
    /// The box is centred on the transform with its local scale as size; a real BoxCollider also
    /// applies its own center, size and rotation.
    /// </summary>
    public Bounds bounds => new(transform.position, transform.localScale);
}

public class Rigidbody : Component
{
    public Vector3 position { get => transform.position; set => transform.position = value; }
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        // Only BoxColliders on objects active in the hierarchy are tested, and a ray starting
        // inside a box hits it at distance 0, which Unity does not detect.
        var colliders = Engine.roots.SelectMany(Engine.Walk).SelectMany(gameObject => gameObject.GetComponents<BoxCollider>());
        foreach (var collider in colliders.Where(collider => collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0))
        {
            if (collider.bounds.IntersectRay(ray, out var distance) && distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
            {
                hitInfo = new RaycastHit { collider = collider, distance = distance };
            }
        }
        return hitInfo.collider != null;
    }
}

public static class LayerMask
{
    /// <summary>
    /// Layer names come from this fixed table rather than project settings; an unknown name gives
    /// -1.
    /// </summary>
    private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "Window", "Water", "UI", "", "", "ControlWindow" };

    public static int NameToLayer(string layerName)
    {
        return Array.IndexOf(layers, layerName);
    }

    public static int GetMask(params string[] layerNames)
    {
        return layerNames.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | 1 << layer);
    }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
}

/// <summary>An unrotated perspective camera looking along +z.</summary>
public class Camera : Behaviour
{
    /// <summary>
    /// The screen is fixed at 1920x1080 and the camera never rotates; Unity uses the camera's pixel
    /// size and orientation.
    /// </summary>
    private const int width = 1920;
    private const int height = 1080;
    public float fieldOfView = 60;

    private float HalfHeight => MathF.Tan(fieldOfView * MathF.PI / 360);
    private float Aspect => (float)width / height;

    public Ray ScreenPointToRay(Vector3 position)
    {
        var x = (position.x / width * 2 - 1) * HalfHeight * Aspect;
        var y = (position.y / height * 2 - 1) * HalfHeight;
        return new Ray(transform.position, new Vector3(x, y, 1));
    }

    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        var local = position - transform.position;
        return new Vector3(local.x / (local.z * HalfHeight * Aspect) / 2 + 0.5f, local.y / (local.z * HalfHeight) / 2 + 0.5f, local.z);
    }
}

public class Canvas : Behaviour
{
    public Camera worldCamera;
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
}

public class RenderTexture : Texture
{
}

public class Sprite : Object
{
}

public class Material : Object
{
    private readonly Dictionary<string, Color> colors = new();

    public void SetColor(string property, Color color)
    {
        colors[property] = color;
        Debug.Log($"{name}: {property} = {color}");
    }

    public Color GetColor(string property)
    {
        return colors.GetValueOrDefault(property);
    }
}

public static class RenderSettings
{
    public static Material skybox;
}

public enum CursorMode
{
    Auto
}

public static class Cursor
{
    public static Texture2D current;

    public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
    {
        // The hotspot and cursor mode are ignored; only the texture is kept.
        current = texture;
    }
}

public static class Input
{
    public static Vector3 mousePosition;
}

public static class Time
{
    private static readonly Stopwatch clock = Stopwatch.StartNew();

    /// <summary>
    /// Real seconds since first use, read fresh on each call; Unity's Time.time is fixed for a
    /// frame and follows timeScale.
    /// </summary>
    public static float time => (float)clock.Elapsed.TotalSeconds;
}

public static class Application
{
    public static string streamingAssetsPath => Path.Combine(Environment.CurrentDirectory, "StreamingAssets");
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }

    public static void LogException(Exception exception)
    {
        Console.WriteLine($"{exception.GetType().Name}: {exception.Message}");
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}
