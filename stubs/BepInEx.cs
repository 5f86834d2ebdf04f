// Stand-in for the mod loader (BepInEx, IL2CPP flavour): only what the plug-in uses.
using System;
using System.Collections;
using UnityEngine;

namespace BepInEx
{
	public class BepInPlugin(string guid, string name, string version) : Attribute;
	public class BepInDependency(string guid, BepInDependency.DependencyFlags flags) : Attribute
	{
		public enum DependencyFlags { HardDependency }
	}
}
namespace BepInEx.Logging
{
	public class ManualLogSource;
}
namespace BepInEx.Unity.IL2CPP
{
	public abstract class BasePlugin
	{
		public abstract void Load();
		public T AddComponent<T>() where T : Component, new() => new GameObject().AddComponent<T>();
	}
}
namespace BepInEx.Unity.IL2CPP.Utils.Collections
{
	public static class CollectionExtensions
	{
		// Managed and engine routines are one kind here.
		public static IEnumerator WrapToIl2Cpp(this IEnumerator routine) => routine;
	}
}
