/*
 * Base for a node of OctTree: it keeps the node's parent, center, half-extent size and eight child
 * slots, while subclasses decide how items are stored. Child slots stay null until GetLeaf fills
 * them, indexed by the bit layout of OctTree.GetIndex.
 */
using System.Collections.Generic;
using CaldeLia.Math.Data;

namespace CaldeLia.Math.Trees {
    public abstract class OctTreeNode<T> {
        readonly OctTreeNode<T> parent;

        readonly Vector3f center;
        readonly Vector3f size;

        /// <summary>
        /// Set true by OctTree's Split; neither Split nor Remove ever resets it.
        /// </summary>
        internal bool split;
        readonly OctTreeNode<T>[] nodes=new OctTreeNode<T>[8];

        public abstract IEnumerable<T> Items { get; }

        public abstract int ItemCount { get; }

        public abstract void ClearItems();

        public abstract void AddItem(T item);

        public abstract void RemoveItem(T item);

        protected OctTreeNode(OctTreeNode<T> parent, Vector3f center, Vector3f size) {
            this.parent = parent;
            this.center = center;
            this.size = size;
        }

        public OctTreeNode<T> Parent => parent;

        public Vector3f Center => center;

        public Vector3f Size => size;

        /// <summary>
        /// Returns the live array, so writes through it change the tree; GetLeaf attaches new
        /// children this way.
        /// </summary>
        public OctTreeNode<T>[] Nodes => nodes;

        /// <summary>
        /// determines if the node is split
        /// </summary>
        public bool IsSplit => split;
    }

}
