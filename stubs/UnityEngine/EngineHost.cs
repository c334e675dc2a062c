// Stand-in for the game engine's player loop, plus the host side: frames, input, and what the scripts asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		// ---- Host side: what the example and the tests use to play the engine's part ----

		public struct PlayedSound
		{
			public AudioSource source;
			public AudioClip clip;
			public float pitch, volume;
			public bool oneShot;
			public PlayedSound(AudioSource source, AudioClip clip, float pitch, float volume, bool oneShot) { this.source = source; this.clip = clip; this.pitch = pitch; this.volume = volume; this.oneShot = oneShot; }
		}

		public static readonly List<string> Log = new List<string>();
		public static readonly List<PlayedSound> Played = new List<PlayedSound>();
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> LoadedLevels = new List<string>();
		public static readonly List<string> Movies = new List<string>();
		public static bool QuitRequested;
		public static int FrameCount { get; private set; }

		// Destroys everything and starts a fresh scene at time 0.
		public static void Reset()
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			resources.Clear();
			Log.Clear(); Played.Clear(); OpenedURLs.Clear(); LoadedLevels.Clear(); Movies.Clear();
			QuitRequested = false;
			pendingLevel = null;
			pendingLoad = null;
			FrameCount = 0;
			Time.time = Time.deltaTime = Time.realtime = 0f;
			Time.timeScale = 1f;
			Application.targetFrameRate = 0;
			// Every reset reports Spanish as the system language and a 1024 by 768 screen,
			// whatever the machine, while Unity reports the device's own language and screen.
			Application.systemLanguage = SystemLanguage.Spanish;
			Screen.width = 1024;
			Screen.height = 768;
			Input.touchList = new Touch[0];
			Input.mouseDown = Input.mouseUp = Input.mouseHeld = false;
			foreach (Action reset in resetters) reset();
		}

		public static void PressMouse(Vector2 position) { Input.mouse = position; Input.mouseDown = Input.mouseHeld = true; }
		public static void MoveMouse(Vector2 position) { Input.mouse = position; }
		public static void ReleaseMouse(Vector2 position) { Input.mouse = position; Input.mouseUp = true; Input.mouseHeld = false; }
		public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		// A prefab: an object kept out of the scene, to be copied with Instantiate.
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		public static void AddResource(string path, Object asset) { resources[path] = asset; }

		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
		}

		// One frame: Start, FixedUpdate, the mouse press, Update, coroutines, then destruction and level loads.
		public static void Frame(float deltaTime = 1f / 60f)
		{
			FrameCount++;
			Time.realtime += deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour mb in Running())
				if (!mb.started)
				{
					mb.started = true;
					Invoke(mb, "Start");
				}
			// FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
			// per frame to keep pace with its fixed timestep.
			foreach (MonoBehaviour mb in Running()) if (mb.started) Invoke(mb, "FixedUpdate");
			RaycastHit hit;
			if (Input.mouseDown && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mouse), out hit))
				hit.collider.gameObject.SendMessage("OnMouseDown");
			foreach (MonoBehaviour mb in Running()) if (mb.started) Invoke(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (Ready(c)) Advance(c);
			EndOfFrame();
			Input.mouseDown = Input.mouseUp = false;
			Input.touchList = new Touch[0];
		}

		// ---- Engine side ----

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		// Other stand-ins register here how to clear their own state on Reset.
		internal static readonly List<Action> resetters = new List<Action>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingLoad;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<string> levels = new List<string>();

		internal static List<GameObject> LiveObjects() { return objects.FindAll(go => go.inScene); }

		// Enabled scripts of active scene objects, checked again right before each call.
		static IEnumerable<MonoBehaviour> Running()
		{
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.awoken && mb.enabled && go.inScene && go.activeInHierarchy) yield return mb;
				}
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
				if (entry.Value <= Time.time)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			LoadedLevels.Add(level);
			if (!levels.Contains(level)) levels.Add(level);
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			// The level number passed is the order in which each level name was first loaded in
			// this session, while Unity passes the level's index in the build settings.
			foreach (GameObject go in LiveObjects()) Send(go, "OnLevelWasLoaded", levels.IndexOf(level), true);
			if (pendingLoad != null) pendingLoad.isDone = true;
			pendingLoad = null;
		}

		/// <summary>
		/// Destruction here only marks objects and unlinks them; Unity also sends OnDisable and
		/// OnDestroy to the scripts being destroyed, which this stub never calls.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			Component c = obj as Component;
			// A component already gone with its object is still a component, not a game object.
			if ((object)c != null)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			GameObject go = (GameObject)obj;
			if (go.destroyed) return;
			go.transform.SetParentKeepLocal(null);
			MarkDestroyed(go);
			objects.RemoveAll(o => o.destroyed);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform) MarkDestroyed(child.gameObject);
		}

		// Awake for every script of an active scene object that has not had it yet.
		internal static void Awaken(GameObject go)
		{
			if (!go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform) Awaken(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Invoke(mb, "Awake");
			// A UnityScript script's top-level code, kept in Main, runs as the instance loads.
			Invoke(mb, "Main");
		}

		static void Invoke(MonoBehaviour mb, string method)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, false);
			if (m != null && m.GetParameters().Length == 0) Start(mb, Call(m, mb, null));
		}

		static void Start(MonoBehaviour mb, object result)
		{
			IEnumerator routine = result as IEnumerator;
			if (routine != null) mb.StartCoroutine(routine);
		}

		static object Call(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + "." + name + withArgument;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) methods[key] = found = LookUp(type, name, withArgument);
			return found;
		}

		static MethodInfo LookUp(Type type, string name, bool withArgument)
		{
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1) continue;
					if ((n == 1) == withArgument) return m;
					if (best == null) best = m;
				}
			return best;
		}

		// SendMessage: the method of that name on every script of the object, with 0 or 1 parameter.
		internal static void Send(GameObject go, string method, object value, bool hasValue)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), method, hasValue);
				// An object with no method of that name is skipped silently, while Unity's
				// SendMessage by default logs an error when no script receives the message.
				if (m == null) continue;
				ParameterInfo[] p = m.GetParameters();
				object[] args = p.Length == 0 ? null : new[] { Convert(value, p[0].ParameterType) };
				Start(mb, Call(m, mb, args));
			}
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value) || !(value is IConvertible) || !type.IsPrimitive) return value;
			return System.Convert.ChangeType(value, type);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				c.done = true;
				return;
			}
			c.waitingFor = c.routine.Current;
			c.waitFrame = FrameCount;
			WaitForSeconds wait = c.waitingFor as WaitForSeconds;
			if (wait != null) c.resumeAt = Time.time + wait.seconds;
		}

		// null or a number waits one frame; WaitForSeconds waits scaled time; an operation or coroutine waits until done.
		static bool Ready(Coroutine c)
		{
			if (c.waitingFor is WaitForSeconds) return Time.time >= c.resumeAt;
			if (c.waitingFor is AsyncOperation) return ((AsyncOperation)c.waitingFor).isDone;
			if (c.waitingFor is Coroutine) return ((Coroutine)c.waitingFor).done;
			return FrameCount > c.waitFrame;
		}

		// Instantiate: a deep copy of the hierarchy, references inside it pointing at the copies, then Awake.
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			Awaken(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeField = source.activeField };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component made = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(made);
					map[c] = made;
				}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, map).transform.SetParentKeepLocal(copy.transform);
			return copy;
		}

		// Built-in components copy all their state; scripts copy their serialized fields, as the engine does.
		static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool builtIn = t.Namespace == "UnityEngine" && t != typeof(MonoBehaviour);
					if (builtIn || Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(source), map));
				}
		}

		static bool Serialized(FieldInfo f)
		{
			// Only public fields count here, while Unity also copies private fields marked with
			// SerializeField.
			return f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				if (map.TryGetValue(obj, out mapped)) return mapped;
				return obj is Material ? new Material((Material)obj) : obj;
			}
			if (value == null || value is string || value.GetType().IsValueType) return value;
			Array array = value as Array;
			if (array != null)
			{
				Array made = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) made.SetValue(CopyValue(array.GetValue(i), map), i);
				return made;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList made = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) made.Add(CopyValue(item, map));
				return made;
			}
			// A field of a type Unity cannot serialize, such as a Dictionary, keeps the same
			// instance in the copy, while Unity leaves such a field at its initial value in the
			// clone.
			if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly) return value;
			object nested = Activator.CreateInstance(type, true);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (Serialized(f)) f.SetValue(nested, CopyValue(f.GetValue(value), map));
			return nested;
		}
	}
}
