using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The flags of a document attached to a form instance (the ufformxattach row's flags column).
    /// </summary>
    [Flags]
    public enum AttachedDocumentFlags : long
    {
        None = 0,
        /// <summary>The attachment was removed from the form; the row stays.</summary>
        Inactive = 1
    }
}
