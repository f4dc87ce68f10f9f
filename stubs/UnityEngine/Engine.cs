// The host's side of the engine stand-in: what Unity's editor and player do and no Unity class
// has. It registers scene builders, loads a scene, steps a frame and runs the life cycle
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDestroy), coroutines,
// deferred destruction and scene changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static int building;
		static float fixedAccumulator;
		internal static string pendingLevel;
		internal static bool BuildingPrefab;
		internal static int Frame { get; private set; }
		public static bool QuitRequested { get; internal set; }
		/// <summary>Errors scripts raised, as Unity's console would show them.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static string SceneName { get; private set; }

		/// <summary>Builds a prefab: its objects live outside every scene until instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build) {
			bool was = BuildingPrefab;
			BuildingPrefab = true;
			try { return build(); } finally { BuildingPrefab = was; }
		}

		/// <summary>Destroys the scene's objects (but those kept on load) and builds the named one.</summary>
		public static void LoadScene(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
			coroutines.RemoveAll(c => c.owner.destroyed);
			SceneName = name;
			Time.levelLoadTime = Time.time;
			Build(build);
		}

		/// <summary>Runs a builder with Awake held back, then wakes what it made, in creation order.</summary>
		internal static void Build(Action build) {
			building++;
			try { build(); } finally { building--; }
			if (building == 0) foreach (GameObject go in objects.ToList()) Refresh(go, false);
		}

		/// <summary>Clears the world, time, input and errors, for a fresh start of the game.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToList()) { go.keep = false; }
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); destroyQueue.Clear();
			pendingLevel = null; QuitRequested = false; Frame = 0; fixedAccumulator = 0;
			Errors.Clear();
			Time.Reset(); Input.Reset(); GUI.Reset(); Network.Disconnect();
		}

		/// <summary>What the player does on quit: OnApplicationQuit to every active object, then every
		/// object disabled and destroyed.</summary>
		public static void Quit() {
			foreach (GameObject go in LiveObjects()) go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
			Reset();
		}

		internal static void Register(GameObject go) { objects.Add(go); go.live = true; }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static Type FindType(string name) {
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = asm.GetType(name);
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>Calls a script's message, logging what it throws as Unity's console would.</summary>
		internal static void Call(Component c, string message) {
			try { Messages.Send(c, message, null, false); }
			catch (Exception e) { LogException(e); }
		}
		internal static void LogException(Exception e) {
			Errors.Add(e.ToString());
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Refresh(Behaviour b) { if (b.gameObject != null) Refresh(b.gameObject); }
		internal static void Refresh(GameObject go) { Refresh(go, true); }

		/// <summary>Sends Awake, OnEnable and OnDisable where an object's state calls for them.</summary>
		static void Refresh(GameObject go, bool deep) {
			if (go.isPrefab || !go.live || go.destroyed || building > 0) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray()) {
				if (active && !c.engineAwoken && !(c is MonoBehaviour)) { c.engineAwoken = true; c.EngineAwake(); }
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				bool on = active && mb.enabled && !mb.destroyed;
				if (on && !mb.onEnableSent) { mb.onEnableSent = true; Call(mb, "OnEnable"); }
				else if (!on && mb.onEnableSent) {
					mb.onEnableSent = false;
					Call(mb, "OnDisable");
					if (!active) StopCoroutines(mb, null);
				}
			}
			if (deep) foreach (Transform ch in go.transform.children.ToArray()) Refresh(ch.gameObject, true);
		}

		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			} else if (obj is Component) {
				Component c = (Component)obj;
				if (c is Transform) return;
				DestroyComponent(c);
				c.owner.components.Remove(c);
			} else obj.destroyed = true;
		}

		static void DestroyComponent(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (mb.onEnableSent) { mb.onEnableSent = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, null);
			}
			Physics.Forget(c);
			c.destroyed = true;
		}

		static IEnumerable<MonoBehaviour> Running() {
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.enabled && mb.awoken) yield return mb;
				}
			}
		}

		/// <summary>One frame of the player loop, deltaTime seconds long (scaled by Time.timeScale).</summary>
		public static void Step(float deltaTime) {
			Frame++;
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			Network.Poll();
			Input.SendMouseEvents();
			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f) {
				fixedAccumulator -= Time.fixedDeltaTime;
				StartPending();
				foreach (MonoBehaviour mb in Running()) if (mb.started) Call(mb, "FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			StartPending();
			// What is switched on during the Update pass gets its first Update next frame.
			foreach (MonoBehaviour mb in Running().ToList()) if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Behaviour && !(c is MonoBehaviour) && ((Behaviour)c).enabled && !c.destroyed) {
							try { ((Behaviour)c).EngineUpdate(); } catch (Exception e) { LogException(e); }
						}
			RunCoroutines(false);
			StartPending();
			foreach (MonoBehaviour mb in Running()) if (mb.started) Call(mb, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Running()) if (mb.started) Call(mb, "OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadScene(l); }
		}

		static void StartPending() {
			foreach (MonoBehaviour mb in Running())
				if (!mb.started) { mb.started = true; Call(mb, "Start"); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			var co = new Coroutine { owner = owner, methodName = name };
			bool inactive = !owner.gameObject.activeInHierarchy;
			if (inactive) Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
			if (routine == null || inactive) { co.done = true; return co; }
			co.stack.Push(routine);
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		/// <summary>Whether a script still has a coroutine running (one waiting on a download, say).</summary>
		public static bool HasCoroutines(MonoBehaviour owner) { return coroutines.Any(c => c.owner == (object)owner && !c.done); }

		internal static void StopCoroutines(MonoBehaviour owner, string name) {
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && (name == null || c.methodName == name)).ToList()) {
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame) {
			object w = co.waitOn;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			return Frame > co.yieldFrame;
		}

		static void RunCoroutines(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.done || co.owner.destroyed || !Ready(co, endOfFrame)) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Runs a coroutine up to its next yield, stepping into nested enumerators.</summary>
		static void Advance(Coroutine co) {
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitOn = y;
				co.yieldFrame = Frame;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			co.done = true;
		}
	}
}
