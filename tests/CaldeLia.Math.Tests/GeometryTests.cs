/*
 * Checks the math library's geometry: the float-array matrix calculator with its offsets,
 * Matrix4x4f transposition, box shapes made by Shape.Box, combining and transforming GeometryData,
 * polygon winding and triangulation in 2D and 3D, and triangle point tests and normals. Transform
 * applies a matrix to one point through the calculator, and AssertFacesFollowNormals checks that
 * each triangle winds counterclockwise when seen from its vertex normal; the box and transform
 * tests share both helpers. Area gives signed triangle areas in the plane, used to prove triangles
 * are counterclockwise and cover a polygon's area.
 */
using System.Collections.Generic;
using System.Linq;
using CaldeLia.Math.Data;
using CaldeLia.Math.Geometry;
using Xunit;

namespace CaldeLia.Math.Tests {

	public class GeometryTests {

		/// <summary>
		/// MultiplyVector3 overwrites the three floats in place at offset 0, so a fresh array is
		/// used for each call
		/// </summary>
		static Vector3f Transform(float[] matrix, float x, float y, float z) {
			float[] point = {x, y, z};
			new Matrix4x4fCalculator().MultiplyVector3(matrix, 0, point, 0);
			return new Vector3f(point[0], point[1], point[2]);
		}

		[Fact]
		public void MatrixTranslationAndMultiplication() {
			float[] scale = new float[16], translation = new float[16], product = new float[20];
			// a uniform scale by 2 with the arguments given in element order
			Matrix4x4fCalculator.SetMatrixData(2, 0, 0, 0, 0, 2, 0, 0, 0, 0, 2, 0, 0, 0, 0, 1, scale, 0);
			Matrix4x4fCalculator.Translation(1, 2, 3, translation, 0);
			// translating (5,0,0) by (1,2,3) gives (6,2,3)
			Assert.Equal(new Vector3f(6, 2, 3), Transform(translation, 5, 0, 0));
			// scale after translation and translation after scale differ
			Matrix4x4fCalculator.Multiply(scale, 0, translation, 0, product, 4);
			Assert.Equal(new Vector3f(2, 4, 6), Transform(product.Skip(4).ToArray(), 0, 0, 0));
			Matrix4x4fCalculator.Multiply(translation, 0, scale, 0, product, 0);
			// in the other order (1,1,1) is scaled to (2,2,2) and then moved to (3,4,5)
			Assert.Equal(new Vector3f(3, 4, 5), Transform(product, 1, 1, 1));

			float[] matrix = new float[16];
			Matrix4x4fCalculator.Identity(matrix, 0);
			Matrix4x4fCalculator calculator = new Matrix4x4fCalculator();
			calculator.Translate(1, 0, 0, matrix, 0);
			calculator.Translate(2, 0, 0, matrix, 0);
			// Translate builds on the matrix it is given, so translations of 1 and 2 add up to 3
			// in element 12, where the x translation is stored
			Assert.Equal(3, matrix[12]);
		}

		[Fact]
		public void MatrixRotation() {
			float[] matrix = new float[16];
			Matrix4x4fCalculator.Rotation(MathCore.PI * 0.5f, 0, 0, 1, matrix, 0);
			Vector3f quarter = Transform(matrix, 1, 0, 0);
			Near.Equal(0, quarter.X);
			// a quarter turn about z sends the x axis onto the y axis, whose sign is left
			// unchecked, and leaves z as it was
			Near.Equal(1, MathCore.Absolute(quarter.Y));
			Near.Equal(new Vector3f(0, 0, 1), Transform(matrix, 0, 0, 1));
			new Matrix4x4fCalculator().Rotate(MathCore.PI * 0.5f, 0, 0, 1, matrix, 0);
			// turning the result by another quarter turn makes a half turn, so x ends at -x
			Near.Equal(new Vector3f(-1, 0, 0), Transform(matrix, 1, 0, 0));
			Matrix4x4fCalculator.Rotation(0, 0, 0, 0, matrix, 0);
			// a zero angle about a zero axis leaves the point unmoved
			Assert.Equal(new Vector3f(1, 2, 3), Transform(matrix, 1, 2, 3));
		}

		[Fact]
		public void MatrixTranspose() {
			Matrix4x4f matrix = new Matrix4x4f(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16);
			Matrix4x4f transposed = matrix.Transpose();
			// Values of the transpose list the constructor arguments 1 to 16 in their own order,
			// so constructor order and Values order are transposes of each other
			Assert.Equal(new float[] {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16}, transposed.Values);
			Assert.Equal(matrix.Values, transposed.Transpose().Values);
		}

		static GeometryData Quad() {
			// the ZPositive filter keeps one 2 x 2 side at z = 1, four vertices and two triangles
			return Shape.Box(2, 2, 2, new ShapeModifier(0, 0, 0, Direction3.ZPositive));
		}

		/// <summary>
		/// the triangles' vertex orders turn around the vertex normals
		/// </summary>
		static void AssertFacesFollowNormals(GeometryData geometry) {
			Vector3f Vertex(float[] data, int index) => new Vector3f(data[index * 3], data[index * 3 + 1], data[index * 3 + 2]);
			for(int i = 0; i < geometry.Faces.Length; i += 3) {
				Vector3f a = Vertex(geometry.Coordinates, geometry.Faces[i]);
				// the cross product of the edges a→b and a→c points to the side from which the
				// triangle looks counterclockwise, and it must lie on the same side as the normal
				// at a
				Vector3f cross = Vector3f.Cross(Vertex(geometry.Coordinates, geometry.Faces[i + 1]) - a, Vertex(geometry.Coordinates, geometry.Faces[i + 2]) - a);
				Assert.True(Vector3f.Dot(cross, Vertex(geometry.Normals, geometry.Faces[i])) > 0);
			}
		}

		[Fact]
		public void BoxHasSixOutwardSides() {
			GeometryData box = Shape.Box(2, 4, 6);
			// 6 sides of 4 vertices give 24 vertices: 72 coordinates and normals, 48 texture
			// values at two per vertex, 96 tangent values at four per vertex, and 12 triangles of
			// 36 indices
			Assert.Equal((72, 72, 48, 96, 36), (box.Coordinates.Length, box.Normals.Length, box.Textures.Length, box.Tangents.Length, box.Faces.Length));
			// indices use exactly 0 to 23, so no vertex is shared between sides
			Assert.Equal(Enumerable.Range(0, 24), box.Faces.Select(f => (int)f).Distinct().OrderBy(f => f));
			for(int i = 0; i < 72; i += 3) {
				Assert.Equal(new[] {1f, 2f, 3f}, box.Coordinates.Skip(i).Take(3).Select(MathCore.Absolute));
				// every coordinate is a half size, ±1, ±2 or ±3; a dot product of 1 with (x, y/2,
				// z/3) means the normal is the unit axis pointing the way the vertex lies, e.g.
				// (1,-2,3) on the +x side gives 1 · 1 = 1
				Assert.Equal(1, Vector3f.Dot(new Vector3f(box.Normals[i], box.Normals[i + 1], box.Normals[i + 2]), new Vector3f(box.Coordinates[i], box.Coordinates[i + 1] * 0.5f, box.Coordinates[i + 2] / 3)));
			}
			AssertFacesFollowNormals(box);
		}

		[Theory]
		[InlineData(Direction3.XNegative, -1, 0, 0)]
		[InlineData(Direction3.XPositive, 1, 0, 0)]
		[InlineData(Direction3.YNegative, 0, -1, 0)]
		[InlineData(Direction3.YPositive, 0, 1, 0)]
		[InlineData(Direction3.ZNegative, 0, 0, -1)]
		[InlineData(Direction3.ZPositive, 0, 0, 1)]
		public void BoxFilterAndTranslation(Direction3 side, float x, float y, float z) {
			// the modifier keeps only the chosen side and moves it by (10,0,5): 4 vertices, 2
			// triangles
			GeometryData face = Shape.Box(2, 2, 2, new ShapeModifier(10, 0, 5, side));
			Assert.Equal((12, 6), (face.Coordinates.Length, face.Faces.Length));
			for(int i = 0; i < 12; i += 3) {
				Vector3f normal = new Vector3f(face.Normals[i], face.Normals[i + 1], face.Normals[i + 2]);
				Assert.Equal(new Vector3f(x, y, z), normal);
				// with the offset taken off, each vertex lies one unit out along its normal
				Assert.Equal(1, Vector3f.Dot(normal, new Vector3f(face.Coordinates[i] - 10, face.Coordinates[i + 1], face.Coordinates[i + 2] - 5)));
			}
			AssertFacesFollowNormals(face);
		}

		[Fact]
		public void InvertedBoxFacesInwards() {
			// the extra true flag turns every side inwards: normal · position is -1 for each
			// vertex, and the faces still follow the normals, so their winding is turned too
			GeometryData box = Shape.Box(2, 2, 2, new ShapeModifier(0, 0, 0, Direction3.All, true));
			Assert.Equal(36, box.Faces.Length);
			for(int i = 0; i < 72; i += 3)
				Assert.Equal(-1, box.Normals[i] * box.Coordinates[i] + box.Normals[i + 1] * box.Coordinates[i + 1] + box.Normals[i + 2] * box.Coordinates[i + 2]);
			AssertFacesFollowNormals(box);
		}

		[Fact]
		public void GeometryCombineTranslateAndClone() {
			GeometryData combined = GeometryData.Combine(Quad(), Quad().Translate(0, 0, 1));
			Assert.Equal((24, 24, 16, 32), (combined.Coordinates.Length, combined.Normals.Length, combined.Textures.Length, combined.Tangents.Length));
			// the second quad's indices are shifted by the first quad's 4 vertices
			Assert.Equal(Quad().Faces.Concat(Quad().Faces.Select(f => (ushort)(f + 4))), combined.Faces);
			// Translate(0,0,1) added 1 to every z coordinate, the entries with index % 3 == 2
			Assert.Equal(Quad().Coordinates.Select((c, i) => i % 3 == 2 ? c + 1 : c), combined.Coordinates.Skip(12));

			GeometryData clone = combined.Clone();
			clone.Translate(1, 2, 3);
			// clone.Translate changed the clone itself, adding 1, 2 and 3 to x, y and z, while
			// combined kept its coordinates
			Assert.Equal(combined.Coordinates.Select((c, i) => c + i % 3 + 1), clone.Coordinates);
			Assert.Equal(combined.Normals, clone.Normals);
			Assert.Equal(combined.Faces, clone.Faces);
		}

		[Fact]
		public void GeometryTransforms() {
			// a quarter turn about x, then a translation by (0,0,10)
			GeometryData turned = Quad() * new Matrix3x3f(1, 0, 0, 0, 0, -1, 0, 1, 0);
			// the quad's normal (0,0,1) becomes (0,-1,0)
			Assert.Equal(new float[] {0, -1, 0}, turned.Normals.Take(3));
			Assert.Equal(new float[] {-1, -1, -1}, turned.Coordinates.Take(3));
			AssertFacesFollowNormals(turned);
			GeometryData moved = turned * new Matrix4x4f(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 10, 0, 0, 0, 1);
			// the 4x4 matrix adds 10 to z, turning -1 into 9, and leaves the normal as it was
			Assert.Equal(new float[] {-1, -1, 9}, moved.Coordinates.Take(3));
			Assert.Equal(new float[] {0, -1, 0}, moved.Normals.Take(3));
			// tangents turn with the geometry and are not moved: a quarter turn about z
			float[] tangent = {0, 1, 0, 0};
			Assert.Equal(tangent, (Quad() * new Matrix3x3f(0, -1, 0, 1, 0, 0, 0, 0, 1)).Tangents.Take(4));
			// the same quarter turn in a 4x4 matrix, with 5 in its translation part, gives the
			// same tangent, so translation doesn't reach tangents
			Assert.Equal(tangent, (Quad() * new Matrix4x4f(0, -1, 0, 5, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1)).Tangents.Take(4));
		}

		/// <summary>
		/// a counterclockwise L: a 4 x 4 square with a 2 x 2 notch cut from its upper right, area
		/// 16 - 4 = 12
		/// </summary>
		static readonly Vector2f[] lshape = {
			new Vector2f(0, 0), new Vector2f(4, 0), new Vector2f(4, 2),
			new Vector2f(2, 2), new Vector2f(2, 4), new Vector2f(0, 4)
		};

		static float Area(Vector2f a, Vector2f b, Vector2f c) {
			// half the 2D cross product of b - a and c - a: positive when a, b, c run
			// counterclockwise
			return ((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X)) * 0.5f;
		}

		[Fact]
		public void WindingIn2DAnd3D() {
			Vector3f eye = new Vector3f(0, 0, 1);
			Vector3f[] lshape3 = lshape.Select(v => new Vector3f(v.X, v.Y, 0)).ToArray();
			Assert.False(Triangulator.IsClockwise(lshape));
			Assert.True(Triangulator.IsClockwise(lshape.Reverse()));
			Assert.False(Triangulator.IsClockwise(lshape3, eye));
			Assert.True(Triangulator.IsClockwise(lshape3.Reverse(), eye));
			// seen from -z, the same counterclockwise outline looks clockwise
			Assert.True(Triangulator.IsClockwise(lshape3, new Vector3f(0, 0, -1)));
			// only the corners at the first and the last vertex turn the dart counterclockwise
			Vector2f[] dart = {new Vector2f(0, 0), new Vector2f(10, 1), new Vector2f(20, 0), new Vector2f(10, 2)};
			// the dart's shoelace sum is 0 - 20 + 40 + 0 = 20, a signed area of +10, so it counts
			// as counterclockwise
			Assert.False(Triangulator.IsClockwise(dart));
			Assert.False(Triangulator.IsClockwise(dart.Select(v => new Vector3f(v.X, v.Y, 0)), eye));
		}

		[Fact]
		public void TriangulatesIn2D() {
			List<Triangle2> triangles = Triangulator.Triangulate(lshape);
			// six corners give 6 - 2 = 4 triangles
			Assert.Equal(4, triangles.Count);
			// every triangle is counterclockwise, and together they cover the polygon's area
			Assert.All(triangles, t => Assert.True(Area(t.A, t.B, t.C) > 0));
			Assert.Equal(12, triangles.Sum(t => Area(t.A, t.B, t.C)));
			// (3,3) lies in the notch, so no triangle may cover it
			Assert.DoesNotContain(triangles, t => t.Encloses(new Vector2f(3, 3)));
		}

		[Fact]
		public void TriangulatesIn3D() {
			// the L is laid in the plane y = 5 by mapping (x, y) to (x, 5, y) and viewed along
			// (0,-1,0); its x–z projection must again cover 12
			List<Triangle3> triangles = Triangulator.Triangulate(lshape.Select(v => new Vector3f(v.X, 5, v.Y)), new Vector3f(0, -1, 0));
			Assert.Equal(4, triangles.Count);
			Assert.All(triangles, t => Assert.Equal(5, t.A.Y));
			Assert.Equal(12, triangles.Sum(t => Area(new Vector2f(t.A.X, t.A.Z), new Vector2f(t.B.X, t.B.Z), new Vector2f(t.C.X, t.C.Z))));
			// two points form no polygon and give no triangles
			Assert.Empty(Triangulator.Triangulate(new[] {new Vector3f(0, 0, 0), new Vector3f(1, 1, 1)}, new Vector3f(0, 0, 1)));
		}

		[Fact]
		public void TriangulatesSmallPolygonsAndSkipsCollinearCorners() {
			// a small square whose first corner, at (0.25,0), is collinear and makes no triangle
			Vector2f[] square = {new Vector2f(0.25f, 0), new Vector2f(0.5f, 0), new Vector2f(0.5f, 0.5f), new Vector2f(0, 0.5f), new Vector2f(0, 0)};
			List<Triangle2> triangles = Triangulator.Triangulate(square);
			Assert.Equal(3, triangles.Count);
			Assert.All(triangles, t => Assert.True(Area(t.A, t.B, t.C) > 0));
			// the five corners would give three triangles even without the collinear one, and they
			// add up to the 0.5 x 0.5 area of 0.25
			Assert.Equal(0.25f, triangles.Sum(t => Area(t.A, t.B, t.C)));
			List<Triangle3> triangles3 = Triangulator.Triangulate(square.Select(v => new Vector3f(v.X, v.Y, 0)), new Vector3f(0, 0, 1));
			Assert.Equal(3, triangles3.Count);
			Assert.Equal(0.25f, triangles3.Sum(t => Area(new Vector2f(t.A.X, t.A.Y), new Vector2f(t.B.X, t.B.Y), new Vector2f(t.C.X, t.C.Y))));
		}

		[Theory]
		[InlineData(1, 0.5f, true)]
		[InlineData(3, 1, false)]
		public void TrianglesEnclosePoints(float x, float y, bool inside) {
			// the legs are 4 and 2, so a point is inside when x/4 + y/2 < 1: (1,0.5) gives 0.5,
			// (3,1) gives 1.25
			Assert.Equal(inside, new Triangle2(new Vector2f(0, 0), new Vector2f(4, 0), new Vector2f(0, 2)).Encloses(new Vector2f(x, y)));
			// built at z = 1 and moved to z = 0 with +, and the clone must answer the same
			Triangle3 triangle = new Triangle3(new Vector3f(0, 0, 1), new Vector3f(4, 0, 1), new Vector3f(0, 2, 1)) + new Vector3f(0, 0, -1);
			Assert.Equal(inside, triangle.Encloses(new Vector3f(x, y, 0)));
			Assert.Equal(inside, triangle.Clone().Encloses(new Vector3f(x, y, 0)));
		}

		[Fact]
		public void TriangleNormalFollowsVertexOrder() {
			Vector3f a = new Vector3f(1, 1, 1), b = new Vector3f(3, 1, 1), c = new Vector3f(1, 1, 4);
			// b - a = (2,0,0) and c - a = (0,0,3) have the cross product (0,-6,0), normalized
			// (0,-1,0); swapping b and c flips it
			Near.Equal(new Vector3f(0, -1, 0), new Triangle3WithNormal(new Triangle3(a, b, c)).Normal);
			Near.Equal(new Vector3f(0, 1, 0), new Triangle3WithNormal(new Triangle3(a, c, b)).Normal);
		}
	}
}
