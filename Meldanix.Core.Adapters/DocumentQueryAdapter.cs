using System;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of DocumentQueryAdapterBase for .Net
    /// </summary>
    public class DocumentQueryAdapter : DocumentQueryAdapterBase<DocumentQuery>
    {
        /// <summary>
        /// Default constructor for this DocumentQueryAdapter
        /// </summary>
        /// <param name="o"></param>
        public DocumentQueryAdapter(DocumentQuery o)
            : base(o)
        {
        }

        /// <summary>
        /// Adds doucment type filter to query
        /// </summary>
        /// <param name="typeid"></param>
        public override void AddDocumentType(long typeid)
        {
            // Each Add call forwards straight to the wrapped query, so filters accumulate on it in
            // call order until Execute runs.
            DataObject.AddDocumentType(typeid);
        }

        /// <summary>
        /// Adds date range filter to query
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public override void AddDateRange(DateTime start, DateTime end)
        {
            // Start and end are passed through unchanged; any ordering or inclusiveness rule
            // belongs to the wrapped query.
            DataObject.AddDateRange(start, end);
        }

        /// <summary>
        /// Adds keyword filter to query
        /// </summary>
        /// <param name="ka"></param>
        public override void AddKeyword(Keyword ka)
        {
            DataObject.AddKeyword(ka);
        }

        /// <summary>
        /// Executes the query and returns the document results
        /// </summary>
        /// <returns></returns>
        public override IDocumentResultsAdapter Execute()
        {
            // Each call runs the query again and returns a new results adapter, which the caller
            // must dispose to release the underlying results.
            return new DocumentResultsAdapter(DataObject.Execute());
        }
    }
}
