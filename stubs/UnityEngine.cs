// Stands in for the Unity engine, which cannot run here: only the members that the scripts, Game,
// MonsterController and the example call. Frames.Run is the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }

    public class Object {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        /// <summary>
        /// Equals is plain reference equality in this stub, so a destroyed object does not Equals
        /// null, unlike Unity, where Equals compares as == does.
        /// </summary>
        public override bool Equals(object o) {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destroy takes effect at once here and calls no OnDisable or OnDestroy, and a destroyed
        /// component stays in its GameObject's list; Unity delays destruction to the end of the
        /// frame and sends those messages.
        /// </summary>
        public static void Destroy(Object o) {
            GameObject g = o as GameObject;
            if (g != null) {
                g.transform.destroyed = true;
                foreach (Component c in g.components) {
                    c.destroyed = true;
                }
                Frames.objects.Remove(g);
            }
            o.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Component {
            return Frames.objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).Where(c => c != null).ToArray();
        }
    }

    public class ScriptableObject : Object {
        public static ScriptableObject CreateInstance(Type type) {
            return (ScriptableObject)Activator.CreateInstance(type);
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; private set; }

        public bool activeSelf {
            get { return active; }
        }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Frames.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (active) {
                c.SetRunning(true);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components that have not woken yet get Awake, then OnEnable, in the order they were added.
        /// </summary>
        public void SetActive(bool value) {
            if (active == value) {
                return;
            }
            active = value;
            foreach (Component c in components.ToArray()) {
                c.SetRunning(value);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        internal virtual void SetRunning(bool on) {
        }

        internal virtual void Tick() {
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// enabled is a bare field in this stub: setting it calls no OnEnable or OnDisable, and
        /// SetRunning sends OnEnable even to a disabled behaviour, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        private bool awake;
        private bool started;

        internal override void SetRunning(bool on) {
            if (on && !awake) {
                awake = true;
                Call("Awake");
            }
            if (!destroyed) {
                Call(on ? "OnEnable" : "OnDisable");
            }
        }

        internal override void Tick() {
            if (!enabled) {
                return;
            }
            if (!started) {
                started = true;
                Call("Start");
            }
            Call("Update");
        }

        internal void Call(string method) {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) {
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        /// <summary>
        /// Runs the routine up to its first yield now; the frame loop resumes it from there.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            Frames.Routine r = new Frames.Routine { owner = this, steps = routine };
            Frames.routines.Add(r);
            Frames.Resume(r);
        }

        public void StopAllCoroutines() {
            foreach (Frames.Routine r in Frames.routines.Where(r => r.owner == this && r.method == null).ToArray()) {
                r.stopped = true;
                Frames.routines.Remove(r);
            }
        }

        public void Invoke(string methodName, float time) {
            Frames.Routine r = new Frames.Routine { owner = this, method = methodName, wakeAt = Frames.now + time };
            Frames.routines.Add(r);
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Stand-in only: the engine's frame loop, which the start and the tests drive.
    /// </summary>
    public static class Frames {
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public double wakeAt;
            public bool stopped;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static double now;

        /// <summary>
        /// Runs frames of step seconds until seconds have passed: Start and Update on the active
        /// objects' components, then the coroutines and Invokes that are due.
        /// </summary>
        public static void Run(float seconds, float step = 0.02f) {
            for (double left = seconds; left > 0.0001; left -= Time.deltaTime) {
                Time.deltaTime = (float)Math.Min(step, left);
                now += Time.deltaTime;
                Time.realtimeSinceStartup = (float)now;
                foreach (GameObject g in objects.Where(o => o.activeSelf).ToArray()) {
                    foreach (Component c in g.components.ToArray()) {
                        if (c != null) {
                            c.Tick();
                        }
                    }
                }
                foreach (Routine r in routines.Where(r => r.wakeAt <= now).ToArray()) {
                    if (!r.stopped && r.owner != null) {
                        Resume(r);
                    } else {
                        routines.Remove(r);
                    }
                }
            }
        }

        /// <summary>
        /// Unloads the scene: every object is destroyed, with its routines.
        /// </summary>
        public static void Unload() {
            foreach (GameObject g in objects.ToArray()) {
                Object.Destroy(g);
            }
            routines.Clear();
        }

        internal static void Resume(Routine r) {
            if (r.method != null) {
                routines.Remove(r);
                r.owner.Call(r.method);
            } else if (!r.steps.MoveNext()) {
                routines.Remove(r);
            } else {
                WaitForSeconds wait = r.steps.Current as WaitForSeconds;
                r.wakeAt = now + (wait != null ? wait.seconds : 0.0001);
            }
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float realtimeSinceStartup;
    }

    public class Transform : Component {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// A parent moves its children; rotation and scale are left out.
        /// </summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right {
            get { return new Vector3(1f, 0f, 0f); }
        }

        public static Vector3 one {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 operator *(Vector3 v, float f) {
            return new Vector3(v.x * f, v.y * f, v.z * f);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }
    }

    public struct Vector2 {
        public float x, y;

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2 { x = v.x, y = v.y };
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color c, Color d, float t) {
            t = Mathf.Clamp(t, 0f, 1f);
            return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
        }
    }

    public static class Mathf {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Clamp(t, 0f, 1f);
        }

        public static float Clamp(float value, float min, float max) {
            return Math.Max(min, Math.Min(max, value));
        }

        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static float Sin(float f) {
            return (float)Math.Sin(f);
        }

        public static int FloorToInt(float f) {
            return (int)Math.Floor(f);
        }

        public static int CeilToInt(float f) {
            return (int)Math.Ceiling(f);
        }
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) {
            return random.Next(min, max);
        }

        public static float Range(float min, float max) {
            // This float Range never returns max, while Unity's float Range can.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class RenderSettings {
        public static Color ambientLight;
    }

    public static class Gizmos {
        public static void DrawCube(Vector3 center, Vector3 size) {
        }
    }

    /// <summary>
    /// A blank placeholder for art.
    /// </summary>
    public class Sprite : Object {
        public Sprite(string name) {
            this.name = name;
        }
    }

    /// <summary>
    /// A silent placeholder of the given length in seconds.
    /// </summary>
    public class AudioClip : Object {
        public readonly float length;

        public AudioClip(string name, float length = 1f) {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays until its clip's length has passed; Play writes a line instead of sounding.
    /// </summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;
        public float time;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() {
            if (clip == null) {
                return;
            }
            time = 0f;
            isPlaying = true;
            Console.WriteLine("  sound: " + clip.name + " at volume " + volume.ToString("0.##"));
        }

        internal override void Tick() {
            if (isPlaying) {
                time += Time.deltaTime;
                if (time >= clip.length) {
                    time = loop ? time % clip.length : 0f;
                    isPlaying = loop;
                }
            }
        }
    }

    public class Animation : Behaviour {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets a flag here, which stays set until Stop; in Unity, Play starts a clip and
        /// isPlaying turns false when it ends.
        /// </summary>
        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public class CanvasGroup : Behaviour {
    }

    /// <summary>
    /// Stands in for the renderer's camera: the view is 16 units wide, and only x is projected.
    /// </summary>
    public class Camera : Behaviour {
        public static Camera main {
            // main is the first Camera on an active object here; Unity picks the enabled camera
            // tagged MainCamera.
            get { return FindObjectsOfType<Camera>().FirstOrDefault(); }
        }

        public Vector3 WorldToViewportPoint(Vector3 p) {
            return new Vector3(0.5f + (p.x - transform.position.x) / 16f, 0.5f, p.z - transform.position.z);
        }
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Text : Behaviour {
        public string text = string.Empty;
    }

    public class Button : Behaviour {
    }
}
