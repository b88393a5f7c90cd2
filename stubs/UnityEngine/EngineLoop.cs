// Stand-in for the game engine: the frame loop that the host drives (not an engine API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>Host API: runs frames (Awake/Start/Update, coroutines, destroys, scene loads).</summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		/// <summary>Awakes held back while a scene builds; null otherwise.</summary>
		static List<Component> deferred;
		internal static bool inFrame, endPhase;

		/// <summary>Exceptions the engine caught and logged (in Awake, Start, Update, coroutines, ...).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>The scene's live objects (active or not), prefabs left out, in creation order.</summary>
		public static GameObject[] Objects => objects.Where(g => !g.inPrefab).ToArray();

		public static void Frame(float deltaTime)
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.deltaTime = deltaTime;
				Time.clock += deltaTime;
				Input.BeginFrame();
				GameObject[] live = objects.Where(g => g.activeInHierarchy).ToArray();
				foreach (Component c in live.SelectMany(g => g.components).ToArray())
					if (c is AudioSource a)
						a.Advance(deltaTime);
					else if (c is Rigidbody r)
						r.Step(deltaTime);
				MonoBehaviour[] behaviours = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
				foreach (MonoBehaviour b in behaviours)
					if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
					{
						b.started = true;
						if (Call(b, "Start") is IEnumerator routine)
							StartCoroutine(b, routine);
					}
				foreach (MonoBehaviour b in behaviours)
					if (b.started && !b.destroyed && b.isActiveAndEnabled)
						Call(b, "Update");
				foreach (Coroutine co in coroutines.ToArray())
					if (!co.done && co.Ready)
						co.Step();
				endPhase = true;
				foreach (Coroutine co in coroutines.ToArray())
					if (!co.done && co.kind == Coroutine.EndOfFrame && co.frame <= Time.frameCount)
						co.Step();
				endPhase = false;
				foreach (Object o in destroyQueue.ToArray())
					DestroyNow(o);
				destroyQueue.Clear();
				coroutines.RemoveAll(c => c.done);
				if (SceneManager.pending != null)
					SceneManager.LoadNow();
			}
			finally
			{
				endPhase = false;
				Input.EndFrame();
				inFrame = false;
			}
		}

		/// <summary>Destroys everything (kept objects and prefabs too) and clears input, time and state.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parentT is null)
					DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			deferred = null;
			inFrame = endPhase = false;
			SceneManager.pending = null;
			SceneManager.ActiveSceneName = null;
			Time.deltaTime = 0;
			Time.clock = 0;
			Time.frameCount = 0;
			Input.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			QualitySettings.SetQualityLevel(QualitySettings.DefaultLevel);
			EventSystem.current = null;
			Errors.Clear();
		}

		internal static void Error(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine("Engine: " + e);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message method if the component has one; an exception is logged.</summary>
		internal static object Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			try
			{
				return m?.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Error(e.InnerException);
				return null;
			}
		}

		/// <summary>Awake, once, when the component lives on an active object; held back during a scene build.</summary>
		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed || !c.go.activeInHierarchy)
				return;
			if (deferred != null)
			{
				if (!deferred.Contains(c))
					deferred.Add(c);
				return;
			}
			c.awoken = true;
			Call(c, "Awake");
		}

		internal static void AwakeTree(GameObject g)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (Component c in g.components.ToArray())
				Awaken(c);
			foreach (Transform t in g.transform.children.ToArray())
				AwakeTree(t.gameObject);
		}

		internal static void ActivationChanged(GameObject g, bool was)
		{
			if (was == g.activeInHierarchy)
				return;
			if (!was)
				AwakeTree(g);
			else
			{
				var owners = new HashSet<Component>(g.GetComponentsInChildren<MonoBehaviour>(true));
				foreach (Coroutine co in coroutines)
					if (owners.Contains(co.owner))
						co.done = true;
			}
		}

		/// <summary>Runs a builder with every Awake held back until it returns.</summary>
		internal static void Build(Action build)
		{
			deferred = new List<Component>();
			try
			{
				build();
			}
			finally
			{
				List<Component> list = deferred;
				deferred = null;
				foreach (Component c in list)
					Awaken(c);
			}
		}

		internal static void UnloadScene()
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parentT is null && !g.keep && !g.prefab)
					DestroyNow(g);
		}

		internal static void QueueDestroy(Object o)
		{
			if (!(o is null) && !o.destroyed && !destroyQueue.Contains(o))
				destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed)
				return;
			switch (o)
			{
				case GameObject g:
					foreach (Transform child in g.transform.children.ToArray())
						DestroyNow(child.gameObject);
					foreach (Component c in g.components)
						c.destroyed = true;
					g.transform.Detach();
					objects.Remove(g);
					break;
				case Transform _:
					Error(new InvalidOperationException("A Transform cannot be destroyed; destroy its GameObject."));
					return;
				case Component c:
					c.go.components.Remove(c);
					break;
			}
			o.destroyed = true;
			foreach (Coroutine co in coroutines)
				if (co.owner.destroyed)
					co.done = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new ArgumentNullException(nameof(routine));
			if (!owner.go.activeInHierarchy)
			{
				Error(new InvalidOperationException("Coroutine not started: the object '" + owner.name + "' is inactive."));
				return null;
			}
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	public static class Time
	{
		internal static double clock;

		public static float deltaTime { get; internal set; }

		public static float time => (float)clock;

		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running routine: a stack of nested enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal const int NextFrame = 0, Seconds = 1, EndOfFrame = 2, Other = 3;
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int kind, frame;
		double until;
		Coroutine waitFor;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready => Time.frameCount > frame && (kind == NextFrame || kind == Seconds && Time.clock >= until - 1e-6 || kind == Other && (waitFor is null || waitFor.done));

		internal void Step()
		{
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				done = true;
				return;
			}
			while (!done && stack.Count > 0)
			{
				IEnumerator e = stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					EngineLoop.Error(ex);
					break;
				}
				if (!more)
				{
					stack.Pop();
					// whatever is yielded, the routine that yielded it comes back on a later frame
					if (stack.Count > 0)
					{
						frame = Time.frameCount;
						kind = NextFrame;
						return;
					}
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				frame = Time.frameCount;
				kind = NextFrame;
				if (y is WaitForSeconds w)
				{
					kind = Seconds;
					until = Time.clock + w.seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					kind = EndOfFrame;
					if (!EngineLoop.inFrame || EngineLoop.endPhase)
						frame++;
				}
				else if (y is Coroutine c)
				{
					kind = Other;
					waitFor = c;
				}
				return;
			}
			done = true;
			// Routines waiting for this one go on at once.
			foreach (Coroutine co in EngineLoop.coroutines.ToArray())
				if (!co.done && co.kind == Other && co.waitFor == this)
					co.Step();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pending;

		/// <summary>Host API: the name of the last scene loaded.</summary>
		public static string ActiveSceneName { get; internal set; }

		/// <summary>Host API: raised after a scene's builder ran and its Awakes were done.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>Host API: the builder creates the scene's objects, as a scene file would.</summary>
		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>Loads at the end of the current frame (outside a frame: of the next one).</summary>
		public static void LoadScene(string sceneName)
		{
			if (!scenes.ContainsKey(sceneName))
				throw new ArgumentException("Scene '" + sceneName + "' is not registered.", nameof(sceneName));
			pending = sceneName;
		}

		internal static void LoadNow()
		{
			string name = pending;
			pending = null;
			EngineLoop.UnloadScene();
			ActiveSceneName = name;
			EngineLoop.Build(scenes[name]);
			SceneLoaded?.Invoke(name);
		}
	}
}
