// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.
using System.Drawing;

namespace Accusoft.BarcodeXpressSdk
{
    /// <summary>
    /// One barcode found in an image.
    /// </summary>
    public class Result
    {
        public Rectangle Area { get; set; }

        public string BarcodeValue { get; set; }

        public string BarcodeName { get; set; }

        public BarcodeType BarcodeType { get; set; }

        public int Confidence { get; set; }

        public bool ValidCheckSum { get; set; }

        public int Skew { get; set; }
    }
}
