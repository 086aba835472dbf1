using System;

namespace Meldanix.Core.Forms
{
    /// <summary>The rendition read for a form is not a Unity Form's (its file type is not a form's).</summary>
    public class RetrievedDocumentNotFormException : Exception
    {
        public RetrievedDocumentNotFormException(long documentID, long revisionID, long renditionID)
            : base(string.Format("Rendition {2} of revision {1} of document {0} is not a Unity Form.", documentID, revisionID, renditionID))
        {
        }
    }
}
