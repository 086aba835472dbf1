// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.
using System;
using System.Drawing;

namespace Accusoft.BarcodeXpressSdk
{
    /// <summary>
    /// Finds barcodes in an image with the settings given.
    /// </summary>
    public class Reader
    {
        public bool AppendCheckSum { get; set; }

        public Array BarcodeTypes { get; set; } = new BarcodeType[0];

        public bool IncludeControlCharacters { get; set; }

        public int MaximumBarcodes { get; set; }

        public OrientationInfo Orientation { get; set; }

        public bool ReturnPossibleBarcodes { get; set; }

        public int ScanDistance { get; set; }

        public bool GrayscaleProcessing { get; set; }

        public Result[] Analyze(Bitmap image)
        {
            throw new NotSupportedException("Barcode recognition needs Accusoft BarcodeXpress, which is not installed.");
        }
    }
}
