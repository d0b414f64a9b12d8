// Stand-in for the Unity player loop, with the calls its host makes: levels, frames, prefabs and a reset for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal sealed class Invocation {
			internal MonoBehaviour owner;
			internal string methodName;
			internal float at, rate;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		private static List<(Object obj, float at)> doomed = new List<(Object, float)>();
		private static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		private static bool building;
		internal static bool inFrame;
		internal static string pendingLevel;

		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		public static void MakePrefab(GameObject go) { go.isPrefab = true; }

		public static void RunFrame(float seconds) {
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			inFrame = true;
			try {
				SyncAll();
				Flush();
				foreach (MonoBehaviour m in Scripts())
					if (m.live && !m.started) { m.started = true; m.Call("Start"); }
				// FixedUpdate and physics run once per frame with the whole scaled delta, unlike
				// Unity, which steps them at the fixed timestep, zero or more times per frame.
				if (Time.deltaTime > 0) {
					Each("FixedUpdate");
					Physics.Step(Time.deltaTime);
				}
				Each("Update");
				RunRoutines();
				RunInvokes();
				Each("LateUpdate");
				Flush();
			} finally {
				inFrame = false;
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		public static void Reset() {
			foreach (GameObject go in objects.ToArray())
				try { if (go.transform.parent == null) DestroyNow(go); } catch (Exception) {}
			objects.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
			pendingLevel = null;
			inFrame = building = false;
			Time.frameCount = 0;
			Time.deltaTime = Time.time = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.loadedLevelName = null;
			PlayerPrefs.DeleteAll();
			Input.Reset();
			RenderSettings.fog = false;
			QualitySettings.SetQualityLevel(0);
			Random.rng = new System.Random(0);
			Physics.contacts.Clear();
		}

		internal static void Load(string name) {
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			doomed.RemoveAll(d => !d.obj);
			Application.loadedLevelName = name;
			building = true;
			try { levels[name](); } finally { building = false; }
			SyncAll();
		}

		internal static List<GameObject> Live() { return objects.FindAll(go => go.InWorld); }

		private static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in Live())
				foreach (Component c in go.components)
					if (c is MonoBehaviour m && m.live) scripts.Add(m);
			return scripts;
		}

		private static void Each(string message) {
			foreach (MonoBehaviour m in Scripts())
				if (m.live && m.started) m.Call(message);
		}

		private static void SyncAll() {
			foreach (GameObject go in Live())
				if (go.transform.parent == null) Sync(go);
		}

		internal static void Sync(GameObject root) {
			if (building) return;
			foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(true)) {
				bool active = !b.destroyed && b.gameObject.InWorld && b.gameObject.activeInHierarchy;
				MonoBehaviour m = b as MonoBehaviour;
				if (active && !b.awoken) {
					b.awoken = true;
					m?.Call("Awake");
				}
				bool should = active && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
				if (should && !b.live) {
					b.live = true;
					m?.Call("OnEnable");
				} else if (!should && b.live) {
					b.live = false;
					m?.Call("OnDisable");
				}
			}
		}

		internal static void Step(Coroutine c) {
			c.frame = Time.frameCount;
			if (!c.routine.MoveNext()) { routines.Remove(c); return; }
			// Only WaitForSeconds waits here; any other yield, a nested coroutine included,
			// resumes next frame, unlike Unity, which waits for a yielded coroutine to finish.
			c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		private static void RunRoutines() {
			foreach (Coroutine c in routines.ToArray()) {
				if (!routines.Contains(c)) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) routines.Remove(c);
				else if (c.frame < Time.frameCount && Time.time >= c.wakeAt) Step(c);
			}
		}

		private static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (!invokes.Contains(i) || Time.time < i.at) continue;
				if (i.rate > 0) i.at += i.rate;
				else invokes.Remove(i);
				if (i.owner) i.owner.Call(i.methodName);
			}
		}

		private static void Flush() {
			foreach (var d in doomed.ToArray())
				if (d.at <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
		}

		internal static void ScheduleDestroy(Object obj, float delay) { doomed.Add((obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj) {
			if (!obj) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) Unhook(c);
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			} else if (obj is Component comp) {
				Unhook(comp);
				comp.gameObject.components.Remove(comp);
			} else obj.destroyed = true;
		}

		private static void Unhook(Component c) {
			if (c is Behaviour b) {
				MonoBehaviour m = b as MonoBehaviour;
				if (b.live) { b.live = false; m?.Call("OnDisable"); }
				if (b.awoken) m?.Call("OnDestroy");
			}
			c.destroyed = true;
			routines.RemoveAll(r => r.owner == (object)c);
			invokes.RemoveAll(i => i.owner == (object)c);
		}

		internal static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(GameObjectOf(original), map);
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform)) Remap(c, map);
			Sync(clone);
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name, source.transform.GetType());
			go.tag = source.tag;
			go.layer = source.layer;
			go.active = source.active;
			go.transform.CopyLocal(source.transform);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) {
					Component copy = c.CloneTo(go);
					go.components.Add(copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		private static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Object o) {
						if (map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					} else if (v is Array a) {
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					} else if (v is IList list && v.GetType().IsGenericType) {
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object item in list)
							copy.Add(item is Object e && map.TryGetValue(e, out Object m) ? m : item);
						f.SetValue(c, copy);
					}
				}
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }

	public static class Application {
		/// <summary>
		/// This is a settable field here, whereas Unity's Application.platform is read-only.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) {
			if (Engine.inFrame) Engine.pendingLevel = name;
			else Engine.Load(name);
		}
	}
}
