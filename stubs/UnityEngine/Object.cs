// A stand-in for Unity's Object, Component, Behaviour, MonoBehaviour, GameObject, Texture,
// Texture2D, HideFlags and HideInInspector: only the members that src/ calls, and the host's
// GameObject(name), AddComponent and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { NotEditable = 8 }

	public class HideInInspectorAttribute : Attribute
	{
	}

	public class Object
	{
		public HideFlags hideFlags;

		public static implicit operator bool(Object value)
		{
			return (object)value != null;
		}

		// Nothing is destroyed on a scene load here.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class GameObject : Object
	{
		private List<Component> components = new List<Component>();

		// The name only tells the reader which object of the scene this is.
		public GameObject(string name)
		{
		}

		// As on a scene load, no Awake is sent: the host sends it after filling the fields.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			this.components.Add(component);
			return component;
		}

		// Calls the method of that name, whatever its access, on each component that has it.
		public void SendMessage(string methodName)
		{
			foreach (Component component in this.components)
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				if (method != null)
					method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	// A blank texture: there are no pixels to draw here.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
