namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// A byte range of a segmented file that is analyzed on its own: its start and its length.
    /// </summary>
    internal class FileSection
    {
        internal FileSection(long startLocation, long length)
        {
            StartLocation = startLocation;
            Length = length;
        }

        internal long StartLocation { get; }

        internal long Length { get; }
    }
}
