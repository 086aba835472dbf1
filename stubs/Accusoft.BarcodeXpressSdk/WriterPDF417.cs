// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.

namespace Accusoft.BarcodeXpressSdk
{
    public class WriterPDF417 : WriterBase
    {
        public WriterPDF417(BarcodeXpress barcodeXpress) : base(barcodeXpress)
        {
        }
    }
}
