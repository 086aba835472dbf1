using Accusoft.BarcodeXpressSdk;
using System;
using System.Drawing;

namespace Meldanix.Core.BarcodeRecognition
{
    /// <summary>
    /// Properties to set values when creating a BarcodeGenerator object
    /// </summary>
    public class BarcodeGenerationProperties : IBarcodeGenerationProperties
    {
        /// <summary>
        /// Get or set BarcodeGenerator AutoSize property
        /// </summary>
        public bool AutoSize { get; set; }
        /// <summary>
        /// Get or set the BarcodeGenerator Height property
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// Get or set the BarcodeGenerator MinimumBarHeight property
        /// </summary>
        public int MinimumBarHeight { get; set; }
        /// <summary>
        /// Get or set the BarcodeGenerator MinimumBarWidth property
        /// </summary>
        public int MinimumBarWidth { get; set; }
        /// <summary>
        /// Get or set the BarcodeGenerator Width property
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Get or set the BarcodeGenerator ShowText property
        /// </summary>
        public bool ShowText { get; set; }
        /// <summary>
        /// Get or set the BarcodeGenerator ShowTextCheckSum property
        /// </summary>
        public bool ShowTextCheckSum { get; set; }
        /// <summary>
        /// Get or set the BarcodeGenerator HorizontalWhiteSpace property
        /// </summary>
        internal int HorizontalWhiteSpace { get; set; }
        /// <summary>
        /// Get or set the BarcodeGenerator VerticalWhiteSpace property
        /// </summary>
        internal int VerticalWhiteSpace { get; set; }

        /// <summary>
        /// Shared by the public constructor so AutoSize is on and both white-space margins are zero
        /// for every instance.
        /// </summary>
        private BarcodeGenerationProperties()
        {
            AutoSize = true;
            HorizontalWhiteSpace = 0;
            VerticalWhiteSpace = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeGenerationProperties"/> class
        /// </summary>
        /// <param name="height"></param>
        /// <param name="width"></param>
        /// <param name="minimumBarHeight"></param>
        /// <param name="minimumBarWidth"></param>
        /// <param name="showText"></param>
        /// <param name="showTextcheckSum"></param>
        public BarcodeGenerationProperties(Int32 height = 50,
                                            Int32 width = 50,
                                            Int32 minimumBarHeight = 100,
                                            Int32 minimumBarWidth = 3,
                                            Boolean showText = true,
                                            Boolean showTextcheckSum = true) : this()
        {
            Height = height;
            Width = width;
            MinimumBarHeight = minimumBarHeight;
            MinimumBarWidth = minimumBarWidth;
            ShowText = showText;
            ShowTextCheckSum = showTextcheckSum;
        }
    }

    /// <summary>
    /// Generates bar code images.
    /// </summary>
    public class BarcodeGenerator : IDisposable
    {
        /// <summary>
        /// Created in the private constructor, which every public construction passes through, and
        /// released in Dispose; the generator must be disposed to free it.
        /// </summary>
        private BarcodeXpressSingleton _bcrSingleton;
        private BarcodeGenerationProperties _properties;
        private Boolean _expandedBarcodeTypeSupport;

        private BarcodeXpress _barcodeXpress
        {
            get
            {
                return _bcrSingleton.BarcodeXpress;
            }
        }

        private BarcodeGenerator()
        {
            _bcrSingleton = new BarcodeXpressSingleton();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeGenerator"/> class
        /// </summary>
        /// <param name="properties">Barcode properties. If null is passed, it uses defaults.</param>
        /// <param name="expandedTypeSupport">Determines whether to expand the supported list of barcode types.</param>
        public BarcodeGenerator(IBarcodeGenerationProperties properties, Boolean expandedTypeSupport = false) : this()
        {
            // Null gets the same values as the public constructor's defaults: 50 by 50, bar height
            // 100, bar width 3, text and checksum shown.
            if (properties == null)
            {
                // Use defaults.
                properties = new BarcodeGenerationProperties(50, 50, 100, 3, true, true);
            }
            // Any other IBarcodeGenerationProperties implementation has its values copied into
            // this class, so SetProperties always has a populated instance.
            _properties = properties as BarcodeGenerationProperties ??
                new BarcodeGenerationProperties(properties.Height, properties.Width,
                                                properties.MinimumBarHeight, properties.MinimumBarWidth,
                                                properties.ShowText, properties.ShowTextCheckSum)
                {
                    AutoSize = properties.AutoSize
                };

            _expandedBarcodeTypeSupport = expandedTypeSupport;
        }

        /// <summary>
        /// Create a new barcode image
        /// </summary>
        /// <param name="barcodeType">Type of barcode.</param>
        /// <param name="barcodeValue">Barcode value.</param>
        /// <returns>Barcode Image.</returns>
        public Bitmap CreateBarcode(BarcodeType barcodeType, string barcodeValue)
        {
            // Empty strings are rejected with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(barcodeValue))
            {
                throw new ArgumentNullException("barcodeValue");
            }
            else if (!IsSupportedBarcodeType(barcodeType))
            {
                throw new ArgumentException("Specified barcode type is not supported in this version.");
            }

            Bitmap barcodeImage = null;
            // The 1D check runs first; with expanded support every type that is not one of the
            // three 2D types counts as 1D, so the 2D branch only sees DataMatrix, PDF417 and
            // QRCode.
            if (IsSupported1DBarcode(barcodeType))
            {
                barcodeImage = Create1DBarcodeImage(barcodeType, barcodeValue);
            }
            else if (IsSupported2DBarcode(barcodeType))
            {
                barcodeImage = Create2DBarcodeImage(barcodeType, barcodeValue);
            }

            // Never null here, because unsupported types were rejected above and the two checks
            // together cover every supported type.
            return barcodeImage;
        }

        private Bitmap Create1DBarcodeImage(BarcodeType barcodeType, string barcodeValue)
        {
            Bitmap barcodeImage = null;
            // The writer obtained from the shared BarcodeXpress instance is disposed after one
            // image, so a later 1D call gets it through the property again.
            using (Accusoft.BarcodeXpressSdk.Writer barcodeWriter = _barcodeXpress.writer)
            {
                barcodeWriter.BarcodeType = barcodeType;
                barcodeWriter.BarcodeValue = barcodeValue;

                SetProperties(barcodeWriter);

                barcodeImage = barcodeWriter.CreateBitmap();
            }
            return barcodeImage;
        }

        private Bitmap Create2DBarcodeImage(BarcodeType barcodeType, string barcodeValue)
        {
            switch (barcodeType)
            {
                case BarcodeType.DataMatrix:
                    return CreateDataMatrixBarcode(barcodeValue);
                case BarcodeType.PDF417:
                    return CreatePDF417Barcode(barcodeValue);
                case BarcodeType.QRCode:
                    return CreateQRCodeBarcode(barcodeValue);
                // Unreachable through CreateBarcode, which sends only the three 2D types here.
                default:
                    return null;
            }
        }

        private Bitmap CreateDataMatrixBarcode(string barcodeValue)
        {
            // The 2D types need their own writer classes bound to the shared BarcodeXpress
            // instance; the writer is disposed once the bitmap is created.
            using (WriterDataMatrix barcodeWriter = new WriterDataMatrix(_barcodeXpress))
            {
                barcodeWriter.BarcodeValue = barcodeValue;
                SetProperties(barcodeWriter);
                return barcodeWriter.CreateBitmap();
            }
        }

        private Bitmap CreatePDF417Barcode(string barcodeValue)
        {
            using (WriterPDF417 barcodeWriter = new WriterPDF417(_barcodeXpress))
            {
                barcodeWriter.BarcodeValue = barcodeValue;
                SetProperties(barcodeWriter);
                return barcodeWriter.CreateBitmap();
            }
        }

        private Bitmap CreateQRCodeBarcode(string barcodeValue)
        {
            using (WriterQRCode barcodeWriter = new WriterQRCode(_barcodeXpress))
            {
                barcodeWriter.BarcodeValue = barcodeValue;
                SetProperties(barcodeWriter);
                return barcodeWriter.CreateBitmap();
            }
        }

        private void SetProperties(WriterBase writerBase)
        {
            if (writerBase != null)
            {
                // Height and Width are set alongside AutoSize, which is true for every instance of
                // the properties class.
                writerBase.AutoSize = _properties.AutoSize;
                writerBase.VerticalWhiteSpace = _properties.VerticalWhiteSpace;
                writerBase.HorizontalWhiteSpace = _properties.HorizontalWhiteSpace;
                writerBase.Height = _properties.Height;
                writerBase.Width = _properties.Width;
                writerBase.MinimumBarHeight = _properties.MinimumBarHeight;
                writerBase.MinimumBarWidth = _properties.MinimumBarWidth;
                // The two flags map to four ShowText modes; a checksum requested without text
                // still gives the checksum-only mode.
                if (_properties.ShowText && _properties.ShowTextCheckSum)
                {
                    writerBase.ShowText = ShowTextInfo.Both;
                }
                else if (_properties.ShowText)
                {
                    writerBase.ShowText = ShowTextInfo.TextOnly;
                }
                else if (_properties.ShowTextCheckSum)
                {
                    writerBase.ShowText = ShowTextInfo.CheckChecksumOnly;
                }
                else
                {
                    writerBase.ShowText = ShowTextInfo.None;
                }
            }
        }

        private Boolean IsSupportedBarcodeType(BarcodeType barcodeType)
        {
            return IsSupported1DBarcode(barcodeType) || IsSupported2DBarcode(barcodeType);
        }

        /// <summary>
        /// Code39 and Code128 are always allowed; other 1D types only when expanded support was
        /// requested at construction.
        /// </summary>
        private Boolean IsSupported1DBarcode(BarcodeType barcodeType)
        {
            switch (barcodeType)
            {
                case BarcodeType.Code39:
                case BarcodeType.Code128:
                    return true;
            }

            return _expandedBarcodeTypeSupport && !IsSupported2DBarcode(barcodeType);
        }

        private Boolean IsSupported2DBarcode(BarcodeType barcodeType)
        {
            return barcodeType == BarcodeType.DataMatrix ||
                    barcodeType == BarcodeType.PDF417 ||
                    barcodeType == BarcodeType.QRCode;
        }

        /// <summary>
        /// Disposes singleton. 
        /// </summary>
        public void Dispose()
        {
            // Releases the singleton wrapper; bitmaps already returned belong to the caller and
            // are not touched.
            _bcrSingleton.Dispose();
        }
    }
}
