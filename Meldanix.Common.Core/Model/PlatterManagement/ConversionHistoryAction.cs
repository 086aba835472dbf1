/*
 * Numbers 0 to 4 name what a conversion history entry records, with 0 meaning an error.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum ConversionHistoryAction {
        Error = 0,
        PerformedConversion = 1,
        StoredRevision = 2,
        StoredOverwriteRendition = 3,
        CreatedAuxiliaryDocument = 4,
    }
}
