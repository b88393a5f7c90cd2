// Stand-in for the game engine: only what the game's scripts call, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		/// <summary>prefab: outside the scene (with its hierarchy); keep: survives scene loads.</summary>
		internal bool prefab, keep;
		bool active;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, typeof(Transform), true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, Type transformType, bool active)
		{
			this.name = name;
			this.active = active;
			var t = (Transform)Activator.CreateInstance(transformType, true);
			t.go = this;
			components.Add(t);
			EngineLoop.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public string tag { get; set; } = "Untagged";

		public bool activeSelf => active;

		public bool activeInHierarchy => active && !prefab && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

		internal bool inPrefab => prefab || !(transform.parentT is null) && transform.parentT.gameObject.inPrefab;

		/// <summary>
		/// Host API: marks this object and its hierarchy (also children parented later) as a prefab
		/// living outside the scene: no Awake/Start/Update, not found, not unloaded. Returns this.
		/// </summary>
		public GameObject AsPrefab()
		{
			bool was = activeInHierarchy;
			prefab = true;
			EngineLoop.ActivationChanged(this, was);
			return this;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			EngineLoop.ActivationChanged(this, was);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, bool all, List<T> list)
		{
			if (!all && !g.active)
				return;
			foreach (Component c in g.components)
				if (c is T t)
					list.Add(t);
			foreach (Transform child in g.transform.children)
				Collect(child.gameObject, all, list);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds the [RequireComponent] types first; a RectTransform replaces the Transform.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponentAttribute r in componentType.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				foreach (Type required in r.types)
					if (GetComponent(required) is null)
						AddComponent(required);
			if (typeof(Transform).IsAssignableFrom(componentType))
				return componentType.IsInstanceOfType(transform) ? transform : transform.ReplaceBy(componentType);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			EngineLoop.Awaken(c);
			return c;
		}

		/// <summary>Calls the parameterless method of that name (any visibility) on every component.</summary>
		public void SendMessage(string methodName)
		{
			if (!activeInHierarchy)
				return;
			bool found = false;
			foreach (Component c in components.ToArray())
				if (EngineLoop.FindMethod(c.GetType(), methodName) != null)
				{
					found = true;
					EngineLoop.Call(c, methodName);
				}
			if (!found)
				EngineLoop.Error(new MissingMethodException("SendMessage " + methodName + " found no receiver on " + name));
		}

		/// <summary>Host API: the scene's root objects (active or not; prefabs left out), in creation order.</summary>
		public static GameObject[] Roots => EngineLoop.objects.FindAll(g => g.transform.parentT is null && !g.prefab).ToArray();

		/// <summary>"/Name": an active root object; "Name": any active object; "A/B": a path.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in EngineLoop.objects)
				if (g.activeInHierarchy && g.name == parts[0] && (!name.StartsWith("/") || g.transform.parentT is null))
				{
					GameObject found = Walk(g, parts, 1);
					if (!(found is null))
						return found;
				}
			return null;
		}

		static GameObject Walk(GameObject g, string[] parts, int i)
		{
			if (i == parts.Length)
				return g;
			foreach (Transform c in g.transform.children)
				if (c.gameObject.activeInHierarchy && c.name == parts[i])
				{
					GameObject found = Walk(c.gameObject, parts, i + 1);
					if (!(found is null))
						return found;
				}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, started;

		public GameObject gameObject => go;

		public Transform transform => go.transform;

		public override string name
		{
			get => go?.name;
			set => go.name = value;
		}

		public T GetComponent<T>() => go.GetComponent<T>();

		public Component GetComponent(Type type) => go.GetComponent(type);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;

		public bool isActiveAndEnabled => enabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine at once up to its first yield; refused (logged) on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
	}
}
