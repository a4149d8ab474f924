// Builds scenes and prefabs the way Unity loads them: objects, components, and the values a scene gives their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Scene
{
    public readonly GameObject Root;
    // Objects made for components that start hidden and are shown by the game (windows).
    public static readonly List<GameObject> Windows = new List<GameObject>();
    readonly Dictionary<Type, Component> single = new Dictionary<Type, Component>();
    readonly Queue<Component> todo = new Queue<Component>();
    readonly bool prefab; // a prefab holds no link to a scene's objects

    // A scene: its root stays inactive (nothing wakes) until Activate. A prefab: registered first, so nothing on it runs.
    public Scene(string name, string prefabPath = null)
    {
        Root = new GameObject(name);
        if (prefab = prefabPath != null) Resources.Register(prefabPath, Root);
        else Root.SetActive(false);
    }

    public static GameObject Prefab(string path, params Type[] components)
    {
        var s = new Scene(path.Split('/').Last(), path);
        foreach (var t in components) s.Put(s.Root, t);
        s.Fill();
        return s.Root;
    }

    public void Activate() { Fill(); Root.SetActive(true); }

    public GameObject Child(GameObject parent, string name)
    {
        var g = new GameObject(name);
        g.transform.SetParent((parent ?? Root).transform, false);
        return g;
    }

    public T Add<T>(GameObject parent = null) where T : Component => (T)Add(typeof(T), parent);
    public Component Add(Type t, GameObject parent = null, string name = null) => Put(Child(parent, name ?? t.Name), t);

    // The scene's one instance of a component type, made when the scene has none yet: under the scene root,
    // or inside the window whose field first names it.
    public Component Single(Type t, GameObject owner = null)
    {
        if (single.TryGetValue(t, out var c) || prefab) return c;
        c = Add(t, owner != null && Windows.Contains(owner) ? owner : null);
        if (!HasStaticInstance(t) && !Always.Contains(t.Name))
        {
            c.gameObject.SetActive(false);
            Windows.Add(c.gameObject);
        }
        return c;
    }

    Component Put(GameObject g, Type t)
    {
        var c = g.GetComponent(t) ?? g.AddComponent(t);
        if (!single.ContainsKey(t)) single[t] = c;
        foreach (var k in Tables.Companions.Where(k => k.Key.IsAssignableFrom(t)).SelectMany(k => k.Value))
            if (g.GetComponent(k) == null) Put(g, k);
        if (c is MonoBehaviour) todo.Enqueue(c);
        return c;
    }

    // A manager the code reaches through a static field of its own type (Ins, INS, ...).
    public static bool HasStaticInstance(Type t) => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t);

    public void Fill()
    {
        while (todo.Count > 0) { var c = todo.Dequeue(); Fill(c, c.gameObject, 0); }
    }

    // Every public or [SerializeField] field a scene would have set and that is still empty.
    void Fill(object target, GameObject owner, int depth)
    {
        for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsDefined(typeof(HideInInspector))) continue;
                string key = t.Name + "." + f.Name;
                object v = f.GetValue(target);
                if (Tables.Custom.TryGetValue(key, out var custom)) { f.SetValue(target, custom(this, owner, v)); continue; }
                var ft = f.FieldType;
                if (ft.IsArray || IsList(ft)) f.SetValue(target, FillList(ft, (IList)v, key, f.Name, owner, depth));
                else if (v == null || v is Object o && o == null) f.SetValue(target, Make(ft, f.Name, owner, key, depth));
                else if (Serialized(ft) && depth < 7) Fill(v, owner, depth + 1);
            }
        foreach (var e in Tables.Inside.Where(e => e.Key.StartsWith(target.GetType().Name + ".")))
            foreach (var part in e.Value) Part(target, part).transform.SetParent(Part(target, e.Key.Split('.')[1]).transform, false);
    }

    static GameObject Part(object target, string field) => target.GetType().GetField(field).GetValue(target) is GameObject g ? g : ((Component)target.GetType().GetField(field).GetValue(target)).gameObject;

    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    static bool Serialized(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
        && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);

    IList FillList(Type ft, IList list, string key, string name, GameObject owner, int depth)
    {
        var et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
        if (Tables.Art.TryGetValue(key, out var folder)) list = Art(ft, et, folder);
        Tables.Sizes.TryGetValue(key, out int n);
        if (list == null || list.Count == 0)
        {
            list = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
            if (!ft.IsArray) for (int i = 0; i < n; i++) list.Add(null);
        }
        for (int i = 0; i < list.Count; i++)
            if (list[i] == null || list[i] is Object o && o == null) list[i] = Make(et, name + i, owner, key + "[]", depth);
            else if (Serialized(et) && depth < 7) Fill(list[i], owner, depth + 1);
        return list;
    }

    // Blank art of a Resources folder, by name (the engine's Resources.Load gives a blank Sprite/Texture2D per file).
    static IList Art(Type ft, Type et, string folder)
    {
        var items = Files(folder).Select(s => Resources.Load(folder + "/" + s, et)).ToList();
        IList list = ft.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(ft);
        for (int i = 0; i < items.Count; i++) if (ft.IsArray) list[i] = items[i]; else list.Add(items[i]);
        return list;
    }

    // The names of the assets in a Resources folder (not the engine's .meta files beside them), in the order the scene lists them.
    public static IEnumerable<string> Files(string folder)
    {
        var dir = Path.Combine(Engine.ResourcesRoot, folder);
        return (Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0]).Where(f => Path.GetExtension(f) != ".meta").Select(Path.GetFileNameWithoutExtension)
            .OrderBy(s => Tables.ArtOrder.TryGetValue(folder, out var order) ? order(s) : s, StringComparer.Ordinal);
    }

    object Make(Type t, string name, GameObject owner, string key, int depth)
    {
        if (t == typeof(string)) return "";
        if (t == typeof(GameObject)) return Shaped(Child(owner, name), key);
        if (typeof(Transform).IsAssignableFrom(t)) return Shaped(Child(owner, name), key).transform;
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (t.Assembly == typeof(Object).Assembly || Tables.Widgets.Contains(t.Name))
                return Put(Shaped(Child(owner, name), key), t);
            return Single(t, Tables.Popups.Contains(key) ? null : owner);
        }
        if (t == typeof(TextAsset))
            return Tables.Data.TryGetValue(key, out var file) ? Resources.Load<TextAsset>("Data/" + file) : null;
        if (typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
        {
            var o = (Object)Activator.CreateInstance(t);
            o.name = name;
            return o;
        }
        if (Serialized(t) && depth < 7)
        {
            var o = Activator.CreateInstance(t, true);
            Fill(o, owner, depth + 1);
            return o;
        }
        return null;
    }

    GameObject Shaped(GameObject g, string key)
    {
        if (Tables.Shape.TryGetValue(key, out var shape)) shape(this, g);
        if (Tables.Hidden.Contains(key)) { g.SetActive(false); Windows.Add(g); }
        return g;
    }

    // Managers without a static instance that still run from the start.
    static readonly HashSet<string> Always = new HashSet<string> { "LoadToMain", "CafeIntent", "GoogleAnalyticsV4", "TouchController", "Local_offer" };
}
