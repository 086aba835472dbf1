namespace Meldanix.Common.Core
{
    public enum BatchType
    {
        BATCH_SCAN,
        ScanProcess,
        Scan,
        BATCH_PROCESSOR,
        Scan_Batch,
        Scanning,
        Index,
        Export,
        Import,
        CommittedBatchScan,
        // A batch type the Unity batch service cannot serve.
        Unknown,
    }
}
