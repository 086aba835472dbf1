using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.WorkView.Core.Guards;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Helpers over any sequence. Each member first checks that T implements the required
    /// interface, and enumerates the source again on every call.
    /// </summary>
    public class CoreObjectListUtility<T> where T: class
    {
        public CoreObjectListUtility(IEnumerable<T> source)
        {
            _source = source;
        }

        /// <summary>
        /// Returns a CoreObjectList of type T sorted by Sequence Id
        /// </summary>
        public Common.Core.CoreObjectList<T> SortBySequenceID()
        {
            WVGuard.VerifyTypeImplementsInterface<T>(typeof(ISequencable));

            List<T> items = new List<T>();
            foreach (T item in _source)
            {
                items.Add(item);
            }

            // List.Sort is not stable, so items with equal Sequence may come out in any order.
            items.Sort(_sequenceComparer);
            return new Common.Core.CoreObjectList<T>(items);
        }

        /// <summary>
        /// Returns an array of DataAddresses for the objects in this data list
        /// </summary>
        public string[] DataAddresses
        {
            get
            {
                WVGuard.VerifyTypeImplementsInterface<T>(typeof(IDataAddress));

                int i = 0;
                // Count() plus the foreach enumerate the source twice, so the source must yield
                // the same items both times.
                string[] dataAddresses = new string[_source.Count()];

                foreach (T item in _source)
                {
                    IDataAddress candidate = (IDataAddress)item;
                    dataAddresses[i++] = candidate.DataAddress;
                }

                return dataAddresses;
            }
        }

        /// <summary>
        /// Searches the list for the given dotted address
        /// </summary>
        /// <param name="dottedAddress">The dotted address to search for</param>
        public T FindByDottedAddress(string dottedAddress)
        {
            WVGuard.VerifyTypeImplementsInterface<T>(typeof(IDataAddress));

            foreach (T item in _source)
            {
                IDataAddress candidate = item as IDataAddress;
                // Ordinal, case-sensitive match, returning the first hit. Returns null when
                // nothing matches.
                if (candidate.DataAddress == dottedAddress)
                {
                    return item;
                }
            }
            return null;
        }

        private class SequenceComparer : IComparer<T>
        {
            /// <summary>
            /// Compares two objects and returns a value indicating whether one
            /// is less than, equal to, or greater than the other.
            /// </summary>
            /// <param name="itemX">The first object to compare.</param>
            /// <param name="itemY">The second object to compare.</param>
            /// <returns>
            /// A signed integer that indicates the relative values of x and y,
            /// as shown in the following table.
            ///
            /// -- Value 				-- Meaning
            /// Less than zero		    x is less than y
            /// Zero					x equals y.
            /// Greater than zero		x is greater than y.
            /// </returns>
            public int Compare(T itemX, T itemY)
            {
                ISequencable a = itemX as ISequencable;
                ISequencable b = itemY as ISequencable;
                // Items that are not ISequencable sort after all sequenced ones.
                if ((a == null) && (b == null))
                {
                    return 0;
                }

                if (a == null)
                {
                    return 1;
                }

                if (b == null)
                {
                    return -1;
                }

                return (a.Sequence.CompareTo(b.Sequence));
            }
        }

        private static SequenceComparer _sequenceComparer = new SequenceComparer();

        private IEnumerable<T> _source;
    }
}
