using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// What the scene builders share: new objects and children, private fields a scene file would set,
/// and the blank filler that stands in for the art a scene file would point at.
/// </summary>
public static class Build
{
    static readonly Assembly Engine = typeof(GameObject).Assembly;
    static readonly Assembly Game = typeof(Build).Assembly;

    /// <summary>
    /// A new object under parent at localPosition, inactive when asked.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, bool active = true, Vector3 localPosition = default(Vector3))
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent, false);
        }
        g.transform.localPosition = localPosition;
        if (!active)
        {
            g.SetActive(false);
        }
        return g;
    }

    /// <summary>
    /// A new object carrying component T.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// A trigger box of the given local size, carrying component T.
    /// </summary>
    public static T Trigger<T>(string name, Transform parent, Vector3 localPosition, Vector3 size, bool active = true) where T : Component
    {
        GameObject g = Go(name, parent, active, localPosition);
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return g.AddComponent<T>();
    }

    /// <summary>
    /// A box mesh (its eight corners) on a new MeshFilter of g.
    /// </summary>
    public static MeshFilter BoxMesh(GameObject g)
    {
        MeshFilter filter = g.AddComponent<MeshFilter>();
        Vector3[] corners = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            corners[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
        }
        filter.sharedMesh = new Mesh { vertices = corners };
        return filter;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as a scene file does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// Fills the null fields of every component on these objects (see Fill(Component, Transform)).
    /// </summary>
    public static void Fill(List<GameObject> objects)
    {
        foreach (GameObject g in objects)
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                Fill(c, c.transform);
            }
        }
    }

    /// <summary>
    /// Gives each null public or [SerializeField] field of a game component a blank placeholder: a
    /// GameObject, or an engine component on a new child named after the field, under parent; a
    /// blank asset for Sprite, Material, AudioClip, Mesh and Texture2D. Arrays and game classes are
    /// left to the builders.
    /// </summary>
    public static void Fill(Component c, Transform parent)
    {
        for (Type t = c.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(c) == null)
                {
                    object blank = Blank(f.FieldType, f.Name, parent);
                    if (blank != null)
                    {
                        f.SetValue(c, blank);
                    }
                }
            }
        }
    }

    static object Blank(Type type, string name, Transform parent)
    {
        if (type.IsArray || type.Assembly != Engine || !typeof(Object).IsAssignableFrom(type))
        {
            return null;
        }
        if (type == typeof(Texture2D))
        {
            return new Texture2D(2, 2);
        }
        if (type == typeof(GameObject))
        {
            return Go(name, parent);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject g = Go(name, parent);
            return type == typeof(Transform) ? g.transform : g.AddComponent(type);
        }
        return Activator.CreateInstance(type);
    }
}
