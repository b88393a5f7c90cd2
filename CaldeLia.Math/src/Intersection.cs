using System;
using CaldeLia.Math.Data;
using CaldeLia.Math.Geometry;

namespace CaldeLia.Math {

	/// <summary>
	/// contains methods for intersection calculations
	/// </summary>
	/// <remarks>all methods are wrapped aroung WikiPedia formulas without modifications to the formula result</remarks>
	public class Intersection {

		/// <summary>
		/// calculates intersection between plane and ray
		/// </summary>
		/// <remarks>the intersection will describe the intersection point between the line and the given plane. When the result is true this point will be directly on the plane. When the result is inconclusive or false the intersection will point to where the intersection could happen on the line</remarks>
		/// <param name="plane">plane</param>
		/// <param name="ray">ray</param>
		/// <param name="intersection">point of intersection</param>
		/// <returns>plane intersection result</returns>
		public static bool Intersect(Plane3 plane, Ray3 ray, out Vector3f intersection) {
			float D = plane.D - Vector3f.Dot(plane.Normal, ray.Origin);
			float c = Vector3f.Dot(plane.Normal, ray.Direction);
			if(MathCore.Equals(c, 0)) {
				if(MathCore.Equals(D, 0)) {// ray is on plane
					intersection = ray.Origin;
					return true;
				}
				// no intersection
				intersection = null;
				return false;
			}

			float t = D / c;
			intersection = ray.Origin + ray.Direction * t;
			return true;
		}

		/// <summary>
		/// calculates intersection between triangle and ray
		/// </summary>
		/// <param name="triangle">triangle</param>
		/// <param name="ray">ray</param>
		/// <param name="intersection">intersection point (null when no intersection)</param>
		/// <returns>true when the ray intersects the triangle</returns>
		public static bool Intersect(Triangle3WithNormal triangle, Ray3 ray, out Vector3f intersection) {
			Vector3f PminusV0 = ray.Origin - triangle.Triangle.A;

			float denominator = Vector3f.Dot(triangle.Normal, ray.Direction);

			if(MathCore.Absolute(denominator) < 1E-3f) {
				intersection = null;
				return false;
			}

			float t = -Vector3f.Dot(triangle.Normal, PminusV0) / denominator;

			if(t < 0) {
				intersection = null;
				return false;
			}

			intersection = ray.Origin + ray.Direction * t;

			Vector3f v0v1 = triangle.Triangle.B - triangle.Triangle.A;
			Vector3f v0v2 = triangle.Triangle.C - triangle.Triangle.A;

			Vector3f v2 = intersection - triangle.Triangle.A;

			float dot00 = Vector3f.Dot(v0v1, v0v1);
			float dot11 = Vector3f.Dot(v0v2, v0v2);
			float dot01 = Vector3f.Dot(v0v1, v0v2);
			float dot02 = Vector3f.Dot(v2, v0v1);
			float dot12 = Vector3f.Dot(v2, v0v2);

			float denom = 1 / (dot01 * dot01 - dot00 * dot11);

			float u = (dot01 * dot12 - dot11 * dot02) * denom;
			if(u < 0 || u > 1)
				return false;

			float v = (dot01 * dot02 - dot00 * dot12) * denom;
			if(v < 0 || u + v > 1)
				return false;

			return true;

		}

		/// <summary>
		/// calculates intersection between triangle and segment
		/// </summary>
		/// <param name="triangle">triangle</param>
		/// <param name="segment">segment</param>
		/// <param name="intersection">intersection point (null when no intersection)</param>
		/// <returns>true when the ray intersects the triangle</returns>
		public static bool Intersect(Triangle3WithNormal triangle, Segment3 segment, out Vector3f intersection) {
			Vector3f PminusV0 = segment.Origin - triangle.Triangle.A;
			Vector3f segmentdirection = segment.Target-segment.Origin;

			float denominator = Vector3f.Dot(triangle.Normal, segmentdirection);

			if(MathCore.Absolute(denominator) < 1E-3f) {
				intersection = null;
				return false;
			}

			float t = -Vector3f.Dot(triangle.Normal, PminusV0) / denominator;
			if(t<0 | t>1) {
				intersection = null;
				return false;
			}

			intersection = segment.Origin + segmentdirection * t;

			Vector3f v0v1 = triangle.Triangle.B - triangle.Triangle.A;
			Vector3f v0v2 = triangle.Triangle.C - triangle.Triangle.A;

			Vector3f v2 = intersection - triangle.Triangle.A;

			float dot00 = Vector3f.Dot(v0v1, v0v1);
			float dot11 = Vector3f.Dot(v0v2, v0v2);
			float dot01 = Vector3f.Dot(v0v1, v0v2);
			float dot02 = Vector3f.Dot(v2, v0v1);
			float dot12 = Vector3f.Dot(v2, v0v2);

			float denom = 1 / (dot01 * dot01 - dot00 * dot11);

			float u = (dot01 * dot12 - dot11 * dot02) * denom;
			if(u < 0 || u > 1)
				return false;

			float v = (dot01 * dot02 - dot00 * dot12) * denom;
			if(v < 0 || u + v > 1)
				return false;

			return true;

		}

		/// <summary>
		/// calculates intersection between box and ray
		/// </summary>
		/// <param name="box">axis aligned box</param>
		/// <param name="ray">ray</param>
		/// <param name="intersection">intersection point (null when no intersection)</param>
		/// <returns>true when the ray intersects the box</returns>
		public static bool Intersect(AxisAlignedBox box, Ray3 ray, out Vector3f intersection) {
			float tmin, tmax, tymin, tymax, tzmin, tzmax;

			Vector3f inv_direction = new Vector3f(1f / ray.Direction.X, 1f / ray.Direction.Y, 1f / ray.Direction.Z);

			int sign0 = inv_direction.X < 0 ? 1 : 0;
			int sign1 = inv_direction.Y < 0 ? 1 : 0;
			int sign2 = inv_direction.Z < 0 ? 1 : 0;

			Vector3f[] bounds = { box.MinimumCoordinates, box.MaximumCoordinates };

			tmin = (bounds[sign0].X - ray.Origin.X) * inv_direction.X;
			tmax = (bounds[1 - sign0].X - ray.Origin.X) * inv_direction.X;
			tymin = (bounds[sign1].Y - ray.Origin.Y) * inv_direction.Y;
			tymax = (bounds[1 - sign1].Y - ray.Origin.Y) * inv_direction.Y;

			if((tmin > tymax) || (tymin > tmax)) {
				intersection = null;
				return false;
			}

			if(tymin > tmin)
				tmin = tymin;
			if(tymax < tmax)
				tmax = tymax;

			tzmin = (bounds[sign2].Z - ray.Origin.Z) * inv_direction.Z;
			tzmax = (bounds[1 - sign2].Z - ray.Origin.Z) * inv_direction.Z;

			if((tmin > tzmax) || (tzmin > tmax)) {
				intersection = null;
				return false;
			}
			if(tzmin > tmin)
				tmin = tzmin;
			if(tzmax < tmax)
				tmax = tzmax;

			// the box lies behind the ray's origin
			if(tmax < 0) {
				intersection = null;
				return false;
			}

			intersection = ray.Origin + ray.Direction * tmin;
			return true;

		}

		public static float DistanceSquared(Vector2f linea, Vector2f lineb, Vector2f point) {
			float lengthsquared = (lineb - linea).MagnitudeSquare;
			if (MathCore.Equals(lengthsquared, 0))
				return (point - linea).MagnitudeSquare;

			Vector2f diffline = lineb - linea;
			Vector2f diffpoint = point - linea;

			float dot = Vector2f.Dot(diffpoint, diffline) / lengthsquared;

			if(dot < 0)
				return diffpoint.MagnitudeSquare;
			if(dot > 1)
				return (point - lineb).MagnitudeSquare;

			Vector2f end = linea + diffline * dot;
			return (point - end).MagnitudeSquare;
		}

		/// <summary>
		/// determines whether a point lies within a box
		/// </summary>
		/// <param name="location">point</param>
		/// <param name="box">box</param>
		/// <returns>true when point lies within box</returns>
		public static bool Intersect(Vector2f location, AxisAlignedBox2 box) {
			return location.X >= box.MinimumCoordinates.X && location.X <= box.MaximumCoordinates.X && location.Y >= box.MinimumCoordinates.Y && location.Y <= box.MaximumCoordinates.Y;
		}

		/// <summary>
		/// test whether two lines are intersecting
		/// </summary>
		/// <param name="start1">start of line a</param>
		/// <param name="end1">end of line a</param>
		/// <param name="start2">start of line b</param>
		/// <param name="end2">end of line b</param>
		/// <param name="intersection">intersection point</param>
		/// <returns>true when lines are intersecting</returns>
		public static bool Intersect(Vector2f start1, Vector2f end1, Vector2f start2, Vector2f end2, out Vector2f intersection) {
			float s1_x = end1.X - start1.X;
			float s1_y = end1.Y - start1.Y;
			float s2_x = end2.X - start2.X;
			float s2_y = end2.Y - start2.Y;

			float s, t;
			s = (-s1_y * (start1.X - start2.X) + s1_x * (start1.Y - start2.Y)) / (-s2_x * s1_y + s1_x * s2_y);
			t = (s2_x * (start1.Y - start2.Y) - s2_y * (start1.X - start2.X)) / (-s2_x * s1_y + s1_x * s2_y);
			
			if(s >= 0 && s <= 1 && t >= 0 && t <= 1) {
				intersection = new Vector2f(start1.X + (t * s1_x), start1.Y + (t * s1_y));
				return true;
			}

			intersection = null;
			return false;
		}

		public static Vector2f Intersect(Segment2 first, Segment2 second, out float t) {
			Vector2f dir1 = first.B - first.A;
			Vector2f dir2 = second.B - second.A;
			Vector2f delta = first.A - second.A;
			float det = 1/(-dir2.X * dir1.Y + dir1.X * dir2.Y);
			float s = (-dir1.Y * delta.X + dir1.X * delta.Y) * det;
			t = (dir2.X * delta.Y - dir2.Y * delta.X) * det;

			if (s>=0 && s<=1 && t>=0 && t<=1)
				return first.A + dir1*t;
			return null;
		}
	}
}
