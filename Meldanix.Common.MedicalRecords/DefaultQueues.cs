namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// IDs of the queues every medical records system has: the default coding queue (the one
    /// CodingQueue.GetDefaultQueue reads), which Workflow coding charts stand in.
    /// </summary>
    public enum DefaultQueues : long
    {
        CodingQueueID = 100
    }
}
