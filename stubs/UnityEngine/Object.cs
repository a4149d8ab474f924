// Stand-in for the Unity engine: Object (fake null, Instantiate with re-pointed references, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o is null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { if (obj != null) Engine.destroys.Add(obj); }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Copy(original, t => { t.position = position; t.rotation = rotation; });
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, t => t.Attach(parent, false));

        // Copies the hierarchy and its components, re-points references into it, places the copy, then runs Awake/OnEnable.
        static T Copy<T>(T original, Action<Transform> place) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component oc && !(oc is Transform))
                {
                    CopyFields(oc, pair.Value, map);
                    if (oc is Behaviour b) ((Behaviour)pair.Value)._enabled = b._enabled;
                }
            root.name = src.name + "(Clone)";
            place(root.transform);
            root.inScene = true;
            if (root.activeInHierarchy) Engine.Activate(root, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, self = src.self, inScene = false };
            map[src] = go; map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            ((RectTransform)go.transform).anchoredPosition3D = ((RectTransform)src.transform).anchoredPosition3D;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go; go.components.Add(n); map[c] = n;
            }
            foreach (Transform ch in src.transform.children.ToList())
            {
                var cg = CopyTree(ch.gameObject, map);
                cg.transform._parent = go.transform; go.transform.children.Add(cg.transform); cg.inScene = true;
            }
            return go;
        }

        // Unity copies the serialized fields: public or [SerializeField] ones (all fields of the engine's own components).
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly && !engine || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    var v = CopyValue(f.GetValue(from), map, depth, out bool ok);
                    if (ok) f.SetValue(to, v);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 10) { ok = false; return null; }
            if (v is Array a && a.Rank == 1)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { n.SetValue(CopyValue(a.GetValue(i), map, depth + 1, out ok), i); if (!ok) return null; }
                return n;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { n.Add(CopyValue(e, map, depth + 1, out ok)); if (!ok) return null; }
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            ok = false; return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
