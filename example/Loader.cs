using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The engine loader's part: makes a scene's objects and fills their serialized fields by
/// reflection, as the engine does from a scene file.
/// </summary>
public static class Loader
{
    public static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>Adds the component, then sets its fields from pairs of a path ("m_Components.m_Text") and a value.</summary>
    public static T Add<T>(GameObject gameObject, params object[] pathsAndValues) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        Set(component, pathsAndValues);
        return component;
    }

    public static void Set(object target, params object[] pathsAndValues)
    {
        for (int i = 0; i < pathsAndValues.Length; i += 2)
        {
            object owner = target;
            string[] names = ((string)pathsAndValues[i]).Split('.');
            for (int n = 0; n < names.Length - 1; n++)
            {
                owner = Field(owner, names[n]).GetValue(owner);
            }
            Field(owner, names[names.Length - 1]).SetValue(owner, pathsAndValues[i + 1]);
        }
    }

    private static object Get(object target, string name)
    {
        return Field(target, name).GetValue(target);
    }

    /// <summary>Gives the object an Interactable whose selection calls the given method, as the scene wires it.</summary>
    public static Interactable Clickable(GameObject gameObject, UnityAction onSelected)
    {
        Interactable interactable = gameObject.AddComponent<Interactable>();
        ((UnityEvent)Get(interactable, "m_Selected")).AddListener(onSelected);
        return interactable;
    }

    private static FieldInfo Field(object target, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, flags);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }
}
