// Stand-in of the Unity engine (not the engine itself): Object, Component, Behaviour and MonoBehaviour,
// with the lifetime messages (Awake, OnEnable, Start, OnDisable, OnDestroy) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !((object)o == null || o.destroyed); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
        public override int GetHashCode() { return id; }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name; }

        internal virtual Object CloneObject()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f) { if (obj) EngineLoop.ScheduleDestroy(obj, t); }

        public static Object Instantiate(Object original)
        {
            var go = original as GameObject;
            if (go != null) return GameObject.CloneTree(go, go.transform.position, go.transform.rotation);
            // Anything that is not a GameObject, a Component included, is copied alone here and
            // the copy keeps the same owner, so the name set on the next line lands on that shared
            // game object; Unity instead clones the component's whole game object and returns the
            // matching component on the clone.
            var copy = original.CloneObject();
            copy.name = original.name + "(Clone)";
            return copy;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var go = original as GameObject;
            if (go != null) return GameObject.CloneTree(go, position, rotation);
            // For anything but a GameObject this stub ignores position and rotation, while Unity
            // places the cloned game object there.
            return Instantiate(original);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components of active game objects are searched here, so asking for GameObject
            // finds nothing, unlike Unity, which returns the active game objects.
            return EngineLoop.objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray<Object>();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && owner.inScene && owner.activeInHierarchy) mb.Call(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, methodName), out found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
            methods[(type, methodName)] = found;
            return found;
        }

        // Calls a message method; one returning IEnumerator runs as a coroutine, as in the engine.
        internal bool Call(string methodName, object value = null)
        {
            var m = FindMethod(GetType(), methodName);
            if (m == null) return false;
            var result = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            var routine = result as IEnumerator;
            if (routine != null) StartCoroutine(routine);
            return true;
        }

        internal void DoAwake()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake");
        }

        internal override Object CloneObject()
        {
            var copy = (MonoBehaviour)base.CloneObject();
            copy.awoken = copy.started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = FindMethod(GetType(), methodName);
            // A method name that is not found leaves m null and throws here, where Unity logs an
            // error that the coroutine couldn't be started.
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            // Returns null without any message, while Unity logs an error when a coroutine is
            // started on an inactive game object.
            if (!owner.activeInHierarchy || destroyed) return null;
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            EngineLoop.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }

        void Stop(Func<Coroutine, bool> which)
        {
            foreach (var c in EngineLoop.coroutines.ToArray())
                if (ReferenceEquals(c.owner, this) && which(c)) c.Stop();
        }
    }
}
