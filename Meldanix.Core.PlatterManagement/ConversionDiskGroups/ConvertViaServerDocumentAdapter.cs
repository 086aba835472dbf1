/*
 * Plain property holder carrying the document, conversion disk group and files-only flag for
 * dispatch to a server.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class ConvertViaServerDocumentAdapter : IConvertViaServerDocumentAdapter
    {
        public long DocumentId { get; set; }

        public long ConversionDiskGroupNum { get; set; }

        public bool OnlyNeedsFiles { get; set; }
    }
}
