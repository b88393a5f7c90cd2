// Stand-in for the game engine: camera projection, meshes, ray casts and a spinning rigidbody.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A perspective camera looking along its transform's forward (+z local).</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000;

		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in EngineLoop.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy)
						foreach (Component c in g.components)
							if (c is Camera camera && camera.enabled)
								return camera;
				return null;
			}
		}

		float HalfHeight(float depth) => (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180) * depth;

		/// <summary>(x, y) in pixels from the bottom left, z the depth along the camera's forward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(v.z);
			return new Vector3((1 + v.x / (h * aspect)) * 0.5f * Screen.width, (1 + v.y / h) * 0.5f * Screen.height, v.z);
		}

		/// <summary>position.z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var v = new Vector3((position.x / Screen.width * 2 - 1) * h * aspect, (position.y / Screen.height * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * v;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public Vector3 point { get; internal set; }

		public float distance { get; internal set; }
	}

	/// <summary>An axis-aligned box.</summary>
	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min => center - size * 0.5f;

		public Vector3 max => center + size * 0.5f;

		internal static Bounds Enclosing(IEnumerable<Vector3> points)
		{
			Vector3 lo = Vector3.one * float.MaxValue, hi = Vector3.one * float.MinValue;
			bool any = false;
			foreach (Vector3 p in points)
			{
				any = true;
				lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
				hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
			}
			return any ? new Bounds((lo + hi) * 0.5f, hi - lo) : default;
		}

		/// <summary>Distance along the ray to where it enters the box; false when it misses or starts inside.</summary>
		internal bool Enter(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 lo = min, hi = max;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] a = { lo.x, lo.y, lo.z }, b = { hi.x, hi.y, hi.z };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < a[i] || o[i] > b[i])
						return false;
					continue;
				}
				float t1 = (a[i] - o[i]) / d[i], t2 = (b[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			distance = near;
			return near >= 0;
		}
	}

	public static class Physics
	{
		/// <summary>Nearest hit of the ray on the world bounds of every enabled collider of an active object.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = default;
			bool hit = false;
			foreach (GameObject g in EngineLoop.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Collider collider && collider.enabled && collider.WorldBounds(out Bounds box) && box.Enter(ray, out float d) && d <= maxDistance && (!hit || d < hitInfo.distance))
						{
							hit = true;
							hitInfo = new RaycastHit { collider = collider, distance = d, point = ray.GetPoint(d) };
						}
			return hit;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal abstract bool WorldBounds(out Bounds bounds);
	}

	/// <summary>Hit as its mesh's bounds, turned to world space as an axis-aligned box.</summary>
	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override bool WorldBounds(out Bounds bounds)
		{
			bounds = default;
			if (sharedMesh == null || sharedMesh.vertexCount == 0)
				return false;
			Bounds local = sharedMesh.bounds;
			Vector3 lo = local.min, hi = local.max;
			var corners = new List<Vector3>();
			for (int i = 0; i < 8; i++)
				corners.Add(transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
			bounds = Bounds.Enclosing(corners);
			return true;
		}
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		int[] tris = new int[0];

		public Vector3[] vertices
		{
			get => (Vector3[])verts.Clone();
			set => verts = (Vector3[])value.Clone();
		}

		internal int vertexCount => verts.Length;

		/// <summary>Setting the triangles also recalculates the bounds.</summary>
		public int[] triangles
		{
			get => (int[])tris.Clone();
			set
			{
				tris = (int[])value.Clone();
				RecalculateBounds();
			}
		}

		public Vector3[] normals { get; set; } = new Vector3[0];

		public Bounds bounds { get; set; }

		public void RecalculateBounds() => bounds = Bounds.Enclosing(verts);

		/// <summary>Each vertex gets the normalized sum of its triangles' area-weighted normals.</summary>
		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 face = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
				for (int k = 0; k < 3; k++)
					n[tris[i + k]] += face;
			}
			for (int i = 0; i < n.Length; i++)
				n[i] = n[i].normalized;
			normals = n;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	/// <summary>Only spin: torque changes the angular velocity (capped); each frame turns the transform by it.</summary>
	public sealed class Rigidbody : Component
	{
		public float maxAngularVelocity { get; set; } = 7;

		/// <summary>Radians per second, world axes.</summary>
		public Vector3 angularVelocity { get; set; }

		/// <summary>Torque in local axes; unit mass and inertia, so Force acts as Acceleration and Impulse as VelocityChange.</summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			Vector3 change = transform.rotation * torque;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				change *= Time.deltaTime;
			Vector3 w = angularVelocity + change;
			angularVelocity = w.magnitude > maxAngularVelocity ? w.normalized * maxAngularVelocity : w;
		}

		internal void Step(float deltaTime)
		{
			float speed = angularVelocity.magnitude;
			if (speed > 0)
				transform.rotation = Quaternion.AngleAxis(speed * deltaTime * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}
}
