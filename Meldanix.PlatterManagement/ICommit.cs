/*
 * Commits renditions, documents and single pages, with one method for each level.
 */
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement
{
    public interface ICommit
    {
        void CommitRendition(IRenditionPM rendition);
        void CommitDocument(IDocumentPM document);
        void CommitPage(IDocumentPagePM page);
    }
}
