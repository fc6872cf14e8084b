// Stand-in for the Unity engine: a plain, small form of the engine types and members that the
// game's scripts call, with a one-call-a-frame player loop that the host (example/) drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    // Every object of the loaded scene, children included; a prefab is an object kept out of it.
    public static List<GameObject> scene = new List<GameObject>();
    public static List<GameObject> kept = new List<GameObject>();

    public static T FindObjectOfType<T>() where T : Object => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

    public static GameObject Instantiate(GameObject original)
    {
        GameObject copy = new GameObject(original.name + "(Clone)");
        foreach (Component c in original.components.Where(c => !(c is Transform)))
        {
            // MemberwiseClone copies shallowly, so reference fields such as arrays stay shared
            // with the original, and the copy keeps a fresh Transform with no children. Unity's
            // Instantiate copies the serialized data and the child hierarchy.
            Component k = (Component)c.MemberwiseClone();
            k.gameObject = copy;
            copy.components.Add(k);
        }
        return copy;
    }

    public static void DontDestroyOnLoad(Object target) => kept.Add((GameObject)target);
}

public class GameObject : Object
{
    public Transform transform;
    public List<Component> components = new List<Component>();
    private bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        scene.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;

    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        active = value;
        // In this stub only this object's own behaviours get OnEnable, and nothing ever gets
        // OnDisable. Unity also enables the children that become active and sends OnDisable on
        // deactivation.
        if (!was && activeInHierarchy) SendMessage("OnEnable");
    }

    public void SendMessage(string methodName) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(methodName));

    // A RectTransform takes the place of the Transform.
    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        if (c is Transform t)
        {
            components.Remove(transform);
            transform = t;
        }
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    /// <summary>
    /// A position not tied to the parent, so moving a parent leaves its children in place, unlike
    /// Unity.
    /// </summary>
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public List<Transform> children = new List<Transform>();
    private Transform parent_transform;

    public Transform parent
    {
        get => parent_transform;
        set
        {
            parent_transform?.children.Remove(this);
            parent_transform = value;
            value?.children.Add(this);
        }
    }

    public Transform GetChild(int index) => children[index];
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
    public Vector2 anchoredPosition;
}

public class MonoBehaviour : Component
{
    public bool started;

    public void Send(string method)
    {
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    public void Invoke(string methodName, float time)
    {
        PlayerLoop.invokes.Add((this, methodName, Time.frameCount + (int)MathF.Round(time / Time.deltaTime)));
    }
}

public static class PlayerLoop
{
    // Invoke's calls, with the frame count at which each is due.
    public static List<(MonoBehaviour target, string method, int frame)> invokes = new List<(MonoBehaviour, string, int)>();

    public static void Frame()
    {
        SceneManagement.SceneManager.Load();
        if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            hit.transform.gameObject.SendMessage("OnMouseDown");
        }
        // Objects made during a Start are started in the same frame.
        for (int i = 0; i < Object.scene.Count; i++)
        {
            foreach (MonoBehaviour b in Object.scene[i].components.OfType<MonoBehaviour>().Where(b => !b.started && b.gameObject.activeInHierarchy).ToList())
            {
                b.started = true;
                b.Send("Start");
            }
        }
        foreach (MonoBehaviour b in Object.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.started).ToList())
        {
            if (b.gameObject.activeInHierarchy) b.Send("Update");
        }
        Time.frameCount++;
        foreach (var call in invokes.Where(c => c.frame <= Time.frameCount).ToList())
        {
            invokes.Remove(call);
            call.target.Send(call.method);
        }
        Input.keys.Clear();
        Input.mouseDown = false;
    }

    public static void Reset()
    {
        Object.scene.Clear();
        Object.kept.Clear();
        invokes.Clear();
        Time.frameCount = 0;
        Input.horizontal = 0;
        Application.quit = false;
    }
}

public static class Time
{
    public static float deltaTime = 0.02f;
    public static int frameCount;
}

public enum KeyCode { E, Q, Escape }

// What the host sets for the frame.
public static class Input
{
    public static float horizontal;
    public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
    public static bool mouseDown;
    public static Vector3 mousePosition;

    public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
}

public static class Application
{
    public static bool quit;
    public static void Quit() => quit = true;
}

// Orthographic: 100 pixels a unit, the centre of a 1920 x 1080 screen at the camera.
public class Camera : Component
{
    /// <summary>
    /// This stub returns the first active Camera whatever its tag, whereas Unity's Camera.main
    /// needs the MainCamera tag.
    /// </summary>
    public static Camera main => FindObjectOfType<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + new Vector3((point.x - 960) / 100, (point.y - 540) / 100, point.z);

    public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = ScreenToWorldPoint(point) };
}

public struct Ray
{
    public Vector3 origin;
}

public struct RaycastHit
{
    public Transform transform;
}

public class BoxCollider : Component
{
    public Vector3 size = new Vector3(1, 1, 1);
}

public static class Physics
{
    // Hits the first active box collider whose x and y bounds hold the ray's point.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        BoxCollider box = Object.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).FirstOrDefault(b => b != null
            && Mathf.Abs(ray.origin.x - b.transform.position.x) <= b.size.x / 2 && Mathf.Abs(ray.origin.y - b.transform.position.y) <= b.size.y / 2);
        hitInfo = new RaycastHit { transform = box?.transform };
        return box != null;
    }
}

public class Animator : Component
{
    // A clip's event: sent every 25th frame while the float clipParameter is above 0.1.
    public string clipParameter, clipEvent;
    public Dictionary<string, float> floats = new Dictionary<string, float>();
    public Dictionary<string, int> triggers = new Dictionary<string, int>();

    public void SetFloat(string name, float value)
    {
        floats[name] = value;
        if (name == clipParameter && value > 0.1f && Time.frameCount % 25 == 0) gameObject.SendMessage(clipEvent);
    }
    public void SetTrigger(string name) => triggers[name] = triggers.GetValueOrDefault(name) + 1;
}

public class SpriteRenderer : Component
{
    public bool flipX;
}

public class AudioSource : Component
{
    public int plays;
    public void Play() => plays++;
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Color
{
    public float r, g, b;
    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    /// <summary>
    /// Math.Clamp throws when min is greater than max, whereas Unity's Mathf.Clamp returns a value
    /// without throwing.
    /// </summary>
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public class TextAreaAttribute : Attribute { }
