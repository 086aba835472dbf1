/*
 * Lists seven kinds of diagnostic event. None has an explicit value, so they are numbered 0
 * through 6 in declaration order.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics
{
    internal enum F3DiagnosticEventType
    {
        CrawlerLock,
        StoreResults,
        GatherAuxDocInfo,
        DocumentLock,
        FindFilesToConvert,
        RetrieveFilesFromSource,
        ConvertDocument,
    }
}
