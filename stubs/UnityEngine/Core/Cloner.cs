// Stand-in for UnityEngine's Object.Instantiate copy (engine not available here): new instances, then the serialized
// fields copied as the engine's serializer would, references inside the copied hierarchy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly StandInAssembly = typeof(Object).Assembly;

        internal static T Instantiate<T>(T original, Transform parent, bool worldPosition, Vector3 position) where T : Object
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Object result;
            Runtime.BeginBuild();
            try
            {
                GameObject sourceRoot = original as GameObject ?? (original as Component)?.m_GameObject;
                if ((object)sourceRoot != null)
                {
                    var pairs = new List<KeyValuePair<Object, Object>>();
                    GameObject copy = CloneTree(sourceRoot, map, pairs);
                    foreach (KeyValuePair<Object, Object> p in pairs) CopyComponent(p.Key, p.Value, map);
                    copy.name = sourceRoot.name + "(Clone)";
                    if ((object)parent != null) Runtime.Reparent(copy.transform, parent);
                    if (worldPosition) copy.transform.position = position;
                    result = map[original];
                }
                else
                {
                    var copy = (Object)Create(original.GetType());
                    map[original] = copy;
                    CopyFields(original, copy, map);
                    copy.name = original.name + "(Clone)";
                    result = copy;
                }
            }
            finally
            {
                Runtime.EndBuild();
            }
            return (T)result;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Object, Object>> pairs)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform);
            dst.tag = src.tag;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add(new KeyValuePair<Object, Object>(src.transform, dst.transform));
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component c = src.m_Components[i];
                if (c.m_Destroyed) continue;
                Component cc = Runtime.CreateComponent(dst, c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                map[c] = cc;
                pairs.Add(new KeyValuePair<Object, Object>(c, cc));
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cc = CloneTree(child.m_GameObject, map, pairs);
                Runtime.Reparent(cc.transform, dst.transform);
            }
            return dst;
        }

        private static void CopyComponent(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is Transform st)
            {
                var dt = (Transform)dst;
                // Only the local position, the scale and, for a RectTransform, sizeDelta are
                // copied here, whereas Unity's Instantiate also copies the local rotation and the
                // other RectTransform values such as anchors and pivot.
                dt.m_LocalPosition = st.m_LocalPosition;
                dt.m_LocalScale = st.m_LocalScale;
                if (st is RectTransform srt) ((RectTransform)dt).m_SizeDelta = srt.m_SizeDelta;
                return;
            }
            CopyFields(src, dst, map);
        }

        private static object Create(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // The engine's base classes keep their own state, which is not serialized data.
        private static bool IsEngineBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ||
            t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject) ||
            t == typeof(object);

        // Fields that are copied: for the project's types those the serializer writes (public or [SerializeField],
        // not static, readonly, const or [NonSerialized]); for the other stand-ins' own types every instance field
        // not marked [NonSerialized].
        private static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool standIn = t.Assembly == StandInAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                    if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    list.Add(f);
                }
            }
            FieldInfo[] arr = list.ToArray();
            s_Fields[type] = arr;
            return arr;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                bool standIn = f.DeclaringType.Assembly == StandInAssembly;
                if (CopyValue(f.GetValue(src), f.FieldType, map, standIn, depth, out object value))
                    f.SetValue(dst, value);
            }
        }

        // What the engine's deserializer leaves in serialized fields of loaded objects: strings are never null, arrays and
        // lists are never null, and [Serializable] class fields hold instances.
        internal static void Normalize(object obj, int depth = 0)
        {
            foreach (FieldInfo f in FieldsOf(obj.GetType()))
            {
                if (f.DeclaringType.Assembly == StandInAssembly) continue;
                object v = f.GetValue(obj);
                object nv = NormalizeValue(v, f.FieldType, depth);
                if (!ReferenceEquals(nv, v)) f.SetValue(obj, nv);
            }
        }

        private static object NormalizeValue(object v, Type ft, int depth)
        {
            if (ft == typeof(string)) return v ?? "";
            bool isArray = ft.IsArray && ft.GetArrayRank() == 1;
            if (isArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = isArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                if (v == null) return isArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(ft);
                if (et == typeof(string) || IsSerializableClass(et))
                {
                    var l = (IList)v;
                    for (int i = 0; i < l.Count; i++) l[i] = NormalizeValue(l[i], et, depth + 1);
                }
                return v;
            }
            if (IsSerializableClass(ft) && depth < MaxDepth)
            {
                if (v == null) v = Create(ft);
                Normalize(v, depth + 1);
            }
            return v;
        }

        private static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) &&
            !typeof(Delegate).IsAssignableFrom(t) && !IsSystemType(t) && t.IsDefined(typeof(SerializableAttribute), false);

        private static bool IsSystemType(Type t) =>
            t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));

        private static bool CopyValue(object v, Type fieldType, Dictionary<Object, Object> map, bool standIn, int depth, out object result)
        {
            result = v;
            if (!standIn && (fieldType.IsInterface || fieldType == typeof(object) || typeof(Delegate).IsAssignableFrom(fieldType)))
                return false;
            if (v == null)
            {
                if (!standIn) result = NormalizeValue(null, fieldType, depth);
                return true;
            }
            if (v is Object o)
            {
                result = map.TryGetValue(o, out Object copy) ? copy : o;
                return true;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || v is string) return true;
            if (v is Delegate d)
            {
                // A listener on an object inside the copied hierarchy is bound to its copy, as persistent listeners are.
                if (standIn && d.Target is Object target && map.TryGetValue(target, out Object mapped) && d.GetInvocationList().Length == 1)
                    result = Delegate.CreateDelegate(t, mapped, d.Method);
                return standIn;
            }
            if (depth >= MaxDepth) return false;
            if (v is Array arr)
            {
                if (arr.Rank != 1) return standIn;
                Type et = t.GetElementType();
                Array na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (CopyValue(arr.GetValue(i), et, map, standIn, depth + 1, out object ev)) na.SetValue(ev, i);
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                var src = (IList)v;
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in src)
                    nl.Add(CopyValue(e, et, map, standIn, depth + 1, out object ev) ? ev : (et.IsValueType ? Activator.CreateInstance(et) : null));
                result = nl;
                return true;
            }
            if (IsSystemType(t))
            {
                if (!standIn) return false;
                if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var nd = (IDictionary)Activator.CreateInstance(t);
                    foreach (DictionaryEntry e in dict)
                        nd[CopyValue(e.Key, typeof(object), map, true, depth + 1, out object k) ? k : e.Key] =
                            CopyValue(e.Value, typeof(object), map, true, depth + 1, out object ev) ? ev : e.Value;
                    result = nd;
                }
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract)
            {
                object copy = Create(t);
                CopyFields(v, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return standIn;
        }
    }
}
