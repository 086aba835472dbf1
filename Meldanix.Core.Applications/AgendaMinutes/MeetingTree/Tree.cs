/*
 * Builds an in-memory tree of one meeting outline from flat lists of agenda sections and agenda
 * items. BuildTrunk makes a root node for each section whose ParentID is 0. BuildBranch then
 * recurses into each section, adding its child sections and its items in one merged Sequence
 * order. Every node is also registered in a NodeDictionary, keyed by whether it is a section or an
 * item plus its ID, which supports lookup by ID and records whether any node is a closed session.
 * ConvertToAgendaTreeObject walks the root nodes to produce an AgendaTree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Core.Applications.AgendaMinutes.MeetingTree
{
   public class Tree
    {
		/// <summary>
		/// Index of every node placed in the tree, filled only while BuildTrunk and BuildBranch
		/// run. A tree made with the parameterless constructor has an empty index.
		/// </summary>
		private readonly NodeDictionary _treeNodeDictionary = new NodeDictionary();

		/// <summary>
		/// Top-level section nodes in ascending Sequence order. Each holds its own descendants.
		/// </summary>
		public List<TreeNode> RootNodes { get; } = new List<TreeNode>();

		/// <summary>
		/// Leaves RootNodes and the node index empty, so GetSectionNode and GetItemNode throw on
		/// this instance until it is otherwise populated.
		/// </summary>
		public Tree()
        {
            // Used for serialization/deserialization
        }

        /// <summary>
        /// Loads the section and item lists for the given meeting and outline type, then builds the
        /// tree from them.
        /// </summary>
        public Tree(Session session, long meetingId, OutlineType outlineType)
        {
            AgendaSectionList agendaSections = Meeting.GetAgendaSectionList(session, meetingId, outlineType);
            AgendaItemList agendaItems = Meeting.GetAgendaItemList(session, meetingId, outlineType);

            BuildTrunk(agendaSections, agendaItems);
        }

        public Tree(AgendaSectionList sections, AgendaItemList items)
        {
            BuildTrunk(sections, items);
        }

		/// <summary>
		/// True once any node added to the index reported IsClosedSession. The flag is never
		/// cleared.
		/// </summary>
		public bool ContainsClosedSession => _treeNodeDictionary.ContainsClosedSession;

		/// <summary>
		/// Creates a new root AgendaTree and attaches the converted subtree of each root node in
		/// order. Roots whose conversion returns null are left out.
		/// </summary>
		public AgendaTree ConvertToAgendaTreeObject()
        {
            var agendaTree = new AgendaTree();

            foreach (TreeNode treeNode in RootNodes) 
            {
                AgendaTree child = treeNode.ConvertTreeNodeToAgendaTree();
                if (child != null)
                    agendaTree.Children.Add(child);
            }

            return agendaTree;
        }

		/// <summary>
		/// Throws ArgumentOutOfRangeException when the section ID is not in this tree, rather than
		/// returning null.
		/// </summary>
		public TreeNode GetSectionNode(long sectionId)
		{
			return _treeNodeDictionary.GetSectionNode(sectionId);
		}

		public TreeNode GetItemNode(long agendaItemId)
		{
			return _treeNodeDictionary.GetItemNode(agendaItemId);
		}

		// This function does NOT build subordinate maintained section data for slave meetings (no need to)
        public static Tree GetTreeContainingSection(Session session, long sectionId) 
        {
			// Finds the meeting and outline type that own the section, then builds the full tree
			// for that outline. The result holds every section of the outline, not just the
			// requested one.
			var agendaOutline = AgendaOutline.GetBySectionId(session, sectionId);
			
			return new Tree(session, agendaOutline.MeetingID, agendaOutline.OutlineType);
        }

		// This function does NOT build subordinate maintained section data for slave meetings (no need to)
        public static Tree GetTreeContainingItem(Session session, long itemId) 
        {
			var agendaOutline = AgendaOutline.GetByItemId(session, itemId);
			
			return new Tree(session, agendaOutline.MeetingID, agendaOutline.OutlineType);
        }

        private void BuildTrunk(AgendaSectionList sections, AgendaItemList items)
        {
            // ParentID 0 marks a top-level section. Its children are found later by matching
            // ParentID to its ID.
            foreach (var section in GetChildSections(sections, 0))
            {
                // Sections have agenda item record
                AgendaItem agendaItem = GetSectionAgendaItem(items, section.ID);

                // Root nodes are created with null for both trailing constructor arguments.
                // Section and AgendaItem must be set before AddNode, which reads them to build the
                // key.
                var treeNode = new TreeNode(this, null, null)
                {
                    Section = section,
                    AgendaItem = agendaItem
                };

                RootNodes.Add(treeNode);
				_treeNodeDictionary.AddNode(treeNode);

                BuildBranch(sections, items, treeNode, section);
            }

        }

        private void BuildBranch(AgendaSectionList sections, AgendaItemList items, TreeNode parentNode, AgendaSection parentSection)
        {
            // SortedList enumerates in ascending key order, so sections and items under this
            // parent come back interleaved by Sequence.
            foreach (DictionaryEntry child in GetChildrenOrdered(sections, items, parentSection.ID))
            {
                // Each staged value is either an AgendaSection or an AgendaItem. Only sections
                // recurse, so the recursion depth equals the section nesting depth.
                if(child.Value is AgendaSection)
                {
                    var section = (AgendaSection)child.Value;

                    // Sections have agenda item record
                    AgendaItem agendaItem = GetSectionAgendaItem(items, section.ID);

                    TreeNode childNode = parentNode.AddSection(parentNode, parentSection, section, agendaItem);
					_treeNodeDictionary.AddNode(childNode);

                    BuildBranch(sections, items, childNode, section);
                }
                else
                {
                    var item = (AgendaItem)child.Value;
                    // Items are leaves and get no BuildBranch call.
                    TreeNode childNode = parentNode.AddAgendaItem(parentNode, parentSection, item);
					_treeNodeDictionary.AddNode(childNode);
                }

            }
        }

        /// <summary>
        /// Merges the child sections and items of one section into a single SortedList keyed by
        /// sequence. Sections are staged first, so on a tie the item moves to the next free key.
        /// For example, sections with Sequence 1 and 2 and items with Sequence 2 and 3 get keys 1,
        /// 2, 3 and 4. The item with 2 is bumped to 3, and that pushes the item with 3 to 4.
        /// </summary>
        private static SortedList GetChildrenOrdered(AgendaSectionList sections, AgendaItemList items, long sectionID)
        {
            var staged = new SortedList();

            var childSections = GetChildSections(sections, sectionID);
            foreach (var cs in childSections)
                staged.Add(GetNextSequence(staged, cs.Sequence), cs);

            var agendaItems = GetAgendaItems(items, sectionID);
            foreach (var ai in agendaItems)
                staged.Add(GetNextSequence(staged, ai.Sequence), ai);

            return staged;
        }

        private static IEnumerable<AgendaSection> GetChildSections(AgendaSectionList sections, long parentSectionID) 
        {
            // OrderBy is a stable sort, so sections with equal Sequence keep their list order.
            return sections.Where(section => section.ParentID == parentSectionID).OrderBy(section => section.Sequence);
        }

        private static IEnumerable<AgendaItem> GetAgendaItems(AgendaItemList items, long sectionID)
        {
            // Excludes IsSection records, because those stand for the sections themselves rather
            // than for items inside them.
            return items.Where(item => item.SectionID == sectionID && !item.IsSection).OrderBy(item => item.Sequence);
        }

        // Find the agenda item record for a section
        private static AgendaItem GetSectionAgendaItem(AgendaItemList items, long sectionID)
        {
            // Returns null when a section has no IsSection record. The section node is then built
            // with a null AgendaItem.
            return items.FirstOrDefault(item => item.SectionID == sectionID && item.IsSection);
        }

        // Find the first free sequence key at or after the given sequence
        private static long GetNextSequence(SortedList list, long sequence)
        {
            // Steps up one at a time until the key is free. For example, with keys 4 and 5 taken,
            // a sequence of 4 yields 6.
            long nextSequence = sequence;
            while (list.ContainsKey(nextSequence))
                nextSequence++;

            return nextSequence;
        }

		private class NodeDictionary
		{
			/// <summary>
			/// The prefixes keep section and item IDs in separate key spaces, so section 5 and item
			/// 5 become the distinct keys "S5" and "I5".
			/// </summary>
			private const string SECTION_PREFIX = "S";
			private const string ITEM_PREFIX = "I";

			private readonly Dictionary<string, TreeNode> _nodeDictionary = new Dictionary<string, TreeNode>();

			public bool ContainsClosedSession { get; private set; }

			internal void AddNode(TreeNode node)
			{
				if (node.IsSection)
				{
					// Dictionary.Add throws ArgumentException on a duplicate key, so building
					// fails if the same section or item ID is reached twice.
					_nodeDictionary.Add($"{SECTION_PREFIX}{node.Section.ID}", node);
				}
				else
				{
					_nodeDictionary.Add($"{ITEM_PREFIX}{node.AgendaItem.ID}", node);
				}

				if (node.IsClosedSession)
				{
					ContainsClosedSession = true;
				}
			}

			public TreeNode GetSectionNode(long sectionId)
			{
				TreeNode node;

				if (_nodeDictionary.TryGetValue($"{SECTION_PREFIX}{sectionId}", out node))
				{
					return node;
				}
				else
				{
					throw new ArgumentOutOfRangeException("Section not found in tree");
				}
			}

			public TreeNode GetItemNode(long itemId)
			{
				TreeNode node;

				if (_nodeDictionary.TryGetValue($"{ITEM_PREFIX}{itemId}", out node))
				{
					return node;
				}
				else
				{
					throw new ArgumentOutOfRangeException("Item not found in tree");
				}
			}
		}
	}
}
