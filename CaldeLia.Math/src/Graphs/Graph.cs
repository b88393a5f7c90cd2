/*
 * Holds a directed graph as a set of nodes, a set of edges and a map from each source node to its
 * outgoing edges. AddEdge fills all three, RemoveNode takes a node out of all three, and
 * GetNeighbours reads the map.
 */
using System.Collections.Generic;

namespace CaldeLia.Math.Graphs {
    public class Graph<T> {
        readonly HashSet<IGraphNode<T>> nodes=new HashSet<IGraphNode<T>>();
        readonly HashSet<GraphEdge<T>> edges = new HashSet<GraphEdge<T>>();
        /// <summary>
        /// Keyed by source node only, so a node that only ever appears as a target has no entry
        /// until GetNeighbours creates an empty one.
        /// </summary>
        readonly Dictionary<IGraphNode<T>, List<GraphEdge<T>>> edgelookup=new Dictionary<IGraphNode<T>, List<GraphEdge<T>>>();

        public Graph() {
        }

        public Graph(IEnumerable<GraphEdge<T>> edges) {
            foreach (GraphEdge<T> edge in edges)
                AddEdge(edge);
        }

        public void AddEdge(GraphEdge<T> edge) {
            List<GraphEdge<T>> edgelist;
            if (!edgelookup.TryGetValue(edge.Source, out edgelist))
                edgelookup[edge.Source] = edgelist = new List<GraphEdge<T>>();
            edgelist.Add(edge);

            edges.Add(edge);
            nodes.Add(edge.Source);
            nodes.Add(edge.Target);
        }

        public void RemoveNode(IGraphNode<T> node) {
            edgelookup.Remove(node);
            foreach (List<GraphEdge<T>> edgelist in edgelookup.Values)
                edgelist.RemoveAll(e => e.Target.Equals(node));
            edges.RemoveWhere(e => e.Source.Equals(node) || e.Target.Equals(node));
            nodes.Remove(node);
        }

        public IEnumerable<IGraphNode<T>> Nodes => nodes;

        public IEnumerable<GraphEdge<T>> Edges => edges;

        public GraphEdge<T>[] GetNeighbours(IGraphNode<T> node) {
            List<GraphEdge<T>> edgelist;
            // An unknown node gets an empty list stored for it, so the call adds a lookup entry
            // but not a node.
            if (!edgelookup.TryGetValue(node, out edgelist))
                edgelookup[node] = edgelist = new List<GraphEdge<T>>();
            // Returns a copy, so callers can't change the stored list through it.
            return edgelist.ToArray();
        }
    }
}
