// Stand-in of the Unity engine (not the engine itself): the player loop on simulated game time, coroutines,
// scene loading, Time, Application, SceneManager and Resources. The host (example/ and the tests) runs frames
// through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static float fixedTime;

        // Seconds of game time per frame.
        public static float frameTime = 1f / 60f;
        // Scene names in build order, for Application.loadedLevel and LoadLevel(index); a scene loaded by name is added.
        public static readonly List<string> sceneNames = new List<string>();

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        // A prefab: an object outside the scene, for Instantiate; it gets no messages.
        public static GameObject Prefab(string name, params Type[] components) { return new GameObject(name, components, false); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameTime) Frame();
        }

        public static void Frame()
        {
            ActivateScene();
            Time.frameCount++;
            Time.time += frameTime;
            // Every pending load jumps to 0.9 on the first frame after its request, whereas in
            // Unity the progress climbs while the scene actually loads.
            foreach (var load in loads) if (load.progress < 0.9f) load.progress = 0.9f;
            Send("Start");
            for (fixedTime += frameTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
            }
            Time.deltaTime = frameTime;
            Send("Update");
            foreach (var c in coroutines.ToArray()) c.Tick();
            Send("LateUpdate");
            foreach (var d in doomed.ToArray())
                if (d.time <= Time.time + 1e-4f)
                {
                    doomed.Remove(d);
                    DestroyNow(d.obj);
                }
            Input.EndFrame();
        }

        static void Send(string message)
        {
            foreach (var go in objects.ToArray())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed || !mb.enabled || !go.activeInHierarchy || !mb.awoken) continue;
                    if (message == "Start")
                    {
                        if (mb.started) continue;
                        mb.started = true;
                    }
                    else if (!mb.started) continue;
                    mb.Call(message);
                }
        }

        internal static void ScheduleDestroy(Object obj, float t) { doomed.Add((obj, Time.time + t)); }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines.ToArray()) if (ReferenceEquals(c.owner, mb)) c.Stop();
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null, true);
                DestroyTree(go);
                return;
            }
            var mb = obj as MonoBehaviour;
            if (mb != null) DestroyComponent(mb);
            else if (!(obj is Transform))
            {
                var c = obj as Component;
                if (c != null) c.gameObject.components.Remove(c);
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour) DestroyComponent((MonoBehaviour)c);
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) mb.Call("OnDisable");
            if (mb.awoken) mb.Call("OnDestroy");
            mb.gameObject.components.Remove(mb);
            mb.destroyed = true;
        }

        internal static AsyncOperation RequestLoad(string scene)
        {
            var op = new AsyncOperation { scene = scene };
            loads.Add(op);
            return op;
        }

        // At the start of a frame: the first requested load that may activate replaces the scene.
        static void ActivateScene()
        {
            var op = loads.FirstOrDefault(l => l.allowSceneActivation && l.progress >= 0.9f);
            if (op == null) return;
            loads.Clear();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyTree(go);
            if (!sceneNames.Contains(op.scene)) sceneNames.Add(op.scene);
            Application.loadedLevelName = op.scene;
            Application.loadedLevel = sceneNames.IndexOf(op.scene);
            op.progress = 1f;
            op.isDone = true;
            SceneManager.RaiseLoaded(op.scene);
        }

        // Clears every object, coroutine, load and the stand-in's state, for the next test.
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) DestroyTree(go);
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            loads.Clear();
            sceneNames.Clear();
            fixedTime = 0;
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
            Application.openedURLs.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SceneManager.ClearHandlers();
            Resources.cache.Clear();
            PlayerPrefs.ResetState();
            Input.ResetState();
            Analytics.Analytics.ResetState();
            Random.ResetState();
            Screen.ResetState();
            SystemInfo.ResetState();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 seconds and read-only in this stub; in Unity 0.02 is only the default, and
        /// the property can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        object waitingFor;
        int readyFrame;
        float readyTime;

        internal void Tick()
        {
            if (done || Time.frameCount < readyFrame) return;
            if (waitingFor is WaitForSeconds && Time.time < readyTime - 1e-4f) return;
            if (waitingFor is Coroutine && !((Coroutine)waitingFor).done) return;
            if (waitingFor is AsyncOperation && !((AsyncOperation)waitingFor).isDone) return;
            if (waitingFor is CustomYieldInstruction && ((CustomYieldInstruction)waitingFor).keepWaiting) return;
            Advance();
        }

        internal void Advance()
        {
            if (done) return;
            if (!routine.MoveNext())
            {
                Stop();
                return;
            }
            waitingFor = routine.Current;
            readyFrame = Time.frameCount + 1;
            if (waitingFor is WaitForSeconds) readyTime = Time.time + ((WaitForSeconds)waitingFor).seconds;
            else if (waitingFor is IEnumerator && !(waitingFor is CustomYieldInstruction))
            {
                var nested = owner.StartCoroutine((IEnumerator)waitingFor);
                if (nested != null) nested.methodName = methodName;
                waitingFor = nested;
            }
        }

        internal void Stop()
        {
            done = true;
            EngineLoop.coroutines.Remove(this);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        // Set by the host; PlayerPrefs and the downloads live here.
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "engine-standin");
        // Set by the host.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Every address given to OpenURL, for the host to read.
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// Nothing is opened; the address is only recorded, where Unity opens it in the browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); }
        public static void LoadLevel(string name) { EngineLoop.RequestLoad(name); }
        public static void LoadLevel(int index) { EngineLoop.RequestLoad(EngineLoop.sceneNames[index]); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.RequestLoad(name); }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    // Data files (TextAsset) come from the Resources folder beside the program; art is a blank placeholder named after its path (a model prefab: an object with an Animator).
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            var file = new[] { ".json", ".txt" }.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (type == typeof(TextAsset)) return null;
            Object asset;
            if (!cache.TryGetValue((path, type), out asset))
            {
                // A path with no asset still gives a placeholder here (a blank object with an
                // Animator, or a new instance of the type), where Unity's Resources.Load returns
                // null.
                asset = type == typeof(Object) || type == typeof(GameObject)
                    ? new GameObject(path, new[] { typeof(Animator) }, false)
                    : (Object)Activator.CreateInstance(type, true);
                asset.name = path;
                cache[(path, type)] = asset;
            }
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var asset = Load(path, typeof(T));
            // At most one asset comes back, the one Load gives for the path itself, where Unity
            // returns every asset of the type found at that path or in that folder.
            return asset == null ? new T[0] : new[] { (T)asset };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // The host makes the new scene's objects here.
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineLoop.RequestLoad(sceneName); }

        internal static void RaiseLoaded(string name)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { name = name, buildIndex = Application.loadedLevel }, LoadSceneMode.Single);
        }

        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}
