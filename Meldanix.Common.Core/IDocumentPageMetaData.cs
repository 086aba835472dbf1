/*
 * Page metadata of a rendition that can be saved or deleted, each reporting success.
 */
namespace Meldanix.Common.Core
{
    public interface IDocumentPageMetaData
    {
        bool Delete(Meldanix.IRendition rendition);
        long Page { get; set; }
        bool Save(Meldanix.IRendition retVal);
    }
}
