/*
 * Exposes read-only sweep options: the queue, source file or folder, page flip and rotation, file
 * filtering, deletion after import, and how folders map to batches and documents.
 */
namespace Meldanix.Scanning.OnBase.Sweep
{
    public interface ISweepSettings
    {
        long ScanQueueID { get; }
        string FolderPath { get; }
        string FileName { get; }
        Meldanix.PageFlip Flip { get; }
        int Rotation { get; }
        bool ImagesOnly { get; }
        bool DeleteFiles { get; }
        bool DeleteFolders { get; }
        bool RecurseSubdirectories { get; }
        bool BatchPerSecondLevelFolder { get; }
        bool OneDocPerSubFolder { get; }
    }
}
