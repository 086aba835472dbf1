// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.

namespace Accusoft.BarcodeXpressSdk
{
    /// <summary>
    /// Writes the one-dimensional barcode type set.
    /// </summary>
    public class Writer : WriterBase
    {
        public Writer(BarcodeXpress barcodeXpress) : base(barcodeXpress)
        {
        }

        public BarcodeType BarcodeType { get; set; }
    }
}
