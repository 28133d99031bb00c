// Stand-in for the Unity engine (UnityEngine): the members that src/ calls, and Engine, a plain host
// that plays the scene frame by frame on the console, which stands in for screen, keys, mouse and speakers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, while Unity appends "(Clone)" to an instantiated
            // object's name. Its components are member-wise copies, so reference fields stay
            // shared with the original.
            var copy = new GameObject(original.name) { position = position };
            foreach (var component in ((GameObject)original).components)
                copy.add(component.clone());
            Engine.scene.Add(copy);
            Engine.fresh.Add(copy);
            return copy;
        }
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.destroyed.Add((GameObject)obj);
        }
    }
    public class GameObject : Object
    {
        internal Vector3 position;
        internal List<Component> components = new();
        public GameObject(string name) { this.name = name; }
        public T AddComponent<T>() where T : Component, new() => (T)add(new T());
        internal Component add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        internal T get<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.name == name);
    }
    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public AudioSource audio => gameObject.get<AudioSource>();
        public Renderer renderer => gameObject.get<Renderer>();
        internal Component clone() => (Component)MemberwiseClone();
    }
    public class MonoBehaviour : Component
    {
        public void StartCoroutine_Auto(IEnumerator routine) => Engine.resume(routine);
    }
    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Engine.output.WriteLine("sound: " + clip.name);
    }
    public class AudioClip : Object { }
    public class Renderer : Component { public bool enabled = true; }
    public class Collider : Component { }
    public class Collision { public Collider collider; }
    public class Font : Object { }
    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }
    /// <summary>Rotation is not played here: the scripts only use the identity.</summary>
    public struct Quaternion { public static Quaternion identity => new(); }
    /// <summary>Translation and scale, from layout units to screen pixels.</summary>
    public struct Matrix4x4
    {
        Vector3 position, scale;
        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) => new() { position = position, scale = scale };
        internal Vector2 toScreen(Vector2 p) => new(p.x * scale.x + position.x, p.y * scale.y + position.y);
        internal Vector2 toLayout(Vector2 p) => new((p.x - position.x) / scale.x, (p.y - position.y) / scale.y);
    }
    public struct Color
    {
        public float r, g, b;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
    }
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 center => new(x + width / 2, y + height / 2);
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }
    public class Texture2D : Object
    {
        public int width, height;
        internal byte[] pixels;
        /// <summary>y counts from the bottom row; colours run from 0 to 1.</summary>
        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the image index the wrong row or throw here; Unity clamps or
            // repeats them by the texture's wrap mode. This Color also carries no alpha.
            var at = ((height - 1 - y) * width + x) * 4;
            return new Color(pixels[at] / 255f, pixels[at + 1] / 255f, pixels[at + 2] / 255f);
        }
    }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter, MiddleRight }
    public class GUIStyleState { public Texture2D background; }
    public class GUIStyle
    {
        public Font font;
        public TextAnchor alignment;
        public GUIStyleState active = new(), focused = new(), hover = new(), normal = new();
    }
    public class GUISkin { public GUIStyle label = new(), button = new(); }
    public static class GUI
    {
        public static GUISkin skin = new();
        public static Color contentColor;
        public static Matrix4x4 matrix;
        public static bool Button(Rect position, string text)
        {
            var centre = matrix.toScreen(position.center);
            Engine.gui.Add("[" + text + "] " + centre.x + "," + centre.y);
            // This returns true in the frame a click command plays if the click lands inside the
            // button. Unity's Button returns true when the mouse is released over it.
            return Engine.click != null && position.Contains(matrix.toLayout(Engine.click.Value));
        }
        public static void Label(Rect position, string text) => Engine.gui.Add(text);
    }
    public static class Resources
    {
        /// <summary>Reads Resources/PATH.png beside the program.</summary>
        public static Object Load(string path)
        {
            // A missing file throws here, while Unity's Resources.Load returns null.
            var image = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")), ColorComponents.RedGreenBlueAlpha);
            return new Texture2D { width = image.Width, height = image.Height, pixels = image.Data };
        }
    }
    /// <summary>Ints by key, kept in a plain text file in the working folder.</summary>
    public static class PlayerPrefs
    {
        public const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        internal static void load() => values = File.Exists(file) ? File.ReadLines(file).Select(l => l.Split(' ')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
        /// <summary>
        /// Only Save writes the file in this stub; Unity also writes prefs to disk when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + " " + p.Value));
    }
    /// <summary>
    /// Every frame here lasts a fixed 0.02 seconds, where Unity reports the measured time of the
    /// last frame.
    /// </summary>
    public static class Time { public static readonly float deltaTime = 0.02f; }
    /// <summary>settings are the input settings: a key gives an axis or button its value.</summary>
    public static class Input
    {
        public static Dictionary<string, (string name, float value)> settings = new();
        internal static string key;
        /// <summary>
        /// A key counts only in the frame its key command plays, since each frame clears it, and
        /// GetAxis jumps straight to the setting's value. Unity smooths keyboard axes and holds
        /// them for as long as the key stays down.
        /// </summary>
        static (string name, float value) down => key != null && settings.TryGetValue(key, out var setting) ? setting : default;
        public static float GetAxis(string name) => down.name == name ? down.value : 0;
        public static bool GetButtonDown(string name) => down.name == name;
    }
    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
    }
    public static class Debug { public static void Log(object message) => Engine.output.WriteLine(message); }
    public static class Application { public static void Quit() => Engine.quit = true; }
    /// <summary>
    /// The screen is fixed at 1024 by 768 here; Unity reports the actual window size.
    /// </summary>
    public static class Screen { public static readonly int width = 1024, height = 768; }
    /// <summary>
    /// The host: open starts a run, Instantiate puts objects into its scene, and run plays it on the
    /// console commands click X Y, key K, wait S and show.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> scene, fresh, destroyed;
        internal static List<string> gui;
        internal static TextWriter output;
        internal static Vector2? click;
        internal static bool quit;
        static List<(IEnumerator routine, double at)> waiting;
        static double time;
        public static void open(TextWriter output)
        {
            Engine.output = output;
            (scene, fresh, destroyed, gui, waiting, time, quit) = (new(), new(), new(), new(), new(), 0, false);
            PlayerPrefs.load();
        }
        public static void run(TextReader input)
        {
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "click")
                {
                    click = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                    frame();
                }
                else if (words[0] == "key")
                {
                    Input.key = words[1];
                    frame();
                }
                else if (words[0] == "wait")
                    for (var i = 0; i < Math.Round(double.Parse(words[1]) / Time.deltaTime) && !quit; i++)
                        frame();
                else if (words[0] == "show")
                    show();
            }
        }
        internal static void resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
        static void frame()
        {
            var started = fresh;
            fresh = new();
            foreach (var o in started)
                call(o, "Start");
            var done = new HashSet<GameObject>();
            foreach (var a in started.Where(o => o.get<Collider>() != null))
            {
                done.Add(a);
                foreach (var b in scene.Where(o => !done.Contains(o) && o.get<Collider>() != null))
                    if (Math.Abs(a.position.x - b.position.x) < 1 && Math.Abs(a.position.y - b.position.y) < 1)
                    {
                        call(a, "OnCollisionEnter", new Collision { collider = b.get<Collider>() });
                        call(b, "OnCollisionEnter", new Collision { collider = a.get<Collider>() });
                    }
            }
            var live = scene.ToList();
            foreach (var o in live)
                call(o, "Update");
            foreach (var w in waiting.Where(w => w.at <= time).ToList())
            {
                waiting.Remove(w);
                resume(w.routine);
            }
            gui.Clear();
            foreach (var o in live)
                call(o, "OnGUI");
            scene.RemoveAll(destroyed.Contains);
            fresh.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            (click, Input.key) = (null, null);
            time += Time.deltaTime;
        }
        static void call(GameObject o, string method, params object[] args)
        {
            foreach (var component in o.components)
                component.GetType().GetMethod(method)?.Invoke(component, args);
        }
        /// <summary>Prints the last frame's GUI, then the field: 37 rows of 53 cells, the top row at y = 18.</summary>
        static void show()
        {
            foreach (var text in gui)
                output.WriteLine(text);
            var field = Enumerable.Range(0, 37).Select(_ => Enumerable.Repeat('.', 53).ToArray()).ToArray();
            foreach (var o in scene.Where(o => o.get<Renderer>()?.enabled == true))
                field[18 - (int)o.position.y][(int)o.position.x + 26] = o.name[0];
            foreach (var row in field)
                output.WriteLine(new string(row));
        }
    }
}
