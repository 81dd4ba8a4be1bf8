// Stand-in for the Unity engine (UnityEngine): scene objects, components and scripts.
// A plain replacement that lets the game's scripts run on .NET; it draws and plays nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineHost.objects.Add(this);
		}

		public bool activeSelf => active;

		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		// Only active objects are found, as in Unity.
		public static GameObject Find(string name)
		{
			return EngineHost.objects.Find(o => o.active && o.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return EngineHost.objects.Find(o => o.active && o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Calls the method by name after the given seconds of scaled time, even on an inactive object.
		public void Invoke(string methodName, float time)
		{
			EngineHost.invocations.Add(new EngineHost.Invocation { script = this, methodName = methodName, time = Time.time + time });
		}

		// Runs the routine to its first yield now and the rest in the frames that follow.
		public void StartCoroutine(IEnumerator routine)
		{
			EngineHost.startCoroutine(routine);
		}
	}

	public class HeaderAttribute : System.Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
