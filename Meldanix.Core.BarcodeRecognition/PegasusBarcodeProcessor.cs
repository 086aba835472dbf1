/*
 * Reads barcodes from bitmaps with one BarcodeXpress reader held through BarcodeXpressSingleton.
 * The constructor first checks that a BarcodeXpress ActiveX DLL file exists, then waits for the
 * shared engine slot, which Dispose returns. Reader options are exposed as pass-through properties
 * to set before calling Process. Process runs the reader, converts each result to BarcodeData and
 * drops values shorter than MinimumCharacters; GetFirstBarcodeValue returns the first of those.
 */
using Accusoft.BarcodeXpressSdk;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security;

namespace Meldanix.Core.BarcodeRecognition
{
    public class PegasusBarcodeProcessor : IDisposable
    {
        private const string BARCODEXPRESS10 = "Accusoft.BarcodeXpress10.ActiveX.dll";
        private const string BARCODEXPRESS11 = "Accusoft.BarcodeXpress11.ActiveX.dll";
        private BarcodeXpressSingleton _bcrSingleton;
        /// <summary>
        /// Reads through _bcrSingleton on every access. After Dispose sets it to null, any reader
        /// property or Process call throws NullReferenceException.
        /// </summary>
        private BarcodeXpress _barcodeXpress => _bcrSingleton.BarcodeXpress;
        
        public PegasusBarcodeProcessor()
        {
            // The check runs before the engine is acquired, so a missing install throws without
            // taking the shared slot.
            if (!IsBarCodeRecognitionInstalled)
            {
                throw new DllNotFoundException("Bar Code Recognition is not installed.");
            }
            _bcrSingleton = new BarcodeXpressSingleton();
        }

        public static bool IsBarCodeRecognitionInstalled
        {
            get
            {
                // On a 64-bit OS the 32-bit system folder is searched, otherwise the system
                // directory; either DLL version counts as installed.
                var parent = Environment.Is64BitOperatingSystem
                    ? Environment.GetFolderPath(Environment.SpecialFolder.SystemX86)
                    : Environment.SystemDirectory;
                var bxpress10 = Path.Combine(parent, BARCODEXPRESS10);
                var bxpress11 = Path.Combine(parent, BARCODEXPRESS11);
                return File.Exists(bxpress10) || File.Exists(bxpress11);
            }
        }

        public bool AppendCheckSum
        {
            get
            {
                return _barcodeXpress.reader.AppendCheckSum;
            }
            set
            {
                _barcodeXpress.reader.AppendCheckSum = value;
            }
        }

        public IEnumerable<BarcodeType> BarcodeTypes
        {
            get
            {
                // OfType is lazy and keeps only the BarcodeType elements of the reader's
                // collection.
                return _barcodeXpress.reader.BarcodeTypes.OfType<BarcodeType>();
            }
            set
            {
                // The sequence is copied into an array, and a null value throws
                // ArgumentNullException.
                _barcodeXpress.reader.BarcodeTypes = value.ToArray();
            }
        }

        public bool IncludeControlCharacters
        {
            get
            {
                return _barcodeXpress.reader.IncludeControlCharacters;
            }
            set
            {
                _barcodeXpress.reader.IncludeControlCharacters = value;
            }
        }

        public int MaximumBarcodes
        {
            get
            {
                return _barcodeXpress.reader.MaximumBarcodes;
            }
            set
            {
                _barcodeXpress.reader.MaximumBarcodes = value;
            }
        }

        public OrientationInfo Orientation
        {
            get
            {
                return _barcodeXpress.reader.Orientation;
            }
            set
            {
                _barcodeXpress.reader.Orientation = value;
            }
        }

        public bool ReturnPossibleBarcodes
        {
            get
            {
                return _barcodeXpress.reader.ReturnPossibleBarcodes;
            }
            set
            {
                _barcodeXpress.reader.ReturnPossibleBarcodes = value;
            }
        }

        public int ScanDistance
        {
            get
            {
                return _barcodeXpress.reader.ScanDistance;
            }
            set
            {
                _barcodeXpress.reader.ScanDistance = value;
            }
        }

        /// <summary>
        /// This value is not passed to the reader. Process applies it afterward as a length filter,
        /// and the default of 0 keeps every result.
        /// </summary>
        public int MinimumCharacters { get; set; }

        public string GetFirstBarcodeValue(Bitmap image)
        {
            try
            {
                var foundBarcodes = Process(image);

                // Count and First each enumerate the lazy result, so the filter and conversion run
                // twice. Null is returned when nothing passes the filter.
                if (foundBarcodes.Count() > 0)
                {
                    return foundBarcodes.First().BarcodeValue;
                }
            }
            catch (InvalidBitmapException exc)
            {
                throw new ArgumentException("Invalid bitmap", exc);
            }

            return null;
        }

        public IEnumerable<BarcodeData> Process(Bitmap image)
        {
            try
            {
                // Grayscale processing is switched on for any format other than 1 bit per pixel.
                // Nothing here switches it off, so it stays on for later calls on this instance.
                if (image.PixelFormat != PixelFormat.Format1bppIndexed)
                {
                    _barcodeXpress.reader.GrayscaleProcessing = true;
                }

                // Analyze runs now, but the filter and conversion run only when the caller
                // enumerates, reading MinimumCharacters at that time. For example, with
                // MinimumCharacters 5, a value of "1234" is dropped and "12345" is kept.
                return _barcodeXpress.reader.Analyze(image)
                        .Where(result => result.BarcodeValue.Length >= MinimumCharacters)
                        .Select(result => new BarcodeData()
                        {
                            BarcodeTypeName = result.BarcodeName,
                            BarcodeValue = result.BarcodeValue,
                            XPosition = result.Area.X,
                            YPosition = result.Area.Y,
                            Height = result.Area.Height,
                            Width = result.Area.Width
                        });
            }
            catch (InvalidBitmapException exc)
            {
                throw new ArgumentException("Invalid bitmap", exc);
            }
        }

        public IEnumerable<BarcodeData> Process(string fileName)
        {
            // The bitmap is disposed when Process returns, after Analyze has already read it.
            using (var image = new Bitmap(fileName))
            {
                return Process(image);
            }
        }

        public IEnumerable<BarcodeData> Process(Stream imageStream)
        {
            using (var image = new Bitmap(imageStream))
            {
                return Process(image);
            }
        }

        #region IDisposable

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposing the wrapper disposes the engine and frees the shared slot for the
                    // next constructor.
                    if (_bcrSingleton != null)
                    {
                        _bcrSingleton.Dispose();
                    }
                    _bcrSingleton = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable
    }
}
