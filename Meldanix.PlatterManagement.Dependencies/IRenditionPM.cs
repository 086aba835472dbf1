/*
 * Ties a document and file type to the page list of that rendition.
 */
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Dependencies
{
    public interface IRenditionPM
    {
        long DocumentID { get; }
        long FileTypeID { get; }

        List<IDocumentPagePM> GetPages();
    }
}
