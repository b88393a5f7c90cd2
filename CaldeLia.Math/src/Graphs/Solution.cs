namespace CaldeLia.Math.Graphs {
    
    /// <summary>
    /// Solution result
    /// </summary>
    public class Solution<T> {

        /// <summary>
        /// Creates a solution result
        /// </summary>
        public Solution(bool solved, T[] nodes) {
            Solved = solved;
            Nodes = nodes;
        }

        /// <summary>
        /// Determines whether the target could be reached
        /// </summary>
        public bool Solved { get; }
        
        /// <summary>
        /// Nodes of the path found
        /// </summary>
        public T[] Nodes { get; }
    }
}
