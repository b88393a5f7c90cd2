/*
 * Base for a directed, weighted edge whose subclasses supply the weight. Two edges are equal when
 * they have the same runtime type and equal source and target, whatever their weights, so a
 * HashSet of edges holds one edge per node pair and type.
 */
namespace CaldeLia.Math.Graphs {
    public abstract class GraphEdge<T> {
        readonly IGraphNode<T> source;
        readonly IGraphNode<T> target;

        public abstract double Weight { get; }

        protected GraphEdge(IGraphNode<T> source, IGraphNode<T> target) {
            this.source = source;
            this.target = target;
        }

        public IGraphNode<T> Source => source;

        public IGraphNode<T> Target => target;

        public override string ToString() {
            return $"Source: {source}, Target: {target}, Weight: {Weight}";
        }

        protected bool Equals(GraphEdge<T> other) {
            return Equals(source, other.source) && Equals(target, other.target);
        }

        public override bool Equals(object obj) {
            if(ReferenceEquals(null, obj)) return false;
            if(ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so edges of different subclasses between the same
            // two nodes stay distinct.
            if(obj.GetType() != GetType()) return false;
            return Equals((GraphEdge<T>) obj);
        }

        public override int GetHashCode() {
            return ((source?.GetHashCode() ?? 0)*397) ^ (target?.GetHashCode() ?? 0);
        }
    }
}
