// Stand-in for UnityEngine's Object, GameObject, Component, Transform, RectTransform, Behaviour, MonoBehaviour
// and ScriptableObject (engine not available here). The runtime behind them is in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;
        internal bool m_DestroyPending;
        internal LinkedListNode<Object> m_LiveNode;

        public Object()
        {
            Runtime.RegisterLive(this);
        }

        public string name
        {
            get
            {
                if (this is Component c && (object)c.m_GameObject != null) return c.m_GameObject.name;
                return m_Name ?? "";
            }
            set
            {
                if (this is Component c && (object)c.m_GameObject != null) c.m_GameObject.name = value;
                else m_Name = value;
            }
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null;
            bool rhsNull = (object)rhs == null;
            if (lhsNull && rhsNull) return true;
            if (rhsNull) return lhs.m_Destroyed;
            if (lhsNull) return rhs.m_Destroyed;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);
        public static implicit operator bool(Object exists) => !CompareBaseObjects(exists, null);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, other as Object);
        }

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object
            => Cloner.Instantiate(original, null, false, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => Cloner.Instantiate(original, parent, false, default);

        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which gives the copy that
        /// rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Cloner.Instantiate(original, parent, true, position);

        // Deferred to the end of the frame, as the engine does.
        public static void Destroy(Object obj) => Runtime.ScheduleDestroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go == null) return;
            Transform t = go.transform;
            while ((object)t.m_Parent != null) t = t.m_Parent;
            t.gameObject.m_DontDestroyOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        private string m_Tag = "Untagged";

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Runtime.s_Roots.Add(this);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;

        public string tag
        {
            get => m_Tag;
            // Any string is accepted as a tag here, while Unity throws when the tag is not defined
            // in the project's tag list.
            set => m_Tag = value;
        }

        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = transform; (object)t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Runtime.SyncTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.m_Children)
                Collect(child.m_GameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; (object)t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (c is T found) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return null;
            Component c = Runtime.CreateComponent(this, componentType);
            if (c is Behaviour b) Runtime.SyncBehaviour(b);
            return c;
        }

        // Active objects only, searched by name through every root in hierarchy order.
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Runtime.s_Roots)
            {
                GameObject found = FindIn(root, name);
                if ((object)found != null) return found;
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string name)
        {
            if (go.m_Destroyed || !go.m_ActiveSelf) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.m_Children)
            {
                GameObject found = FindIn(child.m_GameObject, name);
                if ((object)found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => (object)m_GameObject == null ? null : m_GameObject.transform;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Vector3 m_LocalScale = Vector3.one;

        protected internal Transform() { }

        public Transform parent => m_Parent;

        // The world position and scale stay, as with the engine's default.
        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            for (Transform t = parent; (object)t != null; t = t.m_Parent)
                if (ReferenceEquals(t, this)) return;
            Vector3 wpos = position;
            Vector3 wscale = lossyScale;
            Runtime.Reparent(this, parent);
            position = wpos;
            Vector3 ps = (object)m_Parent == null ? Vector3.one : m_Parent.lossyScale;
            m_LocalScale = new Vector3(Div(wscale.x, ps.x), Div(wscale.y, ps.y), Div(wscale.z, ps.z));
            Runtime.SyncTree(m_GameObject);
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform t = m_Parent; (object)t != null; t = t.m_Parent) s = Vector3.Scale(s, t.m_LocalScale);
                return s;
            }
        }

        // World position; rotations are always identity in this project, so only scale and translation apply.
        public Vector3 position
        {
            get
            {
                Vector3 p = m_LocalPosition;
                for (Transform t = m_Parent; (object)t != null; t = t.m_Parent)
                    p = Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
                return p;
            }
            set
            {
                if ((object)m_Parent == null) { m_LocalPosition = value; return; }
                Vector3 pp = m_Parent.position;
                Vector3 ps = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Div(value.x - pp.x, ps.x), Div(value.y - pp.y, ps.y), Div(value.z - pp.z, ps.z));
            }
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        // Anchors and pivot are the centre here, so the anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_EnabledState;
        internal bool m_Started;
        internal bool m_Pending;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Runtime.SyncBehaviour(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        private static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
