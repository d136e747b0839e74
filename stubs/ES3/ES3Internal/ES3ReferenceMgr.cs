// Stand-in for Easy Save 3's reference manager (the real library is not available here): the table
// of UnityEngine.Object instances that saves refer to by id. The host (the scene) fills it with the
// assets (items, enemies, commands, skills, sprites, ...) before saving or loading.
using System;
using System.Collections.Generic;

namespace ES3Internal
{
    public static class ES3ReferenceMgr
    {
        private static readonly Dictionary<string, UnityEngine.Object> byId = new Dictionary<string, UnityEngine.Object>();
        private static readonly Dictionary<UnityEngine.Object, string> byObject = new Dictionary<UnityEngine.Object, string>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// Registers obj and returns its id: "name:TypeFullName"; a later object with the same name and
        /// type gets ":1", ":2", ... appended, in registration order. An object already registered keeps its id.
        /// </summary>
        public static string Add(UnityEngine.Object obj)
        {
            if (ReferenceEquals(obj, null))
                throw new ArgumentNullException(nameof(obj));
            string id;
            if (byObject.TryGetValue(obj, out id))
                return id;
            var baseId = obj.name + ":" + obj.GetType().FullName;
            id = baseId;
            for (int n = 1; byId.ContainsKey(id); n++)
                id = baseId + ":" + n;
            Register(obj, id);
            return id;
        }

        /// <summary>Forgets every registered object.</summary>
        public static void Clear()
        {
            byId.Clear();
            byObject.Clear();
        }

        /// <summary>The registered object with this id, or null (also when it has been destroyed).</summary>
        internal static UnityEngine.Object Get(string id)
        {
            UnityEngine.Object obj;
            if (id == null || !byId.TryGetValue(id, out obj) || obj == null)
                return null;
            return obj;
        }

        /// <summary>Registers an object made at run time (a component saved by value) under a new unique id.</summary>
        internal static string AddRuntime(UnityEngine.Object obj)
        {
            string id;
            if (byObject.TryGetValue(obj, out id))
                return id;
            id = "~" + Guid.NewGuid().ToString("N");
            Register(obj, id);
            return id;
        }

        /// <summary>Registers obj under a saved id (a component created on load), replacing what held it.</summary>
        internal static void Register(UnityEngine.Object obj, string id)
        {
            UnityEngine.Object old;
            if (byId.TryGetValue(id, out old))
                byObject.Remove(old);
            string oldId;
            if (byObject.TryGetValue(obj, out oldId))
                byId.Remove(oldId);
            byId[id] = obj;
            byObject[obj] = id;
        }
    }
}
