/*
 * Value types numbered 0 to 5: string, boolean and four integer widths.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum ConversionInfoValueType {
        String = 0,
        Boolean = 1,
        Int8 = 2,
        Int16 = 3,
        Int32 = 4,
        Int64 = 5,
    }
}
