/*
 * Categories of conversion info entries; Logging, at 0, is the only one.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum ConversionInfoCategory {
        Logging = 0
    }
}
