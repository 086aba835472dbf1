using System;
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of DocumentResultsAdapterBase for .Net to create and return IDocumentAdapters
    /// </summary>
    public class DocumentResultsAdapter : DocumentResultsAdapterBase<DocumentResults>
    {
        /// <summary>
        /// Guards against disposing the wrapped results twice when Dispose is called more than
        /// once.
        /// </summary>
        bool _isDisposed = false;

        /// <summary>
        /// Default constructor for this DocumentResultsAdapter
        /// </summary>
        /// <param name="o"></param>
        public DocumentResultsAdapter(DocumentResults o)
            : base(o)
        {
        }

        /// <summary>
        /// Determines if there are any more document results in this result set
        /// </summary>
        /// <returns>Boolean on if there are more docs in the results set</returns>
        public override bool MoveNext()
        {
            return DataObject.MoveNext();
        }

        /// <summary>
        /// Gets the current document in the result set
        /// </summary>
        /// <returns>An IDocumentAdapter of the current document</returns>
        public override IDocumentAdapter GetCurrent()
        {
            // Wraps the current document in a new adapter on every call; only meaningful after
            // MoveNext has returned true.
            return new DocumentAdapter(DataObject.Current);
        }

        /// <summary>
        /// Disposes of any objects
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // The wrapped results are released only on explicit disposal, not from a finalizer
                // path.
                if (disposing)
                {
                    DataObject.Dispose();
                }

                // Set even when not disposing, so a later explicit Dispose no longer releases the
                // wrapped results.
                _isDisposed = true;
            }
        }
    }
}
