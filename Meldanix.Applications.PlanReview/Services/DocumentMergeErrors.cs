using System.Collections.Generic;

namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// The documents that could not be merged into a plan set, by reason, each recorded by its
    /// name and document ID.
    /// </summary>
    public class DocumentMergeErrors
    {
        public Dictionary<long, string> DocumentsNotFound { get; } = new Dictionary<long, string>();

        public Dictionary<long, string> UnsupportedDocumentTypes { get; } = new Dictionary<long, string>();

        public Dictionary<long, string> DocumentsFailedToMerge { get; } = new Dictionary<long, string>();

        public bool ContainsErrors()
        {
            return DocumentsNotFound.Count > 0 || UnsupportedDocumentTypes.Count > 0 || DocumentsFailedToMerge.Count > 0;
        }

        public void AddDocumentNotFoundError(string name, long documentID)
        {
            DocumentsNotFound[documentID] = name;
        }

        public void AddUnSupportedDocTypeError(string name, long documentID)
        {
            UnsupportedDocumentTypes[documentID] = name;
        }

        public void AddDocuementMergeError(string name, long documentID)
        {
            DocumentsFailedToMerge[documentID] = name;
        }
    }
}
