/*
 * An archived item's numeric ID paired with its study UID, both read-only.
 */
namespace Meldanix.Core.DICOM
{
    public interface IVendorNeutralArchiveItem
    {
        long ID { get; }

        string StudyUID { get; }
    }
}
