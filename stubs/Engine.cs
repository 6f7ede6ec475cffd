// Stand-in for Unity's player loop: the scenes and prefabs the host registers, the frame step, and the messages it sends by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame is exactly this long; Unity's frame time follows real time.
		/// </summary>
		public const float FrameTime = 0.02f;

		private class Doomed
		{
			public Object Target;
			public double Due;
		}

		private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
		private static readonly Dictionary<string, int> _indexes = new Dictionary<string, int>();
		private static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
		private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		private static readonly Dictionary<(Type, string), (MethodInfo, bool)> _messages = new Dictionary<(Type, string), (MethodInfo, bool)>();
		private static readonly List<Doomed> _doomed = new List<Doomed>();
		private static string _pendingScene;
		private static float _fixedTime;

		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		/// <summary>Above 0 while a scene builder or a clone is being made: Awake waits.</summary>
		internal static int _deferAwake;
		/// <summary>Above 0 while a prefab is built: the objects made are assets.</summary>
		internal static int _buildingAsset;
		internal static Scene _scene = new Scene(null, -1);

		public static bool QuitRequested { get; internal set; }

		public static IEnumerable<GameObject> Objects { get { return _objects.ToArray(); } }

		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			_builders[name] = build;
			_indexes[name] = buildIndex;
		}

		public static bool HasScene(string name)
		{
			return name != null && _builders.ContainsKey(name);
		}

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			_prefabBuilders[path] = build;
			_prefabs.Remove(path);
		}

		/// <summary>The registered prefab, built once as an asset; null if none is registered.</summary>
		internal static GameObject Prefab(string path)
		{
			GameObject prefab;
			if (_prefabs.TryGetValue(path, out prefab))
				return prefab;
			Func<GameObject> build;
			if (!_prefabBuilders.TryGetValue(path, out build))
				return null;
			_buildingAsset++;
			try
			{
				prefab = build();
			}
			finally
			{
				_buildingAsset--;
			}
			_prefabs[path] = prefab;
			return prefab;
		}

		internal static string SceneName(int buildIndex)
		{
			foreach (KeyValuePair<string, int> pair in _indexes)
				if (pair.Value == buildIndex)
					return pair.Key;
			return null;
		}

		/// <summary>SceneManager.LoadScene: takes effect at the end of the frame.</summary>
		internal static void RequestScene(string name, string shown)
		{
			if (HasScene(name))
				_pendingScene = name;
			else
				Console.WriteLine("Scene '" + shown + "' is not there");
		}

		public static void LoadSceneNow(int buildIndex)
		{
			LoadSceneNow(SceneName(buildIndex) ?? buildIndex.ToString());
		}

		/// <summary>Destroys the old scene's objects, then builds the new one; Awake runs once the builder is done.</summary>
		public static void LoadSceneNow(string name)
		{
			if (!HasScene(name))
			{
				Console.WriteLine("Scene '" + name + "' is not there");
				return;
			}
			ClearScene();
			Time.LevelLoaded();
			_scene = new Scene(name, _indexes[name]);
			_deferAwake++;
			try
			{
				_builders[name]();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				_deferAwake--;
			}
			if (_deferAwake == 0)
				foreach (MonoBehaviour behaviour in _behaviours.ToArray())
					Refresh(behaviour);
		}

		/// <summary>One frame: fixed steps with physics, Start, Update, LateUpdate, due destroys, then a pending scene load.</summary>
		public static void Step()
		{
			Input.NextFrame();
			Time.Advance(FrameTime);
			RunStarts();
			_fixedTime += Time.deltaTime;
			while (_fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				_fixedTime -= Time.fixedDeltaTime;
				Time._inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time._inFixedStep = false;
			}
			RunStarts();
			Broadcast("Update");
			Broadcast("LateUpdate");
			DestroyDue();
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				_pendingScene = null;
				LoadSceneNow(scene);
			}
		}

		public static void Run(float seconds)
		{
			for (int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3); frames > 0 && !QuitRequested; frames--)
				Step();
		}

		/// <summary>
		/// Falls back to the first inactive object of that name; Unity's GameObject.Find returns
		/// only active objects.
		/// </summary>
		public static GameObject Find(string name)
		{
			GameObject found = null;
			foreach (GameObject go in _objects)
			{
				if (go.name != name)
					continue;
				if (go.activeInHierarchy)
					return go;
				if (found == null)
					found = go;
			}
			return found;
		}

		public static void Reset()
		{
			ClearScene();
			_scene = new Scene(null, -1);
			_pendingScene = null;
			_fixedTime = 0f;
			_deferAwake = 0;
			_buildingAsset = 0;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour behaviour in _behaviours.ToArray())
			{
				if (behaviour._started || !behaviour._live)
					continue;
				behaviour._started = true;
				Send(behaviour, "Start");
			}
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in _behaviours.ToArray())
				if (behaviour._started && behaviour._live)
					Send(behaviour, message);
		}

		/// <summary>Brings the behaviours of the object and its children up to date: Awake, OnEnable, OnDisable.</summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Component component in go._components.ToArray())
				if (component is MonoBehaviour behaviour)
					Refresh(behaviour);
			foreach (Transform child in go.transform._children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void Refresh(MonoBehaviour behaviour)
		{
			if (behaviour._destroyed || behaviour._retired || behaviour.gameObject._asset)
				return;
			if (!behaviour._awoken && _deferAwake == 0 && behaviour.gameObject.activeInHierarchy)
			{
				behaviour._awoken = true;
				Send(behaviour, "Awake");
			}
			bool live = behaviour._awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
			if (live == behaviour._live)
				return;
			behaviour._live = live;
			Send(behaviour, live ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls the message if the behaviour's type (or a base) defines it, any access; an exception is printed and the frame goes on.</summary>
		internal static void Send(MonoBehaviour behaviour, string message, object argument = null)
		{
			(MethodInfo method, bool takesArgument) = Message(behaviour.GetType(), message, argument);
			if (method == null)
				return;
			try
			{
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, takesArgument ? new object[] { argument } : null, null);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		private static (MethodInfo, bool) Message(Type type, string name, object argument)
		{
			(MethodInfo, bool) found;
			if (_messages.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; found.Item1 == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name != name || method.IsGenericMethod)
						continue;
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 0 || (parameters.Length == 1 && argument != null && parameters[0].ParameterType.IsInstanceOfType(argument)))
					{
						found = (method, parameters.Length == 1);
						break;
					}
				}
			}
			_messages[(type, name)] = found;
			return found;
		}

		/// <summary>As Unity's console: the exception's type and message, then the first line of its stack.</summary>
		internal static void Report(Exception e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			string stack = e.StackTrace;
			if (!string.IsNullOrEmpty(stack))
				Console.WriteLine("  " + stack.Split('\n')[0].Trim());
		}

		internal static void Doom(Object target, float delay)
		{
			_doomed.Add(new Doomed { Target = target, Due = Time._time + Math.Max(delay, 0f) });
		}

		private static void DestroyDue()
		{
			for (int round = 0; round < 100; round++)
			{
				List<Doomed> due = _doomed.FindAll(d => d.Due <= Time._time + 1e-6);
				if (due.Count == 0)
					return;
				_doomed.RemoveAll(d => due.Contains(d));
				foreach (Doomed d in due)
					DestroyNow(d.Target);
			}
		}

		/// <summary>
		/// A Transform target is silently ignored; Unity refuses it with an error.
		/// </summary>
		private static void DestroyNow(Object target)
		{
			if (target == null)
				return;
			if (target is GameObject go)
			{
				// Silently skipped; Unity logs an error when Destroy is given an asset.
				if (go._asset)
					return;
				List<GameObject> all = new List<GameObject>();
				Gather(go, all);
				foreach (GameObject part in all)
					foreach (Component component in part._components.ToArray())
						if (component is MonoBehaviour behaviour)
							Retire(behaviour);
				go.transform.Link(null);
				foreach (GameObject part in all)
				{
					part._destroyed = true;
					foreach (Component component in part._components)
						Bury(component);
					_objects.Remove(part);
				}
			}
			else if (target is Component component && !(target is Transform))
			{
				if (component.gameObject._asset)
					return;
				if (component is MonoBehaviour behaviour)
					Retire(behaviour);
				component.gameObject._components.Remove(component);
				Bury(component);
			}
			else if (!(target is Transform))
				target._destroyed = true;
		}

		private static void Gather(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform._children)
				Gather(child.gameObject, all);
		}

		/// <summary>OnDisable if it was live, OnDestroy (once) if it had woken.</summary>
		private static void Retire(MonoBehaviour behaviour)
		{
			if (behaviour._live)
			{
				behaviour._live = false;
				Send(behaviour, "OnDisable");
			}
			if (behaviour._awoken && !behaviour._retired)
			{
				behaviour._retired = true;
				Send(behaviour, "OnDestroy");
			}
		}

		private static void Bury(Component component)
		{
			component._destroyed = true;
			if (component is MonoBehaviour behaviour)
				_behaviours.Remove(behaviour);
		}

		/// <summary>Destroys every scene object (OnDestroy called) and forgets pending destroys.</summary>
		private static void ClearScene()
		{
			// Every object is destroyed, with no exception like Unity's DontDestroyOnLoad.
			foreach (MonoBehaviour behaviour in _behaviours.ToArray())
				Retire(behaviour);
			foreach (GameObject go in _objects)
			{
				go._destroyed = true;
				foreach (Component component in go._components)
					component._destroyed = true;
			}
			_objects.Clear();
			_behaviours.Clear();
			_doomed.Clear();
			Physics.Reset();
		}
	}
}
