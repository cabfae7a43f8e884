// Stand-in for the Unity engine's player loop, scenes and messages: the host (Player) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			internal readonly string method;
			internal float time;
			internal readonly float repeat;
			internal Invocation(string method, float time, float repeat) { this.method = method; this.time = time; this.repeat = repeat; }
		}

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
		static int building;
		static string levelToLoad;

		// Builds the named scene's objects; set by the host.
		public static Action<string> sceneBuilder;
		// Told of each scene loaded; set by the host.
		public static Action<string> sceneLoaded;
		public static bool quitRequested;
		/// <summary>
		/// Every frame moves game time on by this fixed step. In Unity a frame lasts as long as it
		/// takes, and only the physics step is fixed, at 0.02 s by default.
		/// </summary>
		public const float frameTime = 0.02f;

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		static bool Live(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.prefab; }

		public static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject r in roots.ToArray())
				if (!r.prefab && !r.destroyed)
					foreach (GameObject g in Tree(r)) yield return g;
		}
		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				foreach (GameObject d in Tree(c.owner)) yield return d;
		}
		internal static IEnumerable<Object> LiveObjectsOfType(Type type)
		{
			foreach (GameObject g in LiveObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToArray()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		internal static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject g in LiveObjects())
			{
				if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parentT;
					ok = t != null && t.owner.name == parts[i];
				}
				if (ok && path.StartsWith("/") && t.parentT != null) ok = false;
				if (ok) return g;
			}
			return null;
		}

		// Marks a tree (and what is under it) as a prefab: kept out of the scene, cloned by Instantiate.
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			go.keepOnLoad = true;
			return go;
		}

		// While a scene is built, Awake and OnEnable wait until EndScene, so every object exists first.
		static void BeginScene() { building++; }
		static void EndScene()
		{
			if (--building > 0) return;
			List<GameObject> all = new List<GameObject>(LiveObjects());
			// Every script's Awake runs before any OnEnable. Unity calls each script's OnEnable
			// right after its own Awake, so there one script can be enabled before another has
			// awoken.
			foreach (GameObject g in all) if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Awake(c);
			foreach (GameObject g in all) if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Enable(c);
		}

		static void Awake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
		}
		static void Enable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken && b.isEnabled && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void ComponentAdded(Component c)
		{
			if (building > 0 || !Live(c.owner) || !c.owner.activeInHierarchy) return;
			Awake(c);
			Enable(c);
		}

		internal static void ActiveChanged(GameObject go, bool now)
		{
			if (!Live(go) || building > 0) return;
			List<GameObject> tree = new List<GameObject>();
			foreach (GameObject g in Tree(go)) if (g.selfActive || g == go) tree.Add(g);
			foreach (GameObject g in tree)
			{
				if (!g.selfActive) continue;
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed) continue;
					if (now) { Awake(b); Enable(b); }
					else
					{
						if (b.awoken && b.isEnabled) Call(b, "OnDisable");
						MonoBehaviour m = b as MonoBehaviour;
						if (m != null) { foreach (Coroutine r in m.routines) r.done = true; m.routines.Clear(); }
					}
				}
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy = CopyTree(src, null, map);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			building--;
			if (building == 0 && copy.activeInHierarchy)
			{
				List<GameObject> all = new List<GameObject>(Tree(copy));
				foreach (GameObject g in all) if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Awake(c);
				foreach (GameObject g in all) if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Enable(c);
			}
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.selfActive = src.selfActive;
			map[src] = g; map[src.transform] = g.transform;
			if (parent != null) { RemoveRoot(g); g.transform.parentT = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.owner = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform c in src.transform.children) if (!c.owner.destroyed) CopyTree(c.owner, g.transform, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					// Every writable field is copied, private ones too, and a list or other
					// non-Unity object is shared with the original rather than duplicated. Unity's
					// Instantiate copies only serialized fields, each into a new value, and leaves
					// the other fields at their initial values.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour) ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object n) ? n : v;
			Array a = v as Array;
			if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
				return c;
			}
			return v;
		}

		internal static void QueueDestroy(Object obj, float time) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, time)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.owner);
				bool active = go.activeInHierarchy && Live(go);
				foreach (Component c in go.components.ToArray()) Dispose(c, active);
				go.destroyed = true;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				RemoveRoot(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				Dispose(comp, comp.owner.activeInHierarchy && Live(comp.owner));
				comp.owner.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}
		static void Dispose(Component c, bool active)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
			{
				if (active && b.isEnabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) { foreach (Coroutine r in m.routines) r.done = true; m.routines.Clear(); m.invokes.Clear(); }
			c.destroyed = true;
		}

		// Finds a method by name on the type or its bases, whatever its access.
		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			string key = type.FullName + "." + name + (arg == null ? "" : ":" + arg.GetType().FullName);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && best == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) { if (best == null) best = m; continue; }
					if (ps.Length == 1 || best == null) best = m;
					if (ps.Length == 1 && arg != null) break;
				}
			methods[key] = best;
			return best;
		}

		static object[] Args(MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			Type p = ps[0].ParameterType;
			if (arg == null) return new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
			if (!p.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, p);
			return new object[] { arg };
		}

		internal static object Call(Object target, string name, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg);
			if (m == null) return null;
			try { return m.Invoke(target, Args(m, arg)); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// A message reaches every script of an active object that has the method, whatever its access.
		internal static bool Send(GameObject go, string name, object arg, SendMessageOptions options)
		{
			bool got = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MethodInfo m = FindMethod(c.GetType(), name, arg);
					if (m == null) continue;
					got = true;
					try { m.Invoke(c, Args(m, arg)); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return got;
		}

		// Sends a message to every script of the scene (OnApplicationPause, OnApplicationFocus, ...).
		public static void SendToAll(string name, object arg)
		{
			foreach (GameObject g in new List<GameObject>(LiveObjects()))
				if (g.activeInHierarchy) Send(g, name, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Step(Coroutine c)
		{
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine) { c.waiting = y; return; }
				if (y is WaitForSeconds) c.wakeTime = Time.time + ((WaitForSeconds)y).seconds;
				c.waiting = y;
				return;
			}
			c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waiting;
			if (w is WaitForSeconds) return Time.time >= c.wakeTime;
			if (w is WaitForEndOfFrame) return false;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yielded value resumes on the next frame; Unity holds a coroutine that
			// yields an AsyncOperation or a WWW until that finishes.
			return true;
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in LiveObjects())
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		// One frame of game time: Start, Update and then the player's input (a tap, as NGUI's camera sends it in its
		// Update), coroutines and invokes, LateUpdate, then the end of the frame.
		public static void Frame(Action input = null)
		{
			Time.Advance(frameTime);
			DeliverPosted();
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour m in scripts)
				if (!m.started && m.isEnabled && m.awoken && !m.destroyed && m.owner.activeInHierarchy) { m.started = true; Call(m, "Start"); }
			// FixedUpdate runs exactly once per frame, just before Update. Unity runs it once for
			// each whole physics step that has passed, which can be none or several.
			foreach (MonoBehaviour m in scripts)
				if (m.started && m.isEnabled && !m.destroyed && m.owner.activeInHierarchy) { Call(m, "FixedUpdate"); Call(m, "Update"); }
			if (input != null) input();
			foreach (MonoBehaviour m in Scripts())
			{
				foreach (Invocation i in m.invokes.ToArray())
				{
					if (m.destroyed || i.time > Time.time || !m.invokes.Contains(i)) continue;
					if (i.repeat > 0) i.time += i.repeat; else m.invokes.Remove(i);
					Call(m, i.method);
				}
				foreach (Coroutine c in m.routines.ToArray())
				{
					if (c.done || m.destroyed) continue;
					if (c.waiting is WaitForEndOfFrame) { endOfFrame.Add(c); continue; }
					if (Ready(c)) Step(c);
				}
				m.routines.RemoveAll(c => c.done);
			}
			foreach (MonoBehaviour m in scripts)
				if (m.started && m.isEnabled && !m.destroyed && m.owner.activeInHierarchy) Call(m, "LateUpdate");
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (Coroutine c in endOfFrame.ToArray()) if (!c.done && !c.owner.destroyed) Step(c);
			endOfFrame.Clear();
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				Load(level);
			}
		}

		internal static void RequestLoad(string level) { levelToLoad = level; }

		static readonly List<string[]> posted = new List<string[]>();
		// A message from outside the engine (the device), delivered at the start of the next frame.
		internal static void Post(string objectName, string method, string arg) { posted.Add(new[] { objectName, method, arg }); }
		static void DeliverPosted()
		{
			foreach (string[] p in posted.ToArray())
			{
				posted.Remove(p);
				GameObject g = Find(p[0]);
				if (g != null) Send(g, p[1], p[2], SendMessageOptions.RequireReceiver);
				else Debug.LogError("UnitySendMessage: no object " + p[0]);
			}
		}

		// Loads a scene now: what is not kept on load goes, then the host builds the new scene's objects.
		public static void Load(string level)
		{
			foreach (GameObject r in roots.ToArray()) if (!r.keepOnLoad && !r.destroyed) DestroyNow(r);
			destroyQueue.RemoveAll(d => d.Key.destroyed);
			BeginScene();
			if (sceneBuilder != null) sceneBuilder(level);
			EndScene();
			if (sceneLoaded != null) sceneLoaded(level);
			// Unity passes the loaded scene's build index here; this stub always passes 0.
			SendToAll("OnLevelWasLoaded", 0);
		}
	}
}
