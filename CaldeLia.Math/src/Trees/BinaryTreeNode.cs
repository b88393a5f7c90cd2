/*
 * Builds a binary tree over a rectangular grid of values. Each cell becomes a unit-sized leaf, and
 * BuildTreeFromGrid repeatedly merges neighbouring pairs along the longer grid side until one root
 * node remains. The merging constructor derives each parent's bounds from its two children,
 * treating X and Y as the node's centre, so a parent covers the area of both children.
 */
using System;

namespace CaldeLia.Math.Trees {
    public class BinaryTreeNode<T> {

        public BinaryTreeNode(float x, float y, float width, float height, T data) {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Data = data;
        }

        /// <summary>
        /// Children with equal X are treated as stacked vertically, otherwise as side by side, and
        /// the parent keeps Data at its default. With left.Y=0, left.Height=1 and right.Height=1,
        /// Height becomes 2 and Y becomes 0-0.5+1=0.5, the midpoint of both cells.
        /// </summary>
        public BinaryTreeNode(BinaryTreeNode<T> left, BinaryTreeNode<T> right) {
            Left = left;
            Right = right;

            if(MathCore.Equals(left.X, right.X)) {
                Width = left.Width;
                Height = left.Height + right.Height;
                X = left.X;
                Y = left.Y - left.Height*0.5f + Height*0.5f;
            } else {
                Width = left.Width + right.Width;
                Height = left.Height;
                X = left.X - left.Width * 0.5f + Width * 0.5f;
                Y = left.Y;
            }
        }

        public float X { get; private set; }

        public float Y { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public T Data { get; private set; }

        public BinaryTreeNode<T> Left { get; set; }

        public BinaryTreeNode<T> Right { get; set; }

        /// <summary>
        /// Expects data to hold at least width*height values in row-major order; if width or height
        /// is zero no node is built and returning nodes[0] throws.
        /// </summary>
        public static BinaryTreeNode<T> BuildTreeFromGrid(T[] data, int width, int height) {
            BinaryTreeNode<T>[] nodes = new BinaryTreeNode<T>[width * height];

            for(int y = 0; y < height; ++y)
                for(int x = 0; x < width; ++x)
                    nodes[y * width + x] = new BinaryTreeNode<T>(x, y, 1, 1, data[y * width + x]);

            while(nodes.Length>1) {
                int newwidth;
                int newheight;
                BinaryTreeNode<T>[] newnodes;
                // Halves the longer side, rounding up: width 3 gives newwidth 2, with columns 0
                // and 1 merged and column 2 carried over unchanged.
                if(width>=height) {
                    newwidth = (int)(width * 0.5 + 0.5);
                    newheight = height;
                    newnodes = new BinaryTreeNode<T>[newwidth * newheight];

                    for(int y = 0; y < height; ++y)
                        for(int x = 0; x < width; x+=2) {
                            // An odd last column has no partner, so it moves up a level as it is.
                            if(x==width-1) {
                                newnodes[y * newwidth + (x >> 1)] = nodes[y * width + x];
                                continue;
                            }

                            BinaryTreeNode<T> left = nodes[y * width + x];
                            BinaryTreeNode<T> right = nodes[y * width + x + 1];

                            newnodes[y* newwidth + (x >> 1)] = new BinaryTreeNode<T>(left, right);
                        }

                } else {
                    newwidth = width;
                    newheight = (int)(height * 0.5f + 0.5f);
                    newnodes = new BinaryTreeNode<T>[newwidth * newheight];

                    for (int y = 0; y < height; y += 2)
                        for (int x = 0; x < width; ++x) {
                            // An odd last row has no partner either and is carried up unchanged.
                            if(y==height-1) {
                                newnodes[(y >> 1) * newwidth + x] = nodes[y * width + x];
                                continue;
                            }

                            BinaryTreeNode<T> left = nodes[y * width + x];
                            BinaryTreeNode<T> right = nodes[(y + 1) * width + x];

                            newnodes[(y >> 1) * newwidth + x] = new BinaryTreeNode<T>(left, right);
                        }

                }
                width = newwidth;
                height = newheight;
                nodes = newnodes;
            }

            return nodes[0];
        }
    }
}
