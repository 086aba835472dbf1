/*
 * Local disk group type enum; its one member, ConversionDiskGroup, is 0.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum DiskGroupType {
        ConversionDiskGroup = 0,
    }
}
