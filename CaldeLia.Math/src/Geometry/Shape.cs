/*
 * Builds the triangle mesh of a box centered on the origin, moved by a ShapeModifier, as
 * GeometryData. Each face whose direction bit is set in the modifier's Filter adds four vertices
 * and two triangles, written in a fixed order: Z negative, Z positive, Y negative, Y positive, X
 * positive, X negative. Per-array write positions and a running vertex count carry over from one
 * face block to the next. Inverted flips the normals and the triangle winding.
 */
using System;
using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// helper class for creating geometric shapes
    /// </summary>
    public static class Shape {
        /// <summary>
        /// Writes the values one after another starting at offset and returns the index after the
        /// last one written, so the caller can go on from there. It does not check bounds, so the
        /// target array must have room.
        /// </summary>
        static int AddData<T>(T[] array, int offset, params T[] data) {
            foreach(T c in data)
                array[offset++] = c;
            return offset;
        }

        /// <summary>
        /// creates triangles for a box
        /// </summary>
        public static GeometryData Box(float xsize, float ysize, float zsize, ShapeModifier modifier = null) {
            // Without a modifier, the default builds all faces, untranslated and not inverted.
            if(modifier == null)
                modifier = new ShapeModifier();

            // For example, Box(2, 4, 6) gives half sizes 1, 2 and 3, so the box spans -1 to 1 on
            // x, -2 to 2 on y and -3 to 3 on z.
            float halfx = xsize * 0.5f;
            float halfy = ysize * 0.5f;
            float halfz = zsize * 0.5f;
            float halfnx = -halfx;
            float halfny = -halfy;
            float halfnz = -halfz;
            // The translation is added to both the positive and the negative half values, which
            // moves the whole box. With TranslationX 5 and xsize 2, x runs from 4 to 6.
            halfx += modifier.TranslationX;
            halfnx += modifier.TranslationX;
            halfy += modifier.TranslationY;
            halfny += modifier.TranslationY;
            halfz += modifier.TranslationZ;
            halfnz += modifier.TranslationZ;

            // This factor multiplies every normal component, so Inverted points normals into the
            // box.
            float invert = modifier.Inverted ? -1 : 1;

            // The number of set bits in Filter is the number of faces. All array sizes below come
            // from it, so each set direction bit must have a matching block below or the arrays
            // will not be filled.
            int facecount = MathCore.NumberOfSetBits((int)modifier.Filter);

            // Per face: 4 vertices times 3 coordinates gives 12, 4 times 3 normal values gives 12,
            // 4 times 2 texture values gives 8, 4 times 4 tangent values gives 16, and 2 triangles
            // times 3 indices gives 6.
            float[] coordinates = new float[facecount * 12];
            float[] normals = new float[facecount * 12];
            float[] textures = new float[facecount * 8];
            float[] tangents = new float[facecount * 16];
            ushort[] faces = new ushort[facecount * 6];

            int offset = 0;
            int normaloffset = 0;
            int textureoffset = 0;
            int tangentoffset = 0;
            int faceoffset = 0;
            int vertexoffset = 0;

            // Each block below writes its four vertices, normals, texture coordinates and tangents
            // in the same vertex order, so index k refers to the same corner in every array.
            if((modifier.Filter & Direction3.ZNegative) != 0) {

                offset = AddData(coordinates, offset, halfnx, halfny, halfnz,
                    halfx, halfny, halfnz,
                    halfx, halfy, halfnz,
                    halfnx, halfy, halfnz);
                normaloffset = AddData(normals, normaloffset, 0, 0, -1f * invert,
                    0, 0, -1f * invert,
                    0, 0, -1f * invert,
                    0, 0, -1f * invert);
                // Texture coordinates are the face's own two position components, translation
                // included, so they scale with the box size instead of running from 0 to 1.
                textureoffset = AddData(textures, textureoffset, halfnx, halfny,
                    halfx, halfny,
                    halfx, halfy,
                    halfnx, halfy);
                // The fourth tangent component is written as 0 for each vertex.
                tangentoffset = AddData(tangents, tangentoffset, -1, 0, 0, 0,
                    -1, 0, 0, 0,
                    -1, 0, 0, 0,
                    -1, 0, 0, 0);
                // This block always comes first, so its indices are written directly without
                // vertexoffset. Inverted reverses the winding of both triangles.
                if(modifier.Inverted)
                    faceoffset = AddData<ushort>(faces, faceoffset, 0, 1, 3, 1, 2, 3);
                else
                    faceoffset = AddData<ushort>(faces, faceoffset, 0, 2, 1, 0, 3, 2);

                // Each added face moves the base index for the next face's triangles by its four
                // vertices.
                vertexoffset += 4;
            }

            if((modifier.Filter & Direction3.ZPositive) != 0) {
                offset = AddData(coordinates, offset, halfnx, halfny, halfz,
                    halfx, halfny, halfz,
                    halfx, halfy, halfz,
                    halfnx, halfy, halfz);
                normaloffset = AddData(normals, normaloffset, 0, 0, 1f * invert,
                    0, 0, 1f * invert,
                    0, 0, 1f * invert,
                    0, 0, 1f * invert);
                textureoffset = AddData(textures, textureoffset, halfnx, halfny,
                    halfx, halfny,
                    halfx, halfy,
                    halfnx, halfy);
                tangentoffset = AddData(tangents, tangentoffset, 1, 0, 0, 0,
                    1, 0, 0, 0,
                    1, 0, 0, 0,
                    1, 0, 0, 0);
                // From here on, indices are vertexoffset plus the corner number 0 to 3. If Z
                // negative was skipped, this face starts at index 0; otherwise it starts at 4.
                if(modifier.Inverted)
                    faceoffset = AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(2 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)vertexoffset, (ushort)(3 + vertexoffset), (ushort)(2 + vertexoffset));
                else
                    faceoffset = AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(1 + vertexoffset), (ushort)(3 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)(2 + vertexoffset), (ushort)(3 + vertexoffset));

                vertexoffset += 4;
            }
            if((modifier.Filter & Direction3.YNegative) != 0) {
                offset = AddData(coordinates, offset, halfnx, halfny, halfnz,
                    halfx, halfny, halfnz,
                    halfx, halfny, halfz,
                    halfnx, halfny, halfz);
                normaloffset = AddData(normals, normaloffset, 0, -1f * invert, 0,
                    0, -1f * invert, 0,
                    0, -1f * invert, 0,
                    0, -1f * invert, 0);
                // Faces normal to y take their texture coordinates from x and z.
                textureoffset = AddData(textures, textureoffset, halfnx, halfnz,
                    halfx, halfnz,
                    halfx, halfz,
                    halfnx, halfz);
                tangentoffset = AddData(tangents, tangentoffset, 0, 0, -1, 0,
                    0, 0, -1, 0,
                    0, 0, -1, 0,
                    0, 0, -1, 0);
                if(modifier.Inverted)
                    faceoffset = AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(2 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)vertexoffset, (ushort)(3 + vertexoffset), (ushort)(2 + vertexoffset));
                else
                    faceoffset = AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(1 + vertexoffset), (ushort)(3 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)(2 + vertexoffset), (ushort)(3 + vertexoffset));

                vertexoffset += 4;
            }
            if((modifier.Filter & Direction3.YPositive) != 0) {
                // The corners start at the positive x side, so the texture coordinates also start
                // at halfx, keeping each vertex matched to its position.
                offset = AddData(coordinates, offset, halfx, halfy, halfnz,
                    halfnx, halfy, halfnz,
                    halfnx, halfy, halfz,
                    halfx, halfy, halfz);
                normaloffset = AddData(normals, normaloffset, 0, 1f * invert, 0,
                    0, 1f * invert, 0,
                    0, 1f * invert, 0,
                    0, 1f * invert, 0);
                textureoffset = AddData(textures, textureoffset, halfx, halfnz,
                    halfnx, halfnz,
                    halfnx, halfz,
                    halfx, halfz);
                tangentoffset = AddData(tangents, tangentoffset, 0, 0, 1, 0,
                    0, 0, 1, 0,
                    0, 0, 1, 0,
                    0, 0, 1, 0);
                if(modifier.Inverted)
                    faceoffset = AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(2 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)vertexoffset, (ushort)(3 + vertexoffset), (ushort)(2 + vertexoffset));
                else
                    faceoffset = AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(1 + vertexoffset), (ushort)(3 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)(2 + vertexoffset), (ushort)(3 + vertexoffset));

                vertexoffset += 4;
            }
            // Faces normal to x take their texture coordinates from z and y.
            if((modifier.Filter & Direction3.XPositive) != 0) {
                offset = AddData(coordinates, offset, halfx, halfny, halfnz,
                    halfx, halfy, halfnz,
                    halfx, halfy, halfz,
                    halfx, halfny, halfz);
                normaloffset = AddData(normals, normaloffset, 1f * invert, 0, 0,
                    1f * invert, 0, 0,
                    1f * invert, 0, 0,
                    1f * invert, 0, 0);
                textureoffset = AddData(textures, textureoffset, halfnz, halfny,
                    halfnz, halfy,
                    halfz, halfy,
                    halfz, halfny);
                tangentoffset = AddData(tangents, tangentoffset, 0, -1, 0, 0,
                    0, -1, 0, 0,
                    0, -1, 0, 0,
                    0, -1, 0, 0);
                if(modifier.Inverted)
                    faceoffset = AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(2 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)vertexoffset, (ushort)(3 + vertexoffset), (ushort)(2 + vertexoffset));
                else
                    faceoffset = AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(1 + vertexoffset), (ushort)(3 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)(2 + vertexoffset), (ushort)(3 + vertexoffset));

                vertexoffset += 4;
            }
            // This is the last block, so the returned positions and vertexoffset are not needed
            // afterwards.
            if((modifier.Filter & Direction3.XNegative) != 0) {
                AddData(coordinates, offset, halfnx, halfy, halfnz,
                    halfnx, halfny, halfnz,
                    halfnx, halfny, halfz,
                    halfnx, halfy, halfz);
                AddData(normals, normaloffset, -1f * invert, 0, 0,
                    -1f * invert, 0, 0,
                    -1f * invert, 0, 0,
                    -1f * invert, 0, 0);
                AddData(textures, textureoffset, halfnz, halfy,
                    halfnz, halfny,
                    halfz, halfny,
                    halfz, halfy);
                AddData(tangents, tangentoffset, 0, 1, 0, 0,
                    0, 1, 0, 0,
                    0, 1, 0, 0,
                    0, 1, 0, 0);
                if(modifier.Inverted)
                    AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(2 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)vertexoffset, (ushort)(3 + vertexoffset), (ushort)(2 + vertexoffset));
                else
                    AddData(faces, faceoffset, (ushort)vertexoffset, (ushort)(1 + vertexoffset), (ushort)(3 + vertexoffset), (ushort)(1 + vertexoffset), (ushort)(2 + vertexoffset), (ushort)(3 + vertexoffset));
            }
            // When Filter has no bits set, every array has length zero and an empty mesh is
            // returned.
            return new GeometryData(coordinates, normals, textures, tangents, faces);
        }
    }
}
