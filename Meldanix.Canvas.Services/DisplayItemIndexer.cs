/*
 * Enumerates the positions of displayed items in a display item list, in an endless cycle.
 * MoveNext always returns true: it wraps to the start and skips entries whose Display flag is
 * false. With Display flags [true, false, true] the positions are 0, 2, 0, 2 and so on. The value
 * writers in DocumentDisplayColumnsHelper cast their extra argument to IEnumerator<int> and
 * advance it once per displayed column.
 */
using System;
using System.Collections.Generic;

using Meldanix.Core;

namespace Meldanix.Canvas.Services
{
    public class DisplayItemIndexer : IEnumerable<int>
    {
        private QueryDisplayItemList _attrs;

        public DisplayItemIndexer(QueryDisplayItemList list)
        {
            _attrs = list;
        }

        public IEnumerator<int> GetEnumerator()
        {
            return new DisplayItemIterator(_attrs);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new DisplayItemIterator(_attrs);
        }

        private class DisplayItemIterator : IEnumerator<int>
        {
            /// <summary>
            /// -1 marks "not started", which Current rejects; the first MoveNext moves it to 0.
            /// </summary>
            private int index = -1;
            private QueryDisplayItemList _attrs;

            public DisplayItemIterator(QueryDisplayItemList attrs)
            {
                this._attrs = attrs;
            }

            public int Current
            {
                get
                {
                    if (index == -1) {
                        throw new InvalidOperationException("MoveNext() was not called.");
                    }
                    return index;
                }
            }

            public void Dispose()
            {
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                // Wrapping here, rather than returning false, is what makes the sequence endless.
                if (++index >= _attrs.Count) {
                    index = 0;
                }
                int steps = 0;
                while (!_attrs[index].Display) {
                    // Counting steps stops the search after a full lap, so a list with no
                    // displayed item throws instead of looping forever.
                    if (++steps > _attrs.Count) {
                        throw new InvalidOperationException("No displayed item.");
                    }
                    if (++index >= _attrs.Count) {
                        index = 0;
                    }
                }

                return true;
            }

            /// <summary>
            /// Rewinding is not supported; build a new iterator through GetEnumerator to start
            /// again.
            /// </summary>
            public void Reset()
            {
                throw new NotSupportedException();
            }
        }
    }
}
