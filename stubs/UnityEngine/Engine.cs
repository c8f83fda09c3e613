// Stand-in for the engine's player loop (UnityEngine): scene builders registered by the host,
// the frame order (Start, FixedUpdate, physics, Update, camera callbacks, end of frame),
// instantiation, destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Action> later = new List<Action>();
        static string pendingLoad;
        static bool pendingAdditive;
        static long created;

        /// <summary>The host's fixed frame time in seconds.</summary>
        public const float FrameTime = 1f / 30f;
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Takes an object and its children out of the scene: a prefab that Instantiate copies.</summary>
        public static GameObject Template(GameObject root)
        {
            root.template = true;
            return root;
        }

        /// <summary>Runs an action at the start of the next frame (a plug-in's answer).</summary>
        internal static void Later(Action action) => later.Add(action);

        internal static long Register(GameObject go) { objects.Add(go); return created++; }

        /// <summary>Active objects of the scene, in the order they were created.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        internal static Object[] FindObjectsOfType(Type type)
        {
            var found = SceneObjects().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToList();
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[key] = found;
        }

        /// <summary>Runs a script method; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static void Invoke(Object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m != null) Invoke(c, m, args);
        }

        /// <summary>Sends an engine message (e.g. OnApplicationPause) to every script in the scene.</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (GameObject g in objects.Where(g => g.InScene).ToList())
                foreach (Component c in g.components.ToList()) Call(c, name, args);
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled && !b.destroyed).ToList();

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (Action action in later.ToList()) { later.Remove(action); action(); }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame in this stub; Unity runs it zero or more
            // times per frame to keep a fixed timestep.
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Camera cam in Camera.allCameras)
                foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Call(b, "OnPreRender");
                    Call(b, "OnPostRender");
                }
            EndOfFrame();
            Input.EndFrame();
        }

        static void EndOfFrame()
        {
            // Here destruction happens at the end of the frame, after the camera callbacks; Unity
            // carries out delayed destruction after the Update loop and before rendering.
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            if (pendingLoad == null) return;
            string scene = pendingLoad;
            pendingLoad = null;
            if (!pendingAdditive)
            {
                foreach (GameObject g in objects.Where(g => g.InScene && g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
                Time.timeSinceLevelLoad = 0f;
            }
            Application.loadedLevelName = scene;
            scenes[scene]();
            Application.isLoadingLevel = false;
        }

        internal static void Load(string scene, bool additive)
        {
            if (!scenes.ContainsKey(scene)) throw new ArgumentException("Scene '" + scene + "' couldn't be loaded: it is not registered by the host.");
            pendingLoad = scene;
            pendingAdditive = additive;
            Application.isLoadingLevel = true;
        }

        /// <summary>Loads a scene at once, as the host does when it starts.</summary>
        public static void LoadNow(string scene)
        {
            Load(scene, false);
            EndOfFrame();
        }

        internal static void Destroy(Object o)
        {
            if (!(o is null) && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) c.gameObject.RemoveComponent(c);
            else o.destroyed = true;
        }

        /// <summary>
        /// Copies the hierarchy of the original with its components and their field values; a reference
        /// to an object inside the copied hierarchy is pointed at its copy.
        /// </summary>
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copies = new List<Component>();
            GameObject copy = CopyObject(source, map, copies);
            foreach (Component c in copies) Remap(c, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            // Awake is called on every copied component, even those on inactive objects; Unity
            // calls Awake only once an object is active.
            foreach (Component c in copies) Call(c, "Awake");
            return map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map, List<Component> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component cc = (Component)c.ShallowCopy();
                cc.gameObject = copy;
                if (cc is MonoBehaviour mb) mb.started = false;
                copy.components.Add(cc);
                map[c] = cc;
                copies.Add(cc);
            }
            foreach (Transform child in st.children.ToList())
            {
                GameObject childCopy = CopyObject(child.gameObject, map, copies);
                childCopy.transform.parentDirect(ct);
            }
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Array a)
                    {
                        Array na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) na.SetValue(me, i);
                        f.SetValue(c, na);
                    }
                }
        }

        /// <summary>Clears the scene, the registered scenes and the frame clock (for tests and a fresh start).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            scenes.Clear();
            pendingDestroy.Clear();
            later.Clear();
            pendingLoad = null;
            QuitRequested = false;
            Application.isLoadingLevel = false;
            Application.loadedLevelName = string.Empty;
            Time.timeScale = 1f;
            Time.timeSinceLevelLoad = 0f;
            Input.Clear();
            Physics.Clear();
            PlayerPrefs.Reload();
        }
    }
}
