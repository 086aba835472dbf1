/*
 * Text layout settings of a document type: the font, lines and characters per page, and form-feed
 * paging.
 */
namespace Meldanix.Core
{
    public interface IDocumentTypeProperties
    {
        long FontID { get; }
        long LinesPerPage { get; }
        long CharactersPerLine { get; }
        bool UseFormFeedsForPageCalculation { get; }
    }
}
