// Headless stand-in for the game engine: the player loop. It calls scripts by reflection as the engine
// does, loads the scene layouts the host registers, fills blank scene references and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives the player loop: each Frame advances time and input, runs Start for woken scripts not
	/// yet started, then Update, due timers, ready coroutines, LateUpdate and OnGUI, then due
	/// destroys, a pending level load and the preference flush. Objects made while a level or a
	/// clone is being built wake only once building ends, and objects made while a template is
	/// built stay out of the scene. Script methods are found by reflection and cached per type.
	/// </summary>
	internal static class Engine
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		static List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<Timer> s_timers = new List<Timer>();
		static List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<string> s_levelOrder = new List<string>();
		internal static Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		internal static string s_pendingLevel;
		// While above 0, new objects are prefab templates (outside the scene); while building, scripts wait to wake.
		internal static int s_assetDepth;
		static int s_building;
		static List<GameObject> s_built = new List<GameObject>();

		internal const int PlaceholderArrayLength = 64;
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		class Timer { public MonoBehaviour owner; public string method; public float due; public float repeat; }

		internal class ScriptInfo
		{
			public Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
			public Type type;
			public bool hasStart, hasUpdate, hasLateUpdate, hasOnGUI;
			static Dictionary<Type, ScriptInfo> s_cache = new Dictionary<Type, ScriptInfo>();

			public static ScriptInfo Get(Type t)
			{
				ScriptInfo info;
				if (s_cache.TryGetValue(t, out info)) return info;
				info = new ScriptInfo();
				info.type = t;
				info.hasStart = info.Find("Start") != null;
				info.hasUpdate = info.Find("Update") != null;
				info.hasLateUpdate = info.Find("LateUpdate") != null;
				info.hasOnGUI = info.Find("OnGUI") != null;
				s_cache[t] = info;
				return info;
			}

			// The most derived method of that name with no or one parameter, whatever its access.
			public MethodInfo Find(string name)
			{
				MethodInfo m;
				if (methods.TryGetValue(name, out m)) return m;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(AllInstance))
						if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
				methods[name] = m;
				return m;
			}
		}

		internal static void Register(GameObject go)
		{
			if (s_assetDepth > 0) { go.m_asset = true; return; }
			s_objects.Add(go);
			if (s_building > 0) s_built.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return c;
			mb.m_info = ScriptInfo.Get(type);
			if (!go.m_asset) s_scripts.Add(mb);
			if (type.Assembly != typeof(Object).Assembly) fill_placeholders(mb);
			if (!go.m_asset && s_building == 0 && go.activeInHierarchy) wake(mb);
			return c;
		}

		static void wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		// The object and the children that follow it into or out of the hierarchy's active state.
		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.m_asset || s_building > 0) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				if (nowActive) wake(mb);
				else if (mb.m_awoken)
				{
					if (mb.enabled) Call(mb, "OnDisable");
					StopCoroutines(mb);
				}
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_active) ActivationChanged(child.gameObject, nowActive);
		}

		// Scene references that no scene fills here: each null one gets a blank object, named after the field.
		static void fill_placeholders(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AllInstance))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.GetValue(mb) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray && is_reference_type(ft.GetElementType()))
					{
						// Unity leaves an unset array null or empty; here it gets
						// PlaceholderArrayLength (64) entries, so any index from 0 to 63 finds an
						// object, each a blank child of the script's object.
						Array arr = Array.CreateInstance(ft.GetElementType(), PlaceholderArrayLength);
						for (int i = 0; i < arr.Length; i++)
							arr.SetValue(make_placeholder(mb, ft.GetElementType(), string.Format("{0}[{1}]", f.Name, i)), i);
						f.SetValue(mb, arr);
					}
					else if (is_reference_type(ft))
						f.SetValue(mb, make_placeholder(mb, ft, f.Name));
				}
			}
		}

		static bool is_reference_type(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract;
		}

		static Object make_placeholder(MonoBehaviour owner, Type t, string name)
		{
			if (t == typeof(Texture)) t = typeof(Texture2D);
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject child = new GameObject(name);
				child.transform.SetParent(owner.transform);
				Object result = child;
				if (t == typeof(Transform)) result = child.transform;
				else if (t != typeof(GameObject)) result = child.AddComponent(t);
				// Each object placeholder gets a Collider, which a new Unity object made this way
				// would not have.
				if (child.collider == null) child.AddComponent<Collider>();
				return result;
			}
			Object asset = (Object)Activator.CreateInstance(t, true);
			asset.name = name;
			return asset;
		}

		// Runs the script's own method by reflection; an exception is logged and play goes on.
		internal static object Call(MonoBehaviour mb, string method) { return Invoke(mb, method, null, false); }

		internal static object Invoke(MonoBehaviour mb, string method, object arg, bool hasArg)
		{
			MethodInfo m = mb.m_info.Find(method);
			if (m == null) return null;
			object result = null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[ps.Length];
				if (ps.Length == 1)
				{
					if (hasArg && arg != null) args[0] = arg;
					else if (ps[0].HasDefaultValue) args[0] = ps[0].DefaultValue;
					else if (ps[0].ParameterType.IsValueType) args[0] = Activator.CreateInstance(ps[0].ParameterType);
				}
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(mb.GetType().Name + "." + method, e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				LogException(mb.GetType().Name + "." + method, e);
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine);
			return result;
		}

		internal static void LogException(string where, Exception e)
		{
			string trace = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(string.Format("{0}: {1}: {2} {3}", where, e.GetType().Name, e.Message, trace));
		}

		internal static void SendMessage(GameObject go, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_destroyed || mb.m_info.Find(method) == null) continue;
					received = true;
					Invoke(mb, method, value, value != null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError(string.Format("SendMessage {0} has no receiver on {1}!", method, go.name));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			// As in the engine, a coroutine runs at once up to its first yield.
			step(co);
			if (!co.m_done) s_coroutines.Add(co);
			return co;
		}

		static void step(Coroutine co)
		{
			bool more;
			try { more = co.m_routine.MoveNext(); }
			catch (Exception e)
			{
				LogException(co.m_owner.GetType().Name + " coroutine", e);
				more = false;
			}
			if (!more) { co.m_done = true; return; }
			object wait = co.m_routine.Current;
			co.m_wait = wait;
			co.m_resumeFrame = Time.frameCount + 1;
			if (wait is WaitForSeconds) co.m_resumeTime = Time.time + ((WaitForSeconds)wait).m_seconds;
			else if (wait is IEnumerator) co.m_wait = StartCoroutine(co.m_owner, (IEnumerator)wait);
		}

		/// <summary>
		/// Any other yielded value waits only for the next frame; Unity resumes WaitForEndOfFrame
		/// at the end of the same frame.
		/// </summary>
		static bool ready(Coroutine co)
		{
			if (Time.frameCount < co.m_resumeFrame) return false;
			if (co.m_wait is WaitForSeconds) return Time.time >= co.m_resumeTime;
			if (co.m_wait is WWW) return ((WWW)co.m_wait).isDone;
			if (co.m_wait is Coroutine) return ((Coroutine)co.m_wait).m_done;
			return true;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == (object)owner) co.m_done = true;
		}

		internal static void AddTimer(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelTimers(MonoBehaviour owner, string method)
		{
			s_timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
		}
		internal static bool HasTimer(MonoBehaviour owner, string method)
		{
			return s_timers.Exists(t => t.owner == (object)owner && t.method == method);
		}

		internal static void QueueDestroy(Object o, float t)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			GameObject go = o as GameObject;
			if (go != null) { destroy_tree(go); return; }
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null) destroy_script(mb, mb.gameObject.activeInHierarchy);
			Component c = o as Component;
			if (c != null) c.gameObject.m_components.Remove(c);
			o.m_destroyed = true;
		}

		static void destroy_tree(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (Transform child in go.transform.m_children.ToArray()) destroy_tree(child.gameObject);
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour) destroy_script((MonoBehaviour)c, active);
			if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
			foreach (Component c in go.m_components) c.m_destroyed = true;
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		static void destroy_script(MonoBehaviour mb, bool active)
		{
			if (mb.m_awoken)
			{
				if (active && mb.enabled) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			StopCoroutines(mb);
			CancelTimers(mb, null);
			mb.m_destroyed = true;
			s_scripts.Remove(mb);
		}

		// Copies a hierarchy with its scripts, as the engine copies a prefab or a scene object.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			s_building++;
			GameObject copy;
			try
			{
				copy = clone_tree(original, map, pairs);
				copy.name = original.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs) copy_fields(p.Key, p.Value, map);
			}
			finally { s_building--; }
			if (s_building == 0) wake_built();
			return copy;
		}

		static GameObject clone_tree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.m_active = src.m_active;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localScale = src.transform.localScale;
			dst.transform.localRotation = src.transform.localRotation;
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = dst;
				dst.m_components.Add(n);
				if (n is MonoBehaviour)
				{
					((MonoBehaviour)n).m_info = ScriptInfo.Get(n.GetType());
					s_scripts.Add((MonoBehaviour)n);
				}
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.m_children)
			{
				GameObject cc = clone_tree(child.gameObject, map, pairs);
				cc.transform.m_parent = dst.transform;
				dst.transform.m_children.Add(cc.transform);
			}
			return dst;
		}

		// The fields the engine would keep: a script's public and [SerializeField] ones, all of a stand-in's own
		// (they stand for serialized state); never delegates.
		static void copy_fields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool standIn = src.GetType().Assembly == typeof(Object).Assembly;
			Type stop = src is MonoBehaviour ? typeof(MonoBehaviour) : src is Behaviour ? typeof(Behaviour) : typeof(Component);
			for (Type t = src.GetType(); t != stop && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AllInstance))
				{
					if (f.IsLiteral || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, remap(f.GetValue(src), map));
				}
			}
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object n;
				return map.TryGetValue(o, out n) ? n : o;
			}
			Array arr = value as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(remap(item, map));
				return copy;
			}
			return value;
		}

		static void wake_built()
		{
			List<GameObject> built = new List<GameObject>(s_built);
			s_built.Clear();
			foreach (GameObject go in built)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour && !c.m_destroyed) wake((MonoBehaviour)c);
			}
		}

		internal static GameObject BuildTemplate(Func<GameObject> build)
		{
			s_assetDepth++;
			try { return build(); }
			finally { s_assetDepth--; }
		}

		static void load_level(string name)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_keep) destroy_tree(go);
			Application.s_loadedLevelName = name;
			Action build;
			// A name never registered still destroys the unkept scene and sets loadedLevelName,
			// leaving an empty scene; Unity logs an error and keeps the current scene.
			if (!s_levels.TryGetValue(name, out build)) return;
			s_building++;
			try { build(); }
			catch (Exception e) { LogException("Level " + name, e); }
			finally { s_building--; }
			wake_built();
		}

		internal static void Frame(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			foreach (MonoBehaviour mb in s_scripts.ToArray())
			{
				if (mb.m_started || !mb.m_awoken || mb.m_destroyed || !mb.isActiveAndEnabled) continue;
				mb.m_started = true;
				if (mb.m_info.hasStart) Call(mb, "Start");
			}
			run_phase("Update");
			foreach (Timer t in s_timers.ToArray())
			{
				if (t.due > Time.time || !s_timers.Contains(t)) continue;
				if (t.repeat > 0) t.due += t.repeat; else s_timers.Remove(t);
				if (!t.owner.m_destroyed && t.owner.isActiveAndEnabled) Call(t.owner, t.method);
			}
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; continue; }
				if (ready(co)) step(co);
			}
			s_coroutines.RemoveAll(co => co.m_done);
			run_phase("LateUpdate");
			// Called once per frame; Unity may call OnGUI several times a frame, once per GUI
			// event.
			run_phase("OnGUI");
			Input.EndFrame();
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				load_level(level);
			}
			PlayerPrefs.Flush();
		}

		static void run_phase(string phase)
		{
			foreach (MonoBehaviour mb in s_scripts.ToArray())
			{
				if (!mb.m_started || mb.m_destroyed || !mb.isActiveAndEnabled) continue;
				ScriptInfo info = mb.m_info;
				bool has = phase == "Update" ? info.hasUpdate : phase == "LateUpdate" ? info.hasLateUpdate : info.hasOnGUI;
				if (has) Call(mb, phase);
			}
		}

		internal static void Restart()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null) destroy_tree(go);
			s_objects.Clear();
			s_scripts.Clear();
			s_coroutines.Clear();
			s_timers.Clear();
			s_destroyQueue.Clear();
			s_pendingLevel = null;
			Application.s_loadedLevelName = string.Empty;
			Application.isQuitRequested = false;
			Time.timeScale = 1;
			Input.Clear();
		}
	}
}
