/*
 * Enumerates simple paths by depth-first search: nodes are indexed by ID, edges are grouped by
 * source ID, and Walk extends one shared path and visited set, saving a copy whenever it reaches a
 * target and then searching on past it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core.Routing
{
    /// <summary>
    /// Finds the routes (paths that visit no node twice) from source nodes to target nodes,
    /// following the edges between the given nodes.
    /// </summary>
    public static class RouteBuilder
    {
        public static IReadOnlyCollection<Route> BuildRoutes(IProcessNode source, IReadOnlyCollection<IProcessNode> targets, IReadOnlyCollection<IProcessNode> nodes, IReadOnlyCollection<IProcessEdge> edges)
        {
            return BuildRoutes(new[] { source }, targets, nodes, edges);
        }

        public static IReadOnlyCollection<Route> BuildRoutes(IEnumerable<IProcessNode> sources, IReadOnlyCollection<IProcessNode> targets, IReadOnlyCollection<IProcessNode> nodes, IReadOnlyCollection<IProcessEdge> edges)
        {
            var routes = new List<Route>();
            var targetIDs = new HashSet<long>(targets.Select(node => node.ID));
            var nodesByID = new Dictionary<long, IProcessNode>();
            // Targets are added after nodes, so a target replaces a node that has the same ID.
            foreach (IProcessNode node in nodes.Concat(targets))
            {
                nodesByID[node.ID] = node;
            }
            ILookup<long, long> nextIDs = edges.ToLookup(edge => edge.SourceNodeID, edge => edge.TargetNodeID);
            foreach (IProcessNode source in sources)
            {
                // Each source gets a fresh visited set, so duplicate sources repeat their routes.
                Walk(source, new List<IProcessItem>(), new HashSet<long>(), targetIDs, nodesByID, nextIDs, routes);
            }
            return routes;
        }

        private static void Walk(IProcessNode node, List<IProcessItem> path, HashSet<long> visited, HashSet<long> targetIDs, Dictionary<long, IProcessNode> nodesByID, ILookup<long, long> nextIDs, List<Route> routes)
        {
            path.Add(node);
            visited.Add(node.ID);
            if (targetIDs.Contains(node.ID))
            {
                // Copied because path keeps changing; with edges A→B, B→C, A→C, source A and
                // target C, the routes are A,B,C and then A,C.
                routes.Add(new Route(path.ToList()));
            }
            // Distinct keeps duplicate edges from repeating a route; a node with no outgoing edges
            // yields an empty group.
            foreach (long nextID in nextIDs[node.ID].Distinct())
            {
                if (!visited.Contains(nextID) && nodesByID.TryGetValue(nextID, out IProcessNode next))
                {
                    Walk(next, path, visited, targetIDs, nodesByID, nextIDs, routes);
                }
            }
            // Undone on return, so that other branches may pass through this node again.
            visited.Remove(node.ID);
            path.RemoveAt(path.Count - 1);
        }
    }
}
