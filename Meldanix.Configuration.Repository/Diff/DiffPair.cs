using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Meldanix.Configuration.Repository.Diff
{
    /// <summary>
    /// Used to represent a left and right compare of an item
    /// </summary>
    public class DiffPair
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Meldanix.Configuration.Repository.Diff.DiffPair"/> class.
        /// This is the primary constructor.  Generally the left or right source will be null.
        /// </summary>
        /// <param name="parent">The parent pair</param>
        /// <param name="left">The left item</param>
        /// <param name="right">The right item</param>
        public DiffPair(DiffPair parent, DiffRepositoryItem left, DiffRepositoryItem right)
            : this(parent, left, right, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Meldanix.Configuration.Repository.Diff.DiffPair"/> class.
        /// </summary>
        /// <param name="parent">The parent pair</param>
        /// <param name="left">The left item</param>
        /// <param name="right">The right item</param>
        /// <param name="configurationDifferent">Does the pair have differences</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public DiffPair(DiffPair parent, DiffRepositoryItem left, DiffRepositoryItem right, bool configurationDifferent)
        {
            // No argument is checked; a pair with both Left and Right null makes
            // RepositoryItemType and GroupKey throw.
            this.Parent = parent;
            this.Left = left;
            this.Right = right;
            this.ConfigurationDifferent = configurationDifferent;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the DiffPair's parent.
        /// </summary>
        public DiffPair Parent { get; private set; }

        /// <summary>
        /// Gets the left source.
        /// </summary>
        /// <value>The left source.</value>
        public DiffRepositoryItem Left { get; private set; }

        /// <summary>
        /// Gets the right source.
        /// </summary>
        /// <value>The right source.</value>
        public DiffRepositoryItem Right { get; private set; }

        /// <summary>
        /// Gets the type of the repository item.
        /// </summary>
        /// <value>The type of the repository item.</value>
        public RepositoryItemType RepositoryItemType
        {
            get
            {
                // Prefers the left side; the right is read only when the item exists on the right
                // alone.
                return this.Left != null ? this.Left.RepositoryItemType : this.Right.RepositoryItemType;
            }
        }

        /// <summary>
        /// Gets the child pairs.
        /// </summary>
        public IEnumerable<DiffPair> Children
        {
            // Children in the order they were added, across all group keys.
            get { return _childList; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pair has some differences.
        /// </summary>
        /// <value><c>true</c> if the pair has configuration differences; otherwise, <c>false</c>.</value>
        public bool ConfigurationDifferent { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the descendant child pairs have differences.
        /// </summary>
        public bool DescendantChildrenHasDifferences { get; internal set; }

        /// <summary>
        /// Gets the <see cref="DiffGroupKey"/> for this pair.
        /// The key is based on the type of the pair.
        /// </summary>
        public DiffGroupKey GroupKey
        {
            // Like RepositoryItemType, needs at least one side to be non-null.
            get { return Left != null ? Left.GroupKey : Right.GroupKey; }
        }

        /// <summary>
        /// Gets a value indicating whether this contains <see cref="IConfigReportItem"/> items on either the left or right.
        /// </summary>
        public bool IsConfigReportItems
        {
            get
            {
                // A missing side counts as matching, so a pair present on one side only is judged
                // by that side alone.
                return
                    (Left == null || (Left != null && Left.Item is IConfigReportItem))
                    &&
                    (Right == null || (Right != null && Right.Item is IConfigReportItem));
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Adds a child pair.
        /// </summary>
        /// <param name="child">The child pair to add.</param>
        public void AddChild(DiffPair child)
        {
            // Each child goes into both the ordered list and its group list; both must stay in
            // step.
            _childList.Add(child);

            List<DiffPair> group;
            // The group key is read twice here, so it must not change between the two reads.
            if (!_groupKey2ChildList.TryGetValue(child.GroupKey, out group))
            {
                group = new List<DiffPair>();
                _groupKey2ChildList.Add(child.GroupKey, group);
            }

            group.Add(child);
        }

        /// <summary>
        /// Gets children by <see cref="DiffGroupKey"/> key.
        /// </summary>
        /// <param name="key">The group key.</param>
        /// <returns>The children that have the specific <see cref="DiffGroupKey"/>.</returns>
        public IEnumerable<DiffPair> GetChildrenByGroupKey(DiffGroupKey key)
        {
            // Returns the stored list itself, not a copy, so casting it back and changing it
            // alters this pair's grouping.
            List<DiffPair> children;
            if (_groupKey2ChildList.TryGetValue(key, out children))
            {
                return children;
            }
            else
            {
                // An unknown key gives an empty sequence, never null.
                return Enumerable.Empty<DiffPair>();
            }
        }

        /// <summary>
        /// Gets the full path to item.
        /// </summary>
        /// <param name="basePath">The base path.</param>
        /// <param name="left"><c>true</c> to search the left item's tree, <c>false</c> to search the right item's tree.</param>
        /// <returns>The full path to the item on the indicated side.</returns>
        public RepositoryPath GetFullPathToItem(RepositoryPath basePath, bool left)
        {
            // Reads the chosen side, so that side must be non-null on this pair and every
            // ancestor.
            Repository repository = left ? Left.Repository : Right.Repository;
            List<IRepositoryItem> items = new List<IRepositoryItem>();
            // Consecutive ancestors with the same item on this side are added only once.
            RepositoryItem last = null;

            DiffPair current = this;
            // Walks from this pair up to the root, so items are collected leaf first.
            while (current != null)
            {
                if (left)
                {
                    if (current.Left.Item != last)
                    {
                        last = current.Left.Item;
                        items.Add(last);
                    }
                }
                else
                {
                    if (current.Right.Item != last)
                    {
                        last = current.Right.Item;
                        items.Add(last);
                    }
                }

                current = current.Parent;
            }

            // Copies the base path so trimming and reversing leave the caller's path unchanged.
            List<IRepositoryItem> basePathItems = basePath != null ? new List<IRepositoryItem>(basePath) : null;
            if (basePathItems != null)
            {
                // Drops the base path's last item when it is the root item just collected, so it
                // does not appear twice.
                if (basePathItems.Count > 0 && basePathItems[basePathItems.Count - 1] == last)
                {
                    basePathItems.RemoveAt(basePathItems.Count - 1);
                }

                // Reversed to leaf-first order to match the collected items before the final
                // reverse.
                basePathItems.Reverse();
                items.AddRange(basePathItems);
            }

            // Turns the whole list to root-first order. Example: base [A, B], pairs C under B:
            // collected [C, B], base trimmed and reversed to [A], combined [C, B, A], reversed [A,
            // B, C].
            items.Reverse();

            return new RepositoryPath(repository, items);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The tag is shown only for pairs that carry a group key.
            if (GroupKey == DiffGroupKey.None)
            {
                // A missing left side shows as "<added>" and a missing right side as "<removed>".
                return String.Format("{0} : {1}", Left != null ? Left.DisplayName : "<added>", Right != null ? Right.DisplayName : "<removed>");
            }
            else
            {
                return String.Format("{0} : {1} (tag: {2})", Left != null ? Left.DisplayName : "<added>", Right != null ? Right.DisplayName : "<removed>", this.GroupKey);
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Both collections are filled only through AddChild, which keeps them in step.
        /// </summary>
        private List<DiffPair> _childList = new List<DiffPair>();
        private Dictionary<DiffGroupKey, List<DiffPair>> _groupKey2ChildList = new Dictionary<DiffGroupKey, List<DiffPair>>();
    }
}
