/*
 * Keeps repository items in ascending CompareTo order, with no two items comparing equal, by
 * finding each item's slot with a binary search before inserting it. The same search serves Add,
 * Contains, IndexOf and Remove, so all of them match items when CompareTo returns 0, not by
 * reference. Enumeration, the indexer and CopyTo walk the inner list in that sorted order.
 */
using Meldanix.Common.Core.Configuration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Specialized list of repository items guaranteed to ordered sorted every time an item is added
    /// </summary>
    public class RepositoryItemSortedList : IEnumerable<IRepositoryItem>, ICollection<IRepositoryItem>
    {
        /// <summary>
        /// Backing list, kept sorted: Add inserts at the searched slot, and only Remove and Clear
        /// take items out.
        /// </summary>
        private readonly List<IRepositoryItem> _list = new List<IRepositoryItem>();

        public RepositoryItemSortedList()
        {

        }

        public RepositoryItemSortedList(IEnumerable<IRepositoryItem> list)
        {
            // The foreach casts each element to Items.RepositoryItem, so any other IRepositoryItem
            // type throws InvalidCastException; items comparing equal to one already added are
            // dropped by Add.
            foreach (Items.RepositoryItem item in list)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Binary search: on a hit, index is the match and the result is true; on a miss, index is
        /// the slot that keeps order. With items ordered A, C, E and item D, probe 1 (C) compares
        /// greater so imin becomes 2, probe 2 (E) compares less so imax becomes 2, and the result
        /// is index 2 and false. An empty list skips the loop, giving index 0 and false.
        /// </summary>
        private bool TryGetIndexOf(IRepositoryItem item, out Int32 index)
        {
            Int32 compare = -1;
            index = 0;
            int imin = 0;
            int imax = _list.Count;
            while (imin < imax)
            {
                // Computing the midpoint as half the gap plus imin cannot overflow, as imin + imax
                // could.
                index = (imax - imin) / 2 + imin;

                compare = item.CompareTo(this._list[index]);
                if (compare == 0)
                {
                    break;
                }
                else if (compare < 0)
                {
                    imax = index;
                }
                else
                {
                    // When the item sorts after the probe, the slot moves past it, so index is
                    // advanced before imin takes its value and a miss ends on the right insertion
                    // point.
                    index = index + 1;
                    imin = index;
                }
            }
            return compare == 0;
        }

        /// <summary>
        /// Adds the provided item to the list.
        /// </summary>
        /// <param name="item">Item to compare.</param>
        /// <returns>
        /// True if the item is added to the list.
        /// False if the item is already in the list.
        /// </returns>
        public bool Add(IRepositoryItem item)
        {
            Int32 index = 0;
            // Inserting at the miss index keeps _list sorted, and each insert shifts every later
            // item one place.
            if (!TryGetIndexOf(item, out index))
            {
                // if item not found, add at proper index
                _list.Insert(index, item);
                return true;
            }
            //item already exists in the list
            return false;
        }

        public IRepositoryItem this[Int32 index]
        {
            get { return _list[index]; }
        }


        /// <summary>
        /// Return index of matching item
        /// </summary>
        /// <param name="item">Repository item</param>
        /// <returns>Index</returns>
        public Int32 IndexOf(IRepositoryItem item)
        {
            Int32 index;
            if (!TryGetIndexOf(item, out index))
                return -1;
            return index;
        }
        public override string ToString()
        {
            return String.Format("Count = {0}", this.Count);
        }

        #region IEnumerable<RepositoryItem> Members

        public IEnumerator<IRepositoryItem> GetEnumerator()
        {
            return this._list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region ICollection<RepositoryItem> Members

        public int Count
        {
            get { return this._list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }


        /// <summary>
        /// The interface's void Add forwards here and drops the result, so an item comparing equal
        /// to one already stored is ignored without notice.
        /// </summary>
        void ICollection<IRepositoryItem>.Add(IRepositoryItem item)
        {
            this.Add(item);
        }

        public void Clear()
        {
            this._list.Clear();
            // TrimExcess after clearing also gives back the backing array's capacity.
            this._list.TrimExcess();
        }

        public bool Contains(IRepositoryItem item)
        {
            int index;
            return TryGetIndexOf(item, out index);
        }

        public void CopyTo(IRepositoryItem[] array, int arrayIndex)
        {
            // Copies in sorted order with no bounds check of its own; a short array or a bad
            // arrayIndex throws from the assignment partway, after the earlier items are written.
            foreach (var item in Enumerable.Range(0, this.Count))
            {
                array[arrayIndex++] = this[item];
            }
        }

        public bool Remove(IRepositoryItem item)
        {
            Int32 index;
            // Removes the stored item that compares equal, which can be a different instance from
            // the one passed in.
            if (TryGetIndexOf(item, out index))
            {
                _list.RemoveAt(index);
                return true;
            }
            return false;
        }
        #endregion
    }

}
