// Stand-in for the engine's player loop, which Unity keeps out of reach: it holds the scene, calls the
// scripts' Awake, Start and Update and runs their coroutines against a frame clock of 1/20 s, the game's
// targetFrameRate. It is no Unity type; the example drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float frameTime = 0.05f;
		static float time = 0f;
		public static bool quit = false;

		internal static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float due;
		}

		/// <summary>Takes a hierarchy out of the scene, as a prefab lies outside it: never found, never started.</summary>
		public static void Unload(GameObject go) {
			objects.Remove(go);
			foreach (var c in go.components) scripts.Remove(c as MonoBehaviour);
			foreach (Transform child in go.transform) Unload(child.gameObject);
		}

		internal static void Load(GameObject go) {
			objects.Add(go);
			foreach (var script in go.components.OfType<MonoBehaviour>()) Add(script);
			foreach (Transform child in go.transform) Load(child.gameObject);
		}

		internal static void Add(MonoBehaviour script) {
			scripts.Add(script);
			Call(script, "Awake");
		}

		/// <summary>
		/// One frame: Start for each enabled script that has not started, in the order they were added,
		/// then Update for every enabled one, then the coroutines that are due.
		/// </summary>
		public static void Frame() {
			time += frameTime;
			foreach (var s in scripts.ToArray())
				if (s.enabled && !s.started && scripts.Contains(s)) {
					s.started = true;
					Call(s, "Start");
				}
			foreach (var s in scripts.ToArray())
				if (s.enabled && s.started && scripts.Contains(s)) Call(s, "Update");
			foreach (var r in routines.ToArray())
				if (time >= r.due - 0.001f) Step(r);
			Input.Clear();
		}

		internal static void Quit() {
			foreach (var s in scripts.ToArray()) Call(s, "OnApplicationQuit");
			quit = true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
			Step(new Routine { owner = owner, steps = steps });
		}

		static void Step(Routine r) {
			routines.Remove(r);
			if (!scripts.Contains(r.owner)) return;
			try {
				if (!r.steps.MoveNext()) return;
			} catch (Exception e) {
				Debug.Log(e);
				return;
			}
			var wait = r.steps.Current as WaitForSeconds;
			r.due = time + (wait != null ? wait.seconds : frameTime);
			routines.Add(r);
		}

		static void Call(MonoBehaviour s, string method) {
			var m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try {
				m.Invoke(s, null);
			} catch (TargetInvocationException e) {
				// As the engine does, an exception in a script is logged and the frame goes on.
				Debug.Log(e.InnerException);
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
