/*
 * Searches a graph from origin to target and builds a tree of SolutionNode entries whose Distance
 * holds the edge-weight cost from origin. On each step it takes the open node whose estimate to
 * the target is smallest and follows one improving edge from it. When a shorter route to a known
 * node turns up, that node's subtree is moved under the new parent, its distances are lowered and
 * its nodes are reopened. The result is the path to the target, or, if the target was never
 * reached, the path to the recorded node with the smallest estimate to the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CaldeLia.Math.Graphs {

    /// <summary>
    /// A* graph solver
    /// </summary>
    public class GraphSolver : IGraphSolver {
        /// <summary>
        /// Lets GetNearest rank either nodes or edges by their heuristic estimate to the target.
        /// </summary>
        private delegate double GetDistance<in TItem, TNodeData>(TItem item, IGraphNode<TNodeData> node);

        /// <summary>
        /// Computes the shortest path from origin to target
        /// </summary>
        public Solution<T> Solve<T>(IGraphNode<T> origin, IGraphNode<T> target, Graph<T> graph) {
            // visiting collects every node reached at least once. solved is the open set of nodes
            // whose edges are still to be explored.
            HashSet<IGraphNode<T>> visiting = new HashSet<IGraphNode<T>>();
            HashSet<IGraphNode<T>> solved = new HashSet<IGraphNode<T>>();
            // Maps each reached node to its current best tree entry. Previous links lead back to
            // origin, whose Distance is 0.
            Dictionary<IGraphNode<T>, SolutionNode<T>> path = new Dictionary<IGraphNode<T>, SolutionNode<T>>();
            solved.Add(origin);
            visiting.Add(origin);
            path[origin] = new SolutionNode<T>(origin, 0, null);

            // Set once the target is reached, then used to drop edges that cannot lead to a
            // cheaper path.
            double bestdistance = double.MaxValue;

            while (true) {
                // The choice uses only the estimate to the target, not the cost already paid. The
                // loop ends when the open set is empty.
                IGraphNode<T> currentnode = GetNearest(solved, target, DistanceNodeToNode);
                if (currentnode == null)
                    break;
                SolutionNode<T> currentsolution = path[currentnode];

                GraphEdge<T>[] neighbours = graph.GetNeighbours(currentnode);

                // filter neighbours back
                List<GraphEdge<T>> unexploredneighbours = new List<GraphEdge<T>>();
                // The current node stays open while it has useful edges, and only one edge is
                // followed per pass. Its other edges are looked at again on later passes.
                foreach(GraphEdge<T> neighbour in neighbours) {
                    // an edge that can't beat the best path found so far is passed over
                    if(currentsolution.Distance + neighbour.Weight >= bestdistance)
                        continue;
                    // Edges to new nodes are kept. Edges to known nodes are kept only if they give
                    // that node a shorter distance.
                    if(!visiting.Contains(neighbour.Target))
                        unexploredneighbours.Add(neighbour);
                    else {
                        if(currentsolution.Distance + neighbour.Weight < path[neighbour.Target].Distance)
                            unexploredneighbours.Add(neighbour);
                    }
                }

                // A node with nothing left to improve is closed. Propagate can add it back later
                // if its distance drops.
                if (unexploredneighbours.Count == 0) {
                    solved.Remove(currentnode);
                    continue;
                }

                // Of the kept edges, the one whose target estimates nearest to the search target
                // is followed.
                GraphEdge<T> closest = GetNearest(unexploredneighbours, target, DistanceEdgeToNode);

                double nextnodedistance = double.MaxValue;
                if(path.ContainsKey(closest.Target))
                    nextnodedistance = path[closest.Target].Distance;

                double distance = currentsolution.Distance + closest.Weight;

                // For a new node nextnodedistance is double.MaxValue, so any finite distance is
                // accepted. The new entry has no children then, so the large reduction passed to
                // Propagate changes nothing.
                if(distance < nextnodedistance) {
                    SolutionNode<T> node = new SolutionNode<T>(closest.Target, distance, currentsolution);

                    // When a node is re-parented, its old entry leaves its former parent's child
                    // list and its children move under the new entry. This keeps one tree entry
                    // per graph node.
                    if (path.ContainsKey(closest.Target)) {
                        path[closest.Target].Previous.Next.Remove(path[closest.Target]);
                        foreach(SolutionNode<T> followingnode in path[closest.Target].Next) {
                            node.Next.Add(followingnode);
                            followingnode.Previous = node;
                        }
                    }

                    path[closest.Target] = node;
                    // Example: a node moving from distance 10 to 7 lowers each of its descendants
                    // by 3.
                    Propagate(node, nextnodedistance - distance, solved);
                    currentsolution.Next.Add(node);
                }

                // The target is not reopened. Reaching it records the cost of that path as the
                // bound for later edges.
                if(!closest.Target.Equals(target))
                    solved.Add(closest.Target);
                else
                    bestdistance = distance;

                visiting.Add(closest.Target);
            }

            if(path.Count == 0)
                return new Solution<T>(false, new T[0]);

            Stack<SolutionNode<T>> nodes = new Stack<SolutionNode<T>>();

            SolutionNode<T> result;

            // When the target was never reached, the recorded node with the smallest estimate to
            // the target stands in for it, and Solved is returned as false.
            if(!path.ContainsKey(target)) {
                result = path.Values.First();
                double closestdistance = result.Node.EstimateDistance(target.Data);
                foreach(SolutionNode<T> node in path.Values) {
                    double distance = node.Node.EstimateDistance(target.Data);
                    if(distance < closestdistance) {
                        result = node;
                        closestdistance = distance;
                    }
                }
            }
            else
                result = path[target];

            nodes.Push(result);
            // Only origin has Distance 0, so the walk stops there. The stack reverses the order,
            // so the returned nodes run from origin to the end.
            while(result.Distance > 0) {
                result = result.Previous;
                nodes.Push(result);
            }

            return new Solution<T>(path.ContainsKey(target), nodes.Select(s => s.Node.Data).ToArray());
        }

        /// <summary>
        /// Applies the same distance reduction to every descendant, depth first, and reopens each
        /// one so its edges are checked again with the lower cost.
        /// </summary>
        private void Propagate<T>(SolutionNode<T> node, double reduction, HashSet<IGraphNode<T>> solved) {
            foreach(SolutionNode<T> followingnode in node.Next) {
                // the following nodes come nearer by as much, and their edges are looked at again
                followingnode.Distance -= reduction;
                solved.Add(followingnode.Node);
                Propagate(followingnode, reduction, solved);
            }
        }

        private double DistanceNodeToNode<T>(IGraphNode<T> origin, IGraphNode<T> target) {
            return origin.EstimateDistance(target.Data);
        }

        private double DistanceEdgeToNode<T>(GraphEdge<T> origin, IGraphNode<T> target) {
            return origin.Target.EstimateDistance(target.Data);
        }

        /// <summary>
        /// Returns default(TItem), which is null for reference types, when the sequence is empty or
        /// no distance is below double.MaxValue. When distances tie, the first item wins.
        /// </summary>
        private TItem GetNearest<TItem, TNodeData>(IEnumerable<TItem> nodes, IGraphNode<TNodeData> target, GetDistance<TItem, TNodeData> distancemethod) {
            double closestdistance = double.MaxValue;
            TItem closestnode = default(TItem);
            foreach (TItem node in nodes) {
                double distance = distancemethod(node, target);
                if(distance < closestdistance) {
                    closestdistance = distance;
                    closestnode = node;
                }
            }
            return closestnode;
        }
    }
}
