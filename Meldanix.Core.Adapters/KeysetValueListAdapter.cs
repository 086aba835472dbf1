using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Represents an adapter for Meldanix.Core.KeysetValueList
    /// </summary>
    public class KeysetValueListAdapter : KeysetValueListAdapterBase<KeysetValueList>
    {
        /// <summary>
        /// Default constructor for this KeysetValueListAdapter
        /// </summary>
        /// <param name="list"></param>
        public KeysetValueListAdapter(KeysetValueList list)
            : base(list)
        {
        }

        /// <summary>
        /// Add keyset value to list adapter
        /// </summary>
        /// <param name="keysetvalue"></param>
        public override void Add(IKeysetValueAdapter keysetvalue)
        {
            // The incoming adapter must wrap a core KeysetValue; the unwrap relies on that type.
            DataObject.Add(keysetvalue.GetDataObject<KeysetValue>());
        }

        /// <summary>
        /// Clears all keyset values from the list
        /// </summary>
        public override void Clear()
        {
            DataObject.Clear();
        }

        /// <summary>
        /// Returns the count of keyset values in this list
        /// </summary>
        public override long Count
        {
            get 
            {
                return DataObject.Count;
            }
        }

        /// <summary>
        /// Removes all duplicate keyset values in this list
        /// </summary>
        public override void RemoveDuplicates()
        {
            // Duplicate detection is left entirely to the wrapped list.
            DataObject.RemoveDuplicates();
        }

        /// <summary>
        /// Get's the enumerator
        /// </summary>
        /// <returns></returns>
        public override IEnumerator<IKeysetValueAdapter> GetEnumerator()
        {
            // Lazy projection; each enumeration creates new value adapters over the current
            // contents.
            IEnumerable<IKeysetValueAdapter> query = DataObject.Select(coreKeysetValue => new KeysetValueAdapter(coreKeysetValue));
            return query.GetEnumerator();
        }
    }
}
