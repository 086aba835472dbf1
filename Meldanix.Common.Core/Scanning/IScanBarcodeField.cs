/*
 * Gives a stored bar code field through getters only, covering where to read the code, how
 * numbers, currency and dates in it are formatted, and which keyword and document type it belongs
 * to.
 */
namespace Meldanix.Common.Core.Scanning
{
    /// <summary>
    /// A stored bar code field of a bar code process: where to find the code and which keyword it fills.
    /// </summary>
    public interface IScanBarcodeField
    {
        long ID { get; }
        string Name { get; }
        long BarcodeType { get; }
        long CurrencyMask { get; }
        string CurrencySymbol { get; }
        string DataMatch { get; }
        long DateFormat { get; }
        long DateSeparator { get; }
        long DecimalPlaces { get; }
        string DecimalSymbol { get; }
        long DeltaX { get; }
        long DeltaY { get; }
        /// <summary>
        /// The document type and its revision are kept as separate IDs.
        /// </summary>
        long DocumentTypeID { get; }
        long DocumentTypeRevisionID { get; }
        long Expect { get; }
        string ExternalDataForm { get; }
        long GroupDigits { get; }
        string GroupSymbol { get; }
        long KeysetID { get; }
        long KeyTypeFlag { get; }
        long KeyTypeID { get; }
        long KeywordFlag { get; }
        long MinOccurrences { get; }
        long Resolution { get; }
        /// <summary>
        /// Exposes the process object as well as the process ID on the next line.
        /// </summary>
        IScanBarCodeProcess ScanBarCodeProcess { get; }
        long ScanBarcodeProcessID { get; }
        long TopX { get; }
        long TopY { get; }
        long UnityOperationID { get; }
    }
}
