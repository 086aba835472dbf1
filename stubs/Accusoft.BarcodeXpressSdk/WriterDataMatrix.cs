// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.

namespace Accusoft.BarcodeXpressSdk
{
    public class WriterDataMatrix : WriterBase
    {
        public WriterDataMatrix(BarcodeXpress barcodeXpress) : base(barcodeXpress)
        {
        }
    }
}
