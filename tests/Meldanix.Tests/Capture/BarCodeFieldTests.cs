using System.Drawing;
using System.Linq;
using Meldanix.BarCodes;
using Meldanix.BarCodes.Recognition;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.ServiceModel;
using Xunit;

namespace Meldanix.Tests.Capture
{
    /// <summary>
    /// The rules barcode processing (BarcodeManager) rests on once barcodes are read from a page:
    /// which configured field a barcode fills, and how a keyword barcode's value is read.
    /// </summary>
    public class BarCodeFieldTests
    {
        private static BarCode Code(string value, float x, float y)
            => new BarCode(BarCodeType.Code39Extended, value, new RectangleF(x, y, 0.1f, 0.02f), new Percent(100), true);

        [Fact]
        public void ADocumentTypeFieldMatchesABarcodeInsideItsAreaWhoseDecodedValueIsItsData()
        {
            // As stored: position and tolerance in percent of the page, the document type field flag.
            IBarCodeField field = new ScanBarcodeField
            {
                TopX = 40, DeltaX = 5, TopY = 10, DeltaY = 5,
                DataMatch = "inv!; ", KeywordFlag = (long)DocKeyBarcode.DocTypeId,
            };
            var inside = Code("INV/A%F", 0.42f, 0.12f);        // Code 39 extended for "INV!;"
            var outside = Code("INV/A%F", 0.46f, 0.12f);
            var otherData = Code("INV/A", 0.42f, 0.12f);

            var matches = BarCodeFieldUtility.FindMatches(new[] { outside, otherData, inside }, new[] { field }, true).ToList();
            Assert.Same(inside, matches.Single().BarCode);

            // Without the data check, the location alone decides.
            Assert.Equal(new[] { otherData, inside },
                BarCodeFieldUtility.FindMatches(new[] { outside, otherData, inside }, new[] { field }, false).Select(m => m.BarCode));

            // Each pair is decoded where it stands: the '/' that "/O" gives starts no new pair.
            IBarCodeField urlField = new ScanBarcodeField { TopX = 40, DeltaX = 5, TopY = 10, DeltaY = 5, DataMatch = "http://A" };
            Assert.Single(BarCodeFieldUtility.FindMatches(new[] { Code("+H+T+T+P/Z/O/OA", 0.42f, 0.12f) }, new[] { urlField }, true));
        }

        [Fact]
        public void AKeywordBarcodesDateIsReadInItsFieldsOrderAndSeparatorAroundThePivotYear()
        {
            // The stored field: day first, '.' between the parts.
            IBarCodeField field = new ScanBarcodeField { DateFormat = (long)DateFormatting.DO_DDMMYY, DateSeparator = '.' };
            Assert.Equal("2049-05-06", KeywordBarCodeUtility.ParseValue(" 06.05.49 ", "06.05.49", KeywordDataType.Date, field, 10, 50, false, true));
            Assert.Equal("1950-05-06", KeywordBarCodeUtility.ParseValue("06.05.50", "06.05.50", KeywordDataType.Date, field, 10, 50, false, true));
            // A self-configured time without colons gets them before its minutes and seconds.
            Assert.Equal("2024-05-06 12:30:45", KeywordBarCodeUtility.ParseValue("2024-05-06 123045", "", KeywordDataType.DateTime, null, 20, 50, true, true));
        }
    }
}
