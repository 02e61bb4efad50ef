// Stand-in for Unity's player loop: not Unity. It keeps the scene's objects, calls the scripts'
// messages by name (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy), steps
// coroutines, destroys at the end of the frame and loads scenes from a table the host fills.
// The host (example/, tests/) builds scenes, delivers contacts and animation events with
// SendMessage, and advances time with StandIn.Frame, the one call that Unity itself would make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class StandIn
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public double resumeAt;
			public int startFrame;
			public bool done;
		}

		internal static readonly object noArgument = new object();
		/// <summary>The objects of the loaded scenes, as the host sees them.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int frameCount;
		static int? pendingLevel;
		internal static double time;

		/// <summary>What a script threw or the engine complained of, as Unity's console shows it.</summary>
		public static readonly List<string> log = new List<string>();

		internal static void Log(string message)
		{
			log.Add(message);
			Console.Error.WriteLine(message);
		}

		/// <summary>Adds a scene to the build table: its index is its place in the table.</summary>
		public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

		/// <summary>Destroys every object and forgets the scenes, time and log.</summary>
		public static void Clear()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			routines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			log.Clear();
			pendingLevel = null;
			time = 0;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
			Application.loadedLevelName = null;
		}

		/// <summary>One frame: Start, Update, coroutines, OnGUI, then destroys and a scene load.</summary>
		public static void Frame(float seconds = 1f / 60f)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			MonoBehaviour[] live = Live().ToArray();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && Running(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in live)
				if (mb.started && Running(mb)) Call(mb, "Update");
			foreach (Routine r in routines.ToArray())
				if (!r.done && r.startFrame != frameCount && time >= r.resumeAt - 1e-5) Step(r);
			routines.RemoveAll(r => r.done);
			// OnGUI runs once per frame here, while Unity calls it at least twice a frame, once
			// for each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in Live().ToArray())
				if (Running(mb)) Call(mb, "OnGUI");
			foreach (Object o in destroyQueue.ToArray())
			{
				// A component destroyed on its own is only marked and removed: no OnDisable or
				// OnDestroy is sent, and its coroutines keep stepping. Unity, by contrast, sends
				// OnDisable (if enabled) and OnDestroy to a destroyed MonoBehaviour and ends its
				// coroutines.
				if (o is GameObject g) DestroyNow(g);
				else if (o is Component c && !c.destroyed) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			destroyQueue.Clear();
			if (pendingLevel.HasValue) LoadNow(pendingLevel.Value);
		}

		internal static void LoadLevel(int index) { pendingLevel = index; }
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

		static void LoadNow(int index)
		{
			pendingLevel = null;
			if (index < 0 || index >= scenes.Count)
			{
				Log("Scene " + index + " couldn't be loaded: it is not in the build table.");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.transform.root.gameObject.kept) DestroyNow(g);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			scenes[index].build();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.SelectMany(g => g.components.OfType<MonoBehaviour>());
		}

		static bool Running(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a script's message by name; what it throws is logged and the loop goes on.</summary>
		internal static void Call(MonoBehaviour mb, string name, object value = null)
		{
			MethodInfo method = FindMethod(mb.GetType(), name);
			if (method == null) return;
			bool hasArg = method.GetParameters().Length == 1;
			if (hasArg && value == noArgument) value = null;
			try { method.Invoke(mb, hasArg ? new[] { value } : null); }
			catch (TargetInvocationException e) { Log(e.InnerException.ToString()); }
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return;
			}
			Routine r = new Routine { owner = owner, name = name, startFrame = frameCount };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == owner && (name == null || r.name == name)) r.done = true;
		}

		static void Step(Routine r)
		{
			while (!r.done)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Log(e.ToString()); r.done = true; return; }
				if (!more)
				{
					r.stack.Pop();
					r.done = r.stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
				WaitForSeconds wait = top.Current as WaitForSeconds;
				r.resumeAt = time + (wait == null ? 0 : wait.seconds);
				return;
			}
		}

		internal static void Activate(GameObject g, bool active)
		{
			foreach (Component c in g.components.ToArray()) c.HierarchyActive(active);
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.active) Activate(child.gameObject, active);
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
			bool active = g.activeInHierarchy;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
			{
				if (active && mb.enabled) Call(mb, "OnDisable");
				if (mb.awoken) Call(mb, "OnDestroy");
				StopRoutines(mb, null);
			}
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			objects.Remove(g);
		}

		/// <summary>Instantiate: copies the object, its children and components; references inside the copy point into it.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			copy.transform.localPosition = original.transform.position;
			copy.transform.localRotation = original.transform.rotation;
			copy.active = false;
			copy.SetActive(original.active);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = false };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform);
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
				childCopy.active = child.gameObject.active;
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			// Every public non-readonly field is copied, whatever its attributes. Unity's
			// Instantiate copies serialized fields, so it also takes private fields marked
			// SerializeField and skips those marked NonSerialized. Plain class instances and lists
			// are shared with the original here, and only arrays are cloned and remapped, where
			// Unity gives the copy its own serialized values.
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
