// Stand-in for the Unity engine: objects, components and the calls the engine makes on them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine;
public class Object
{
    static int lastId;
    readonly int id = ++lastId;
    bool destroyed;
    public int GetInstanceID() => id;
    public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;
    /// <summary>
    /// Takes effect at once and calls OnDestroy directly, unlike Unity, which delays destruction
    /// until the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) { obj.destroyed = true; obj.Call("OnDestroy"); }
    internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
}
public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}
public class MonoBehaviour : Component { }
public class GameObject : Object
{
    readonly List<Component> components = new();
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        component.Call("Awake");
        return component;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SendMessage(string methodName) { foreach (var component in components) component.Call(methodName); }
}
public static class Mathf
{
    public static int FloorToInt(float f) => (int)System.Math.Floor(f);
}
