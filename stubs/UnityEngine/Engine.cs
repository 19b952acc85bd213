// Stand-in for the Unity engine (UnityEngine): the frame loop on game time, the life cycle of
// behaviours, Invoke, coroutines, SendMessage, Instantiate, Destroy and scene loading. Engine is
// not Unity's API: it is what the player calls to register scenes, step frames and press keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Step adds exactly this to Time.time and sets it as deltaTime, and FixedUpdate runs
        /// once per Step. In Unity the frame time varies, and FixedUpdate keeps its own fixed
        /// timestep, running zero or several times a frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
        }

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float Until;
            public int Frame;
            public bool AtEnd;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool building;
        internal static KeyCode? keyUp;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Action> later = new List<Action>();
        private static string pendingScene;
        private static KeyCode? keyNext;
        private static int frame;

        public static string SceneName { get; private set; }
        public static bool HasQuit { get; internal set; }

        public static IList<GameObject> Roots
        {
            get { return roots.ToList(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>A template: never alive in the scene and kept out of it, only copied.</summary>
        public static void MakeAsset(GameObject go)
        {
            roots.Remove(go);
            go.asset = true;
        }

        public static void PressKey(KeyCode key)
        {
            keyNext = key;
        }

        /// <summary>Destroys every object, kept ones too, and starts game time again.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList()) DestroyNow(root);
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            destroyQueue.Clear();
            later.Clear();
            pendingScene = null;
            SceneName = null;
            HasQuit = false;
            keyNext = keyUp = null;
            Time.time = 0;
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        internal static void Later(Action action)
        {
            later.Add(action);
        }

        /// <summary>One frame: scene load, Start, FixedUpdate, Update, Invoke, coroutines,
        /// LateUpdate, the end of the frame and then the objects destroyed in it.</summary>
        public static void Step()
        {
            if (pendingScene != null) Load();

            frame++;
            keyUp = keyNext;
            keyNext = null;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;

            var actions = later.ToList();
            later.Clear();
            foreach (var action in actions) Safe(action);

            StartPending();
            CallAll("FixedUpdate");
            CallAll("Update");
            foreach (var each in invokes.Where((i) => i.At <= Time.time).OrderBy((i) => i.At).ToList())
            {
                invokes.Remove(each);
                if (!each.Owner.destroyed) Call(each.Owner, each.Method);
            }
            RunRoutines(false);
            CallAll("LateUpdate");
            RunRoutines(true);

            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            keyUp = null;
        }

        private static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var root in roots.Where((each) => !each.keep).ToList()) DestroyNow(root);

            var before = roots.ToList();
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            SceneName = name;
            foreach (var root in roots.Except(before).ToList()) Activate(root, true);
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (var each in Tree(child.gameObject)) yield return each;
            }
        }

        // Children before their parent, so a parent's Start finds its children started.
        private static IEnumerable<GameObject> ChildrenFirst(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                foreach (var each in ChildrenFirst(child.gameObject)) yield return each;
            }
            yield return go;
        }

        private static bool Alive(MonoBehaviour each)
        {
            return !each.destroyed && each.enabled && each.gameObject.activeInHierarchy;
        }

        // Every started behaviour that is still alive when its turn comes.
        private static void CallAll(string name)
        {
            var behaviours = roots.ToList().SelectMany(Tree).SelectMany((go) => go.components.OfType<MonoBehaviour>())
                .Where((each) => each.started).ToList();
            foreach (var each in behaviours)
            {
                if (Alive(each)) Call(each, name);
            }
        }

        private static void StartPending()
        {
            while (true)
            {
                var pending = roots.ToList().SelectMany(ChildrenFirst).SelectMany((go) => go.components.OfType<MonoBehaviour>())
                    .Where((each) => each.awakened && !each.started && Alive(each)).ToList();
                if (pending.Count == 0) return;
                foreach (var each in pending)
                {
                    if (each.started || !Alive(each)) continue;
                    each.started = true;
                    Call(each, "Start");
                }
            }
        }

        internal static void Awaken(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour.awakened) return;
            behaviour.awakened = true;
            Call(behaviour, "Awake");
            if (behaviour.enabled) Call(behaviour, "OnEnable");
        }

        internal static void Activate(GameObject go, bool active)
        {
            foreach (var each in Tree(go).Where((g) => active ? g.activeInHierarchy : g.activeSelf).ToList())
            {
                foreach (var behaviour in each.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active && !behaviour.awakened) Awaken(behaviour);
                    else if (behaviour.awakened) Call(behaviour, active ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static GameObject Find(string name)
        {
            // Compares the whole name only. Unity's GameObject.Find also accepts a path of names
            // joined by slashes, which here finds nothing unless some object has that exact name.
            return roots.ToList().SelectMany(Tree).FirstOrDefault((each) => each.name == name && each.activeInHierarchy);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null || destroyQueue.Contains(obj)) return;
            destroyQueue.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var component = (Component)obj;
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                // For a component here and for a whole object below, only OnDestroy is sent. Unity
                // first sends OnDisable to a behaviour that was enabled and active.
                if (component is MonoBehaviour behaviour && behaviour.awakened) Call(behaviour, "OnDestroy");
                return;
            }
            if (go.transform.parent != null) go.transform.parent = null;
            roots.Remove(go);
            foreach (var each in Tree(go).ToList())
            {
                each.destroyed = true;
                foreach (var component in each.components)
                {
                    component.destroyed = true;
                    if (component is MonoBehaviour behaviour && behaviour.awakened) Call(behaviour, "OnDestroy");
                }
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                // Only public instance fields are carried over. A field holding anything but an
                // Object or an Object array is assigned as is, so a list or class value is shared
                // with the original. Unity copies serialized fields by value, including private
                // ones marked SerializeField.
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            if (parent != null) copy.transform.parent = parent;
            building = wasBuilding;
            if (!building && copy.activeInHierarchy) Activate(copy, true);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where((each) => !(each is Transform)))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform)
            {
                Copy(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out var mapped)) return mapped;
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(copy[i], map);
                return copy;
            }
            return value;
        }

        private static readonly Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();

        internal static IEnumerable<MethodInfo> FindMethods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var cached)) return cached;
            var found = methods[(type, name)] = new List<MethodInfo>();
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                found.AddRange(type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where((each) => each.Name == name && each.GetParameters().Length <= 1));
            }
            return found;
        }

        private static void Call(MonoBehaviour target, string name)
        {
            var method = FindMethods(target.GetType(), name).FirstOrDefault((each) => each.GetParameters().Length == 0);
            // The result is dropped, so a Start written as an IEnumerator never runs as a
            // coroutine, as it would in Unity.
            if (method != null) Safe(() => method.Invoke(target, null));
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                var method = FindMethods(behaviour.GetType(), name).FirstOrDefault((each) => each.GetParameters().Length == (hasValue ? 1 : 0));
                // A missing receiver is skipped without a word, whereas Unity's SendMessage by
                // default logs an error when no behaviour on the object has the method.
                if (method == null) continue;
                object[] args = null;
                if (hasValue)
                {
                    Type type = method.GetParameters()[0].ParameterType;
                    args = new[] { value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type) };
                }
                Safe(() => method.Invoke(behaviour, args));
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            if (Advance(routine, false)) routines.Add(routine);
        }

        private static bool Advance(Routine routine, bool atEnd)
        {
            bool more = false;
            Safe(() => more = routine.Body.MoveNext());
            if (!more) return false;
            routine.Frame = frame;
            routine.AtEnd = atEnd;
            if (routine.Body.Current is WaitForSeconds wait) routine.Until = Time.time + wait.seconds;
            return true;
        }

        private static bool Ready(Routine routine, bool atEnd)
        {
            object current = routine.Body.Current;
            if (current is WaitForEndOfFrame) return atEnd && (routine.Frame < frame || !routine.AtEnd);
            if (atEnd) return false;
            if (current is WaitForSeconds) return Time.time >= routine.Until;
            if (current is WWW www) return www.isDone;
            return routine.Frame < frame;
        }

        private static void RunRoutines(bool atEnd)
        {
            foreach (var routine in routines.ToList())
            {
                if (routine.Owner.destroyed) routines.Remove(routine);
                else if (Ready(routine, atEnd) && !Advance(routine, atEnd)) routines.Remove(routine);
            }
        }

        private static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.Error.WriteLine("Exception: " + e);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Application
    {
        /// <summary>The folder that PERSISTENT_DATA_PATH names, else ./data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "data" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadScene(name);
        }

        /// <summary>
        /// Returns nothing and loads on the next Step, like LoadLevel. Unity's version returns an
        /// AsyncOperation.
        /// </summary>
        public static void LoadLevelAsync(string name)
        {
            Engine.LoadScene(name);
        }

        /// <summary>
        /// Only sets the flag for the player to read, whereas Unity closes the application.
        /// </summary>
        public static void Quit()
        {
            Engine.HasQuit = true;
        }

        /// <summary>
        /// Writes the URL to the console instead of opening it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL: " + url);
        }
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Input
    {
        public static readonly LocationService location = new LocationService();

        public static bool GetKeyUp(KeyCode key)
        {
            return Engine.keyUp == key;
        }
    }

    // No GPS device: the last position is 0, 0.
    public class LocationService
    {
        public LocationInfo lastData
        {
            get { return new LocationInfo(); }
        }
    }

    public struct LocationInfo
    {
        public float longitude;
        public float latitude;
    }

    public enum ScreenOrientation
    {
        Portrait,
    }

    public static class Screen
    {
        /// <summary>
        /// Always 480 by 800, whereas Unity reports the device screen.
        /// </summary>
        public static int width
        {
            get { return 480; }
        }

        public static int height
        {
            get { return 800; }
        }

        public static ScreenOrientation orientation { get; set; }
    }
}
