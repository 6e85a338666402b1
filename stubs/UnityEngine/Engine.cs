// Stand-in for the Unity engine: not Unity API; the world, the frame loop, messages, Invoke and coroutines that the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Object> s_DestroyQueue = new List<Object>();
		internal static bool s_CreatingAsset;
		static readonly HashSet<Component> s_Awake = new HashSet<Component>();
		static readonly HashSet<Component> s_Started = new HashSet<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static string s_PendingLevel;
		static bool s_InFrame;

		class InvokeEntry { public MonoBehaviour target; public string method; public float at, repeat; public Action action; }

		/// <summary>The levels that the game asked for, in order (LoadLevel and LoadLevelAdditive).</summary>
		public static readonly List<string> Levels = new List<string>();
		/// <summary>Runs after a level has been loaded, so that a host or a test can put that scene's objects in place.</summary>
		public static Action<string> LevelLoaded;

		public static void Reset()
		{
			// the world ends as a scene does: each object gets OnDisable and OnDestroy
			LevelLoaded = null;
			foreach (var go in LiveObjects()) if (go.m_Transform.parent == null) DestroyNow(go);
			foreach (var go in s_Objects.ToArray()) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
			s_Objects.Clear(); s_DestroyQueue.Clear(); s_Awake.Clear(); s_Started.Clear();
			s_Coroutines.Clear(); s_Invokes.Clear(); s_Resources.Clear(); Levels.Clear();
			s_PendingLevel = null; s_InFrame = false;
			Time.Reset();
			Application.s_LoadedLevel = "";
			Input.Reset();
			PlayerPrefs.Reset();
		}

		/// <summary>Puts a prefab (an object outside the world) where Resources.Load finds it.</summary>
		public static GameObject CreatePrefab(string path)
		{
			s_CreatingAsset = true;
			try { var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1)); s_Resources[path] = go; return go; }
			finally { s_CreatingAsset = false; }
		}

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
		public static void RunFor(float seconds, float frame = 1f / 30f) { for (float t = 0; t < seconds - 1e-5f; t += frame) Step(frame); }

		public static void Step(float seconds = 1f / 60f)
		{
			s_InFrame = true;
			try
			{
				Time.Advance(seconds);
				foreach (var b in Behaviours()) if (!s_Started.Contains(b) && s_Awake.Contains(b) && b.m_Enabled) { s_Started.Add(b); Call(b, "Start"); }
				// FixedUpdate runs exactly once per Step whatever the step length, and not at all
				// while timeScale is zero. Unity runs it as many times as whole fixedDeltaTime
				// intervals fit into the frame, which may be zero or several.
				if (Time.timeScale > 0f) foreach (var b in Behaviours()) if (b.m_Enabled && s_Started.Contains(b)) Call(b, "FixedUpdate");
				foreach (var b in Behaviours()) if (b.m_Enabled && s_Started.Contains(b)) Call(b, "Update");
				RunInvokes();
				RunCoroutines();
				foreach (var b in Behaviours()) if (b.m_Enabled && s_Started.Contains(b)) Call(b, "LateUpdate");
				Input.EndFrame();
			}
			finally { s_InFrame = false; }
			EndFrame();
		}

		static void EndFrame()
		{
			while (s_DestroyQueue.Count > 0)
			{
				var list = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				// After a non-additive load, only root objects marked to be kept survive.
				// OnLevelWasLoaded then reaches only those kept objects, with 0 as its argument,
				// whereas Unity sends it to the loaded scene's objects as well, with the level's
				// index.
				foreach (var go in LiveObjects()) if (go.m_Transform.parent == null && !go.m_Keep) DestroyNow(go);
				Application.s_LoadedLevel = level;
				LevelLoaded?.Invoke(level);
				foreach (var go in LiveObjects()) if (go.m_Keep) Send(go, "OnLevelWasLoaded", 0);
			}
		}

		internal static void LoadLevel(string name, bool additive)
		{
			Levels.Add(name);
			Debug.Log("[Engine] level asked for: " + name + (additive ? " (additive)" : ""));
			if (additive) { LevelLoaded?.Invoke(name); return; }
			s_PendingLevel = name;
			if (!s_InFrame) EndFrame();
		}

		internal static List<GameObject> LiveObjects() { return s_Objects.FindAll(g => !g.m_Destroyed); }
		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour b && !b.m_Destroyed) list.Add(b);
			return list;
		}
		internal static List<Object> AllComponents(Type type, bool includeInactive)
		{
			var list = new List<Object>();
			foreach (var go in LiveObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		// ---- life cycle ----
		internal static void Awaken(Component c)
		{
			if (s_Awake.Contains(c) || c.m_Destroyed) return;
			s_Awake.Add(c);
			Call(c, "Awake");
			if (c is Behaviour b && b.m_Enabled && !c.m_Destroyed) Call(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (var c in go.m_Components.ToArray())
			{
				if (nowActive) { if (!s_Awake.Contains(c)) Awaken(c); else if (c is Behaviour b && b.m_Enabled) Call(c, "OnEnable"); }
				else
				{
					if (c is Behaviour b && b.m_Enabled && s_Awake.Contains(c)) Call(c, "OnDisable");
					if (c is MonoBehaviour m) StopCoroutines(m, null, null);
				}
			}
			foreach (Transform t in go.m_Transform.Children()) if (t.gameObject.m_Active) ActiveChanged(t.gameObject, nowActive);
		}

		internal static void Reparented(GameObject go, bool wasActive)
		{
			bool assetParent = go.m_Transform.m_Parent != null && go.m_Transform.m_Parent.gameObject.m_Asset;
			if (assetParent && !go.m_Asset) { MarkAsset(go); return; }
			if (go.IsLive && wasActive != go.activeInHierarchy) ActiveChanged(go, !wasActive);
		}
		static void MarkAsset(GameObject go)
		{
			go.m_Asset = true;
			s_Objects.Remove(go);
			foreach (Transform t in go.m_Transform.Children()) MarkAsset(t.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.m_Transform.Children()) DestroyNow(t.gameObject);
				bool live = go.IsLive && go.activeInHierarchy;
				foreach (var c in go.m_Components.ToArray()) DestroyComponent(c, live);
				go.m_Destroyed = true;
				if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				s_Objects.Remove(go);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component comp)
			{
				DestroyComponent(comp, comp.m_GameObject.IsLive && comp.m_GameObject.activeInHierarchy);
				comp.m_GameObject.m_Components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}
		static void DestroyComponent(Component c, bool live)
		{
			// OnDestroy reaches only components that woke, so a component added to an inactive
			// object and destroyed before activation gets no callbacks.
			if (c.m_Destroyed) return;
			// OnDestroy reaches every component that has woken, also on an object deactivated since
			if (s_Awake.Contains(c))
			{
				if (live && c is Behaviour b && b.m_Enabled) Call(c, "OnDisable");
				Call(c, "OnDestroy");
			}
			if (c is MonoBehaviour m) { StopCoroutines(m, null, null); CancelInvoke(m, null); }
			c.m_Destroyed = true;
			s_Awake.Remove(c); s_Started.Remove(c);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
			if (source == null) return original.ShallowCopy();
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(source, map);
			foreach (var pair in map.ToList()) if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			copy.name = source.name + "(Clone)";
			if (parent != null) copy.m_Transform.SetParent(parent, false);
			if (position.HasValue) copy.m_Transform.position = position.Value;
			if (rotation.HasValue) copy.m_Transform.rotation = rotation.Value;
			if (copy.IsLive && copy.activeInHierarchy) ActiveChanged(copy, true);
			return original is GameObject ? copy : map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false, new Type[0]) { tag = src.tag, layer = src.layer };
			go.m_Active = src.m_Active;
			map[src] = go;
			map[src.m_Transform] = go.m_Transform;
			var t = go.m_Transform;
			t.localPosition = src.m_Transform.localPosition; t.localRotation = src.m_Transform.localRotation; t.localScale = src.m_Transform.localScale;
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				// Each component is copied field by field, private non-serialized fields included,
				// with their current values. Unity's Instantiate copies only serialized fields and
				// leaves the others at their defaults.
				var cc = (Component)c.ShallowCopy();
				cc.m_Destroyed = false;
				go.Attach(cc);
				map[c] = cc;
			}
			foreach (var child in src.m_Transform.m_Children)
			{
				var cg = CloneTree(child.gameObject, map);
				cg.m_Transform.m_Parent = t;
				t.m_Children.Add(cg.m_Transform);
			}
			return go;
		}
		/// <summary>
		/// Only fields holding a world Object, an array of Objects, or a generic list of Objects or
		/// of serializable classes are replaced. Other arrays and lists, such as an int array, stay
		/// shared between original and clone, whereas Unity gives the clone its own copy of
		/// serialized collections.
		/// </summary>
		static void Remap(object c, Dictionary<Object, Object> map)
		{
			for (var type = c.GetType(); type != typeof(Component) && type != typeof(object) && type != null; type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
					else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var a2 = (Array)arr.Clone();
						for (int i = 0; i < a2.Length; i++) if (a2.GetValue(i) is Object e && map.TryGetValue(e, out var en)) a2.SetValue(en, i);
						f.SetValue(c, a2);
					}
					else if (v is IList gl && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
					{
						var l2 = (IList)Activator.CreateInstance(f.FieldType);
						foreach (var e in gl) l2.Add(e is Object eo && map.TryGetValue(eo, out var en) ? en : e);
						f.SetValue(c, l2);
					}
					else if (v is IList sl && f.FieldType.IsGenericType && IsData(f.FieldType.GetGenericArguments()[0]))
					{
						// serialized data (as NGUI's EventDelegate lists) is copied with the object, as Unity copies it
						var l2 = (IList)Activator.CreateInstance(f.FieldType);
						foreach (var e in sl) { var ec = e == null ? null : s_MemberwiseClone.Invoke(e, null); if (ec != null) Remap(ec, map); l2.Add(ec); }
						f.SetValue(c, l2);
					}
				}
		}
		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static bool IsData(Type t) { return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t); }

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out var m)) return m;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == mi.GetBaseDefinition() || SameSignature(x, mi)))
						list.Add(mi);
			return s_Methods[(type, name)] = list.ToArray();
		}
		static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
		}

		internal static void Call(Component c, string method) { Invoke(c, method, null, false, out _); }

		/// <summary>Calls a method by name, as Unity's messages do; returns its result. An IEnumerator result is started as a coroutine unless asked for.</summary>
		internal static object Invoke(Component c, string method, object arg, bool wantEnumerator, out bool found)
		{
			found = false;
			var methods = Methods(c.GetType(), method);
			if (methods.Length == 0) return null;
			found = true;
			MethodInfo pick = null;
			object[] args = null;
			foreach (var mi in methods)
			{
				var ps = mi.GetParameters();
				if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) { pick = mi; args = new[] { arg }; break; }
			}
			if (pick == null) pick = Array.Find(methods, mi => mi.GetParameters().Length == 0);
			if (pick == null)
			{
				Debug.LogError("Failed to call function " + method + " of class " + c.GetType().Name + ": the argument " + (arg == null ? "is missing" : "of type " + arg.GetType().Name + " does not fit"));
				return null;
			}
			object result;
			try { result = pick.Invoke(c, args ?? new object[0]); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			// A message method that returns an IEnumerator is started as a coroutine, as Unity
			// does for Start. Invoke and Send therefore return null for it.
			if (result is IEnumerator en && !wantEnumerator && c is MonoBehaviour mb) { StartCoroutine(mb, en, method); return null; }
			return result;
		}

		internal static bool Send(GameObject go, string method, object arg)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
				Invoke(c, method, arg, false, out bool found);
				any |= found;
			}
			return any;
		}

		// ---- Invoke ----
		internal static void After(float seconds, Action action) { s_Invokes.Add(new InvokeEntry { at = Time.time + seconds, repeat = -1f, action = action }); }
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour target, string method) { s_Invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour target, string method) { return s_Invokes.Exists(i => i.target == (object)target && i.method == method); }
		static void RunInvokes()
		{
			foreach (var inv in s_Invokes.ToArray())
			{
				if (inv.at > Time.time || !s_Invokes.Contains(inv)) continue;
				if (inv.target != null && inv.target.m_Destroyed) { s_Invokes.Remove(inv); continue; }
				if (inv.repeat > 0f) inv.at += inv.repeat; else s_Invokes.Remove(inv);
				if (inv.action != null) { inv.action(); continue; }
				if (inv.target.m_GameObject.activeInHierarchy || inv.repeat <= 0f)
				{
					Invoke(inv.target, inv.method, null, false, out bool found);
					if (!found) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
				}
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { m_Owner = owner, m_Name = name, m_Routine = routine };
			co.m_Stack.Push(routine);
			Advance(co, false);
			if (!co.m_Done) s_Coroutines.Add(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, string name, IEnumerator routine)
		{
			foreach (var co in s_Coroutines)
				if (co.m_Owner == (object)owner && (name == null || co.m_Name == name) && (routine == null || co.m_Routine == routine)) co.m_Stopped = true;
		}
		static void RunCoroutines()
		{
			foreach (var co in s_Coroutines.ToArray())
			{
				if (co.m_Stopped || co.m_Owner.m_Destroyed) { co.m_Done = true; s_Coroutines.Remove(co); continue; }
				Advance(co, true);
				if (co.m_Done) s_Coroutines.Remove(co);
			}
		}
		static void Advance(Coroutine co, bool resumed)
		{
			if (resumed && !Ready(co)) return;
			co.m_Wait = null;
			while (co.m_Stack.Count > 0)
			{
				var top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (co.m_Stopped) { co.m_Done = true; return; }
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.m_Wait = new WaitUntilTime { at = Time.time + w.m_Seconds };
				else co.m_Wait = y;
				if (y is Coroutine c2 && c2.m_Done) continue;
				if (y is WWW www && www.isDone) { co.m_Wait = null; }
				return;
			}
			co.m_Done = true;
		}
		class WaitUntilTime { public float at; }
		static bool Ready(Coroutine co)
		{
			switch (co.m_Wait)
			{
				case WaitUntilTime w: return Time.timeScale > 0f && Time.time >= w.at;
				case Coroutine c: return c.m_Done;
				case WWW www: return www.isDone;
				// Any other yielded value resumes at the next Step's coroutine pass, after Update.
				// This includes null, WaitForEndOfFrame and WaitForFixedUpdate, whereas Unity
				// resumes WaitForEndOfFrame after rendering and WaitForFixedUpdate after the
				// physics step.
				default: return true;
			}
		}
	}
}
