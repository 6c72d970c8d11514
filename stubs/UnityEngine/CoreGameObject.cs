// Stand-in of the Unity engine (not the engine itself): GameObject, its components, active state,
// Find, SendMessage and Instantiate's copying.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, keepOnLoad;
        bool activeField = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, components, true) { }

        internal GameObject(string name, Type[] components, bool inScene)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            if (inScene) EngineLoop.Register(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf { get { return activeField; } }
        public bool activeInHierarchy
        {
            get { return activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeField == value) return;
            bool was = activeInHierarchy;
            activeField = value;
            if (was != activeInHierarchy) HierarchyActiveChanged(!was);
        }

        // Sends the lifetime messages down a subtree whose active state in the hierarchy has just changed.
        internal void HierarchyActiveChanged(bool nowActive)
        {
            if (!inScene || destroyed) return;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (nowActive)
                {
                    mb.DoAwake();
                    if (mb.enabled && !mb.destroyed) mb.Call("OnEnable");
                }
                else
                {
                    EngineLoop.StopCoroutines(mb);
                    if (mb.enabled) mb.Call("OnDisable");
                }
            }
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) child.gameObject.HierarchyActiveChanged(nowActive);
        }

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (var required in type.GetCustomAttributesData().Where(a => a.AttributeType == typeof(RequireComponent))
                .SelectMany(a => a.ConstructorArguments).Select(a => a.Value).OfType<Type>())
                if (GetComponent(required) == null) AddComponent(required);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            var mb = c as MonoBehaviour;
            if (mb != null && inScene && activeInHierarchy)
            {
                mb.DoAwake();
                if (mb.enabled && !mb.destroyed) mb.Call("OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform) child.gameObject.Collect(found, includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so a message no component handles passes silently
            // here, while Unity's default RequireReceiver reports an error when no receiver is
            // found.
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray()) mb.Call(methodName, value);
        }

        // Active objects by name, or by a path such as "Canvas/Window".
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            return EngineLoop.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.transform.EndsWithPath(parts));
        }

        // Copies a GameObject with its children and components; references inside the copy point into the copy.
        internal static GameObject CloneTree(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(c);
                        Object mapped;
                        if (value is Object o && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
                        else if (value is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
                        {
                            var a = (Object[])array.Clone();
                            for (int i = 0; i < a.Length; i++) if (a[i] != null && map.TryGetValue(a[i], out mapped)) a[i] = mapped;
                            f.SetValue(c, a);
                        }
                    }
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            copy.Enter();
            if (copy.activeInHierarchy) copy.HierarchyActiveChanged(true);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, new[] { original.transform.GetType() }, false);
            copy.activeField = original.activeField;
            copy.transform.CopyLocal(original.transform);
            if (copy.transform is RectTransform) ((RectTransform)copy.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)c.CloneObject();
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        void Enter()
        {
            EngineLoop.Register(this);
            foreach (Transform child in transform) child.gameObject.Enter();
        }
    }
}
