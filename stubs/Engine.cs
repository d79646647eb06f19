// Stand-in for the game engine, which does not run here: objects, components, the transform
// hierarchy, the player loop (one frame is one fixed step of 0.02 s) with coroutines, and the
// engine services that the scripts call. It renders nothing; the host builds scenes in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool mDestroyed;

    // As in the engine, a destroyed object tests false.
    public static implicit operator bool(Object o) => o != null && !o.mDestroyed;

    // Copies the whole hierarchy; references to objects inside it point at the copy.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject copy = original.Copy(map, null);
        foreach (Component c in map.Values.OfType<Component>())
        {
            c.Remap(map);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        PlayerLoop.Wake(copy);
        return copy;
    }

    /// <summary>
    /// With t = 0, the coroutine runs to its end inside this call, so the object is gone at once
    /// and tests false straight after. Unity only marks it here and destroys it after the current
    /// Update loop.
    /// </summary>
    public static void Destroy(GameObject obj, float t = 0f) => PlayerLoop.Run(null, DestroyAfter(obj, t));

    static IEnumerator DestroyAfter(GameObject obj, float t)
    {
        if (t > 0f)
        {
            yield return new WaitForSeconds(t);
        }
        obj.transform.parent = null;
        obj.Drop();
    }
}

public class GameObject : Object
{
    public string name;
    /// <summary>
    /// Any string is accepted as a tag in this stub; Unity throws when a tag is set that is not
    /// defined in the project's tag list.
    /// </summary>
    public string tag = "Untagged";
    public int layer;
    internal bool mActive = true;
    internal List<Component> mComponents = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        Attach(new Transform());
        PlayerLoop.sScene.Add(this);
    }

    public Transform transform => (Transform)mComponents[0];
    public bool activeSelf => mActive;
    public bool activeInHierarchy => mActive && !mDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        mActive = value;
        PlayerLoop.Wake(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = Attach(new T());
        PlayerLoop.Wake(this);
        return c;
    }

    T Attach<T>(T c) where T : Component
    {
        c.gameObject = this;
        mComponents.Add(c);
        return c;
    }

    public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => mComponents.OfType<T>().ToArray();
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    /// <summary>
    /// A tag that is not defined gives an empty array here, where Unity throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoop.sScene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

    internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
    {
        GameObject copy = new GameObject(name) { tag = tag, layer = layer, mActive = mActive };
        Transform t = copy.transform;
        map[this] = copy;
        map[transform] = t;
        t.parent = parent;
        (t.localPosition, t.localRotation, t.localScale) = (transform.localPosition, transform.localRotation, transform.localScale);
        foreach (Component c in mComponents.Skip(1))
        {
            map[c] = copy.Attach(c.Clone());
        }
        transform.mChildren.ForEach(child => child.gameObject.Copy(map, t));
        return copy;
    }

    internal void Drop()
    {
        mDestroyed = true;
        PlayerLoop.sScene.Remove(this);
        mComponents.ForEach(c => c.mDestroyed = true);
        transform.mChildren.ForEach(t => t.gameObject.Drop());
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
    internal virtual Component Clone() => (Component)MemberwiseClone();

    // Points the copy's references to objects of the copied hierarchy at their copies.
    internal void Remap(Dictionary<Object, Object> map)
    {
        for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object copy))
                {
                    f.SetValue(this, copy);
                }
            }
        }
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool mAwoken, mStarted;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(string methodName) =>
        PlayerLoop.Run(this, (IEnumerator)PlayerLoop.Method(GetType(), methodName, 0).Invoke(this, null));

    public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.Run(this, Repeat(methodName, time, repeatRate));

    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        yield return new WaitForSeconds(time);
        while (true)
        {
            PlayerLoop.Call(this, methodName);
            yield return new WaitForSeconds(repeatRate);
        }
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    Transform mParent;
    internal List<Transform> mChildren = new List<Transform>();

    // Setting the parent keeps the local values, so the host places children after parenting.
    public Transform parent
    {
        get => mParent;
        set
        {
            mParent?.mChildren.Remove(this);
            // Unity's parent setter keeps the world position instead and recomputes the local
            // values.
            mParent = value;
            mParent?.mChildren.Add(this);
        }
    }

    public Transform root => mParent == null ? this : mParent.root;
    public Transform GetChild(int index) => mChildren[index];

    public Vector3 position
    {
        get => mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition;
        set => localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position);
    }

    public Quaternion rotation
    {
        get => mParent == null ? localRotation : mParent.rotation * localRotation;
        set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
    }

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value);
    }

    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
}

public class WaitForSeconds
{
    internal float mSeconds;

    public WaitForSeconds(float seconds) => mSeconds = seconds;
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    public RequireComponent(Type requiredComponent) { }
}

// Driven by the host: Load runs Awake and Start for the scene built so far; each Step is a frame.
public static class PlayerLoop
{
    internal const float Delta = 0.02f;
    internal static List<GameObject> sScene = new List<GameObject>();
    internal static int sFrame;
    static bool sLoaded;
    static List<(Behaviour owner, IEnumerator it, int[] due)> sRoutines = new List<(Behaviour, IEnumerator, int[])>();
    static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

    public static bool HasQuit { get; internal set; }

    // Forgets the previous scene, so that a new one can be built.
    public static void Reset()
    {
        sScene.Clear();
        sRoutines.Clear();
        DG.Tweening.DOTween.sPlaying.Clear();
        Physics.sTouching.Clear();
        Input.HeldAxes.Clear();
        (sFrame, sLoaded, HasQuit) = (0, false, false);
    }

    public static void Load(string sceneName)
    {
        SceneManagement.SceneManager.sActive = sceneName;
        sLoaded = true;
        sScene.ToList().ForEach(Wake);
        StartNew();
    }

    // An asset, such as a prefab, is kept out of play: no updates, no physics, not found by tag.
    public static void KeepAsAsset(GameObject go)
    {
        sScene.Remove(go);
        go.transform.mChildren.ForEach(t => KeepAsAsset(t.gameObject));
    }

    public static void Step()
    {
        sFrame++;
        StartNew();
        ForEach("FixedUpdate");
        Physics.Simulate();
        ForEach("Update");
        DG.Tweening.DOTween.Tick(Delta);
        foreach (var r in sRoutines.ToArray())
        {
            if (r.owner != null && r.owner.mDestroyed)
            {
                sRoutines.Remove(r);
            }
            else if (r.due[0] <= sFrame)
            {
                Advance(r);
            }
        }
        ForEach("LateUpdate");
        Input.Pressed.Clear();
    }

    internal static List<T> Live<T>() => sScene.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents.OfType<T>()).ToList();

    static void StartNew()
    {
        foreach (Behaviour b in Live<Behaviour>().Where(b => b.enabled && !b.mStarted))
        {
            b.mStarted = true;
            Call(b, "Start");
        }
    }

    // A disabled behaviour, or one whose object went inactive this frame, is skipped.
    static void ForEach(string method) => Live<Behaviour>().ForEach(b =>
    {
        if (b.enabled && b.gameObject.activeInHierarchy)
        {
            Call(b, method);
        }
    });

    internal static void Wake(GameObject go)
    {
        if (!sLoaded || !go.activeInHierarchy)
        {
            return;
        }
        foreach (Behaviour b in go.mComponents.OfType<Behaviour>().Where(b => !b.mAwoken).ToList())
        {
            b.mAwoken = true;
            Call(b, "Awake");
        }
        go.transform.mChildren.ToList().ForEach(t => Wake(t.gameObject));
    }

    // Lifecycle methods are found by name, private ones too.
    internal static MethodInfo Method(Type type, string name, int arguments)
    {
        if (!sMethods.TryGetValue((type, name), out MethodInfo m))
        {
            m = sMethods[(type, name)] = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arguments);
        }
        return m;
    }

    internal static void Call(Behaviour b, string name, params object[] args) => Method(b.GetType(), name, args.Length)?.Invoke(b, args);

    internal static void Run(Behaviour owner, IEnumerator it)
    {
        sRoutines.Add((owner, it, new int[1]));
        Advance(sRoutines[^1]);
    }

    // yield null resumes next frame, WaitForSeconds on the first frame at or after its time.
    static void Advance((Behaviour owner, IEnumerator it, int[] due) r)
    {
        if (!r.it.MoveNext())
        {
            sRoutines.Remove(r);
            return;
        }
        r.due[0] = sFrame + (r.it.Current is WaitForSeconds w ? (int)Math.Ceiling(w.mSeconds / Delta - 1e-3) : 1);
    }
}

public static class Time
{
    /// <summary>
    /// This is 0.02 in Update as well as in FixedUpdate; Unity gives the real frame time in Update.
    /// </summary>
    public static float deltaTime => PlayerLoop.Delta;
    public static float time => PlayerLoop.sFrame * PlayerLoop.Delta;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    // There is no renderer, so nothing is drawn.
    public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
}

public static class Application
{
    public static int targetFrameRate = -1;

    public static void Quit() => PlayerLoop.HasQuit = true;
}

public static class Screen
{
    /// <summary>
    /// These are plain fields the host sets from the command line; Unity's Screen.width and
    /// Screen.height are read-only.
    /// </summary>
    public static int width = 1280, height = 720;
}

// Kept in a plain text file of key=value lines, so that values last from one run to the next.
public static class PlayerPrefs
{
    static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

    static Dictionary<string, string> Read() => File.Exists(Path)
        ? File.ReadAllLines(Path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
        : new Dictionary<string, string>();

    public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

    public static void SetInt(string key, int value)
    {
        Dictionary<string, string> all = Read();
        all[key] = value.ToString();
        File.WriteAllLines(Path, all.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Random
{
    static System.Random sRandom = new System.Random();

    public static void InitState(int seed) => sRandom = new System.Random(seed);
    public static int Range(int min, int max) => sRandom.Next(min, max);
}

public enum KeyCode { Escape }

// Answers from what the host holds, and from what it presses this frame.
public static class Input
{
    public static Dictionary<string, float> HeldAxes = new Dictionary<string, float>();
    public static HashSet<string> Pressed = new HashSet<string>();

    public static float GetAxisRaw(string axisName) => HeldAxes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => Pressed.Contains(buttonName);
    public static bool GetKeyDown(KeyCode key) => Pressed.Contains(key.ToString());
}

public class Camera : Behaviour
{
    public Rect rect = new Rect(0, 0, 1, 1);
    public float orthographicSize = 5f;
}

// Nothing is drawn: playing only marks the particle as playing, where it stands.
public class ParticleSystem : Component
{
    public bool isPlaying;

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}
