namespace Meldanix.Common.Core
{
    /// <summary>
    /// The kind of queue a batch document step stands for, kept in its step setting. Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum ScanQueueType : long
    {
        ImportQueue = 1,
        IntelligentCaptureQueue = 2,
    }
}
