/*
 * Holds the non-primary query elements of one query in a hash set, with the primary element kept
 * apart. Each newly added element that has no primary of its own is pointed at this set's primary.
 * SetContext copies a clause's context to the primary and to every held element. Enumeration
 * yields only the held elements, without the primary, in hash-set order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Core
{
    internal class QueryElementSet : IEnumerable<IQueryElement>
    {
        private IQueryElement _primary;
        private HashSet<IQueryElement> _elements;

        internal QueryElementSet(IQueryElement primary)
        {
            _primary = primary;
            _elements = new HashSet<IQueryElement>();
        }


        internal IQueryElement PrimaryElement
        {
            get { return _primary; }
        }

        internal void Clear()
        {
            // Only the held elements are removed; the primary element stays.
            _elements.Clear();
        }

        internal void Add(IQueryElement element)
        {
            // A duplicate, judged by the element's Equals and GetHashCode, is dropped, and its
            // PrimaryElement is left as it was.
            if (_elements.Add(element))
            {
                if (element.PrimaryElement == null)
                {
                    element.PrimaryElement = _primary;
                }
            }
        }

        internal void SetContext(QueryClauseDescription desc)
        {
            _primary.Context = desc.Context;
            foreach (IQueryElement iselement in _elements)
            {
                iselement.Context = desc.Context;
            }
        }

        #region IEnumerable<IQueryElement> Members

        public IEnumerator<IQueryElement> GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        #endregion
    }

}
