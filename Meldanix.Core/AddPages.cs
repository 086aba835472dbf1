using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Marks on a page that more pages are to be added before or after it. These are bits of the
    /// page's imagetype (see <see cref="DocumentPage.AddPagesBefore"/>) and the attribute values
    /// of the page updates given to <see cref="Document.UpdateDocumentAddPageLocations"/>.
    /// </summary>
    [Flags]
    public enum AddPages : long
    {
        AddPagesBefore = 1L << 16,
        AddPagesAfter = 1L << 17,
    }
}
