using System;

namespace Meldanix.Core.Forms
{
    /// <summary>The requested rendition of a form document's revision could not be read.</summary>
    public class InvalidFormRenditionException : Exception
    {
        public InvalidFormRenditionException(long documentID, long revisionID, long renditionID, Exception innerException)
            : base(string.Format("Rendition {2} of revision {1} of document {0} could not be read.", documentID, revisionID, renditionID), innerException)
        {
        }
    }
}
