using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core.AgendaMinutes {
    /// <summary>
    /// A node of a meeting's agenda: a section or an item, with the nodes under it.
    /// </summary>
    public class AgendaTree {
        public string Title { get; set; }
        public long ID { get; set; }
        public long ParentID { get; set; }
        /// <summary>The depth of the node: 1 for a node under no section.</summary>
        public int Level { get; set; }
        public long Flags { get; set; }
        public bool IsSection { get; set; }
        public long Sequence { get; set; }
        public string Number { get; set; }
        public bool IsClosedSession { get; set; }
        public List<AgendaTree> Children { get; set; } = new List<AgendaTree>();
        public object Value { get; set; }
        public long ClosedSession { get; set; }

        /// <summary>
        /// Links flat nodes into a tree under a new root: a node with ParentID 0 goes under the
        /// root, any other under the section whose ID is its ParentID; a node whose section is not
        /// in the list is left out. Nodes keep their order in the list, and each gets its depth as
        /// Level.
        /// </summary>
        public static AgendaTree BuildTree(IEnumerable<AgendaTree> nodes) {
            List<AgendaTree> list = nodes.ToList();
            AgendaTree root = new AgendaTree();
            AddChildren(root, list, 0, 1);
            return root;
        }

        private static void AddChildren(AgendaTree parent, List<AgendaTree> nodes, long parentId, int level) {
            foreach (AgendaTree node in nodes.Where(n => n.ParentID == parentId)) {
                node.Level = level;
                parent.Children.Add(node);
                if (node.IsSection) {
                    AddChildren(node, nodes, node.ID, level + 1);
                }
            }
        }
    }
}
