/*
 * Holds triangle meshes as flat arrays: three floats per vertex position and normal, two per
 * texture coordinate, four per tangent, and three ushort vertex indices per triangle. Combine
 * packs several meshes into new arrays and shifts their indices. Translate and the two
 * multiplication operators change the arrays of the instance they are given and return it, while
 * Clone copies every array so it can be changed on its own.
 */
using System;
using System.Linq;
using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// used to store information describing multiple triangles
    /// </summary>
    public class GeometryData {
        
        /// <summary>
        /// creates a set of geometry data
        /// </summary>
        public GeometryData(float[] coordinates, float[] normals, float[] textures, float[] tangents, ushort[] faces) {
            // The arrays are stored as given and not copied, so the caller and this instance share
            // them until Clone is used.
            Coordinates = coordinates;
            Normals = normals;
            Textures = textures;
            Faces = faces;
            Tangents = tangents;
        }

        /// <summary>
        /// Vertex coordinates of triangles
        /// </summary>
        public float[] Coordinates { get; private set; }

        /// <summary>
        /// Vertex normals
        /// </summary>
        public float[] Normals { get; private set; }

        /// <summary>
        /// Vertex texture coordinates
        /// </summary>
        public float[] Textures { get; private set; }

        /// <summary>
        /// vertex tangents
        /// </summary>
        public float[] Tangents { get; private set; }

        /// <summary>
        /// Vertex indices of triangle faces
        /// </summary>
        public ushort[] Faces { get; private set; }

        /// <summary>
        /// combines geometry datasets
        /// </summary>
        public static GeometryData Combine(params GeometryData[] geometry) {
            // A first pass adds up the array lengths so that each result array is allocated once
            // at its final size.
            int coordinatecount = 0;
            int normalcount = 0;
            int texturecount = 0;
            int tangentcount = 0;
            int faceindexcount = 0;
            foreach(GeometryData geo in geometry) {
                coordinatecount += geo.Coordinates.Length;
                normalcount += geo.Normals.Length;
                texturecount += geo.Textures.Length;
                tangentcount += geo.Tangents.Length;
                faceindexcount += geo.Faces.Length;
            }

            float[] coordinates = new float[coordinatecount];
            float[] normals = new float[normalcount];
            float[] textures = new float[texturecount];
            float[] tangents = new float[tangentcount];
            ushort[] faces = new ushort[faceindexcount];

            // The counters are reused as write positions for the second pass.
            coordinatecount = 0;
            normalcount = 0;
            texturecount = 0;
            tangentcount = 0;
            faceindexcount = 0;
            foreach(GeometryData geo in geometry) {
                // The vertices already written come before this mesh's vertices, so each of its
                // indices moves up by that count. If the first mesh has 12 coordinate floats (4
                // vertices), the second mesh's index 0 becomes 4.
                int faceoffset = coordinatecount / 3;
                for(int i = 0; i < geo.Faces.Length; ++i) {
                    // The sum is cast to ushort, so all vertices combined must stay within the
                    // ushort range for the indices to stay correct.
                    faces[faceindexcount] = (ushort)(geo.Faces[i] + faceoffset);
                    ++faceindexcount;
                }

                // Copying the coordinates after the indices keeps coordinatecount at this mesh's
                // start while the offset above is worked out.
                Array.Copy(geo.Coordinates, 0, coordinates, coordinatecount, geo.Coordinates.Length);
                coordinatecount += geo.Coordinates.Length;

                Array.Copy(geo.Normals, 0, normals, normalcount, geo.Normals.Length);
                normalcount += geo.Normals.Length;

                Array.Copy(geo.Textures, 0, textures, texturecount, geo.Textures.Length);
                texturecount += geo.Textures.Length;

                Array.Copy(geo.Tangents, 0, tangents, tangentcount, geo.Tangents.Length);
                tangentcount += geo.Tangents.Length;
            }

            return new GeometryData(coordinates, normals, textures, tangents, faces);
        }

        /// <summary>
        /// translates this geometry data
        /// </summary>
        public GeometryData Translate(float x, float y, float z) {
            // Only positions move. Normals and tangents are directions and stay unchanged. The
            // arrays are changed in place and the same instance is returned so calls can be
            // chained.
            for(int i = 0; i < Coordinates.Length; i += 3) {
                Coordinates[i] += x;
                Coordinates[i + 1] += y;
                Coordinates[i + 2] += z;
            }
            return this;
        }

        /// <summary>
        /// creates a new geometry data object from this geometry data
        /// </summary>
        public GeometryData Clone() {
            float[] coordinates = new float[Coordinates.Length];
            float[] normals = new float[Normals.Length];
            float[] textures = new float[Textures.Length];
            // ToArray also makes a separate copy, like the Array.Copy calls around it.
            float[] tangents = Tangents.ToArray();
            ushort[] faces = new ushort[Faces.Length];
            System.Array.Copy(Coordinates, coordinates, Coordinates.Length);
            System.Array.Copy(Normals, normals, Normals.Length);
            System.Array.Copy(Textures, textures, Textures.Length);
            System.Array.Copy(Faces, faces, Faces.Length);
            return new GeometryData(coordinates, normals, textures, tangents, faces);
        }

        /// <summary>
        /// transforms this geometry data
        /// </summary>
        public static GeometryData operator *(GeometryData geometry, Matrix3x3f matrix) {
            // The argument's arrays are changed in place, so multiplying changes the caller's
            // geometry too. Call Clone first to keep the original.
            for(int i = 0; i < geometry.Coordinates.Length; i += 3) {
                matrix.MultiplyVector(geometry.Coordinates, i);
            }
            for(int i = 0; i < geometry.Normals.Length; i += 3) {
                matrix.MultiplyVector(geometry.Normals, i);
            }
            // Tangents are stored four floats apart, so the loop steps by 4.
            for(int i = 0; i < geometry.Tangents.Length; i += 4) {
                matrix.MultiplyVector(geometry.Tangents, i);
            }
            return geometry;
        }

        /// <summary>
        /// transforms this geometry data
        /// </summary>
        public static GeometryData operator *(GeometryData geometry, Matrix4x4f matrix) {
            // Positions are multiplied by the full matrix.
            Matrix4x4fCalculator calc = new Matrix4x4fCalculator();
            for (int i = 0; i < geometry.Coordinates.Length; i += 3) {
                calc.MultiplyVector3(matrix.Values, 0, geometry.Coordinates, i);
            }
            // The matrix is cloned before entries 12, 13 and 14 are zeroed, so matrix.Values
            // itself is not changed. Only normals and tangents use the reduced copy.
            float[] withouttranslation = (float[])matrix.Values.Clone();
            withouttranslation[12] = withouttranslation[13] = withouttranslation[14] = 0;
            for (int i = 0; i < geometry.Normals.Length; i += 3) {
                calc.MultiplyVector3(withouttranslation, 0, geometry.Normals, i);
            }
            for (int i = 0; i < geometry.Tangents.Length; i += 4) {
                calc.MultiplyVector3(withouttranslation, 0, geometry.Tangents, i);
            }
            return geometry;
        }
    }
}
