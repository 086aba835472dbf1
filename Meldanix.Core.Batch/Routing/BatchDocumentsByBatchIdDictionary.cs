using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// A dictionary of <see cref="IList&lt;BatchDocument&gt;"/> objects, indexed by batch ID.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability","CA1501:AvoidExcessiveInheritance",Justification = "IDictionary<TKey, TValue> requires this.")]
    [SuppressMessage("Microsoft.Maintainability","CA1506:AvoidExcessiveClassCoupling",Justification = "IDictionary<TKey, TValue> requires this.")]
    [SuppressMessage("Microsoft.Design","CA1010:CollectionsShouldImplementGenericInterface",Justification="Implements IDictionary<TKey, TValue>, which in turn implements IGenericCollection")]
    public class BatchDocumentsByBatchIdDictionary 
        : Dictionary<long, IList<BatchDocument>>
    {
        /// <summary>
        /// Inserts the given pair of key and value into the dictionary.
        /// If the key already exists, the document will be added to the list
        /// of batch documents with the same batch ID.
        /// </summary>
        /// <param name="batchID">Key by which to index the dictionary.</param>
        /// <param name="documentToAdd">The batch document to insert as the value in the dictionary.</param>
        internal void AddOrUpdate(long batchID, BatchDocument documentToAdd)
        {
            // The list stored under an existing key is appended to in place, so any caller holding
            // that list sees the new document; keys are never replaced.
            if (ContainsKey(batchID))
            {
                this[batchID].Add(documentToAdd);
                return;
            }

            // First document for this batch ID starts a new list, so every key always maps to a
            // non-empty list.
            Add(batchID, new List<BatchDocument>() { documentToAdd });
        }
    }
}
