namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    public static class LoadItemsTempTable
    {
        /// <summary>
        /// Number of document IDs handled in one load block.
        /// </summary>
        public const long LOAD_BLOCK_SIZE = 100000;
    }
}
