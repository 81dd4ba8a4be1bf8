// Stand-in for the Unity player's main loop (UnityEngine): the world of one scene and the frame
// that runs its scripts, timers, coroutines and trigger contacts. The start and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		// Package names installed on the phone, walked by AndroidJavaObject.
		public static readonly List<string> installedPackages = new List<string>();

		internal static event Action frameAdvanced;
		internal static event Action worldCleared;

		internal class Invocation
		{
			public MonoBehaviour script;
			public string methodName;
			public float time;
		}

		private class Routine
		{
			public IEnumerator routine;
			public int frame;
			public float resumeTime;
		}

		internal static readonly List<Invocation> invocations = new List<Invocation>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		private static int frameCount;

		// A finger tap at pixel (x, y), seen by the scripts during the next frame only.
		public static void tap(float x, float y)
		{
			Input.touch = new Touch { position = new Vector2(x, y), phase = TouchPhase.Began };
		}

		// Advances one frame of dt seconds.
		public static void step(float dt)
		{
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray()) {
				if (o.activeSelf) {
					foreach (Component c in o.components) {
						if (c is MonoBehaviour script && script.enabled) {
							scripts.Add(script);
						}
					}
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (!script.started) {
					script.started = true;
					call(script, "Start");
				}
			}
			foreach (MonoBehaviour script in scripts) {
				if (script.gameObject.activeSelf && script.enabled) {
					call(script, "Update");
				}
			}

			runInvocations();
			runRoutines();
			frameAdvanced?.Invoke();
			checkContacts();
			Input.touch = null;
		}

		// Sends a message, such as OnApplicationPause or OnApplicationQuit, to every script of every active object.
		public static void sendToAll(string methodName, params object[] args)
		{
			foreach (GameObject o in objects.ToArray()) {
				if (o.activeSelf) {
					send(o, methodName, args);
				}
			}
		}

		// Empties the world for a fresh scene: objects, timers, coroutines, tweens, contacts and time.
		public static void clear()
		{
			objects.Clear();
			invocations.Clear();
			routines.Clear();
			contacts.Clear();
			Input.touch = null;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Social.Active = null;
			worldCleared?.Invoke();
		}

		internal static void startCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { routine = routine };
			if (advance(r)) {
				routines.Add(r);
			}
		}

		private static bool advance(Routine r)
		{
			try {
				if (!r.routine.MoveNext()) {
					return false;
				}
			} catch (Exception e) {
				Console.WriteLine(e);
				return false;
			}
			r.frame = frameCount;
			r.resumeTime = r.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
			return true;
		}

		private static void runRoutines()
		{
			foreach (Routine r in routines.ToArray()) {
				if (frameCount > r.frame && Time.time >= r.resumeTime && !advance(r)) {
					routines.Remove(r);
				}
			}
		}

		private static void runInvocations()
		{
			while (true) {
				Invocation next = null;
				foreach (Invocation i in invocations) {
					if (i.time <= Time.time && (next == null || i.time < next.time)) {
						next = i;
					}
				}
				if (next == null) {
					return;
				}
				invocations.Remove(next);
				call(next.script, next.methodName);
			}
		}

		// OnTriggerEnter2D goes to both objects when two active boxes begin to overlap.
		private static void checkContacts()
		{
			List<BoxCollider2D> colliders = new List<BoxCollider2D>();
			foreach (GameObject o in objects) {
				BoxCollider2D box = o.GetComponent<BoxCollider2D>();
				if (o.activeSelf && box != null) {
					colliders.Add(box);
				}
			}
			HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if (colliders[i].overlaps(colliders[j])) {
						touching.Add((colliders[i], colliders[j]));
					}
				}
			}
			HashSet<(BoxCollider2D, BoxCollider2D)> previous = contacts;
			contacts = touching;
			foreach ((BoxCollider2D a, BoxCollider2D b) in touching) {
				if (!previous.Contains((a, b))) {
					send(a.gameObject, "OnTriggerEnter2D", b);
					send(b.gameObject, "OnTriggerEnter2D", a);
				}
			}
		}

		private static void send(GameObject o, string methodName, params object[] args)
		{
			foreach (Component c in o.components.ToArray()) {
				if (c is MonoBehaviour script) {
					call(script, methodName, args);
				}
			}
		}

		// Script methods are private and found by name, as Unity does. An exception is printed and the loop goes on.
		private static void call(MonoBehaviour script, string methodName, params object[] args)
		{
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return;
			}
			try {
				method.Invoke(script, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}
	}
}
