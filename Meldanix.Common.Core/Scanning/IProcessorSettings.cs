namespace Meldanix.Common.Core.Scanning
{
    /// <summary>
    /// The settings a batch process step runs with: the scan queue and the status step it belongs to.
    /// </summary>
    public interface IProcessorSettings
    {
        long ScanQueueID { get; }
        long StatusStepID { get; }
    }
}
