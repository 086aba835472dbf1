/*
 * Item mode; Public is 0, so an unset value reads as Public.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations {
    public enum ItemMode {
        Public = 0,
        Normal = 1,
    }
}
