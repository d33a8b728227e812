// A plain stand-in for the Unity engine, which is not rebuilt here: only the members the kit and its example call,
// with the engine behaviour the kit relies on (Awake on AddComponent, messages, Destroy, destroyed objects equal to null).
// No scenes, no frame loop, no enforcement of the attributes, no rendering.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private bool bDestroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.bDestroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object obj && this == obj;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Destroys at once: a GameObject calls OnDestroy of each of its components first.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				gameObject.SendMessage("OnDestroy");

				foreach (Component component in gameObject.components)
				{
					component.bDestroyed = true;
				}
			}

			obj.bDestroyed = true;
		}

		/// <summary>
		/// Unity keeps the target alive across scene loads. This stub's empty body does nothing,
		/// and it has no scenes.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		private readonly List<Component> sleepingComponents = new List<Component>();

		private bool bActive = true;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			sleepingComponents.Add(component);

			if (bActive)
			{
				SetActive(true);
			}

			return component;
		}

		/// <summary>
		/// Activating wakes (calls Awake of) each component added while inactive.
		/// </summary>
		public void SetActive(bool bValue)
		{
			bActive = bValue;

			while (bActive && sleepingComponents.Count > 0)
			{
				Component component = sleepingComponents[0];
				sleepingComponents.RemoveAt(0);
				Call(component, "Awake");
			}
		}

		/// <summary>
		/// Calls the method of that name, private or declared on a base class, on each component that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			// Unity's SendMessage by default logs an error when no component has the method. Here
			// a missing method is skipped without a message.
			foreach (Component component in components.ToArray())
			{
				Call(component, methodName);
			}
		}

		private static void Call(Component component, string methodName)
		{
			for (Type type = component.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);

				if (method != null)
				{
					method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
	}

	public class MonoBehaviour : Component { }

	public class ScriptableObject : Object { }

	public class Renderer : Component { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Sprite : Object { }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => FormattableString.Invariant($"({x:0.0#}, {y:0.0#}, {z:0.0#})");
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f);

		public override string ToString() => FormattableString.Invariant($"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})");
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
			// Unity draws the cube in the Scene view. This stub writes a console line instead,
			// which the tests read back.
			Console.WriteLine($"Gizmos: wire cube at {center}, size {size}, colour {color}");
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");

		public static void LogError(object message, Object context) => Console.WriteLine($"Error: {message} ({context.name})");
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenu : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}
}
