using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of KeysetDataResultsAdapterBase for .Net
    /// </summary>
    public class KeysetDataResultsAdapter : KeysetDataResultsAdapterBase<KeysetDataResults>
    {
        /// <summary>
        /// Default constructor for this KeysetDataResultsAdapter
        /// </summary>
        /// <param name="results"></param>
        public KeysetDataResultsAdapter(KeysetDataResults results)
            : base(results)
        {
        }

        /// <summary>
        /// Gets the enumerator
        /// </summary>
        public override IEnumerator<IKeysetDataAdapter> GetEnumerator()
        {
            // Deferred projection: each enumeration wraps the results again in new adapters, so
            // adapter identity is not stable across passes.
            var query = DataObject.Select(coreKeysetData => new KeysetDataAdapter(coreKeysetData));
            return query.GetEnumerator();
        }
    }
}
