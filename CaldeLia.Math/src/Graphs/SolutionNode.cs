using System.Collections.Generic;

namespace CaldeLia.Math.Graphs {
    
    /// <summary>
    /// Node in a solution path
    /// </summary>
    public class SolutionNode<T> {
        private readonly IGraphNode<T> node;
        private readonly List<SolutionNode<T>> next = new List<SolutionNode<T>>();

        /// <summary>
        /// creates a new solution node
        /// </summary>
        public SolutionNode(IGraphNode<T> node, double distance, SolutionNode<T> previous) {
            this.node = node;
            Distance = distance;
            Previous = previous;
        }

        /// <summary>
        /// Node represented by this node
        /// </summary>
        public IGraphNode<T> Node => node;

        /// <summary>
        /// Distance from start
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// Node before this node
        /// </summary>
        public SolutionNode<T> Previous { get; set; }

        /// <summary>
        /// Nodes following this node
        /// </summary>
        public List<SolutionNode<T>> Next => next;

        /// <summary>
        /// returns a string representation of this node
        /// </summary>
        public override string ToString() {
            return $"Node: {node}, Distance: {Distance}";
        }
    }
}
