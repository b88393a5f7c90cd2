// Stand-in for the game engine: only what the game's scripts call, written from the callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Local position, rotation and scale; world values follow the parent chain.</summary>
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get => parentT;
			set => SetParent(value);
		}

		public int childCount => children.Count;

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];

		internal Transform root => parentT is null ? this : parentT.root;

		public Vector3 position
		{
			get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT is null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		internal Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 up => rotation * Vector3.up;

		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 position)
		{
			position = localPosition + localRotation * Vector3.Scale(localScale, position);
			return parentT is null ? position : parentT.TransformPoint(position);
		}

		/// <summary>
		/// Internal in this stub, as are lossyScale and root; all three are public in Unity.
		/// </summary>
		internal Vector3 InverseTransformPoint(Vector3 position)
		{
			if (!(parentT is null))
				position = parentT.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(localRotation) * (position - localPosition), localScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			for (Transform t = p; !(t is null); t = t.parentT)
				if (t == this)
					throw new InvalidOperationException("A transform cannot be parented under itself.");
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Detach();
			if (!(p is null))
			{
				parentT = p;
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = Divide(scale, p is null ? Vector3.one : p.lossyScale);
			}
			EngineLoop.ActivationChanged(go, was);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal void Detach()
		{
			parentT?.children.Remove(this);
			parentT = null;
		}

		/// <summary>Puts a transform of another type (RectTransform) in this one's place.</summary>
		internal Transform ReplaceBy(Type type)
		{
			var t = (Transform)Activator.CreateInstance(type, true);
			t.go = go;
			t.localPosition = localPosition;
			t.localRotation = localRotation;
			t.localScale = localScale;
			t.parentT = parentT;
			if (!(parentT is null))
				parentT.children[parentT.children.IndexOf(this)] = t;
			t.children.AddRange(children);
			foreach (Transform c in children)
				c.parentT = t;
			go.components[0] = t;
			destroyed = true;
			return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }

		public Vector2 sizeDelta { get; set; }
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	/// <summary>
	/// The canvas is centred on the screen: a rect's screen centre is the screen centre plus the
	/// anchored positions from the rect up to (not including) the root canvas.
	/// </summary>
	public static class RectTransformUtility
	{
		/// <summary>
		/// This stub ignores cam and always returns true, giving the offset from the rect's screen
		/// centre. Unity casts through the camera onto the rect's plane and returns false when it
		/// misses.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = screenPoint - GetScreenPosition(rect);
			return true;
		}

		/// <summary>Host API: the screen position (pixels) of a rect's centre.</summary>
		public static Vector2 GetScreenPosition(RectTransform rect)
		{
			Transform canvas = rect.root;
			for (Transform t = rect; !(t is null); t = t.parentT)
				if (!(t.GetComponent<Canvas>() is null))
					canvas = t;
			var centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			for (Transform t = rect; !(t is null) && t != canvas; t = t.parentT)
				if (t is RectTransform r)
					centre += r.anchoredPosition;
			return centre;
		}
	}
}
