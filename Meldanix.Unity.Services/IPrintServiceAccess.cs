/*
 * Lists print formats and print queues, with queues available all at once or by IDs or names.
 * Enqueueing a print request returns a PrintJob.
 */
namespace Meldanix.Unity.Services
{
    internal interface IPrintServiceAccess
    {
        PrintJob EnqueuePrintRequest(PrintRequestProperties printRequestProperties);
        PrintFormatList GetPrintFormats();
        PrintQueueList GetPrintQueuesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
        PrintQueueList GetPrintQueues();
    }
}
