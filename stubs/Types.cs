// A plain stand-in of the Unity engine: values, saved settings, sound, 2D bodies, scenes and UI.
// What a player would hear, or what leaves the game, prints one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Quaternion {
        public static Quaternion identity => new Quaternion();
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        // max excluded
        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }

    public static class Mathf {
        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static float Clamp(float value, float min, float max) {
            return Math.Clamp(value, min, max);
        }
    }

    // Kept as key=value lines in the file that PLAYERPREFS names, by default beside the program.
    public static class PlayerPrefs {
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Read() {
            return File.Exists(Path) ? File.ReadAllLines(Path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue = "") {
            return Read().TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue) {
            // This parses the string stored under the key, unlike Unity, which keeps ints apart
            // and does not read a value saved with SetString.
            return int.TryParse(GetString(key), out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(Path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application {
        public static event Action quitting;

        public static void OpenURL(string url) {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit() {
            Console.WriteLine("Quit");
            quitting?.Invoke();
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Error.WriteLine(message);
        }
    }

    public class AudioSource : Component {
        public bool mute;
        public float pitch = 1;

        public void Play() {
            Console.WriteLine("Play: " + gameObject.name + (mute ? " (muted)" : ""));
        }

        public void Stop() {
            Console.WriteLine("Stop: " + gameObject.name);
        }
    }

    public class Animator : Component {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Only the value is recorded: no state change or animation event follows, unlike Unity's
        /// Animator.
        /// </summary>
        public void SetBool(string name, bool value) {
            bools[name] = value;
        }
    }

    public class Sprite : Object { }

    public class Material {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public Vector2 centerOfMass;
    }

    public struct JointMotor2D {
        public float motorSpeed;
    }

    public class WheelJoint2D : Component {
        public JointMotor2D motor;
        public bool useMotor;
        public float jointSpeed { get; internal set; }
    }

    public class Collider2D : Component { }

    public class Collision2D {
        public GameObject gameObject;
    }

    public class AsyncOperation {
        internal int index;
        /// <summary>
        /// Progress starts at 0.9 here, unlike Unity, where it climbs from 0 while the scene loads.
        /// </summary>
        public float progress = 0.9f;
        public bool allowSceneActivation = true;
    }

    public class WaitForEndOfFrame { }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.SceneManagement {

    public enum LoadSceneMode { Single }

    public struct Scene {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager {
        public static Scene GetActiveScene() {
            return new Scene { buildIndex = Engine.scene.index, name = Engine.scene.name };
        }

        // The scene switches at the first frame after allowSceneActivation is set.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) {
            return Engine.loading = new AsyncOperation { index = sceneBuildIndex };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) {
            // A name not in the build list gives index 0 here, unlike Unity, which logs an error
            // and returns null.
            return LoadSceneAsync(Engine.buildList.Find(s => s.name == sceneName).index);
        }
    }
}

namespace UnityEngine.UI {

    public class Text : Component {
        public string text;
    }

    public class Image : Component {
        public Sprite sprite;
    }
}
