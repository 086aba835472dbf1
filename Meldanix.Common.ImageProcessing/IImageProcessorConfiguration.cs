/*
 * Exposes read-only processor settings: a name, a file type ID and a revision switch.
 */
namespace Meldanix.Common.ImageProcessing
{
    public interface IImageProcessorConfiguration
    {
        string ProcessorName { get; }
        long FileTypeID { get; }
        bool CreateRevision { get; }
    }
}
