using System;

namespace Meldanix.Core.Forms
{
    /// <summary>A form document has no revision with the requested number.</summary>
    public class InvalidFormRevisionException : Exception
    {
        public InvalidFormRevisionException(long documentID, long revisionID)
            : base(string.Format("Document {0} has no revision {1}.", documentID, revisionID))
        {
        }
    }
}
