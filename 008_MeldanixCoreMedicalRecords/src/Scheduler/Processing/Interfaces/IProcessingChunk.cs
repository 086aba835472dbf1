namespace Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces
{
    /// <summary>
    /// Describes one span of IDs, from the minimum to the maximum, to be processed together.
    /// </summary>
    public interface IProcessingChunk
    {
        long ChunkSize { get; }

        long MinimumID { get; }

        long MaximumID { get; }

        bool EndOfChunk { get; }
    }
}
