using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for the tests: a fresh engine per test, objects made as a scene file would make them.
public abstract class Host : IDisposable
{
    protected Host()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Directory.Delete(Application.persistentDataPath, true);
    }

    // Makes an object with component T, fills its empty serialized fields (as the scene would) before its Awake.
    public static T Make<T>(string name = null, Transform parent = null, Action<T> setup = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name, typeof(RectTransform));
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        Fill(c, 1);
        if (setup != null) setup(c);
        go.SetActive(true);
        return c;
    }

    // Each empty serialized field of an engine type gets a child object, component or blank asset named after it.
    public static void Fill(object target, int depth)
    {
        for (var t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(target) != null) continue;
                var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) continue;
                var parent = (target as Component)?.transform;
                if (!f.FieldType.IsArray) f.SetValue(target, Create(type, f.Name, parent, depth));
                else
                {
                    var array = Array.CreateInstance(type, 6);
                    for (int i = 0; i < 6; i++) array.SetValue(Create(type, f.Name + i, parent, depth), i);
                    f.SetValue(target, array);
                }
            }
    }

    static object Create(Type type, string name, Transform parent, int depth)
    {
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        if (type == typeof(GameObject)) return go;
        var c = go.GetComponent(type) ?? go.AddComponent(type);
        if (depth > 0) Fill(c, depth - 1);
        return c;
    }

    // The loading overlay every scene holds, with its "Base".
    public static NowLoadingSimple Loading()
    {
        return Make<NowLoadingSimple>("NowLoading", null, n => new GameObject("Base", typeof(RectTransform)).transform.SetParent(n.transform, false));
    }

    // Every number display under root, as laid out in a scene: ten digit sprites named "0" to "9", a digit
    // prefab and its "Number" holder, or Images on its own digits.
    public static void Digits(Component root)
    {
        foreach (var n in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            var fields = n.GetType();
            if (fields.GetField("numberImages", BindingFlags.Instance | BindingFlags.NonPublic) == null) continue;
            Set(n, "numberImages", Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray());
            if (fields.GetField("prefabDigit", BindingFlags.Instance | BindingFlags.NonPublic) != null)
            {
                Set(n, "prefabDigit", EngineLoop.Prefab("Digit", typeof(RectTransform), typeof(Image)));
                new GameObject("Number", typeof(RectTransform)).transform.SetParent(n.transform, false);
            }
            Fill(n, 0);
            if (n is PictureNumberMaxCombo)
                foreach (var d in Get<GameObject[]>(n, "ComboDigits")) if (d.GetComponent<Image>() == null) d.AddComponent<Image>();
        }
    }

    public static void Set(object target, string field, object value) { Field(target, field).SetValue(target, value); }
    public static T Get<T>(object target, string field) { return (T)Field(target, field).GetValue(target); }

    static FieldInfo Field(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    // Runs frames until the scene named loads, or fails after the given seconds of game time.
    public static void RunUntilLoaded(string scene, float seconds = 10f)
    {
        for (float t = 0; t < seconds && Application.loadedLevelName != scene; t += EngineLoop.frameTime) EngineLoop.Frame();
        Assert.Equal(scene, Application.loadedLevelName);
    }
}
