/*
 * Extends ScanBarcodeField with a recognized barcode's value, type name, position and size, so a
 * field definition and what was read for it travel together. The copying constructor takes each
 * setting from an IScanBarcodeField one by one.
 */
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.BarcodeRecognition
{
    internal class ScanBarcodeFieldWithValue : ScanBarcodeField
    {
        public string Value { get; set;}
        public string TypeName { get; set;}
        public int XPosition { get; set; }
        public int YPosition { get; set; }
        public int Height { get; set ;}
        public int Width { get; set; }

        public ScanBarcodeFieldWithValue() { }

        /// <summary>
        /// Parameter order is value then type, the reverse of BarcodeData's constructor, and height
        /// comes before width. A null field throws NullReferenceException.
        /// </summary>
        public ScanBarcodeFieldWithValue(IScanBarcodeField field, string value, string type, int xpos, int ypos, int height, int width)
        {
            this.BarcodeType = field.BarcodeType;
            this.CurrencyMask = field.CurrencyMask;
            this.CurrencySymbol = field.CurrencySymbol;
            this.DataMatch = field.DataMatch;
            this.DateFormat = field.DateFormat;
            this.DateSeparator = field.DateSeparator;
            this.DecimalPlaces = field.DecimalPlaces;
            this.DecimalSymbol = field.DecimalSymbol;
            this.DeltaX = field.DeltaX;
            this.DeltaY = field.DeltaY;
            this.DocumentTypeID = field.DocumentTypeID;
            this.DocumentTypeRevisionID = field.DocumentTypeRevisionID;
            this.Expect = field.Expect;
            this.ExternalDataForm = field.ExternalDataForm;
            this.GroupDigits = field.GroupDigits;
            this.GroupSymbol = field.GroupSymbol;
            this.ID = field.ID;
            this.KeysetID = field.KeysetID;
            this.KeyTypeFlag = field.KeyTypeFlag;
            this.KeyTypeID = field.KeyTypeID;
            this.KeywordFlag = field.KeywordFlag;
            this.MinOccurrences = field.MinOccurrences;
            this.Name = field.Name;
            this.Resolution = field.Resolution;
            this.ScanBarcodeProcessID = field.ScanBarcodeProcessID;
            this.TopX = field.TopX;
            this.TopY = field.TopY;
            // ScanBarCodeProcess is not set here and stays null. Any property added to
            // ScanBarcodeField needs its own line here to be carried over.
            this.UnityOperationID = field.UnityOperationID;

            this.Value = value;
            this.TypeName = type;
            this.XPosition = xpos;
            this.YPosition = ypos;
            this.Height = height;
            this.Width = width;
        }
    }
}
