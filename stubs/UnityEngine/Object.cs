// Stand-in for the game engine: only what the game's scripts call, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of engine objects; a destroyed object compares equal to null.</summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name
		{
			get => objectName;
			set => objectName = value;
		}

		[field: NonSerialized] public HideFlags hideFlags { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		public override bool Equals(object other) => ReferenceEquals(this, other);

		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Destroys at the end of the current frame (or of the next one outside a frame).</summary>
		public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj);

		public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

		/// <summary>Keeps the root object of <paramref name="target"/> across scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (!(g is null))
				g.transform.root.gameObject.keep = true;
		}

		/// <summary>
		/// Deep copy of the hierarchy of a GameObject or of a component's object. Each component is
		/// made fresh, then its serialized fields are copied; references into the copied hierarchy
		/// point at the copies. Awake runs on the copy's active components afterwards.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null)
				throw new ArgumentException("Only a GameObject or a Component can be instantiated.");
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			EngineLoop.AwakeTree(root);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, src.transform.GetType(), src.activeSelf) { tag = src.tag };
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components)
				if (!(c is Transform))
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.go = dst;
					dst.components.Add(copy);
					map[c] = copy;
				}
			if (!(parent is null))
			{
				dst.transform.parentT = parent;
				parent.children.Add(dst.transform);
			}
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, dst.transform, map);
			return dst;
		}

		/// <summary>Engine types: every field not marked [NonSerialized]; game types: public fields.</summary>
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((engine || f.IsPublic) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(dst, Remap(f.GetValue(src), map));
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object copy) ? copy : o;
				case Array a when a.Rank == 1:
					var array = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < array.Length; i++)
							array.SetValue(Remap(array.GetValue(i), map), i);
					return array;
				case IList l when value.GetType().IsGenericType:
					var list = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in l)
						list.Add(Remap(item, map));
					return list;
			}
			return value;
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		DontSave = 52
	}

	/// <summary>Base of the attributes that change how a field is shown in the editor.</summary>
	public abstract class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponentAttribute : Attribute
	{
		internal readonly Type[] types;

		public RequireComponentAttribute(Type requiredComponent) => types = new[] { requiredComponent };

		public RequireComponentAttribute(Type requiredComponent, Type requiredComponent2) => types = new[] { requiredComponent, requiredComponent2 };
	}

	/// <summary>The engine's random numbers: aliased by the scripts, no member is called.</summary>
	public static class Random
	{
	}
}
