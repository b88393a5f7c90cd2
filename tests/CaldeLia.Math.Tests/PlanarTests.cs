/*
 * Unit tests for planar and spatial geometry: rectangle and colour parsing and arithmetic, ray,
 * segment and plane hits on triangles, planes and boxes, point-to-segment distance, line crossing,
 * frustum containment and plane distance. Two static readonly fixtures are shared and only read: a
 * triangle lying in z=0 and a frustum shaped like a cube. Where an intersection reports a miss,
 * the tests also expect its out point to be null.
 */
using System;
using CaldeLia.Core.Conversion;
using CaldeLia.Math.Data;
using CaldeLia.Math.Drawing;
using CaldeLia.Math.Geometry;
using Xunit;

namespace CaldeLia.Math.Tests {

	public class PlanarTests {

		[Fact]
		public void RectangleCornersAndTextRoundTrip() {
			// Text is x,y,width,height: an origin of (1.5,2) and a size of 3 by 4 put the right
			// edge at 4.5 and the lower edge at 6, so y grows towards the Lower corners.
			Rectangle rectangle = Rectangle.Parse("1.5,2,3,4");
			Assert.Equal(new Vector2f(1.5f, 2), rectangle.UpperLeft);
			Assert.Equal(new Vector2f(4.5f, 2), rectangle.UpperRight);
			Assert.Equal(new Vector2f(1.5f, 6), rectangle.LowerLeft);
			Assert.Equal(new Vector2f(4.5f, 6), rectangle.LowerRight);
			Assert.Equal("1.5,2,3,4", rectangle.ToString());
			// the Parser attribute lets the converter read a rectangle
			Assert.Equal("1.5,2,3,4", Converter.Convert<Rectangle>(rectangle.ToString(), false).ToString());
		}

		[Theory]
		[InlineData("1,2,3", typeof(InvalidOperationException))]
		[InlineData("1,2,3,4,5", typeof(InvalidOperationException))]
		[InlineData("1,,3,4", typeof(ArgumentException))]
		[InlineData("1,x,3,4", typeof(FormatException))]
		public void RectangleRejectsWrongText(string text, Type exception) {
			// A wrong number of fields gives InvalidOperationException, an empty field
			// ArgumentException and a non-number FormatException.
			Assert.Throws(exception, () => Rectangle.Parse(text));
		}

		[Theory]
		[InlineData(1, 5, true)]
		[InlineData(0.9f, 3, false)]
		[InlineData(2, 5.1f, false)]
		public void PointCollidesWithRectangle(float x, float y, bool expected) {
			// The rectangle covers x 1..3 and y 1..5; the corner (1,5) counts as colliding, so the
			// edges are inclusive.
			Assert.Equal(expected, Collision.AreColliding(new Rectangle(1, 1, 2, 4), new Vector2f(x, y)));
		}

		[Fact]
		public void Color3ParseScaleAndInvert() {
			// Spaces after the commas are accepted.
			Color3 color = Color3.Parse("0.5, 1, 0");
			Assert.Equal((0.5f, 1f, 0f), (color.Red, color.Green, color.Blue));
			// Scaling clamps at 1: 0.6 times 2 becomes 1, while 0.2 becomes 0.4.
			Color3 scaled = new Color3(0.6f, 0.2f, 0) * 2;
			Assert.Equal((1f, 0.4f, 0f), (scaled.Red, scaled.Green, scaled.Blue));
			// (0.5,1,0) plus (0.25,0,0.5) minus (0,0.5,0) is (0.75,0.5,0.5), and inverting gives
			// one minus each channel: (0.25,0.5,0.5).
			Color3 inverted = (color + new Color3(0.25f, 0, 0.5f) - new Color3(0, 0.5f, 0)).Invert();
			Assert.Equal((0.25f, 0.5f, 0.5f), (inverted.Red, inverted.Green, inverted.Blue));
			Assert.Throws<InvalidOperationException>(() => Color3.Parse("0.5,1"));
		}

		[Fact]
		public void Color4ParseMixScaleAndEquality() {
			// With only three fields, alpha defaults to 1.
			Color4 color = Color4.Parse("0.25,0.5,1");
			Assert.Equal(new Color4(0.25f, 0.5f, 1, 1), color);
			Assert.Equal(color.GetHashCode(), new Color4(0.25f, 0.5f, 1, 1).GetHashCode());
			Assert.NotEqual(new Color4(0.25f, 0.5f, 1, 0.5f), color);
			Assert.Equal(color, Color4.Parse(color.ToString()));
			Assert.Equal(new Color4(1, 0, 1, 0), Converter.Convert<Color4>("1,0,1,0", false));
			// Mixing at 0.25 moves a quarter of the way from the first colour to the second, so
			// green goes from 1 to 0.75 and red from 0 to 0.25.
			Assert.Equal(new Color4(0.25f, 0.75f, 0, 1), Color4.Mix(new Color4(0, 1, 0, 1), new Color4(1, 0, 0, 1), 0.25f));
			// Float and double factors give the same result, and every channel, alpha included,
			// clamps at 1.
			Assert.Equal(new Color4(0.5f, 1, 1, 1), color * 2f);
			Assert.Equal(new Color4(0.5f, 1, 1, 1), color * 2.0);
			// Normalize clamps each channel into 0..1.
			Assert.Equal(new Color4(1, 0, 0.5f, 1), new Color4(1.5f, -1, 0.5f, 2).Normalize());
			// Too few fields here throws IndexOutOfRangeException, unlike the
			// InvalidOperationException that Color3 throws.
			Assert.Throws<IndexOutOfRangeException>(() => Color4.Parse("1,0"));
		}

		static readonly Vector3f down = new Vector3f(0, 0, -1);
		/// <summary>
		/// A right triangle with legs of 2 along x and y, so any point with x + y &gt; 2 lies
		/// beyond its hypotenuse.
		/// </summary>
		static readonly Triangle3WithNormal triangle = new Triangle3WithNormal(new Triangle3(new Vector3f(0, 0, 0), new Vector3f(2, 0, 0), new Vector3f(0, 2, 0)));

		[Theory]
		[InlineData(0.5f, 0.5f, true)]
		[InlineData(2.5f, 0.5f, false)]
		[InlineData(1.5f, 1.5f, false)]
		public void RayMeetsTriangle(float x, float y, bool hit) {
			// Rays start at z=3 and point down, so a hit lands at the same x,y on z=0; (2.5,0.5)
			// is past x=2 and (1.5,1.5) is past the hypotenuse.
			Assert.Equal(hit, Intersection.Intersect(triangle, new Ray3(new Vector3f(x, y, 3), down), out Vector3f point));
			if(hit)
				Near.Equal(new Vector3f(x, y, 0), point);
		}

		[Fact]
		public void RayMissesTriangleBehindOrAlongside() {
			// A ray that starts below the triangle and points away from it misses, and so does one
			// running parallel to its plane.
			Assert.False(Intersection.Intersect(triangle, new Ray3(new Vector3f(0.5f, 0.5f, -1), down), out Vector3f behind));
			Assert.Null(behind);
			Assert.False(Intersection.Intersect(triangle, new Ray3(new Vector3f(0.5f, 0.5f, 1), new Vector3f(1, 0, 0)), out Vector3f parallel));
			Assert.Null(parallel);
		}

		[Theory]
		[InlineData(0.5f, 0.5f, 1, true)]
		[InlineData(0.5f, 0.5f, -0.5f, false)]
		[InlineData(1.5f, 1.5f, 1, false)]
		public void SegmentMeetsTriangle(float x, float y, float top, bool hit) {
			// Each segment runs two units down from top: from 1 to -1 it crosses z=0, while from
			// -0.5 to -2.5 it stays below it.
			Segment3 segment = new Segment3(new Vector3f(x, y, top), new Vector3f(x, y, top - 2));
			Assert.Equal(hit, Intersection.Intersect(triangle, segment, out Vector3f point));
			if(hit)
				Near.Equal(new Vector3f(x, y, 0), point);
		}

		[Fact]
		public void RayMeetsPlane() {
			Plane3 plane = new Plane3(new Vector3f(0, 0, 5), new Vector3f(0, 0, 1));
			// The direction (0,0,2) is not unit length, yet the hit still lands on the plane at
			// (1,2,5).
			Assert.True(Intersection.Intersect(plane, new Ray3(new Vector3f(1, 2, 0), new Vector3f(0, 0, 2)), out Vector3f point));
			Near.Equal(new Vector3f(1, 2, 5), point);
			// A ray lying in the plane counts as a hit at its own origin, while a parallel ray off
			// the plane misses.
			Assert.True(Intersection.Intersect(plane, new Ray3(new Vector3f(1, 2, 5), new Vector3f(1, 0, 0)), out Vector3f onplane));
			Near.Equal(new Vector3f(1, 2, 5), onplane);
			Assert.False(Intersection.Intersect(plane, new Ray3(new Vector3f(1, 2, 0), new Vector3f(1, 0, 0)), out Vector3f none));
			Assert.Null(none);
		}

		[Theory]
		[InlineData(-1, 0.5f, 0.5f, 1, 0, 0, 0, 0.5f, 0.5f)]
		[InlineData(2, 2, 0.5f, -1, -1, 0, 1, 1, 0.5f)]
		[InlineData(-1, 2, 0.5f, 1, 0, 0, float.NaN, 0, 0)]
		[InlineData(2, 0.5f, 0.5f, 1, 0, 0, float.NaN, 0, 0)]
		public void RayMeetsBox(float ox, float oy, float oz, float dx, float dy, float dz, float hx, float hy, float hz) {
			AxisAlignedBox box = new AxisAlignedBox(new Vector3f(0, 0, 0), new Vector3f(1, 1, 1));
			// The box spans 0..1 on each axis, and a NaN hx marks an expected miss. The ray from
			// (2,2) along (-1,-1) enters at the edge point (1,1); one runs along y=2 beside the
			// box, and one starts past x=1 and points away.
			bool hit = Intersection.Intersect(box, new Ray3(new Vector3f(ox, oy, oz), new Vector3f(dx, dy, dz)), out Vector3f point);
			Assert.Equal(!float.IsNaN(hx), hit);
			if(hit)
				Near.Equal(new Vector3f(hx, hy, hz), point);
		}

		[Theory]
		[InlineData(1, 2, true)]
		[InlineData(3.1f, 2, false)]
		[InlineData(2, 0.9f, false)]
		public void PointInBox(float x, float y, bool inside) {
			// The box spans x 1..3 and y 1..4, so an x of 3.1 or a y of 0.9 falls just outside.
			Assert.Equal(inside, Intersection.Intersect(new Vector2f(x, y), new AxisAlignedBox2(new Vector2f(1, 1), new Vector2f(3, 4))));
		}

		[Theory]
		[InlineData(2, 3, 9)]
		[InlineData(-3, 4, 25)]
		[InlineData(7, -1, 2)]
		public void DistanceFromSegment(float x, float y, float expected) {
			// Squared distance to the segment (0,0)-(6,0): a point above it gives y squared (9),
			// and a point past an end measures to that endpoint, so (-3,4) gives 25 and (7,-1)
			// gives 2.
			Near.Equal(expected, Intersection.DistanceSquared(new Vector2f(0, 0), new Vector2f(6, 0), new Vector2f(x, y)));
		}

		[Fact]
		public void DistanceFromPointSegment() {
			// When both ends are the same point, the distance is taken to that point: an offset of
			// (3,4) gives 25.
			Near.Equal(25, Intersection.DistanceSquared(new Vector2f(1, 1), new Vector2f(1, 1), new Vector2f(4, 5)));
		}

		[Theory]
		[InlineData(0, 0, 4, 4, 0, 4, 4, 0, 2, 2)]
		[InlineData(0, 0, 4, 0, 1, -1, 1, 3, 1, 0)]
		[InlineData(0, 0, 1, 1, 0, 4, 4, 0, float.NaN, 0)]
		[InlineData(0, 0, 4, 0, 0, 1, 4, 1, float.NaN, 0)]
		public void LinesAndSegmentsCross(float ax, float ay, float bx, float by, float cx, float cy, float dx, float dy, float x, float y) {
			Vector2f a = new Vector2f(ax, ay), b = new Vector2f(bx, by), c = new Vector2f(cx, cy), d = new Vector2f(dx, dy);
			Vector2f expected = float.IsNaN(x) ? null : new Vector2f(x, y);
			// The four-point overload also reports no crossing for (0,0)-(1,1) against
			// (0,4)-(4,0), whose lines would meet at (2,2) beyond the first segment, so it treats
			// its inputs as bounded. The segment overload returns the point and gives t along the
			// first segment, checked as (x - ax) / (bx - ax).
			Assert.Equal(expected != null, Intersection.Intersect(a, b, c, d, out Vector2f lines));
			Assert.Equal(expected, lines);
			Assert.Equal(expected, Intersection.Intersect(new Segment2(a, b), new Segment2(c, d), out float t));
			if(expected != null)
				Near.Equal((x - ax) / (bx - ax), t);
		}

		// the unit cube -1..1, normals pointing inwards
		static readonly Frustum cube = new Frustum(new[] {
			new Plane(new Vector3f(1, 0, 0), 1), new Plane(new Vector3f(-1, 0, 0), 1),
			new Plane(new Vector3f(0, 1, 0), 1), new Plane(new Vector3f(0, -1, 0), 1),
			new Plane(new Vector3f(0, 0, 1), 1), new Plane(new Vector3f(0, 0, -1), 1)
		});

		[Theory]
		[InlineData(0.9f, 0, -0.9f, 0.1f, true, true, true)]
		[InlineData(1.2f, 0, 0, 0.5f, false, true, true)]
		[InlineData(0, 0, 3, 0.5f, false, false, false)]
		public void FrustumContains(float x, float y, float z, float size, bool point, bool sphere, bool box) {
			Vector3f location = new Vector3f(x, y, z);
			// A point counts as inside when n·p + 1 >= 0 for every inward plane. (1.2,0,0) lies
			// outside as a point, but the sphere and box around it still reach in; at z=3 a size
			// of 0.5 cannot reach z=1.
			Assert.Equal(point, cube.PointInFrustum(location));
			Assert.Equal(sphere, cube.SphereInFrustum(new Sphere(location, size)));
			Assert.Equal(box, cube.BoxInFrustum(new Box(location, new Vector3f(size, size, size))));
		}

		[Fact]
		public void PlaneDistances() {
			// Plane gives n·p + d as the distance: -4 + 1 = -3.
			Near.Equal(-3, Plane.DistanceToPlane(new Vector3f(5, 2, -4), new Plane(new Vector3f(0, 0, 1), 1)));
			Plane3 plane = new Plane3(new Vector3f(1, 1, 1), new Vector3f(0, 1, 0));
			// Plane3 from point (1,1,1) and normal (0,1,0) has D = 1 and gives n·p - D as the
			// distance, so (9,-2,9) is at -2 - 1 = -3.
			Near.Equal(1, plane.D);
			Near.Equal(-3, plane.Distance(new Vector3f(9, -2, 9)));
		}
	}
}
