// Stand-in for the Unity engine's view of the device (UnityEngine): an Android phone with its
// clock, touch screen, browser, vibrator and package manager. What the phone would show is printed.
using System;
using System.Collections.Generic;
using System.Net;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, Android }

	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Input
	{
		internal static Touch? touch;

		public static int touchCount => touch.HasValue ? 1 : 0;

		// The editor's mouse, idle on the phone.
		public static Vector3 mousePosition => new Vector3(0f, 0f, 0f);

		public static Touch GetTouch(int index)
		{
			return touch.Value;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("Vibrate");
		}
	}

	public class WWW
	{
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	// The phone's Java objects, as far as the package manager goes: the current activity, its
	// package manager, the list of installed packages and each package's name.
	public class AndroidJavaObject : IDisposable
	{
		private object value;

		internal AndroidJavaObject(object value)
		{
			this.value = value;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			switch (methodName) {
				case "getPackageManager":
					return (T)(object)new AndroidJavaObject(null);
				case "getInstalledPackages":
					return (T)(object)new AndroidJavaObject(new List<string>(EngineHost.installedPackages));
				case "size":
					return (T)(object)((List<string>)value).Count;
				case "get":
					return (T)(object)new AndroidJavaObject(((List<string>)value)[(int)args[0]]);
			}
			throw new ArgumentException("No such Java method: " + methodName);
		}

		public T Get<T>(string fieldName)
		{
			if (fieldName == "packageName") {
				return (T)value;
			}
			throw new ArgumentException("No such Java field: " + fieldName);
		}

		// Releases the Java reference: the object is of no further use.
		public void Dispose()
		{
			value = null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity") {
				return (T)(object)new AndroidJavaObject(null);
			}
			throw new ArgumentException("No such Java field: " + fieldName);
		}
	}
}
