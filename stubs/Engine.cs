// A plain stand-in of the Unity engine: objects, components, messages, frames and coroutines.
// Not Unity: no renderer, physics solver or editor; the host (example/) builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    public class Object {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) {
            return o is not null && !o.destroyed;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object o) {
            // Only GameObjects can be destroyed here: a component throws InvalidCastException,
            // unlike Unity, which removes just that component.
            Engine.doomed.Add((GameObject)o);
        }

        public static void DontDestroyOnLoad(Object o) {
            ((GameObject)o).keep = true;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var go = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
            foreach (var c in original.components.Skip(1)) {
                // This is a shallow copy: arrays and other references are shared with the original
                // and children are not copied, unlike Unity, which clones the serialized data of
                // the whole hierarchy.
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = go;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
                go.components.Add(copy);
            }
            go.transform.position = position;
            Engine.Wake();
            return go;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool keep;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        // An object that becomes active for the first time wakes up.
        public void SetActive(bool value) {
            activeSelf = value;
            if (value) Engine.Wake();
        }

        // Messages are sent to active objects only, private methods too.
        public void SendMessage(string method, object value) {
            if (!activeSelf) return;
            // A method that no behaviour has is skipped silently, unlike Unity's default, which
            // logs an error when nobody receives the message.
            foreach (var mb in GetComponents<MonoBehaviour>()) Engine.Send(mb, method, value);
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() {
            return gameObject.GetComponents<T>();
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        // About the z axis only.
        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            double a = angle * axis.z * Math.PI / 180, dx = position.x - point.x, dy = position.y - point.y;
            position.x = point.x + (float)(dx * Math.Cos(a) - dy * Math.Sin(a));
            position.y = point.y + (float)(dx * Math.Sin(a) + dy * Math.Cos(a));
            eulerAngles.z = (eulerAngles.z + angle * axis.z) % 360;
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void InvokeRepeating(string method, float time, float rate) {
            StartCoroutine(Repeat(method, time, rate));
        }

        IEnumerator Repeat(string method, float time, float rate) {
            yield return new WaitForSeconds(time);
            while (true) {
                Engine.Send(this, method, null);
                yield return new WaitForSeconds(rate);
            }
        }
    }

    public static class Time {
        /// <summary>
        /// This is fixed here, unlike Unity, where deltaTime is each frame's measured length.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) {
            return down.Contains(key);
        }
    }

    // The host's side of the engine: the build list, the scene's objects and the frames.
    public static class Engine {
        public static readonly List<(int index, string name, Action build)> buildList = new List<(int, string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static (int index, string name, Action build) scene;
        internal static AsyncOperation loading;
        static KeyCode? pressed;

        // A clean engine: every object goes, kept ones too.
        public static void Reset() {
            foreach (var go in objects.ToArray()) Kill(go);
            doomed.Clear();
            routines.Clear();
            loading = null;
            pressed = null;
            Time.time = 0;
        }

        // The key is down in the next frame only.
        public static void Press(KeyCode key) {
            pressed = key;
        }

        public static void Frame() {
            if (loading != null && loading.allowSceneActivation) Load();
            Time.time += Time.deltaTime;
            if (pressed != null) Input.down.Add(pressed.Value);
            pressed = null;
            foreach (var mb in Behaviours(true).Where(b => !b.started)) {
                mb.started = true;
                Send(mb, "Start", null);
            }
            // FixedUpdate runs exactly once a frame here, unlike Unity, where it runs zero or more
            // times at its own fixed step.
            foreach (var mb in Behaviours(true)) Send(mb, "FixedUpdate", null);
            Physics();
            foreach (var mb in Behaviours(true)) Send(mb, "Update", null);
            foreach (var c in routines.ToArray())
                if (c.routine.Current is not WaitForEndOfFrame && Time.time >= c.until - 0.001f) Step(c);
            Input.down.Clear();
            foreach (var c in routines.ToArray())
                if (c.routine.Current is WaitForEndOfFrame) Step(c);
            foreach (var go in doomed.ToArray()) Kill(go);
            doomed.Clear();
        }

        static void Load() {
            scene = buildList.Find(s => s.index == loading.index);
            loading.progress = 1;
            loading = null;
            foreach (var go in objects.Where(o => !o.keep).ToArray()) Kill(go);
            scene.build();
            Wake();
        }

        // The behaviours of active objects, taken before any of them runs.
        static MonoBehaviour[] Behaviours(bool awoken) {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.awoken == awoken && b).ToArray();
        }

        // Awake for each active object that has not woken yet.
        internal static void Wake() {
            foreach (var mb in Behaviours(false)) {
                mb.awoken = true;
                Send(mb, "Awake", null);
            }
        }

        // A body moves by its velocity; a motor turns its wheel joint, and the wheel (radius 0.5) rolls the body forward.
        static void Physics() {
            foreach (var go in objects.Where(o => o.activeSelf).ToArray()) {
                var body = go.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                go.transform.position.x += body.velocity.x * Time.deltaTime;
                go.transform.position.y += body.velocity.y * Time.deltaTime;
                foreach (var joint in go.GetComponents<WheelJoint2D>()) {
                    if (joint.useMotor) joint.jointSpeed = joint.motor.motorSpeed;
                    go.transform.position.x -= joint.jointSpeed * (float)Math.PI / 180 * 0.5f * Time.deltaTime;
                }
            }
        }

        static void Kill(GameObject go) {
            objects.Remove(go);
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            routines.RemoveAll(c => c.owner.gameObject == go);
        }

        internal static void Step(Coroutine c) {
            if (!c.owner || !c.routine.MoveNext()) {
                routines.Remove(c);
                return;
            }
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Send(MonoBehaviour mb, string method, object value) {
            var m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (value == null ? 0 : 1));
            m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
        }
    }
}
