// Stand-in for Accusoft BarcodeXpress (not served by any registry here): see the project file.
using System;
using System.Drawing;

namespace Accusoft.BarcodeXpressSdk
{
    /// <summary>
    /// What every barcode writer has: the size, margins and text of the image it draws.
    /// </summary>
    public abstract class WriterBase : IDisposable
    {
        protected WriterBase(BarcodeXpress barcodeXpress)
        {
            BarcodeXpress = barcodeXpress;
        }

        protected BarcodeXpress BarcodeXpress { get; }

        public string BarcodeValue { get; set; }

        public bool AutoSize { get; set; }

        public int VerticalWhiteSpace { get; set; }

        public int HorizontalWhiteSpace { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        public int MinimumBarHeight { get; set; }

        public int MinimumBarWidth { get; set; }

        public ShowTextInfo ShowText { get; set; }

        public Bitmap CreateBitmap()
        {
            throw new NotSupportedException("Drawing barcodes needs Accusoft BarcodeXpress, which is not installed.");
        }

        public void Dispose()
        {
        }
    }
}
