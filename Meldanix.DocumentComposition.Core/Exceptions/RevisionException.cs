using System;
using System.Text;
using Meldanix.Core;
using Meldanix.Localization;

namespace Meldanix.DocumentComposition.Core.Exceptions
{
    /// <summary>
    /// Exception thrown when a document composition revision unexpectedly finds multiple revision paths.
    /// (e.g. finding Doc 3 of rev 2 of doc 2 or doc 4 of rev 2 of doc 2...)
    /// </summary>
    public class RevisionException : Exception
    {
        internal RevisionException(DocumentList matchingDocuments)
            : base(Strings.GetString("STR_MULTIPLE_REVISION_EXCEPTION"))
        {
            // These are the documents that matched more than one revision path, kept for the
            // caller to inspect.
            MatchingDocuments = matchingDocuments;
        }

        /// <summary>
        /// The list of multiple revision path documents.
        /// </summary>
        public DocumentList MatchingDocuments { get; private set; }
    }
}
