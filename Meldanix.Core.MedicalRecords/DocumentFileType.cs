namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The file types of medical records documents that the deficiency views treat apart.
    /// </summary>
    internal static class DocumentFileType
    {
        public const long SnapshotFT = (long)FileTypes.Snapshot;
    }
}
