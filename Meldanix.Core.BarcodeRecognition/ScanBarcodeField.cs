/*
 * Stores one barcode field definition as raw settable values for IScanBarcodeField. Through
 * explicit implementations it also offers typed views of the same values for IBarCodeField. The
 * typed members convert on every read and are visible only through an IBarCodeField reference;
 * through the class itself, the long values are seen.
 */
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core.Scanning;
using Meldanix.BarCodes.Recognition;

namespace Meldanix.Core.BarcodeRecognition
{
    public class ScanBarcodeField : IScanBarcodeField, IBarCodeField
    {
        public long BarcodeType { get; set; }
        public long CurrencyMask { get; set; }
        public string CurrencySymbol { get; set; }
        public string DataMatch { get; set; }
        public long DateFormat { get; set; }

        DateFormatting IBarCodeField.DateFormat
        {
            // The long is cast straight to DateFormatting with no range check, so an undefined
            // number passes through as an unnamed enum value.
            get { return (DateFormatting)DateFormat; }
        }

        public long DateSeparator { get; set; }

        char IBarCodeField.DateSeparator
        {
            // The cast keeps the low 16 bits in the default unchecked context; for example, 45
            // gives '-'.
            get { return (char)DateSeparator; }
        }

        public long DecimalPlaces { get; set; }
        public string DecimalSymbol { get; set; }
        public long DeltaX { get; set; }
        public long DeltaY { get; set; }
        public long DocumentTypeID { get; set; }
        public long DocumentTypeRevisionID { get; set; }
        public long Expect { get; set; }
        public string ExternalDataForm { get; set; }
        public long GroupDigits { get; set; }
        public string GroupSymbol { get; set; }
        public long ID { get; set; }
        public long KeysetID { get; set; }

        public BarCodeKeyType BarCodeKeyType
        {
            get { return (BarCodeKeyType)KeyTypeFlag; }
        }

        bool IBarCodeField.IsUnique
        {
            // True only when KeyTypeFlag casts exactly to BarCodeKeyType.Unique.
            get { return this.BarCodeKeyType == BarCodeKeyType.Unique; }
        }

        public long KeyTypeFlag { get; set; }
        public long KeyTypeID { get; set; }
        public long KeywordFlag { get; set; }

        DocKeyBarcode IBarCodeField.KeywordFlag
        {
            get { return (DocKeyBarcode)KeywordFlag; }
        }

        public long MinOccurrences { get; set; }
        public string Name { get; set; }
        public long Resolution { get; set; }
        public IScanBarCodeProcess ScanBarCodeProcess { get; set; }
        public long ScanBarcodeProcessID { get; set; }
        public long TopX { get; set; }
        public long TopY { get; set; }
        public long UnityOperationID { get; set; }
    }
}
