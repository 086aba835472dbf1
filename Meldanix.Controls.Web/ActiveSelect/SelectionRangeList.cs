using System;
using System.Collections;
using System.Text;

namespace Meldanix.Controls.Web.ActiveSelect
{
    /// <summary>
    /// A collection of additive selection ranges.
    /// </summary>
    internal class SelectionRangeList
    {
        /// <summary>
        /// Adds an index to existing selection ranges maintained by the
        /// collection.
        /// </summary>
        /// <param name="index">The index to add.</param>
        public void Add(int index)
        {
            // Ranges are kept sorted, never overlapping and never next to each other. m_lows and
            // m_highs index the same ranges by their endpoints.
            SelectionRange range = null;
            int insertionIndex = 0;
            GetRangeAdditionInfo(index, ref range, ref insertionIndex);
            // A null range means the index was already covered, so adding the same index twice
            // changes nothing.
            if (range != null)
            {
                m_lows[range.Low] = range;
                m_highs[range.High] = range;
                m_innerList.Insert(insertionIndex, range);
            }
        }

        public void Clear()
        {
            m_innerList.Clear();
            m_lows.Clear();
            m_highs.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_innerList.GetEnumerator();
        }

        public bool Includes(int index)
        {
            bool result = false;
            for (int i = 0; i < m_innerList.Count && !result; i++)
            {
                SelectionRange range = m_innerList[i] as SelectionRange;
                result = range.Includes(index);
            }
            return result;
        }


        /// <summary>
        /// Returns a string-based representation of the collection of ranges.
        /// </summary>
        /// <returns>a string containing the collection of ranges.</returns>
        public override string ToString()
        {
            // Build a list that looks something like this...
            // [[0, 0], [2, 5], [7, 8], [10, 13]]
            StringBuilder builder = new StringBuilder("[");

            for (int i = 0; i < m_innerList.Count; i++)
            {
                if (i != 0)
                {
                    builder.Append(", ");
                }
                builder.Append(m_innerList[i].ToString());
            }

            builder.Append("]");

            return builder.ToString();
        }

        public SelectionRange this[int index]
        {
            get
            {
                return m_innerList[index] as SelectionRange;
            }
        }

        public int Count
        {
            get
            {
                return m_innerList.Count;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return m_innerList.IsReadOnly;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Traverses the entire set of existing selection ranges and updates the supplied
        /// ranges or removes neighboring ranges and updates as necessary.
        /// </summary>
        /// <param name="index">The index to add with the selection ranges.</param>
        /// <param name="range">A reference to an existing
        /// range upon which the index was added.</param>
        /// <param name="insertionIndex">A reference position in the list
        /// where the updated range should be inserted.  This may be different
        /// that the original position if any pre-existing ranges were removed
        /// as part of the addition process.</param>
        private void GetRangeAdditionInfo(int index, ref SelectionRange range, ref int insertionIndex)
        {
            // Looks for a range that starts just above the index and one that ends just below it.
            // For example, with [0, 2] and [4, 6], adding 3 merges them into [0, 6].
            SelectionRange lower = m_lows[index + 1] as SelectionRange;
            SelectionRange upper = m_highs[index - 1] as SelectionRange;

            if (lower != null)
            {
                if (upper != null)
                {
                    // We have both a lower and upper range so we need to
                    // join them together.
                    range = new SelectionRange(upper.Low, lower.High);

                    m_lows.Remove(lower.Low);
                    m_highs.Remove(upper.High);

                    // The position is taken before any removal. Upper sits just before lower, so
                    // inserting at its old position keeps the list sorted.
                    insertionIndex = m_innerList.IndexOf(upper);

                    m_innerList.Remove(lower);
                    m_innerList.Remove(upper);
                }
                else
                {
                    // The index is not an upper range but we do have a lower range
                    // so replace the lower range with a new low-high range
                    range = new SelectionRange(index, lower.High);

                    // Only the low endpoint changes. The m_highs entry for lower.High is
                    // overwritten with the new range by Add.
                    m_lows.Remove(lower.Low);

                    insertionIndex = m_innerList.IndexOf(lower);

                    m_innerList.Remove(lower);
                }
            }
            else
            {
                if (upper != null)
                {
                    // No lower, but has an upper so put the index
                    // in with the upper
                    range = new SelectionRange(upper.Low, index);

                    m_highs.Remove(upper.High);

                    insertionIndex = m_innerList.IndexOf(upper);

                    m_innerList.Remove(upper);
                }
                else
                {
                    // We don't have either a lower or upper range but
                    // we still may have other ranges in the list (i.e.
                    // this index may fit within an existing range)
                    bool includesIndex = false;
                    // Counts the ranges lying wholly below the index to find the sorted insertion
                    // point. For example, adding 9 to [[0, 0], [2, 5]] gives position 2.
                    for (int i = 0; i < m_innerList.Count && !includesIndex; i++)
                    {
                        SelectionRange existingRange = m_innerList[i] as SelectionRange;
                        includesIndex = existingRange.Includes(index);
                        if (index > existingRange.High)
                        {
                            insertionIndex++;
                        }
                    }
                    // None of the above. Create a new range and insertion index.
                    if (!includesIndex)
                    {
                        range = new SelectionRange(index, index);
                    }
                }
            }
        }

        private ArrayList m_innerList = new ArrayList();
        private Hashtable m_lows = new Hashtable();
        private Hashtable m_highs = new Hashtable();
    }
}
