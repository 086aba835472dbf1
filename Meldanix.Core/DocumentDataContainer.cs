/*
 * Bundles a rendition with its document properties; the constructor sets both, while PageData
 * stays null until a caller assigns it.
 */
namespace Meldanix.Core
{
    internal class DocumentDataContainer
    {
        public PageData PageData { get; set; }
        public Rendition Rendition { get; set; }
        public IGetDocumentProperties Properties { get; set; }

        public DocumentDataContainer(Rendition rend, IGetDocumentProperties props)
        {
            Rendition = rend;
            Properties = props;
        }
    }
}
