/*
 * Pairs a conversion disk group number with a document number for per-document logging. The extra
 * constructors take both values from a conversion document adapter or from document info.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public class DocumentTrackingInfo
    {
        internal DocumentTrackingInfo(long diskGroupNum, long documentNum)
        {
            DiskGroupNum = diskGroupNum;
            DocumentNum = documentNum;
        }

        internal DocumentTrackingInfo(ConversionDocumentAdapter documentAdapter)
            : this(documentAdapter.ConversionDiskGroupNum, documentAdapter.DocumentId)
        {
        }

        internal DocumentTrackingInfo(ConversionDocumentInfo document)
            : this(document.ConversionDiskGroupNum, document.DocumentID)
        {
        }

        /// <summary>
        /// Both values are fixed at construction.
        /// </summary>
        internal long DiskGroupNum { get; private set; }

        internal long DocumentNum { get; private set; }
    }
}
