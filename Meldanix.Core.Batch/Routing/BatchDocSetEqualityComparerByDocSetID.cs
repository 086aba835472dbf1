namespace Meldanix.Core.Batch.Routing
{
    using System.Collections.Generic;

    /// <summary>
    /// Class to allow checking if two <see cref="BatchDocumentSet"/>
    /// are equal based on the <see cref="BatchDocumentSet.DocumentSetID"/>.
    /// </summary>
    public class BatchDocSetEqualityComparerByDocSetID : IEqualityComparer<BatchDocumentSet>
    {
        /// <inheritdoc/>
        public bool Equals(BatchDocumentSet x, BatchDocumentSet y)
        {
            // Two nulls are not equal under this rule, so null sets never match each other or any
            // set.
            return x != null && y != null && x.DocumentSetID == y.DocumentSetID;
        }

        /// <inheritdoc/>
        public int GetHashCode(BatchDocumentSet obj)
        {
            // Null hashes to 0, so it can be stored without throwing even though it matches
            // nothing.
            return obj == null ? 0 : obj.DocumentSetID.GetHashCode();
        }
    }
}
