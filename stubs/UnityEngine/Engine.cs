// Stand-in for the Unity engine's own part, the host that runs the game's scripts: the scene
// list, the frame loop with the object lifecycle (Awake, Main, Start, Update, coroutines, OnGUI,
// Destroy at the end of the frame, level loads), Instantiate, the text screen that records the
// IMGUI controls of a frame, and the input that the player feeds in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One control drawn in a frame: its kind, its text (or texture), its style and its value.</summary>
    public sealed class Control
    {
        public string kind, text, style;
        public object value;

        /// <summary>What a click names it by: its text, or where it has none, its style.</summary>
        public string label => string.IsNullOrEmpty(text) ? style : text;

        public bool clickable => kind == "Button" || kind == "Toggle";

        public bool settable => kind == "Slider" || kind == "Toggle" || kind == "TextField";
    }

    public static class Engine
    {
        /// <summary>Seconds a frame moves the game clock on at a timeScale of 1.</summary>
        const float Step = 0.1f;

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
            public int lastFrame;
        }

        static readonly object Clicked = new object();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<GameObject, string>> messages = new List<KeyValuePair<GameObject, string>>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        static readonly HashSet<string> nextKeys = new HashSet<string>();
        internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static List<Control> drawing = new List<Control>();
        static string clickText, setValue;
        static int clickIndex = -1, setIndex = -1;
        internal static double time;
        internal static int level;
        internal static int? nextLevel;
        internal static bool quitting;

        public static int frame { get; private set; }

        public static bool quit { get; private set; }

        /// <summary>The controls drawn in the last frame, in order.</summary>
        public static List<Control> screen { get; private set; } = new List<Control>();

        /// <summary>Exceptions thrown by the game's scripts; each is logged and the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static string sceneName => scenes[level].Key;

        public static GameObject[] objects => live.ToArray();

        /// <summary>Starts afresh, as a new run of the game: engine state and PlayerPrefs are reset and scene 0 is loaded.</summary>
        public static void Start(List<KeyValuePair<string, Action>> sceneList, int? seed)
        {
            scenes = sceneList;
            Random.InitState(seed ?? Environment.TickCount);
            PlayerPrefs.values.Clear();
            Screen.SetResolution(1024, 768, false);
            QualitySettings.level = 3;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            time = 0;
            frame = 0;
            quit = quitting = false;
            errors.Clear();
            screen = new List<Control>();
            keys.Clear();
            nextKeys.Clear();
            clickText = null;
            clickIndex = setIndex = -1;
            GUI.skin = null;
            Load(0);
        }

        static void Load(int index)
        {
            foreach (GameObject g in live.ToArray())
                Kill(g);
            doomed.Clear();
            routines.Clear();
            messages.Clear();
            level = index;
            nextLevel = null;
            scenes[index].Value();
            Wake(live.ToArray());
        }

        /// <summary>Takes an object built for a scene out of it, to serve as a prefab for Instantiate.</summary>
        public static GameObject Prefab(GameObject asset)
        {
            foreach (Transform child in asset.transform.children)
                Prefab(child.gameObject);
            live.Remove(asset);
            return asset;
        }

        static void Wake(GameObject[] objects)
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                foreach (Component c in g.components.ToArray())
                {
                    if (c is AudioSource source && source.playOnAwake && source.clip != null)
                        source.Play();
                    if (c is MonoBehaviour b)
                        behaviours.Add(b);
                }
            foreach (MonoBehaviour b in behaviours)
                Call(b, "Awake");
            foreach (MonoBehaviour b in behaviours)
                Call(b, "Main");
        }

        /// <summary>One frame: Start, messages, Update, coroutines, OnGUI, then destroys, a level load and a quit.</summary>
        public static void Frame()
        {
            if (quit)
                return;
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            time += Time.deltaTime;
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.enabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (KeyValuePair<GameObject, string> message in messages.ToArray())
                foreach (MonoBehaviour b in message.Key.components.OfType<MonoBehaviour>().ToArray())
                    Call(b, message.Value);
            messages.Clear();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabled)
                    Call(b, "Update");
            foreach (Routine r in routines.ToArray())
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (r.lastFrame < frame && time + 1e-6 >= r.resumeAt)
                    Advance(r);
            drawing = new List<Control>();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabled)
                    Call(b, "OnGUI");
            screen = drawing;
            clickText = null;
            clickIndex = setIndex = -1;
            keys.Clear();
            foreach (GameObject g in doomed.ToArray())
                Kill(g);
            doomed.Clear();
            if (nextLevel != null)
                Load(nextLevel.Value);
            if (quitting)
                Quit();
        }

        static MonoBehaviour[] Behaviours()
        {
            return live.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Call(MonoBehaviour b, string name)
        {
            (Type, string) key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                if (method?.Invoke(b, null) is IEnumerator steps)
                    StartCoroutine(b, steps);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            errors.Add(e);
            Debug.Log(e);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Advance(routine);
        }

        /// <summary>Runs a coroutine to its next yield; a WaitForSeconds holds it for that long on the game clock.</summary>
        static void Advance(Routine routine)
        {
            routine.lastFrame = frame;
            bool more;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (more)
                routine.resumeAt = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            else
                routines.Remove(routine);
        }

        /// <summary>
        /// Clones the object tree: each component is made with its constructor, then the fields Unity
        /// serializes are copied, references inside the tree pointing at their clones. Awake and Main
        /// run at once.
        /// </summary>
        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Copy(source, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, copies);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Wake(copies.Values.OfType<GameObject>().ToArray());
            return copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components)
                if (!(c is Transform))
                    copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>Copies what Unity serializes: public instance fields, not [NonSerialized], of values, strings, engine types, objects and arrays of them.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if ((field.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0 && Serialized(field.FieldType))
                        field.SetValue(to, Remap(field.GetValue(from), copies));
        }

        static bool Serialized(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Namespace == "UnityEngine"
                || typeof(Object).IsAssignableFrom(type) || type.IsArray && Serialized(type.GetElementType());
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o)
                return copies.TryGetValue(o, out Object copy) ? copy : o;
            if (!(value is System.Array array))
                return value;
            System.Array items = (System.Array)array.Clone();
            for (int i = 0; i < items.Length; i++)
                items.SetValue(Remap(items.GetValue(i), copies), i);
            return items;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject g && !doomed.Contains(g))
                doomed.Add(g);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed)
                return;
            foreach (Transform child in g.transform.children.ToArray())
                Kill(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components)
                c.destroyed = true;
            live.Remove(g);
            g.transform.parentTransform?.children.Remove(g.transform);
        }

        /// <summary>Draws a control on the frame's screen and gives back the input meant for it: a click, a value, or null.</summary>
        internal static object Draw(string kind, string text, GUIStyle style, object value)
        {
            Control control = new Control { kind = kind, text = text, style = style?.name, value = value };
            drawing.Add(control);
            int index = drawing.Count - 1;
            if (control.clickable && (index == clickIndex || clickText != null && control.label == clickText))
            {
                clickIndex = -1;
                clickText = null;
                return Clicked;
            }
            if (control.settable && index == setIndex)
            {
                setIndex = -1;
                return setValue;
            }
            return null;
        }

        /// <summary>Records the value that the control just drawn gives back, after the input.</summary>
        internal static object Shows(object value) => drawing[drawing.Count - 1].value = value;

        /// <summary>In the next frame, the first Button or Toggle so named is clicked.</summary>
        public static void Click(string label) => clickText = label;

        /// <summary>In the next frame, control number index is clicked.</summary>
        public static void Click(int index) => clickIndex = index;

        /// <summary>In the next frame, control number index (slider, toggle, text field) takes the value.</summary>
        public static void Set(int index, string value)
        {
            setIndex = index;
            setValue = value;
        }

        public static void PressKey(string name) => nextKeys.Add(name);

        /// <summary>In the next frame, after Start and before Update, the message is sent to the object's behaviours.</summary>
        public static void Send(GameObject target, string message) => messages.Add(new KeyValuePair<GameObject, string>(target, message));

        public static void Quit()
        {
            if (quit)
                return;
            foreach (MonoBehaviour b in Behaviours())
                Call(b, "OnApplicationQuit");
            quit = true;
        }
    }
}
