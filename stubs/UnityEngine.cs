// Stand-in for the engine: only what the plug-in uses; destroyed objects equal null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
	static readonly List<Object> live = new();
	static int lastID;
	readonly int id = ++lastID;
	bool destroyed;
	public Object() => live.Add(this);
	public int GetInstanceID() => id;
	public static T[] FindObjectsOfType<T>() where T : Object => live.OfType<T>().ToArray();
	public static void Destroy(Object obj)
	{
		// Destruction is immediate here, unlike Unity, which delays it until after the current
		// frame's update loop.
		obj.destroyed = true;
		live.Remove(obj);
		if (obj is GameObject go)
			go.components.ForEach(Destroy);
	}
	static bool Gone(Object obj) => obj is null || obj.destroyed;
	public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
	public static bool operator !=(Object a, Object b) => !(a == b);
}
public class GameObject : Object
{
	internal readonly List<Component> components = new();
	public GameObject parent;
	// Sends the new component Awake, as the engine does.
	public T AddComponent<T>() where T : Component, new()
	{
		var c = new T { gameObject = this };
		components.Add(c);
		c.Awake();
		return c;
	}
	public T GetComponentInParent<T>() where T : Component
	{
		for (var go = this; go != null; go = go.parent)
			if (go.components.OfType<T>().FirstOrDefault() is T c)
				return c;
		return null;
	}
}
public class Component : Object
{
	// Throws once destroyed, as in the engine.
	public GameObject gameObject { get => this == null ? throw null : field; set; }
	internal virtual void Awake()
	{
	}
}
public class MonoBehaviour : Component;
public class Collider : Component;
public static class Debug
{
	public static void Log(object message) => Console.WriteLine(message);
}
public class WaitForSeconds(float seconds)
{
	public readonly float seconds = seconds;
}
