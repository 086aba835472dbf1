using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Common.Core.AgendaMinutes;
using System.Collections.Generic;
using Meldanix;

namespace Meldanix.Core.Applications.AgendaMinutes.MeetingTree
{
	/// <summary>An item that is used when building tree structures</summary>
	public class TreeNode
	{
		#region Member Variables

		/// <summary>The backing variable for the Children property</summary>
		private List<TreeNode> _children = new List<TreeNode>();
		/// <summary>The backing variable for the Tree property</summary>
		private Tree _tree = null;
		/// <summary>The backing variable for the ParentNode property</summary>
		private TreeNode _parentNode = null;
		/// <summary>The backing variable for the ParentSection property</summary>
		private AgendaSection _parentSection = null;
		/// <summary>The backing variable for the AgendaItem property</summary>
		private AgendaItem _agendaItem = null;
		/// <summary>The backing variable for the Section property</summary>
		private AgendaSection _section = null;
		/// <summary>The backing variable for the HasItemDecendant property</summary>
		private bool _hasItemDecendant = false;
		/// <summary>The backing variable for the IsHiddenIfNoDecendants property</summary>
		private bool _isHiddenIfNoDecendants = false;
		/// <summary>The backing variable for the IsClosedSession property</summary>
		private bool _isClosedSession = false;

		#endregion

		#region Constructors

		/// <summary>Creates a new instance of a <see cref="TreeNode"/></summary>
		/// <param name="tree">The Tree that own the node</param>
		/// <param name="parentNode">The parent node, if any</param>
		/// <param name="parentSection">The parent section, if any</param>
		internal TreeNode(Tree tree, TreeNode parentNode = null, AgendaSection parentSection = null)
		{
			_tree = tree;
			_parentNode = parentNode;
			_parentSection = parentSection;
		}

		#endregion

		#region Properties

		/// <summary>The tree that owns the node</summary>
		public Tree Tree
		{
			get { return _tree; }
			private set { }
		}

		/// <summary>The parent node, if any</summary>
		public TreeNode ParentNode
		{
			get { return _parentNode; }
		}

		/// <summary>The parent section, if any</summary>
		public AgendaSection ParentSection
		{
			get { return _parentSection; }
		}

		/// <summary>The children of the node</summary>
		public List<TreeNode> Children
		{
			get { return _children; }
		}

		/// <summary>Any child sections</summary>
		public List<TreeNode> ChildSections
		{
			get
			{
				return new List<TreeNode>(
					_children.FindAll(delegate(TreeNode n) { return n.IsSection; }));
			}
		}

		/// <summary>Any child items</summary>
		public List<TreeNode> ChildItems
		{
			get
			{
				return new List<TreeNode>(
					_children.FindAll(delegate(TreeNode n) { return !n.IsSection; }));
			}
		}

		/// <summary>The agenda item, if any</summary>
		public AgendaItem AgendaItem
		{
			get
			{ return _agendaItem; }
			set
			{
				_agendaItem = value;
				ExtractItemProperties();
			}
		}

		/// <summary>The section, if any</summary>
		public AgendaSection Section
		{
			get
			{ return _section; }
			set
			{
				_section = value;
				ExtractSectionProperties();
			}
		}

		/// <summary>Indicates whether there are any decendants that don't have children to them</summary>
		public bool HasItemDecendant
		{
			get { return _hasItemDecendant; }
		}

		/// <summary>Indicates whether the node should be visible if the children list is empty. This is a flag of the section is HideIfEmpty is true.</summary>
		public bool IsHiddenIfNoDecendants
		{
			get { return _isHiddenIfNoDecendants; }
			set { _isHiddenIfNoDecendants = value; }
		}

		/// <summary>Indicates whether the node's session has been closed.</summary>
		public bool IsClosedSession
		{
			get { return _isClosedSession; }
			set { _isClosedSession = value; }
		}

		/// <summary>Indicates whether the node is an agenda item</summary>
		public bool IsAgendaItem
		{
			get { return !IsSection; }
		}

		/// <summary>Indicates whether the node is a section</summary>
		public bool IsSection
		{
			get { return _section != null; }
		}

		/// <summary>Indicates the level of the node in the tree</summary>
		public int Level
		{
			get
			{
				int level = 1;

				TreeNode parent = ParentNode;
				while(parent != null)
				{
					level += 1;
					parent = parent.ParentNode;
				}

				return level;
			}
		}

		/// <summary>The name of the node</summary>
		public string Name
		{
			get
			{
				if (IsSection == false)
				{
					// An empty or null TitleOverride falls back to Title;
					// ConvertTreeNodeToAgendaTree applies the same rule.
					return StringUtils.IsNotNullOrEmpty(AgendaItem.TitleOverride) ? AgendaItem.TitleOverride : AgendaItem.Title;
				}
				return Section.Name;
			}
		}

		/// <summary>Indicates whether the node should be shown when compiling</summary>
		public bool VisibleInCompile
		{
			get
			{
				bool visible = true;
				// Only sections can be hidden; an item node is always visible here, though it can
				// still be dropped as closed.
				if (IsSection == true && IsHiddenIfNoDecendants == true && HasItemDecendant == false)
				{
					visible = false;
				}

				return visible;
			}
		}

		#endregion

		#region Methods

		#region Public

		/// <summary>Adds a section node to the children</summary>
		/// <param name="parentNode">The parent tree node</param>
		/// <param name="parentSection">The parent section, if any</param>
		/// <param name="section">The section to add</param>
		/// <param name="sectionAgendaItem">The agenda item that corresponds to the section</param>
		/// <returns>The newly created tree node</returns>
		public TreeNode AddSection(TreeNode parentNode, AgendaSection parentSection, AgendaSection section, AgendaItem sectionAgendaItem)
		{
			// The node is built for the child, not for this node; this node only passes on its
			// hide and closed flags and takes ownership in Children.
			TreeNode newNode = new TreeNode(_tree, parentNode, parentSection);
			newNode.Section = section;

			// Section is set before AgendaItem so that IsSection is already true and
			// ExtractItemProperties reads the closed flag from the section, not from the item.
			newNode.AgendaItem = sectionAgendaItem;
			// A hidden-if-empty parent makes every child section hidden-if-empty as well, so the
			// flag spreads down the tree but is never cleared.
			UpdateChildIsHiddenIfNoDecendants(newNode);
			// This runs after the setters, since those overwrite IsClosedSession from the section
			// or item; a closed parent then forces the child closed.
			UpdateChildIsClosedSession(newNode);

			Children.Add(newNode);
			return newNode;
		}

		/// <summary>Adds an agenda item node to the children</summary>
		/// <param name="parentNode">The parent tree node</param>
		/// <param name="parentSection">The parent section</param>
		/// <param name="item">The item to add</param>
		/// <returns>The newly created tree node</returns>
		public TreeNode AddAgendaItem(TreeNode parentNode, AgendaSection parentSection, AgendaItem item)
		{
			TreeNode newNode = new TreeNode(_tree, parentNode, parentSection);
			newNode.AgendaItem = item;
			// Marks this node and every ancestor, not the new item node, so only sections above a
			// real item count as having an item descendant.
			NotifyParentageOfItemDecendant();
			UpdateChildIsClosedSession(newNode);

			Children.Add(newNode);
			return newNode;
		}

		/// <summary>Converts the TreeNode to an AgendaTree</summary>
		/// <returns>The newly created AgendaTree</returns>
		public AgendaTree ConvertTreeNodeToAgendaTree()
		{
			AgendaTree newTree = null;

			// A closed or hidden node returns null, and the whole subtree below it is dropped with
			// it.
			if (!IsClosedSession && VisibleInCompile)
			{
				newTree = new AgendaTree();

				// Section details
				if (IsSection == true)
				{
					newTree.ID = Section.ID;
					newTree.Number = Section.Number;
					newTree.Sequence = Section.Sequence;
					newTree.Title = Section.Name;
					newTree.Flags = Section.Flags;
				}
				else
				{
					newTree.ID = AgendaItem.ID;
					newTree.Number = AgendaItem.Number;
					newTree.Sequence = AgendaItem.Sequence;
					newTree.Title = StringUtils.IsNotNullOrEmpty(AgendaItem.TitleOverride) ? AgendaItem.TitleOverride : AgendaItem.Title;
					newTree.Flags = AgendaItem.Flags;
					newTree.ClosedSession = AgendaItem.ClosedSession;
				}

				// General details
				newTree.IsSection = IsSection;
				// Level counts from 1 at a node with no parent, so a child of a root node is level
				// 2.
				newTree.Level = Level;
				if (ParentSection != null)
				{
					newTree.ParentID = ParentSection.ID;
				}

				// Children
				foreach (TreeNode subNode in Children)
				{
					AgendaTree child = subNode.ConvertTreeNodeToAgendaTree();
					if (child != null)
					{
						newTree.Children.Add(child);
					}
				}
			}

			return newTree;
		}

		#endregion

		#region Private

		/// <summary>Used to extract required properties from the item when it is set</summary>
		private void ExtractItemProperties()
		{
			if (IsSection)
			{
				// When a section is set, the section's closed flag wins over the item's, which
				// keeps the section and its item node in agreement.
				_isClosedSession = _section.IsClosedSession;
			}
			else
			{
				// This dereferences the item, so a node with neither a section nor an item would
				// fail here.
				_isClosedSession = _agendaItem.IsClosedSession;
			}
		}

		/// <summary>Used to extract required properties from the section when it is set</summary>
		private void ExtractSectionProperties()
		{
			_isHiddenIfNoDecendants = _section.HideIfEmpty;
			_isClosedSession = _section.IsClosedSession;
		}

		/// <summary>Marks the node and its ancestors as having an item decendant</summary>
		private void NotifyParentageOfItemDecendant()
		{
			_hasItemDecendant = true;
			if (ParentNode != null)
			{
				ParentNode.NotifyParentageOfItemDecendant();
			}
		}

		/// <summary>Notifies a child node if the node should be hidden if it has no children</summary>
		/// <param name="childNode">The node to notify</param>
		private void UpdateChildIsHiddenIfNoDecendants(TreeNode childNode)
		{
			if (IsHiddenIfNoDecendants == true)
			{
				childNode.IsHiddenIfNoDecendants = true;
			}
		}

		/// <summary>Notifies a child node if the session is closed</summary>
		/// <param name="childNode">The node to notify</param>
		private void UpdateChildIsClosedSession(TreeNode childNode)
		{
			if (IsClosedSession)
			{
				childNode.IsClosedSession = true;
			}
		}
		#endregion

		#endregion
	}
}
