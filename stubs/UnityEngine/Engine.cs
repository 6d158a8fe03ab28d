// Stand-in for Unity's player loop, scenes, coroutines and physics, with Application, Time, Screen,
// Debug and Resources: not Unity, written from what this game's scripts call. A host drives it:
// Engine.AddScene registers the scenes in build order, Engine.Frame runs one frame of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool loading;
		internal static long frame, levelFrame;
		internal static int pendingLevel = -1;
		public static bool quit;

		internal static double Now { get { return frame * 0.02; } }

		public static void AddScene(string name, Action builder) { scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

		public static void Frame()
		{
			frame++;
			Input.BeginFrame();
			foreach (MonoBehaviour b in Behaviours(false))
				if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
			// Physics runs once per frame and no FixedUpdate message is ever sent, unlike Unity,
			// which calls FixedUpdate on its own fixed timestep.
			Physics();
			Resume(typeof(WaitForFixedUpdate));
			SendAll("Update");
			Resume(null);
			foreach (Animator a in Active<Animator>()) a.Evaluate();
			SendAll("LateUpdate");
			GUI.drawn.Clear();
			SendAll("OnGUI");
			Resume(typeof(WaitForEndOfFrame));
			Flush();
		}

		// The end of a frame: destroys, then a scene load.
		public static void Flush()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) DestroyNow(go);
			levelFrame = frame;
			Application.loadedLevelName = scenes[level].Key;
			int first = objects.Count;
			loading = true;
			try { scenes[level].Value(); }
			finally { loading = false; }
			foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray()) Enable(go);
		}

		// Destroys everything, for a host that starts again.
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray()) DestroyNow(go);
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			contacts.Clear();
			pendingLevel = -1;
			frame = levelFrame = 0;
			quit = false;
			Input.Reset();
		}

		static IEnumerable<T> Active<T>() { return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray(); }
		static IEnumerable<MonoBehaviour> Behaviours(bool started) { return Active<MonoBehaviour>().Where(b => b.awoken && b.enabled && (b.started || !started)); }
		static bool Live(MonoBehaviour b) { return b.gameObject.activeInHierarchy && b.enabled; }
		static void SendAll(string message) { foreach (MonoBehaviour b in Behaviours(true)) if (Live(b)) Send(b, message); }

		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[key] = m;
		}

		internal static void Send(MonoBehaviour b, string message, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null) return;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
		static void Send(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) if (b.awoken) Send(b, message, arg);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (loading || b == null) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		// Awake and OnEnable for an object that has just become active, and its active children.
		internal static void Enable(GameObject go)
		{
			if (loading) return;
			foreach (Component c in go.components.ToArray()) if (go.activeInHierarchy) Wake(c);
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Enable(t.gameObject);
		}

		internal static void Disable(GameObject go)
		{
			if (loading) return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				if (b.awoken && b.enabled) Send(b, "OnDisable");
				StopAll(b);
			}
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Disable(t.gameObject);
		}

		static void StopAll(MonoBehaviour b) { foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true; }

		static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			if (o.destroyed || go == null) { o.destroyed = true; return; }
			if (go.activeInHierarchy) Disable(go);
			Kill(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}
		static void Kill(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
			foreach (Component c in go.components)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken) { Send(b, "OnDestroy"); StopAll(b); }
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// A copy of the object and its children: public fields copied, references into the
		// original's hierarchy pointed at the copies.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				// Only public fields are copied, and arrays or other non-Object references are
				// shared, unlike Unity's Instantiate, which also copies serialized private fields
				// and copies arrays.
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					object v = f.GetValue(pair.Key);
					Object copy;
					if (v is Object && map.TryGetValue((Object)v, out copy)) v = copy;
					f.SetValue(pair.Value, v);
				}
			}
			clone.name = original.name + "(Clone)";
			// The copy is always active, unlike Unity, where an inactive original gives an
			// inactive copy.
			clone.activeFlag = true;
			return clone;
		}
		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, activeFlag = source.activeFlag };
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform t in source.transform.children) CloneTree(t.gameObject, go.transform, map);
			return go;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; Debug.LogError(e); return; }
			co.wait = co.routine.Current;
			co.frame = frame;
			WaitForSeconds s = co.wait as WaitForSeconds;
			if (s != null) co.until = Now + s.seconds - 1e-9;
		}
		// Resumes the coroutines waiting on this kind: null stands for null and WaitForSeconds.
		static void Resume(Type kind)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				Type k = co.wait == null || co.wait is WaitForSeconds ? null : co.wait.GetType();
				if (co.done || k != kind || (co.frame == frame && kind != typeof(WaitForEndOfFrame)) || Now < co.until) continue;
				if (co.owner.gameObject.activeInHierarchy) Step(co);
				else co.done = true;
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Every collider is a sphere; a trigger on either side raises OnTrigger*, else a Rigidbody
		// on either side raises OnCollisionEnter.
		static void Physics()
		{
			float dt = Time.deltaTime;
			// No gravity and no collision response: position changes by velocity alone, unlike
			// Unity's Rigidbody, which uses gravity by default.
			foreach (Rigidbody r in Active<Rigidbody>())
				if (r.constraints != RigidbodyConstraints.FreezeAll) r.transform.position += r.velocity * dt;
			foreach (NavMeshAgent a in Active<NavMeshAgent>()) a.Step(dt);
			Collider[] all = Active<Collider>().Where(c => c.enabled).ToArray();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if (all[i].gameObject != all[j].gameObject && Vector3.Distance(all[i].transform.position, all[j].transform.position) < all[i].Radius + all[j].Radius)
						now.Add(Tuple.Create(all[i], all[j]));
			foreach (Tuple<Collider, Collider> p in now.Where(p => !contacts.Contains(p)).ToArray()) Contact(p, "Enter");
			foreach (Tuple<Collider, Collider> p in contacts.Where(p => !now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)).ToArray()) Contact(p, "Exit");
			contacts = now;
		}
		/// <summary>
		/// Only OnTriggerEnter, OnTriggerExit and OnCollisionEnter are sent, unlike Unity, which
		/// also sends OnTriggerStay, OnCollisionStay and OnCollisionExit.
		/// </summary>
		static void Contact(Tuple<Collider, Collider> p, string phase)
		{
			if (p.Item1.isTrigger || p.Item2.isTrigger)
			{
				Send(p.Item1.gameObject, "OnTrigger" + phase, p.Item2);
				Send(p.Item2.gameObject, "OnTrigger" + phase, p.Item1);
			}
			else if (phase == "Enter" && (p.Item1.rigidbody || p.Item2.rigidbody))
			{
				Send(p.Item1.gameObject, "OnCollisionEnter", new Collision { gameObject = p.Item2.gameObject });
				Send(p.Item2.gameObject, "OnCollisionEnter", new Collision { gameObject = p.Item1.gameObject });
			}
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal long frame;
		internal double until;
		internal bool done;
	}
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class Application
	{
		public static string loadedLevelName;
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name)
		{
			int index = Engine.scenes.FindIndex(s => s.Key == name);
			if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded");
			else LoadLevel(index);
		}
		public static void Quit() { Engine.quit = true; }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed for every frame, unlike Unity, where it is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return (float)Engine.Now; } }
		public static float timeSinceLevelLoad { get { return (float)((Engine.frame - Engine.levelFrame) * 0.02); } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1920 by 1080 screen, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Errors go to standard output like any other log line.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public static class Resources
	{
		// Reads path + ".bytes" from the Resources folder beside the program.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".bytes");
			return File.Exists(file) ? new TextAsset { name = path, bytes = File.ReadAllBytes(file) } : null;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class GL
	{
		// The plugin's render event; the stand-in renders nothing.
		public static void IssuePluginEvent(int eventID) { }
	}
}
