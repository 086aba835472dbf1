/*
 * Request sent to a conversion server asking it to convert one document.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public class ConvertDocumentRequest
    {
        public long DocumentId { get; set; }

        public long ConversionDiskGroupNum { get; set; }

        public bool OnlyNeedFiles { get; set; }
    }
}
