/*
 * Bad file kinds numbered 0 to 4; note that None is 2, not 0.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum S3BadFileType {
        Missing = 0,
        FileSizeDoesNotMatch = 1,
        None = 2,
        Unknown = 3,
        ProcessingError = 4
    }
}
