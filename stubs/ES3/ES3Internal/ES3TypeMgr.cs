// Stand-in for Easy Save 3's type manager (the real library is not available here): one ES3Type per
// saved type. On first use it builds the built-in types, then every concrete ES3Type subclass with a
// public parameterless constructor in the loaded assemblies (array types last, since their
// constructors read their element type's Instance); types it has no class for are made on demand.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ES3Types;

namespace ES3Internal
{
    public static class ES3TypeMgr
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<Type, ES3Type> types = new Dictionary<Type, ES3Type>();
        private static readonly HashSet<Type> built = new HashSet<Type>();
        private static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        private static bool initialised;

        public static ES3Type GetOrCreateES3Type(Type type, bool throwException = true)
        {
            lock (sync)
            {
                Init();
                ES3Type es3Type;
                if (types.TryGetValue(type, out es3Type))
                    return es3Type;
                es3Type = Create(type);
                if (es3Type == null && throwException)
                    throw new NotSupportedException("Easy Save cannot save or load the type " + type + ".");
                return es3Type;
            }
        }

        /// <summary>Called by the ES3Type constructor; a registration with higher priority is kept.</summary>
        internal static void Add(Type type, ES3Type es3Type)
        {
            lock (sync)
            {
                ES3Type existing;
                if (types.TryGetValue(type, out existing) && existing != es3Type && existing.priority > es3Type.priority)
                    return;
                types[type] = es3Type;
            }
        }

        internal static void Init()
        {
            lock (sync)
            {
                if (initialised)
                    return;
                initialised = true;
                // Only these five built-in types are built here. Easy Save 3 ships ES3Type classes
                // for many more types, such as float, Vector3 and Color; this stub leaves those to
                // Create.
                Build(typeof(ES3Type_int));
                Build(typeof(ES3Type_bool));
                Build(typeof(ES3Type_string));
                Build(typeof(ES3Type_intArray));
                Build(typeof(ES3Type_boolArray));
                AppDomain.CurrentDomain.AssemblyLoad += (sender, args) => Scan(new[] { args.LoadedAssembly });
                Scan(AppDomain.CurrentDomain.GetAssemblies());
            }
        }

        private static void Scan(IEnumerable<Assembly> assemblies)
        {
            lock (sync)
            {
                var own = typeof(ES3Type).Assembly;
                var found = new List<Type>();
                foreach (var assembly in assemblies)
                {
                    if (assembly.IsDynamic || !scanned.Add(assembly))
                        continue;
                    if (assembly != own && !assembly.GetReferencedAssemblies().Any(a => a.Name == own.GetName().Name))
                        continue;
                    Type[] all;
                    try { all = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                    found.AddRange(all.Where(t => typeof(ES3Type).IsAssignableFrom(t) && !t.IsAbstract
                        && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null));
                }
                foreach (var t in found.Where(t => !typeof(ES3ArrayType).IsAssignableFrom(t)))
                    Build(t);
                foreach (var t in found.Where(t => typeof(ES3ArrayType).IsAssignableFrom(t)))
                    Build(t);
            }
        }

        private static void Build(Type t)
        {
            if (!built.Add(t))
                return;
            var es3Type = (ES3Type)Activator.CreateInstance(t);
            // Again now that the subclass constructor has set its priority.
            Add(es3Type.type, es3Type);
        }

        private static ES3Type Create(Type type)
        {
            if (type.IsEnum)
                return new ES3Type_enum(type);
            if (type.IsArray && type.GetArrayRank() == 1)
                return new ES3ArrayType(type, GetOrCreateES3Type(type.GetElementType(), true));
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return new ES3ListType(type, GetOrCreateES3Type(type.GetGenericArguments()[0], true));
            if (type == typeof(DateTime))
                return new ES3Type_DateTime();
            if (type == typeof(UnityEngine.Vector3Int))
                return new ES3Type_Vector3Int();
            // Here any UnityEngine.Object type without its own ES3Type class is saved by reference
            // id only. Easy Save 3 instead makes a reflected type that also writes the object's
            // fields.
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                return new ES3Type_ObjectRef(type);
            if (type.IsPointer || type.IsByRef || type.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(type))
                return null;
            // Plain values go through Newtonsoft.Json here, whereas Easy Save 3 builds a reflected
            // type from the type's fields and properties.
            return new ES3Type_value(type);
        }
    }
}
