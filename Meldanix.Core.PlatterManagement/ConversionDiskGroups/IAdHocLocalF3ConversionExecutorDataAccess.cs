namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Priority is read from the queue entry, so the document must already be queued.
/// </summary>
internal interface IAdHocLocalF3ConversionExecutorDataAccess
{
    /// <summary>
    /// Gets the priority of a queued document.
    /// </summary>
    /// <param name="documentId">Document ID of the queued document</param>
    /// <returns>Priority of the queued document</returns>
    long GetPriorityForQueuedDocument( long documentId );
}
