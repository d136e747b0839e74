using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Small helpers for the scene builders: objects with a component, serialized fields set by
/// their declared names (private ones too, as the engine's deserializer does), texts, menu roots
/// and menu items.
/// </summary>
public static class Ui
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>Sets a field (or, failing that, a property) declared on the type or a base type.</summary>
    public static T Set<T>(T target, string name, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, All);
            if (f != null) { f.SetValue(target, value); return target; }
            var p = t.GetProperty(name, All);
            if (p != null && p.CanWrite) { p.SetValue(target, value); return target; }
        }
        throw new MissingMemberException(target.GetType().Name, name);
    }

    /// <summary>Sets several fields: name, value, name, value, ...</summary>
    public static T Fields<T>(T target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2) Set(target, (string)pairs[i], pairs[i + 1]);
        return target;
    }

    public static object Get(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, All);
            if (f != null) return f.GetValue(target);
            var p = t.GetProperty(name, All);
            if (p != null && p.CanRead) return p.GetValue(target);
        }
        throw new MissingMemberException(target.GetType().Name, name);
    }

    /// <summary>
    /// Fills the component's empty fields of plain UI kinds (texts, images, sprite renderers, child
    /// objects, sprites) with children named after the field, as a scene wires each label to its own
    /// object. Fields set before are kept.
    /// </summary>
    public static T Fill<T>(T component) where T : Component
    {
        var go = component.gameObject;
        for (var t = component.GetType(); t != null && t.Assembly == typeof(MenuRoot).Assembly; t = t.BaseType)
        {
            foreach (var f in t.GetFields(All))
            {
                if (f.IsStatic || !(f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) continue;
                if (f.GetValue(component) as UnityEngine.Object != null) continue;
                var type = f.FieldType;
                if (type == typeof(TextMeshProUGUI)) f.SetValue(component, Text(f.Name, go));
                else if (type == typeof(UnityEngine.UI.Image)) f.SetValue(component, Add<UnityEngine.UI.Image>(f.Name, go));
                else if (type == typeof(SpriteRenderer)) f.SetValue(component, Add<SpriteRenderer>(f.Name, go));
                else if (type == typeof(GameObject)) f.SetValue(component, Obj(f.Name, go));
                else if (type == typeof(Sprite)) f.SetValue(component, Data.Blank());
            }
        }
        return component;
    }

    public static TextMeshProUGUI Text(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Add<TextMeshProUGUI>(name, parent, active);
        t.text = text;
        return t;
    }

    public static T Asset<T>(string name, params object[] pairs) where T : ScriptableObject
    {
        return (T)Asset(typeof(T), name, pairs);
    }

    public static ScriptableObject Asset(Type type, string name, params object[] pairs)
    {
        var a = (ScriptableObject)Activator.CreateInstance(type);
        a.name = name;
        Data.Assets.Add(a);
        return Fields(a, pairs);
    }

    /// <summary>A menu root, inactive until its menu opens it.</summary>
    public static T Root<T>(string name, GameObject parent, Menu menu, RPGSceneManager manager = null) where T : MenuRoot
    {
        var root = Add<T>(name, parent, false);
        root.MenuParent = menu;
        root.RPGSceneManager = manager;
        return root;
    }

    /// <summary>One menu row: a text plus a MenuItem with its Kind, MoveTargetObj and Callbacks.</summary>
    public static MenuItem Item(MenuRoot root, string text, MenuItem.Kind kind, MenuRoot target = null, params UnityAction[] callbacks)
    {
        return Item<MenuItem>(root.gameObject, text, kind, target, callbacks);
    }

    public static T Item<T>(GameObject parent, string text, MenuItem.Kind kind, MenuRoot target = null, params UnityAction[] callbacks) where T : MenuItem
    {
        var go = Obj(text == "" ? "Item" : text, parent);
        var tmp = go.AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        var item = go.AddComponent<T>();
        var events = new UnityEvent();
        foreach (var c in callbacks) events.AddListener(c);
        Fields(item, "TextObj", tmp, "CurrentKind", kind, "MoveTargetObj", target, "Callbacks", events);
        return item;
    }
}
