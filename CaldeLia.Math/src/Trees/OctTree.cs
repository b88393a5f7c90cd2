/*
 * Sorts items into the leaves of an octree by the point that each item's location provider
 * returns. A leaf that holds more items than the threshold is split among up to eight children,
 * which are created lazily. A lookup from item to its current leaf, kept through ItemChangingNode,
 * lets Remove find an item without searching, and items that raise ItemChanged are placed again by
 * being removed and added. Every change runs under one lock, which the node walks also hold while
 * they are enumerated, and NodeChanged is raised for each node that gains or loses items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaldeLia.Core.Collections;
using CaldeLia.Math.Data;
using CaldeLia.Math.Geometry;

namespace CaldeLia.Math.Trees {

    /// <summary>
    /// simple oct tree
    /// </summary>
    public class OctTree<TItem, TNode> where TNode:OctTreeNode<TItem> {
        readonly bool changingitemtype;  // Tells wheter the implementation of TItem implements IChangingTreeItem

        readonly Func<TItem, Vector3f> locationprovider;
        readonly Func<TNode, Vector3f, Vector3f, TNode> nodecreator;

        /// <summary>
        /// Compared with &gt;, so a leaf may hold exactly threshold items, and one more triggers a
        /// split.
        /// </summary>
        readonly int threshold;

        readonly TNode root;

        readonly object changelock=new object();
        /// <summary>
        /// Remove and Update read an item's leaf from here instead of searching the tree.
        /// </summary>
        readonly ForeachSafeDictionary<TItem, TNode> nodelookup=new ForeachSafeDictionary<TItem, TNode>();

        public event Action<OctTree<TItem,TNode>, TNode> NodeChanged;

        /// <summary>
        /// The handler is copied to a local first, so the null check and the call see the same
        /// delegate.
        /// </summary>
        public void OnNodeChanged(TNode node) {
            Action<OctTree<TItem, TNode>, TNode> handler = NodeChanged;
            if(handler!=null)
                handler(this, node);
        }

        /// <summary>
        /// creates a new <see cref="OctTree{TItem,TNode}"/>
        /// </summary>
        /// <param name="threshold">the max amount of items allowed per node</param>
        /// <param name="locationprovider">provides the location of an item</param>
        public OctTree(int threshold, Func<TItem, Vector3f> locationprovider, Func<TNode, Vector3f, Vector3f, TNode> nodecreator=null) {
            // Checked once on the type argument; when true, every added item is cast to
            // IChangingTreeItem and subscribed.
            changingitemtype = typeof (IChangingTreeItem).IsAssignableFrom(typeof (TItem));

            this.threshold = threshold;
            this.locationprovider = locationprovider;
            if(nodecreator!=null)
                this.nodecreator = nodecreator;
            else {
                // The default needs TNode to have a public constructor taking parent, center and
                // size; the root below is built with it, so a missing constructor fails here.
                this.nodecreator=(parent, center, size) => (TNode)Activator.CreateInstance(typeof(TNode), parent, center, size);
            }
            // Size acts as a half-extent: GetLeaf gives each child half its parent's Size and
            // offsets the child's center by that much, so the root spans roughly minus to plus
            // half of float.MaxValue on each axis.
            root = this.nodecreator(null, Vector3f.Zero, new Vector3f(float.MaxValue * 0.5f, float.MaxValue * 0.5f, float.MaxValue * 0.5f));
        }

        /// <summary>
        /// Overrides should still call the base, since Remove and Update rely on the lookup it
        /// keeps.
        /// </summary>
        protected virtual void ItemChangingNode(TItem item, TNode node) {
            nodelookup[item] = node;
        }

        protected object ChangeLock => changelock;

        public TNode Root => root;

        protected Func<TItem, Vector3f> LocationProvider => locationprovider;

        /// <summary>
        /// the items stored in the tree
        /// </summary>
        public IEnumerable<TItem> Items {
            get {
                // Split nodes have their items cleared, so only leaves are read.
                foreach(TNode leaf in Nodes)
                    if(!leaf.IsSplit)
                        foreach(TItem item in leaf.Items)
                            yield return item;
            }
        }

        /// <summary>
        /// gets the items within the visible frustum
        /// </summary>
        public IEnumerable<TItem> GetVisibleItems(Frustum frustum) {
            foreach (TNode leaf in VisibleNodes(frustum))
                if (!leaf.IsSplit)
                    foreach (TItem item in leaf.Items)
                        yield return item;
        }

        /// <summary>
        /// the tree nodes
        /// </summary>
        IEnumerable<TNode> Nodes {
            get {
                Stack<TNode> nodes = new Stack<TNode>();
                // Inside an iterator the lock stays held across each yield until the enumeration
                // finishes or is disposed, which blocks changes from other threads meanwhile.
                lock(changelock) {
                    nodes.Push(root);

                    while(nodes.Count > 0) {
                        TNode node = nodes.Pop();
                        if(node.IsSplit) {
                            foreach(TNode subnode in node.Nodes)
                                if(subnode != null)
                                    nodes.Push(subnode);
                        }
                        // Children are pushed before their parent is yielded, so the walk is
                        // depth-first with each parent before its children.
                        yield return node;
                    }
                }
            }
        }

        /// <summary>
        /// gets the visible nodes
        /// </summary>
        IEnumerable<TNode> VisibleNodes(Frustum frustum, TNode node) {
            // A node outside the frustum is skipped together with its whole subtree.
            if(frustum.BoxInFrustum(new Box(node.Center, node.Size))) {
                if(node.IsSplit)
                    foreach(TNode subnode in node.Nodes) {
                        if(subnode == null)
                            continue;
                        foreach(TNode visiblenode in VisibleNodes(frustum, subnode))
                            yield return visiblenode;
                    }
                // Children come before their parent, and empty nodes, including split nodes whose
                // items were moved down, are left out.
                if(node.ItemCount > 0) yield return node;
            }
        }

        /// <summary>
        /// gets the visible nodes
        /// </summary>
        public IEnumerable<TNode> VisibleNodes(Frustum frustum) {
            lock(changelock)
                foreach(TNode node in VisibleNodes(frustum, root))
                    yield return node;
        }

        /// <summary>
        /// amount of items in the tree
        /// </summary>
        public int ItemCount {
            get {
                int i = 0;
                foreach(TNode node in Nodes)
                    i += node.ItemCount;
                return i;
            }
        }

        /// <summary>
        /// amount of nodes in the tree
        /// </summary>
        public int NodeCount => Nodes.Count();

        /// <summary>
        /// Adds an item to the tree
        /// </summary>
        /// <param name="item">item to add</param>
        public void Add(TItem item) {
            if(changingitemtype)
                ((IChangingTreeItem) item).ItemChanged += OnItemChanged;

            lock(changelock) {
                Vector3f location = locationprovider.Invoke(item);
                TNode node = GetLeaf(root, location);
                ItemChangingNode(item, node);
                node.AddItem(item);
                OnNodeChanged(node);

                // Split already records the moved items as it goes; this records those in the
                // direct children once more.
                if(node.ItemCount > threshold) {
                    Split(node);
                    foreach(TNode subnode in node.Nodes.OfType<TNode>())
                        foreach(TItem nodeitem in subnode.Items)
                            ItemChangingNode(nodeitem, subnode);
                }
            }
        }

        void OnItemChanged(IChangingTreeItem item) {
            Update((TItem)item);
        }

        internal void Split(TNode node) {
            // items that share one location can't be told apart by splitting
            if(node.Items.Select(locationprovider).Distinct().Count() < 2)
                return;
            // The flag is set first so that GetLeaf, started from this node, descends into a child
            // instead of returning the node itself.
            node.split = true;
            foreach(TItem item in node.Items) {
                TNode lnode = GetLeaf(node, locationprovider.Invoke(item));
                lnode.AddItem(item);
                ItemChangingNode(item, lnode);
                OnNodeChanged(lnode);

                // A child that overflows is split at once, and later items bound for it then
                // descend further through GetLeaf.
                if(!lnode.split && lnode.ItemCount > threshold)
                    Split(lnode);
            }
            // Items are cleared only after the loop, because the loop is still enumerating them.
            node.ClearItems();
            OnNodeChanged(node);
        }

        public TNode GetLeaf(TNode searchroot, Vector3f location) {
            TNode node = searchroot;
            while(node.split) {
                int index = GetIndex(node.Center, location);
                // Children are created only when a location first falls in them, which is why
                // Nodes can hold nulls.
                if(node.Nodes[index]==null) {
                    Vector3f halfsize = node.Size*0.5f;
                    node.Nodes[index] = nodecreator(node, node.Center + GetOffset(halfsize, index), halfsize);
                }
                node = (TNode)node.Nodes[index];
            }
            return node;
        }

        /// <summary>
        /// Each axis sets one bit, X as 1, Y as 2 and Z as 4, with a coordinate equal to the center
        /// counting as the upper side; for center (0,0,0) and location (1,-1,2) the index is 1+4 =
        /// 5.
        /// </summary>
        public static int GetIndex(Vector3f center, Vector3f location) {
            int index = 0;
            if(location.X >= center.X)
                index += 1;
            if(location.Y >= center.Y)
                index += 2;
            if(location.Z >= center.Z)
                index += 4;
            return index;
        }

        /// <summary>
        /// Uses the same bit layout as GetIndex, so index 5 gives the offset (+x, -y, +z) of the
        /// half-size.
        /// </summary>
        Vector3f GetOffset(Vector3f halfsize, int index) {
            switch (index)
            {
                case 0: return new Vector3f(-halfsize.X, -halfsize.Y, -halfsize.Z);
                case 1: return new Vector3f(halfsize.X, -halfsize.Y, -halfsize.Z);
                case 2: return new Vector3f(-halfsize.X, halfsize.Y, -halfsize.Z);
                case 3: return new Vector3f(halfsize.X, halfsize.Y, -halfsize.Z);
                case 4: return new Vector3f(-halfsize.X, -halfsize.Y, halfsize.Z);
                case 5: return new Vector3f(halfsize.X, -halfsize.Y, halfsize.Z);
                case 6: return new Vector3f(-halfsize.X, halfsize.Y, halfsize.Z);
                case 7: return new Vector3f(halfsize.X, halfsize.Y, halfsize.Z);
                default: throw new InvalidOperationException("Invalid index for octtree");
            }
        }

        /// <summary>
        /// removes an item from the tree
        /// </summary>
        /// <param name="item">item to remove</param>
        public virtual void Remove(TItem item) {
            lock(changelock) {
                // Split flags and emptied nodes stay as they are after a removal, so the tree
                // never merges nodes.
                var node = nodelookup[item];
                node.RemoveItem(item);
                nodelookup.Remove(item);
                if(changingitemtype)
                    ((IChangingTreeItem) item).ItemChanged -= OnItemChanged;
                OnNodeChanged(node);
            }
        }

        /// <summary>
        /// updates the item within the tree
        /// </summary>
        /// <param name="item">item to update</param>
        void Update(TItem item) {
            lock(changelock) {
                // When the item's leaf is unchanged, NodeChanged is raised here as well; the item
                // is then removed and added either way, and because the lock is reentrant, Remove
                // and Add can take it again.
                if(GetLeaf(root, locationprovider.Invoke(item)) == nodelookup[item]) {
                    OnNodeChanged(nodelookup[item]);
                }
                Remove(item);
                Add(item);
            }
        }
    }
}
