// Part of the UnityEngine stand-in, not a Unity type: the runtime that Unity's player would be. It keeps the objects,
// adds components as a scene would hold them, sends the messages in Unity's order, runs the frame loop with fixed
// steps, coroutines and Invoke, loads the scenes that the start program registered, and destroys at the end of a frame.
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
			public string methodName;
			public float at;
			public float repeat;
		}

		/// <summary>Each scene's root objects, built by the start program's line for that scene.</summary>
		public static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		/// <summary>What a scene's or a prefab's data holds beyond the scene-data rule (the cells of a list, a prefab,
		/// a position), by component type: the start program registers it; it runs when such a component is added,
		/// before the rule fills the fields it left null, and before Awake.</summary>
		public static readonly Dictionary<Type, System.Action<Component>> data = new Dictionary<Type, System.Action<Component>>();
		/// <summary>How many levels of null scene fields are filled with child objects.</summary>
		public static int sceneDepth = 3;
		public static float frameTime = 1f / 30f;
		/// <summary>Which phone of the start program runs this copy of the game: "" the first, "2" the second.</summary>
		public static string phone = "";
		/// <summary>What a plug-in's native side hands to the game: run at the start of the next frame, as Unity
		/// delivers the native side's messages.</summary>
		public static readonly List<System.Action> fromNative = new List<System.Action>();

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly Assembly engineAssembly = typeof(Engine).Assembly;
		private static float fixedTime;
		private static int fillDepth;
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;

		/// <summary>A setting of this phone: the environment variable of that name, ending in "_2" on the second phone.</summary>
		public static string Setting(string name)
		{
			return Environment.GetEnvironmentVariable(phone == "" ? name : name + "_" + phone);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		public static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) yield return go;
		}

		/// <summary>The root objects of the loaded scene, without those kept across loads.</summary>
		public static IEnumerable<GameObject> SceneRoots()
		{
			foreach (GameObject go in Roots())
				if (!go.keepOnLoad) yield return go;
		}

		public static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) yield return go;
		}

		// ---- components and activation ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			System.Action<Component> fill;
			if (data.TryGetValue(type, out fill)) fill(c);
			if (fillDepth < sceneDepth)
			{
				fillDepth++;
				try { FillSceneFields(c); }
				finally { fillDepth--; }
			}
			if (c is Behaviour b) Refresh(b);
			return c;
		}

		/// <summary>The scene data: each null GameObject or concrete component field that Unity would serialize gets a
		/// child object named after the field; null arrays and lists become empty, null strings empty.</summary>
		private static void FillSceneFields(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
					{
						GameObject child = new GameObject(f.Name);
						child.transform.AttachTo(c.transform);
						f.SetValue(c, ft == typeof(GameObject) ? child : ft == typeof(Transform) ? child.transform : (object)AddComponent(child, ft));
					}
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft == typeof(string)) f.SetValue(c, "");
				}
			}
		}

		/// <summary>Sends Awake, OnEnable and OnDisable as the behaviour's object and enabled flag now require.</summary>
		internal static void Refresh(Behaviour b)
		{
			if (b.destroyed || b.go == null) return;
			bool activeObject = b.go.activeInHierarchy;
			MonoBehaviour mb = b as MonoBehaviour;
			if (activeObject && !b.awoken)
			{
				b.awoken = true;
				if (mb != null) Messages.Send(mb, "Awake", null);
			}
			bool live = activeObject && b.enabledValue && !b.destroyed;
			if (live != b.live)
			{
				b.live = live;
				if (mb != null) Messages.Send(mb, live ? "OnEnable" : "OnDisable", null);
			}
			if (!activeObject && mb != null) mb.StopAllCoroutines();
		}

		internal static void ChangeActivation(GameObject root, System.Action change)
		{
			change();
			foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(true)) Refresh(b);
		}

		// ---- destroy ----

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.Detach();
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.live)
				{
					b.live = false;
					if (b is MonoBehaviour) Messages.Send(b, "OnDisable", null);
				}
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken) Messages.Send(mb, "OnDestroy", null);
					mb.StopAllCoroutines();
					behaviours.Remove(mb);
				}
				c.destroyed = true;
				if (!(c is Transform)) c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Behaviour b in copy.GetComponentsInChildren<Behaviour>(true)) Refresh(b);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			Transform t = go.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) t.AttachTo(parent);
			map[source] = go;
			map[source.transform] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)c.ShallowCopy();
				cc.go = go;
				if (cc is Behaviour b)
				{
					b.awoken = false;
					b.started = false;
					b.live = false;
				}
				if (cc is MonoBehaviour mb)
				{
					mb.coroutines = new List<Coroutine>();
					mb.invocations = new List<Invocation>();
					behaviours.Add(mb);
				}
				go.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, t, map);
			return go;
		}

		private static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object v = f.GetValue(c);
					if (v is Object o)
					{
						Object mapped;
						if (map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
					}
					else if (v is Array a && !f.IsInitOnly)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.ContainsKey(e)) copy.SetValue(map[e], i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType && !f.IsInitOnly)
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType(), list);
						for (int i = 0; i < copy.Count; i++)
							if (copy[i] is Object e && map.ContainsKey(e)) copy[i] = map[e];
						f.SetValue(c, copy);
					}
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { routine = routine, methodName = methodName };
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Advance(c);
			return c;
		}

		private static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w == null) return true;
			if (w is int frame) return Time.frameCount >= frame;
			if (w is float at) return Time.time >= at;
			if (w is Coroutine other) return other.done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WWW www) return www.isDone;
			return true;
		}

		private static void Advance(Coroutine c)
		{
			while (!c.done && Ready(c))
			{
				c.waitingFor = null;
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) c.stack.Push(nested);
				else if (y is WaitForSeconds wait) c.waitingFor = Time.time + wait.seconds;
				else if (y is Coroutine || y is AsyncOperation || y is WWW) c.waitingFor = y;
				else c.waitingFor = Time.frameCount + 1;
			}
		}

		// ---- the frame loop ----

		/// <summary>Runs one frame of the given length: fixed steps, Start, Update, coroutines, Invoke, LateUpdate,
		/// then the end of the frame (destroys, a pending scene load, saving PlayerPrefs).</summary>
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Input.NextFrame();
			System.Action[] answers = fromNative.ToArray();
			fromNative.Clear();
			foreach (System.Action answer in answers) answer();
			Time.unscaledDeltaTime = seconds;
			Time.realtimeSinceStartup += seconds;
			float delta = seconds * Time.timeScale;
			Time.time += delta;
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step();
			}
			Time.deltaTime = delta;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.live || b.started) continue;
				b.started = true;
				Messages.Send(b, "Start", null);
			}
			Each("Update");
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.coroutines.Count > 0)
				{
					foreach (Coroutine c in b.coroutines.ToArray()) Advance(c);
					b.coroutines.RemoveAll(c => c.done);
				}
				if (b.invocations.Count > 0 && b.live) RunInvocations(b);
			}
			Each("LateUpdate");
			EndOfFrame();
		}

		private static void Each(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && (b.started || message == "FixedUpdate")) Messages.Send(b, message, null);
		}

		private static void RunInvocations(MonoBehaviour b)
		{
			foreach (Invocation i in b.invocations.ToArray())
			{
				if (Time.time < i.at) continue;
				if (i.repeat < 0) b.invocations.Remove(i);
				else i.at += Math.Max(i.repeat, 0.0001f);
				Messages.Send(b, i.methodName, null);
			}
		}

		private static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			if (pendingScene != null)
			{
				if (pendingLoad != null && --pendingLoad.framesLeft > 0) return;
				string scene = pendingScene;
				AsyncOperation op = pendingLoad;
				pendingScene = null;
				pendingLoad = null;
				LoadScene(scene);
				if (op != null) op.isDone = true;
			}
			PlayerPrefs.Save();
		}

		private static void LoadScene(string name)
		{
			foreach (GameObject root in Roots())
				if (!root.keepOnLoad) DestroyNow(root);
			Application.loadedLevelName = name;
			Application.loadedLevel = new List<string>(scenes.Keys).IndexOf(name);
			System.Action build;
			if (scenes.TryGetValue(name, out build)) build();
			else Debug.LogWarning("Scene " + name + " has no line in the start program; it is empty");
			foreach (GameObject go in ActiveObjects())
				go.SendMessage("OnLevelWasLoaded", Application.loadedLevel, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Runs frames for the given time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
			for (int i = 0; i < frames; i++) Frame(frameTime);
		}

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void Load(string name)
		{
			LoadScene(name);
			PlayerPrefs.Save();
		}

		/// <summary>Presses a key: GetKeyDown answers true in the next frame, GetKeyUp in the frame after.</summary>
		public static void Press(KeyCode key)
		{
			Input.pressed.Add(key);
		}

		/// <summary>Sends a message to every active object, as the player sends OnApplicationPause.</summary>
		public static void Broadcast(string message, object argument)
		{
			foreach (GameObject go in ActiveObjects())
				go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Quits the running program (OnApplicationQuit), saves PlayerPrefs and forgets every object, as a new
		/// start of the program.</summary>
		public static void Reset()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live) Messages.Send(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
			foreach (GameObject go in objects.ToArray()) go.destroyed = true;
			foreach (MonoBehaviour b in behaviours) b.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			fromNative.Clear();
			pendingScene = null;
			pendingLoad = null;
			Physics.touching.Clear();
			fixedTime = 0f;
			Time.time = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Input.pressed.Clear();
			Input.down.Clear();
			Input.up.Clear();
			PlayerPrefs.Forget();
			Application.loadedLevelName = "";
			Application.openedURLs.Clear();
			Debug.errors.Clear();
		}
	}
}
