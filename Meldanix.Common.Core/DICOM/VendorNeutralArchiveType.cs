/*
 * Names archive kinds, numbered implicitly from 0 in declaration order.
 */
namespace Meldanix.Common.Core.DICOM
{
    public enum VendorNeutralArchiveType
    {
        VitalImages,
        Merge,
        Agfa,
        CalgaryScientific,
        TeraRecon,
        NilReadMobile,
        NilRead,
    }
}
