using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// A dictionary of <see cref="IList&lt;Document&gt;"/> objects, indexed by batch ID.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability","CA1501:AvoidExcessiveInheritance",Justification = "IDictionary<TKey, TValue> requires this.")]
    [SuppressMessage("Microsoft.Maintainability","CA1506:AvoidExcessiveClassCoupling",Justification = "IDictionary<TKey, TValue> requires this.")]
    [SuppressMessage("Microsoft.Design","CA1010:CollectionsShouldImplementGenericInterface",Justification="Implements IDictionary<TKey, TValue>, which in turn implements IGenericCollection")]
    public class DocumentsByBatchIdDictionary 
        : Dictionary<long, IList<Document>>
    {
        /// <summary>
        /// Inserts the given pair of key and value into the dictionary.
        /// If the key already exists, the document will be added to the list
        /// of batch documents with the same batch ID.
        /// </summary>
        /// <param name="batchID">Key by which to index the dictionary.</param>
        /// <param name="documentToAdd">Document to insert as the value in the dictionary.</param>
        internal void AddOrUpdate(long batchID, Document documentToAdd)
        {
            // An existing key keeps its list and gains the document, so documents for one batch
            // accumulate in insertion order.
            if (ContainsKey(batchID))
            {
                this[batchID].Add(documentToAdd);
                return;
            }

            // A batch ID seen for the first time gets a one-element list; no key ever maps to an
            // empty list.
            Add(batchID, new List<Document>() { documentToAdd });
        }
    }
}
