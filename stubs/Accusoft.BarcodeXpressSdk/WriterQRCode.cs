// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.

namespace Accusoft.BarcodeXpressSdk
{
    public class WriterQRCode : WriterBase
    {
        public WriterQRCode(BarcodeXpress barcodeXpress) : base(barcodeXpress)
        {
        }
    }
}
