namespace CaldeLia.Math.Graphs {

    /// <summary>
    /// node in a graph
    /// </summary>
    public interface IGraphNode<T> {

        /// <summary>
        /// data the node stands for
        /// </summary>
        T Data { get; }

        /// <summary>
        /// estimates the distance from this node to the node holding data
        /// </summary>
        double EstimateDistance(T data);
    }
}
