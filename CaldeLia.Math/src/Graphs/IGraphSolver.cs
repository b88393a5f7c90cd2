namespace CaldeLia.Math.Graphs {

    /// <summary>
    /// finds paths through graphs
    /// </summary>
    public interface IGraphSolver {

        /// <summary>
        /// Computes the shortest path from origin to target
        /// </summary>
        Solution<T> Solve<T>(IGraphNode<T> origin, IGraphNode<T> target, Graph<T> graph);
    }
}
