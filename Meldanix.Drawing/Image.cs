using Meldanix.Diagnostics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Image class, abstracts all OBImgLib functionality and Natives
    /// </summary>
    public class Image : IImage, IDisposable
    {
        /// <summary>
        /// [ThreadStatic] indicator allowing a thread to request that size reduction
        /// behavior be ignored when loading images
        /// </summary>
        [ThreadStatic]
        public static bool PreventSizeReductionOnThread = false;
        /// <summary>
        /// Instance indicator allowing an instance to request that size reduction
        /// behavior be ignored when loading images.
        /// </summary>
        [ThreadStatic]
        private static bool _preventSizeReductionOnInstance = false;
        /// <summary>
        /// A handle of -1 means no native image. Dispose deletes only handles of zero or more.
        /// </summary>
        internal ImageInformation _properties = new ImageInformation(-1);
        private GDIRasterOpCode _roperation = GDIRasterOpCode.SrcCopy;
        private readonly object _promoteLock = new object();
        private bool _isDisposed = false;
        const int MAX_REALLOC_ATTEMPTS = 5;
        const int TIFF_HEADER_BUFFER_SIZE = 4096;
        const int BUFFER_REALLOCATION_THRESHHOLD = 10485760; // == 1024 * 10240
        static readonly byte[] BLANK_BUFFER = new byte[10];
        const int DIB_HEADER = 40;
        const int ONE_KB = 1024;
        const int NORMALIZE_ANGLE = 36000;
        const int START_ANGLE = -20;
        const int END_ANGLE = 20;
        const int DESPECKLE_VALUE = 65;

        /// <summary>
        /// Wraps a native handle that already exists, and reads the starting size and depth from
        /// it. The original and current values begin equal.
        /// </summary>
        private Image(int index, bool qualityReduced)
        {
            _properties = new ImageInformation(index);
            var info = this.GetBitmapInfoHeader();
            var size = new Size(info.Width, info.Height);
            _properties.OriginalSize = size;
            _properties.CurrentSize = size;
            _properties.OriginalBitsPerPixel = (BitDepth)info.BitCount;
            _properties.CurrentBitsPerPixel = (BitDepth)info.BitCount;
            _properties.QualityReduced = qualityReduced;
        }

        private Image(Stream stream, long offset, long pageNumber, bool bParseTifHeader, TiffHeaderInfoCacheItem cacheItem)
        {
            this.fromStream(stream, offset, pageNumber, bParseTifHeader, cacheItem);
            this.initialize();
        }

        private Image(byte[] memory, long page)
        {
            Guard.VerifyArgumentNotNull(memory, "memory");
            Guard.CheckInt32Overflow(page, "page");
            int sRAttempts = 0;
            int bDAttempts = 0;
            int origW = 0, origH = 0, origBD = 0;
            bool qualReduced;

            int imgIndex = privateFromMemory(memory, page,
                                             sRAttempts, bDAttempts,
                                             origW, origH, origBD,
                                             out qualReduced);

            _properties.Handle = imgIndex;
            _properties.QualityReduced = qualReduced;
            ImageUtility.VerifyReturnValue(imgIndex);

            this.initialize();
        }

        private void initialize()
        {
            var info = this.GetBitmapInfoHeader();
            _properties.UpdateFromBitmapInfoHeader(info);
        }

        internal int GetTransparencyColor()
        {
            return OBIMGLIBNative.IMGLOW_get_transp_color(_properties.Handle);
        }

        /// <summary>
        /// Gets or sets the Quality Reduced property
        /// </summary>
        public bool QualityReduced
        {
            get { return _properties.QualityReduced; }
        }

        /// <summary>
        /// Gets the original bits per pixel
        /// </summary>
        public BitDepth OriginalBitsPerPixel
        {
            get { return _properties.OriginalBitsPerPixel; }
        }

        /// <summary>
        /// Gets the current bits per pixel
        /// </summary>
        public BitDepth CurrentBitsPerPixel
        {
            get { return _properties.CurrentBitsPerPixel; }
        }

        /// <summary>
        /// Gets the current size of the image
        /// </summary>
        public Size CurrentSize
        {
            get { return _properties.CurrentSize; }
        }

        /// <summary>
        /// Gets the original size of this image
        /// </summary>
        public Size OriginalSize
        {
            get { return _properties.OriginalSize; }
        }

        /// <summary>
        /// Gets or Sets the Bits per Sample.
        /// </summary>
        public UInt16 TiffImgBitsPerSample
        {
            get { return _properties.TiffImgBitsPerSample; }
            set { _properties.TiffImgBitsPerSample = value; }
        }

        /// <summary>
        /// Gets or sets the Inverted field
        /// </summary>
        public UInt16 TiffImgInverted
        {
            get { return _properties.TiffImgInverted; }
            set { _properties.TiffImgInverted = value; }
        }

        /// <summary>
        /// Gets or sets the Orientation Field
        /// </summary>
        public UInt16 TiffImgOrientation
        {
            get { return _properties.TiffImgOrientation; }
            set { _properties.TiffImgOrientation = value; }
        }

        /// <summary>
        /// Gets the internal image properties of this image.
        /// </summary>
        internal ImageInformation Properties
        {
            get { return this._properties; }
        }

        /// <summary>
        /// Creates an Image instance from a Windows HandleBitmap.
        /// </summary>
        /// <param name="bitmap">A Windows HandleBitmap.</param>
        /// <returns>The new image.</returns>
        public static IImage FromBitmap(IntPtr bitmap)
        {
            return new Image(bitmap, IntPtr.Zero);
        }

        /// <summary>
        /// Creates an Image instance from a Windows HandleBitmap.
        /// </summary>
        /// <param name="bitmap">A Windows HandleBitmap.</param>
        /// <param name="palette">A Windows Palette object</param>
        private Image(IntPtr bitmap, IntPtr palette)
        {
            privateFromBitmap(bitmap, palette);
            this.initialize();
        }

        /// <summary>
        /// Creates an Image instance from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="offset">If the image is extracted from a file that has a header,
        /// this is the offset to the start of the image.</param>
        /// <param name="pageNumber">The image page number.</param>
        /// <param name="bParseTifHeader">Whether or not the TIF header should parsed.</param>
        /// <param name="cacheItem">If parsing a TIF header, a pre-existing TiffHeaderInfoCacheItem to be reused for when parsing the specified stream.</param>
        /// <param name="preventSizeReduction">Indicates whether or not to allow image open failure handlers
        /// to attempt size reduction when loading images</param>
        /// <returns>The new image.</returns>
        private Image(Stream stream, long offset, long pageNumber, bool bParseTifHeader, TiffHeaderInfoCacheItem cacheItem, bool preventSizeReduction)
        {
            bool previousPreventSizeReduction = _preventSizeReductionOnInstance;
            _preventSizeReductionOnInstance = preventSizeReduction;
            try
            {
                this.fromStream(stream, offset, pageNumber, bParseTifHeader, cacheItem);
            }
            finally
            {
                _preventSizeReductionOnInstance = previousPreventSizeReduction;
            }
            this.initialize();
        }

        /// <summary>
        /// Creates an Image instance from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The new image.</returns>
        public static IImage FromStream(Stream stream)
        {
            return FromStream(stream, 0, 0);
        }

        /// <summary>
        /// Creates an Image instance from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="offset">If the image is extracted from a file that has a header,
        /// this is the offset to the start of the image.</param>
        /// <param name="pageNumber">The image page number.</param>
        /// <returns>The new image.</returns>
        public static IImage FromStream(Stream stream, long offset, long pageNumber)
        {
            return FromStream(stream, offset, pageNumber, false);
        }

        /// <summary>
        /// Creates an Image instance from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="offset">If the image is extracted from a file that has a header,
        /// this is the offset to the start of the image.</param>
        /// <param name="pageNumber">The image page number.</param>
        /// <param name="bParseTifHeader">Whether to parse the tiff header or not.</param>
        /// <returns>The new image.</returns>
        public static IImage FromStream(Stream stream, long offset, long pageNumber, bool bParseTifHeader)
        {
            return FromStream(stream, offset, pageNumber, bParseTifHeader, null);
        }

        /// <summary>
        /// Creates an Image instance from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="offset">If the image is extracted from a file that has a header,
        /// this is the offset to the start of the image.</param>
        /// <param name="pageNumber">The image page number.</param>
        /// <param name="bParseTifHeader">Whether to parse the tiff header or not.</param>
        /// <param name="cacheItem">If parsing a TIF header, a pre-existing TiffHeaderInfoCacheItem to be reused for when parsing the specified stream.</param>
        /// <returns>The new image.</returns>
        public static IImage FromStream(Stream stream, long offset, long pageNumber, bool bParseTifHeader, TiffHeaderInfoCacheItem cacheItem)
        {
            return new Image(stream, offset, pageNumber, bParseTifHeader, cacheItem);
        }

        /// <summary>
        /// Creates an Image instance from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="offset">If the image is extracted from a file that has a header,
        /// this is the offset to the start of the image.</param>
        /// <param name="pageNumber">The image page number.</param>
        /// <param name="bParseTifHeader">Whether to parse the tiff header or not.</param>
        /// <param name="cacheItem">If parsing a TIF header, a pre-existing TiffHeaderInfoCacheItem to be reused for when parsing the specified stream.</param>
        /// <param name="preventSizeReduction">Indicates whether or not to allow image open failure handlers
        /// to attempt size reduction when loading images</param>
        /// <returns>The new image.</returns>
        public static IImage FromStream(Stream stream, long offset, long pageNumber, bool bParseTifHeader, TiffHeaderInfoCacheItem cacheItem, bool preventSizeReduction)
        {
           return new Image(stream, offset, pageNumber, bParseTifHeader, cacheItem, preventSizeReduction);
        }

        private void fromStream(Stream stream, long offset, long pageNumber, bool bParseTifHeader, TiffHeaderInfoCacheItem cacheItem)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");
            Guard.VerifyArgumentGreaterThanEqualZero(offset, "offset");
            Guard.VerifyArgumentGreaterThanEqualZero(pageNumber, "pageNumber");

            if (!stream.CanRead)
            {
                throw new ArgumentException("Unable to read from stream");
            }

            var originalStreamPosition = default(long);

            if (stream.CanSeek)
            {
                originalStreamPosition = stream.Position;
            }

            // File streams go straight to the native decoder through their OS handle. All other
            // streams are first buffered fully in memory.
            FileStream fstream = stream as FileStream;
            if (fstream == null)
            {
                if (offset > 0)
                {
                    if (!stream.CanSeek)
                    {
                        throw new ArgumentException("Offset cannot be specified if the stream cannot be seeked.", "stream");
                    }

                    // Convert.ToInt32 throws OverflowException for offsets above Int32.MaxValue,
                    // even though the parameter is a long.
                    stream.Position = Convert.ToInt32(offset);
                }

                UInt16 imgOrientation = 0;
                UInt16 imgInverted = 0;
                UInt16 imgBitsPerPixel = 0;
                if (bParseTifHeader)
                {
                    try
                    {
                        // A header-parse failure is swallowed. The load continues, and the TIFF
                        // orientation, inversion and bits-per-sample fields are simply left unset.
                        getOrAddImageInformationUsingTiffCache(cacheItem, stream, offset, pageNumber, out imgOrientation, out imgInverted, out imgBitsPerPixel);
                    }
                    catch (Exception)
                    {
                        bParseTifHeader = false;
                    }
                }
                

                using (var memoryStream = new MemoryStream())
                {
                    // Only the bytes from the current position onward are copied. The offset has
                    // already been applied by seeking, so page zero of the copy is the image at
                    // that offset.
                    stream.CopyTo(memoryStream);

                    int sRAttempts = 0;
                    int bDAttempts = 0;
                    int origW = 0, origH = 0, origBD = 0;

                    bool qualReduced;
                    int imgIndex = privateFromMemory(memoryStream.ToArray(), pageNumber,
                        sRAttempts, bDAttempts,
                        origW, origH, origBD,
                        out qualReduced);
                    _properties.Handle = imgIndex;
                    ImageUtility.VerifyReturnValue(imgIndex);
                }
                // The header values are applied only if parsing succeeded, which is why the flag
                // was cleared on failure.
                if (bParseTifHeader)
                {
                    this._properties.TiffImgOrientation = imgOrientation;
                    this._properties.TiffImgInverted = imgInverted;
                    this._properties.TiffImgBitsPerSample = imgBitsPerPixel;
                }
            }
            else
            {
                this.fromFileStream(fstream, offset, pageNumber, bParseTifHeader, cacheItem);
            }

            // Seekable streams are returned to their original position after both paths, so
            // callers can reuse the stream. Non-seekable streams are left consumed.
            if (stream.CanSeek)
            {
                stream.Position = originalStreamPosition;
            }
        }

        private static void getOrAddImageInformationUsingTiffCache(TiffHeaderInfoCacheItem cacheItem, Stream stream, long offset, long pageNumber, out UInt16 imageOrientation, out UInt16 imageInversion, out UInt16 imageBitsPerPixel)
        {
            //If no cacheItem was provided give the caller back the information instead of caching it
            if (cacheItem == null)
            {
                ImageUtility.GetTIFFHeaderInformation(stream, Convert.ToInt64(offset), pageNumber, out imageOrientation, out imageInversion, out imageBitsPerPixel, null);
                return;
            }

            //A cacheItem was provided, either use cached information or use the cacheItem for improved performance
            TiffHeaderInfo tiffHeaderInfo = null;
            // On a cache miss, each page from the nearest known IFD up to the requested page is
            // parsed and stored. Later requests for any page in that range are then served from
            // the cache.
            if(!cacheItem.Headers.TryGetValue(pageNumber, out tiffHeaderInfo))
            {
                TiffPageHeader.TIFFHeaderIFDPosition closestKnownNextIFD = cacheItem.GetClosestIFDPositionForPage(pageNumber);

                //Cache the intermediate positions if necessary
                for (long i = closestKnownNextIFD.PageNumber; i <= pageNumber; i++)
                {
                    ImageUtility.GetTIFFHeaderInformation(stream, Convert.ToInt64(offset), i, out imageOrientation, out imageInversion, out imageBitsPerPixel, closestKnownNextIFD);
                    // Pages already cached are not added again, which avoids duplicate keys.
                    if (!cacheItem.Headers.ContainsKey(i))
                    {
                        tiffHeaderInfo = new TiffHeaderInfo(imageOrientation, imageInversion, imageBitsPerPixel, closestKnownNextIFD.Position);
                        cacheItem.Add(i, tiffHeaderInfo);
                    }
                }
            }

            // This assumes the requested page was cached by the loop above or was already present.
            // If it was not, tiffHeaderInfo is null here.
            imageOrientation = tiffHeaderInfo.Orientation;
            imageInversion = tiffHeaderInfo.Inverted;
            imageBitsPerPixel = tiffHeaderInfo.BitsPerPixel;
        }

        private void fromFileStream(FileStream stream, long offset, long pageNumber, bool bParseTifHeader, TiffHeaderInfoCacheItem cacheItem)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");
            Guard.VerifyArgumentGreaterThanEqualZero(offset, "offset");
            Guard.VerifyArgumentGreaterThanEqualZero(pageNumber, "pageNumber");

            if (!stream.CanRead)
            {
                throw new ArgumentException("Unable to read from stream", "stream");
            }

            var originalStreamPosition = default(long);

            if (stream.CanSeek)
            {
                originalStreamPosition = stream.Position;
            }

            UInt16 imgOrientation = 0;
            UInt16 imgInverted = 0;
            UInt16 imgBitsPerPixel = 0;
            if (bParseTifHeader)
            {
                getOrAddImageInformationUsingTiffCache(cacheItem, stream, offset, pageNumber, out imgOrientation, out imgInverted, out imgBitsPerPixel);
            }

            int sRAttempts = 0;
            int bDAttempts = 0;
            int origW = 0, origH = 0, origBD = 0;
            bool qualReduced;
            int imgIndex = privateFromFileStream(stream, offset, pageNumber, sRAttempts, bDAttempts, origW, origH, origBD, out qualReduced);
            _properties.Handle = imgIndex;
            _properties.QualityReduced = qualReduced;
            ImageUtility.VerifyReturnValue(imgIndex);

            if (bParseTifHeader)
            {
                this._properties.TiffImgOrientation = imgOrientation;
                this._properties.TiffImgInverted = imgInverted;
                this._properties.TiffImgBitsPerSample = imgBitsPerPixel;
            }

            if (stream.CanSeek)
            {
                stream.Position = originalStreamPosition;
            }
        }

        private int privateFromFileStream(FileStream fileStream, long offset, long pageNumber,
                                          int sizeReductionAttempts, int bitDepthReductionAttempts,
                                          int originalWidth, int originalHeight, int originalBitDepth,
                                          out bool qualityReduced)
        {
            Guard.VerifyArgumentNotNull(fileStream, "fileStream");
            Guard.VerifyArgumentGreaterThanEqualZero(offset, "offset");
            Guard.VerifyArgumentGreaterThanEqualZero(pageNumber, "pageNumber");

            // Any retry level marks the result as quality-reduced. The flag from the deepest
            // successful call is passed back through the out parameter.
            qualityReduced = (sizeReductionAttempts > 0) || (bitDepthReductionAttempts > 0);
            Guard.CheckInt32Overflow(pageNumber, "page");
            // The offset is truncated to 32 bits without an overflow check, so offsets of 4 GB or
            // more wrap around. The page number has been checked to fit Int32 just above.
            Int32 imgIndex = OBIMGLIBNative.IMG_decompress_bitmap_fd(fileStream.SafeFileHandle.DangerousGetHandle(),
                                                                     unchecked((UInt32)offset), (Int32)pageNumber);

            if (shouldAttemptSizeReduction(imgIndex, sizeReductionAttempts, bitDepthReductionAttempts))
            {
                // The original dimensions are read only on the first failure. Deeper recursive
                // calls receive them as arguments, so every percentage is taken from the true
                // original and not from the previous reduced size.
                if (sizeReductionAttempts == 0)
                {
                    getBitmapInformation(fileStream, out originalWidth, out originalHeight, out originalBitDepth);
                }
                // The retry runs inside the reduced-size scope and restores the previous setting
                // on return, even when the retry throws.
                using (attemptSizeReduction(ref sizeReductionAttempts, ref bitDepthReductionAttempts, originalWidth, originalHeight, originalBitDepth))
                {
                    imgIndex = privateFromFileStream(fileStream, offset, pageNumber, sizeReductionAttempts, bitDepthReductionAttempts,
                                                     originalWidth, originalHeight, originalBitDepth, out qualityReduced);
                }
            }
            return imgIndex;
        }

        /// <summary>
        /// Creates an Image instance from the first page of a memory allocation.
        /// </summary>
        /// <param name="memory">The memory.</param>
        /// <returns>The new image.</returns>
        public static IImage FromMemory(byte[] memory)
        {
            return FromMemory(memory, 0);
        }

        /// <summary>
        /// Creates an Image instance from a memory allocation.
        /// </summary>
        /// <param name="memory">The memory.</param>
        /// <param name="page">The image page number.</param>
        /// <returns>The new image.</returns>
        public static IImage FromMemory(byte[] memory, long page)
        {
            Guard.VerifyArgumentNotNull(memory, "memory");
            Guard.CheckInt32Overflow(page, "page");
            return new Image(memory, page);
        }

        private static void getBitmapInformation(FileStream fileStream, out int width, out int height, out int bitDepth)
        {
            width = 0;
            height = 0;
            bitDepth = 0;
            var bitmapInfoHeader = ImageUtility.GetBitmapInfoHeader(fileStream);
            width = bitmapInfoHeader.Width;
            height = bitmapInfoHeader.Height;
            bitDepth = bitmapInfoHeader.BitCount;
        }

        private static void getBitmapInformation(IntPtr bitmapInfoHeader, out int width, out int height, out int bitDepth)
        {
            width = 0;
            height = 0;
            bitDepth = 0;
            var info = Marshal.PtrToStructure<BITMAPINFOHEADER>(bitmapInfoHeader);
            width = info.Width;
            height = info.Height;
            bitDepth = info.BitCount;
        }

        private struct TiffHeader
        {
            public Byte cID1;
            public Byte cID2;
            public UInt16 usVersion;
            public UInt32 ulIFD1;

            internal TiffHeader(Byte id1, Byte id2, UInt16 ver, UInt32 ifd)
            {
                this.cID1 = id1;
                this.cID2 = id2;
                this.usVersion = ver;
                this.ulIFD1 = ifd;
            }
        }

        private struct IFDEntry
        {
            public UInt16 usTag;
            public UInt16 usType;
            public UInt32 ulCount;
            public UInt32 ulDataPF;

            internal IFDEntry(UInt16 tag, UInt16 type, UInt32 count, UInt32 data)
            {
                this.usTag = tag;
                this.usType = type;
                this.ulCount = count;
                this.ulDataPF = data;
            }
        }

        private static FileStream createFileStreamFromMemory(byte[] memory)
        {
            // The temporary file is opened with DeleteOnClose, so it disappears when the returned
            // stream is disposed. The caller must dispose it.
            var fileStream = new FileStream(Path.GetTempFileName(),
                                            FileMode.OpenOrCreate,
                                            FileAccess.ReadWrite,
                                            FileShare.ReadWrite,
                                            TIFF_HEADER_BUFFER_SIZE,
                                            FileOptions.DeleteOnClose);
            fileStream.Write(memory, 0, memory.Length);
            // The stream is rewound so the reader sees the bytes just written from the start.
            fileStream.Seek(0, SeekOrigin.Begin);
            return fileStream;
        }

        private static IDisposable attemptSizeReduction(ref int sizeReductionAttempts, ref int bitDepthReductionAttempts, int originalWidth, int originalHeight, int originalBitDepth)
        {
            IDisposable previousSizeReductionState = null;
            // we first try resizing to 75% of the original size
            if (sizeReductionAttempts == 0)
            {
                sizeReductionAttempts++;
                previousSizeReductionState = ImageUtility.SetDecompressionSize(
                    new Size((int)(originalWidth * 0.75f), (int)(originalHeight * 0.75f)));
            }

            // failing the 75% resize, try 50%
            else if (sizeReductionAttempts == 1)
            {
                sizeReductionAttempts++;
                previousSizeReductionState = ImageUtility.SetDecompressionSize(
                    new Size((int)(originalWidth * 0.50f), (int)(originalHeight * 0.50f)));
            }

            // failing the 75% and 50% resizes, try decreasing the bit depth
            else if (bitDepthReductionAttempts == 0)
            {
                bitDepthReductionAttempts++;
                BitDepthReduction bitDepthReduction = BitDepthReduction.None;
                // Each depth drops one step: 16/24/32 to 8, 8 to 4, and 4 to 1. Any other depth,
                // such as 1 bit, keeps BitDepthReduction.None.
                switch ((BitDepth)originalBitDepth)
                {
                    case BitDepth.SixteenBitsPerPixel:
                    case BitDepth.TwentyFourBitsPerPixel:
                    case BitDepth.ThirtyTwoBitsPerPixel:
                        bitDepthReduction = BitDepthReduction.EightBitsPerPixel;
                        break;
                    case BitDepth.EightBitsPerPixel:
                        bitDepthReduction = BitDepthReduction.FourBitsPerPixel;
                        break;
                    case BitDepth.FourBitsPerPixel:
                        bitDepthReduction = BitDepthReduction.OneBitPerPixel;
                        break;
                }
                previousSizeReductionState = ImageUtility.SetBitDepthReduction(bitDepthReduction);
            }

            // if there have been no successful attempts to open the image, raise the exception
            if (sizeReductionAttempts >= 2 && bitDepthReductionAttempts >= 1)
            {
                ImageUtility.VerifyReturnValue(-1);
            }
            // The returned object restores the previous decoder setting when disposed. Callers
            // wrap the retry in using, so the setting applies only to that retry.
            return previousSizeReductionState;
        }

        private static bool shouldAttemptSizeReduction(int ret, int sizeReductionAttempts, int bitDepthReductionAttempts)
        {
            if (ret == -1)
            {
                // Reduction is allowed while fewer than two size steps have run, or while no
                // bit-depth step has run. The intended order is 75%, then 50%, then a lower bit
                // depth.
                bool allowedToSizeDown = sizeReductionAttempts < 2 || bitDepthReductionAttempts == 0;
                // Both the per-thread flag and the instance flag must be clear. The instance flag
                // is set per thread only for the duration of the constructor's load.
                return !PreventSizeReductionOnThread && !_preventSizeReductionOnInstance && allowedToSizeDown;
            }
            return false;
        }

        private int privateFromMemory(byte[] memory, long page,
                                      int sizeReductionAttempts, int bitDepthReductionAttempts,
                                      int originalWidth, int originalHeight, int originalBitDepth,
                                      out bool qualityReduced)
        {
            // We are going to export the buffer to the library, but we still have to marshal it back out 
            // to the caller, who will not be passing it with the fixed keyword. Besides, the user
            // expects a managed array anyway. Therefore, we have to take a copy, instead of pinning the array.
            IntPtr pBuffer = IntPtr.Zero;
            // The managed array is copied into unmanaged memory for the native decoder, not
            // pinned. Each recursion level allocates and frees its own copy.
            pBuffer = Marshal.AllocHGlobal(memory.Length);
            Marshal.Copy(memory, 0, pBuffer, memory.Length);

            try
            {

                qualityReduced = (sizeReductionAttempts > 0) || (bitDepthReductionAttempts > 0);

                Guard.VerifyArgumentNotNull(memory, "memory");

                Int32 imgIndex = OBIMGLIBNative.IMG_decompress_bitmap_mem(pBuffer, (int)page);

                if (shouldAttemptSizeReduction(imgIndex, sizeReductionAttempts, bitDepthReductionAttempts))
                {
                    if (sizeReductionAttempts == 0)
                    {
                        // The header is read through a temporary file, because
                        // getBitmapInformation takes a FileStream. DeleteOnClose removes the file
                        // when the using block ends.
                        using (FileStream tempStream = createFileStreamFromMemory(memory))
                        {
                            getBitmapInformation(tempStream, out originalWidth, out originalHeight, out originalBitDepth);
                        }
                    }
                    using (attemptSizeReduction(ref sizeReductionAttempts, ref bitDepthReductionAttempts, originalWidth, originalHeight, originalBitDepth))
                    {
                        imgIndex = privateFromMemory(memory, page,
                            sizeReductionAttempts, bitDepthReductionAttempts,
                            originalWidth, originalHeight, originalBitDepth,
                            out qualityReduced);
                    }
                }

                return imgIndex;
            }
            finally
            {
                if (pBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pBuffer);
                    pBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Overlays an image. The overlay is sized down to the dimensions of the current image.
        /// </summary>
        /// <param name="overlayImage">The overlay image.</param>
        /// <param name="properties">The overlay properties.</param>
        /// <param name="scaleToOverlay">Whether the main image should be scaled to the overlay image.</param>
        /// <param name="toOverlaid"></param>
        /// <returns>The overlaid image.</returns>
        public IImage OverlayImage(IImage overlayImage, OverlayProperties properties, bool scaleToOverlay, out SizeF toOverlaid)
        {
            Guard.VerifyArgumentNotNull(this, "documentImage");
            Guard.VerifyArgumentNotNull(overlayImage, "overlayImage");
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.CheckInt32Overflow(properties.RightMargin, "properties");
            Guard.CheckInt32Overflow(properties.BottomMargin, "properties");

            var overlayImageInfo = overlayImage.GetBitmapInfoHeader();
            var currentImageInfo = this.GetBitmapInfoHeader();
            int overlayDCWidth;
            int overlayDCHeight;

            if (scaleToOverlay)
            {
                overlayDCWidth = overlayImageInfo.Width;
                overlayDCHeight = overlayImageInfo.Height;

                float overlayDCQotient = (float)(overlayImageInfo.Width);
                float overlayDCRemainder = (float)(overlayImageInfo.Height);
                float currentDCQotient = (float)(currentImageInfo.Width);
                float currentDCRemainder = (float)(currentImageInfo.Height);

                // The ratios are overlay size divided by current size. For example, an overlay of
                // 2550x3300 on an image of 1275x1650 gives (2, 2).
                toOverlaid = new SizeF(overlayDCQotient / currentDCQotient, overlayDCRemainder / currentDCRemainder);
            }
            else
            {
                overlayDCWidth = currentImageInfo.Width;
                overlayDCHeight = currentImageInfo.Height;
                toOverlaid = new SizeF(1, 1);
            }
            var compatibleHDC = IntPtr.Zero;
            var hDC = IntPtr.Zero;
            var hBitmapOld = IntPtr.Zero;
            var hBitmapNew = IntPtr.Zero;
            IImage newImage = this;
            long colorCount = 1;

            try
            {
                compatibleHDC = GDI32.CreateDC("display", null, null, IntPtr.Zero);
                hDC = GDI32.CreateCompatibleDC(compatibleHDC);
                if (hDC == IntPtr.Zero)
                {
                    throw new GDIException("Failed to create compatible device context.");
                }

                colorCount = 1;
                // If either image has more than 1 bit per pixel, the target is 24-bit and drawing
                // uses 32-level aliasing. Two 1-bit images stay bilevel.
                if (currentImageInfo.BitCount > 1 || overlayImageInfo.BitCount > 1)
                {
                    colorCount = 24;
                }

                hBitmapNew = Utils.CreateHBitmap(newImage, compatibleHDC, overlayDCWidth, overlayDCHeight, (colorCount == 24 ? true : false));
                hBitmapOld = GDI32.SelectObject(hDC, hBitmapNew);
                if (hBitmapOld == IntPtr.Zero)
                {
                    throw new GDIException("SelectObject call failed");
                }

                // Set Alias to BILEVEL if colors are below 256 or set it to 32 if colors are greater than 256
                AliasType alias = AliasType.AliasBilevel;
                //this check is used because 24 bit images can't be mixed with 1 bit images, but we can mix
                //1,4-32 bit images followed by a 24 bit image
                if (colorCount != 1)
                {
                    alias = AliasType.Alias32;
                }

                // note, need to do 2 passes. first pass draws overlay as is.
                // second pass draw white over non-transparent regions then cover with bmap using SRCAND op.
                // this gives you bmap over white backgroupd and bmap in place of transparent regions of overlay.

                using (ImageUtility.SetAlias(alias))
                {
                    // draw watermark over solid background
                    overlayImage.RenderToDevice(hDC, 0, 0, overlayDCWidth, overlayDCHeight);

                    // draw overlay with SRCAND rop to give transparent backgroup then tile will show through
                    SetRasterOp(GDIRasterOpCode.SrcAND);
                    // SRCAND combines this image with the overlay already drawn, so white overlay
                    // areas let this image show through.
                    RenderToDevice(hDC, 0, 0, overlayDCWidth, overlayDCHeight);
                }

                newImage = Image.FromBitmap(hBitmapNew);
            }
            finally
            {
                // Restoring the previous selection comes first. Only then can hBitmapNew be
                // deleted, and the image built from it already exists by this point.
                if (hBitmapOld != IntPtr.Zero)
                {
                    GDI32.SelectObject(hDC, hBitmapOld);
                    hBitmapOld = IntPtr.Zero;
                }

                if (hBitmapNew != IntPtr.Zero)
                {
                    GDI32.DeleteObject(hBitmapNew);
                    hBitmapNew = IntPtr.Zero;
                }

                if (hDC != IntPtr.Zero)
                {
                    GDI32.DeleteDC(hDC);
                    hDC = IntPtr.Zero;
                }

                if (compatibleHDC != IntPtr.Zero)
                {
                    GDI32.DeleteDC(compatibleHDC);
                    compatibleHDC = IntPtr.Zero;
                }
            }

            // Any non-zero margin resizes the result to the overlay's pixel size.
            if (properties.RightMargin != 0 || properties.BottomMargin != 0)
            {
                newImage.ResizeWithInterpolation(overlayImageInfo.Width, overlayImageInfo.Height);
            }

            // The result takes the overlay's resolution values.
            newImage.SetDPI(overlayImageInfo.XPelsPerMeter, overlayImageInfo.YPelsPerMeter);
            return newImage;
        }

        /// <summary>
        /// Determines if the fileType is a tiff.
        /// </summary>
        /// <param name="fileType">The file type to check.</param>
        /// <returns>True if it is tiff, false otherwise.</returns>
        private static bool isFileTypeTiff(ImageFileType fileType)
        {
            switch (fileType)
            {
                case ImageFileType.TIFF_G4_FAX:
                case ImageFileType.TIFF_JPEG:
                case ImageFileType.TIFF_LZW:
                case ImageFileType.TIFF_PACK:
                case ImageFileType.TIFF_ABIC:
                case ImageFileType.TIFF_ABIC_BW:
                case ImageFileType.TIFF_2D:
                case ImageFileType.TIFF_HUFFMAN:
                case ImageFileType.TIFF_UNCOMPRESSED:
                case ImageFileType.TIFF_G3_FAX:
                case ImageFileType.TIFF_G4_FAX_FO: return true;
                default: return false;
            }
        }

        private int privateFromBitmap(IntPtr bitmap, IntPtr palette)
        {
            Guard.VerifyArgumentNotNull(bitmap, "bitmap");
            int imgIndex = OBIMGLIBNative.IMG_create_handle_ddb(bitmap, palette);
            _properties.Handle = imgIndex;
            ImageUtility.VerifyReturnValue(imgIndex);
            return imgIndex;
        }

        private int privateFromBitmap(IntPtr bitmap)
        {
            Guard.VerifyArgumentNotNull(bitmap, "bitmap");
            int imgIndex = OBIMGLIBNative.IMG_create_handle_ddb(bitmap, IntPtr.Zero);
            _properties.Handle = imgIndex;
            ImageUtility.VerifyReturnValue(imgIndex);
            return imgIndex;
        }

        /// <summary>
        /// Normalizes the angle.
        /// </summary>
        /// <param name="nAngle">The n angle.</param>
        /// <returns>The normalized angle.</returns>
        private static Int64 normalizeAngle(Int64 nAngle)
        {
            // Angles are in hundredths of a degree, and the result always falls in 0 to 35999. For
            // example, -9000 becomes 27000, and 45000 becomes 9000.
            nAngle %= NORMALIZE_ANGLE;
            if (nAngle < 0)
            {
                nAngle += NORMALIZE_ANGLE;
            }
            return nAngle;
        }

        /// <summary>
        /// Deskews this image.
        /// </summary>
        public int Deskew()
        {
            checkDisposed();

            int Angle = 0;
            // The skew search is limited to START_ANGLE through END_ANGLE. The native deskew runs
            // only when a non-zero angle is found, and that angle is returned.
            OBIMGLIBNative.IMG_get_deskew_angle(_properties.Handle, ref Angle, START_ANGLE, END_ANGLE);
            if (Angle != 0)
            {
                OBIMGLIBNative.IMG_deskew_bitmap(_properties.Handle, Angle);
            }
            return Angle;
        }

        /// <summary>
        /// Removes speckles found in a bitmap image.
        /// </summary>
        ///
        /// <param name="despeckleValue">Specify the maximum size of the dots to be despeckled. If a dot contains pixels less than or equal to the value of the dot size, it will be removed. The range of the of the possible dot size is between 1 to 2000. A dot size of 2000 is the same as total size of this bitmap. Therefore, it will cause all the pixels to be removed.
        /// </param>
        public void Despeckle(int despeckleValue = 0)
        {
            checkDisposed();

            // Zero or negative values fall back to the default dot size of 65.
            if (despeckleValue <= 0)
            {
                despeckleValue = DESPECKLE_VALUE;
            }

            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_despeckle_bitmap(_properties.Handle, despeckleValue));
        }

        /// <summary>
        /// Detects if a color image is really black and white.
        /// </summary>
        /// <returns>The bit depth of the image after detection. The image is 1 bit if no color is detected. </returns>
        public BitDepth DetectColor()
        {
            checkDisposed();

            int ret = OBIMGLIBNative.IMGLOW_detect_color(_properties.Handle);
            ImageUtility.VerifyReturnValue(ret);

            return (BitDepth)ret;
        }

        /// <summary>
        /// Retrieves pertinent information about this image.
        /// </summary>
        /// <returns>A bitmap info structure.</returns>
        public BITMAPINFO GetInfo()
        {
            checkDisposed();

            BITMAPINFO ret;
            ret = new BITMAPINFO();
            int bitDepth = 0;

            var infoPtr = OBIMGLIBNative.IMG_bitmap_info(_properties.Handle, ref ret.Header.Width, ref ret.Header.Height, ref bitDepth);
            ret.Header.BitCount = (UInt16)bitDepth;
            ImageUtility.VerifyReturnValue(infoPtr);

            return ret;
        }

        /// <summary>
        /// Converts a color image to gray.
        /// </summary>
        public void ColorGray()
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_color_gray(_properties.Handle));
            _properties.CurrentBitsPerPixel = BitDepth.EightBitsPerPixel;
        }

        /// <summary>
        /// Merges an image with another image.
        /// </summary>
        /// <param name="sourceImage">The source image.</param>
        /// <param name="rOp">The ROP.</param>
        /// <param name="xPosition">The x position.</param>
        /// <param name="yPosition">The y position.</param>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ObjectDisposedException"/>
        public void MergeImage(IImage sourceImage, ImageOperation rOp, int xPosition, int yPosition)
        {
            checkDisposed();
            int srcHandle = GetHandleFromImage(sourceImage);
            // The mixed or colour path promotes both images to 24 bits. Only two 1-bit images are
            // merged directly.
            if ((CurrentBitsPerPixel > BitDepth.OneBitPerPixel) || (sourceImage.CurrentBitsPerPixel > BitDepth.OneBitPerPixel))
            {
                // The deeper of the two starting depths is captured before promotion, because
                // PromoteTo24Bits overwrites CurrentBitsPerPixel.
                BitDepth bitDepth = (BitDepth)Math.Max((int)CurrentBitsPerPixel, (int)sourceImage.CurrentBitsPerPixel);
                if (CurrentBitsPerPixel != BitDepth.TwentyFourBitsPerPixel)
                {
                    PromoteTo24Bits();
                }

                if (sourceImage.CurrentBitsPerPixel != BitDepth.TwentyFourBitsPerPixel)
                {
                    // This promotes the caller's source image in place, so its depth changes as a
                    // side effect of the merge.
                    sourceImage.PromoteTo24Bits();
                }

                ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_merge_bitmap_handle(_properties.Handle, srcHandle, (int)rOp, xPosition, yPosition));
                // If neither image was deeper than 8 bits, the 24-bit result is reduced back to 8
                // bits with an octree palette. A 4-bit input also comes back at 8 bits, not 4.
                if (bitDepth == BitDepth.FourBitsPerPixel || bitDepth == BitDepth.EightBitsPerPixel)
                {
                    DitherOctreeColor(BitDepth.EightBitsPerPixel);
                }
            }
            else
            {
                ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_merge_bitmap_handle(_properties.Handle, srcHandle, (int)rOp, xPosition, yPosition));
            }
        }

        /// <summary>
        /// Gets the image handle.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns>The handle</returns>
        /// <exception cref="ArgumentException"/>
        private int GetHandleFromImage(IImage image)
        {
            int handle = -1;
            // Only this concrete Image type has a native handle, so other IImage implementations
            // are rejected.
            if (image is Image)
            {
                handle = (image as Image)._properties.Handle;
            }
            else
            {
                throw new ArgumentException("Invalid type specified. The parameter must be an image.", "GetHandleFromImage");
            }
            return handle;
        }

        /// <summary>
        /// Merges an image with this image using bitwise operators.
        /// </summary>
        /// <param name="sourceImage">The source image.</param>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="opaque">The opaque.</param>
        public void MergeImageAlpha(IImage sourceImage, int left, int top, int opaque)
        {
            var destWidth = 0;
            var destHeight = 0;
            var destBitCount = 0;
            int imageHandle = GetHandleFromImage(sourceImage);
            var resultsPointer = OBIMGLIBNative.IMG_bitmap_info(_properties.Handle, ref destWidth, ref destHeight, ref destBitCount);
            ImageUtility.VerifyReturnValue(
                OBIMGLIBNative.IMG_merge_bitmap_alpha(
                    imageHandle,
                    resultsPointer,
                    left,
                    top,
                    opaque));
        }

        /// <summary>
        /// Promotes the image to 8 bits.
        /// </summary>
        public void PromoteTo8Bits()
        {
            checkDisposed();
            // The check and the promotion run under one lock, so two threads cannot both promote
            // or leave the tracked depth out of step with the handle.
            lock (_promoteLock)
            {
                if (_properties.CurrentBitsPerPixel != BitDepth.EightBitsPerPixel)
                {
                    ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_promote_8(_properties.Handle));
                    _properties.CurrentBitsPerPixel = BitDepth.EightBitsPerPixel;
                }
            }
        }

        /// <summary>
        /// Promotes the image to 24 bits.
        /// </summary>
        public void PromoteTo24Bits()
        {
            checkDisposed();
            lock (_promoteLock)
            {
                if (_properties.CurrentBitsPerPixel != BitDepth.TwentyFourBitsPerPixel)
                {
                    ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_promote_24(_properties.Handle));
                    _properties.CurrentBitsPerPixel = BitDepth.TwentyFourBitsPerPixel;
                }
            }
        }

        /// <summary>
        /// Promotes the image to 32 bits.
        /// </summary>
        public void PromoteTo32Bits()
        {
            checkDisposed();
            lock (_promoteLock)
            {
                if (_properties.CurrentBitsPerPixel != BitDepth.ThirtyTwoBitsPerPixel)
                {
                    ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_promote_32(_properties.Handle));
                    _properties.CurrentBitsPerPixel = BitDepth.ThirtyTwoBitsPerPixel;
                }
            }
        }

        /// <summary>
        /// Flips the image X (horizontal axis).
        /// </summary>
        public void FlipX()
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_flip_bitmapx(_properties.Handle));
        }

        /// <summary>
        /// Flips the image Y (vertical axis).
        /// </summary>
        public void FlipY()
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_flip_bitmapy(_properties.Handle));
        }

        /// <summary>
        /// Inverts the image (flipping the color bits).
        /// </summary>
        public void Invert()
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_invert_bitmap(_properties.Handle));
        }

        /// <summary>
        /// Retrieves the bitmap information header.
        /// </summary>
        /// <returns>The bitmap information header.</returns>
        public BITMAPINFOHEADER GetBitmapInfoHeader()
        {
            checkDisposed();
            return getBitmapInfoHeader();
        }

        /// <summary>
        /// Resizes the image using a resize style object.
        /// </summary>
        /// <param name="style">The style.</param>
        public void ResizeOnStyle(ResizeStyle style)
        {
            var info = GetInfo();

            // Resizing stops here when the constraint says the image already satisfies it.
            if (shouldResizeImage(style, info))
            {
                // A positive percentage takes precedence over any width or height. A style with
                // neither produces no resize.
                if (style.Percentage > 0)
                {
                    ResizeOnPercentage(style.ResizeMethod, style.Percentage);
                }
                else if (style.Height > 0 && style.Width == 0)
                {
                    ResizeOnHeight(style.ResizeMethod, style.Height);
                }
                else if (style.Height == 0 && style.Width > 0)
                {
                    ResizeOnWidth(style.ResizeMethod, style.Width);
                }
                else if (style.Height > 0 && style.Width > 0)
                {
                    if (!style.MaintainAspectRatio)
                    {
                        Resize(style.ResizeMethod, style.Width, style.Height);
                    }
                    else
                    {
                        // The smaller ratio is chosen so the result fits inside both bounds. For
                        // example, 2000x1000 into 1000x1000 gives a width ratio of 0.5 against a
                        // height ratio of 1.0, so it resizes on width to 1000x500.
                        float heightRatio = (float)style.Height / (float)info.Header.Height;
                        float widthRatio = (float)style.Width / (float)info.Header.Width;

                        if (heightRatio < widthRatio)
                        {
                            ResizeOnHeight(style.ResizeMethod, style.Height);
                        }
                        else
                        {
                            ResizeOnWidth(style.ResizeMethod, style.Width);
                        }
                    }
                }
            }
        }

        private static bool shouldResizeImage(ResizeStyle style, BITMAPINFO info)
        {
            var shouldResizeImage = true;
            // Constraints apply only when the aspect ratio is kept and no percentage is given.
            // Otherwise the resize always runs.
            if (style.Constraint != ResizeConstraint.None && style.MaintainAspectRatio && style.Percentage == 0)
            {
                // ReduceOnly skips images that are strictly smaller than the target in both
                // dimensions. EnlargeOnly skips images strictly larger in both.
                if (style.Constraint == ResizeConstraint.ReduceOnly &&
                    info.Header.Height < style.Height &&
                    info.Header.Width < style.Width)
                {
                    shouldResizeImage = false;
                }
                else if (style.Constraint == ResizeConstraint.EnlargeOnly &&
                    info.Header.Height > style.Height &&
                    info.Header.Width > style.Width)
                {
                    shouldResizeImage = false;
                }
            }
            return shouldResizeImage;
        }

        /// <summary>
        /// Resizes the image using the specified method.
        /// </summary>
        /// <param name="method">The method to resize by.</param>
        /// <param name="newWidth">The new width.</param>
        /// <param name="newHeight">The new height.</param>
        /// <exception cref="ArgumentException"/>
        public void Resize(ResizeMethod method, long newWidth, long newHeight)
        {
            Guard.VerifyArgumentGreaterThanZero(newWidth, "newWidth");
            Guard.VerifyArgumentGreaterThanZero(newHeight, "newHeight");

            // Resize methods not listed here are ignored without an error.
            switch (method)
            {
                case ResizeMethod.FitWithoutInterpolation:
                    Resize(newWidth, newHeight);
                    break;
                case ResizeMethod.FitWithInterpolation:
                    ResizeWithInterpolation(newWidth, newHeight);
                    break;
                case ResizeMethod.FitWithBicubicInterpolation:
                    ResizeBicubic(newWidth, newHeight);
                    break;
                case ResizeMethod.GrayConversion:
                    ResizeToGray(newWidth, newHeight);
                    break;
                case ResizeMethod.CreateThumbnail:
                    CreateThumbnail(newWidth, newHeight);
                    break;
            }
        }

        /// <summary>
        /// Resizes the image.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <exception cref="ArgumentException"/>
        public void Resize(long width, long height)
        {
            Guard.VerifyArgumentGreaterThanZero(width, "width");
            Guard.VerifyArgumentGreaterThanZero(height, "height");
            Guard.CheckInt32Overflow(width, "width");
            Guard.CheckInt32Overflow(height, "height");

            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_resize_bitmap(_properties.Handle, (int)width, (int)height));
            setCurrentHeightAndWidthAndBitDepth();
        }

        /// <summary>
        /// Resizes the image on a percentage.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="percentage">The percentage.</param>
        public void ResizeOnPercentage(ResizeMethod method, long percentage)
        {
            Guard.VerifyArgumentGreaterThanZero(percentage, "percentage");
            var info = GetInfo();
            var newWidth = calcualteNewResizeDimensionFromPercentage(percentage, info.Header.Width);
            var newHeight = calcualteNewResizeDimensionFromPercentage(percentage, info.Header.Height);
            Resize(method, newWidth, newHeight);
        }

        /// <summary>
        /// Resizes the image on width.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="newWidth">The new width.</param>
        public void ResizeOnWidth(ResizeMethod method, long newWidth)
        {
            Guard.VerifyArgumentGreaterThanZero(newWidth, "newWidth");
            var info = GetInfo();
            var newHeight = calculateNewResizeDimension(info.Header.Height, info.Header.Width, newWidth);
            Resize(method, newWidth, newHeight);
        }

        /// <summary>
        /// Resizes the image on height.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="newHeight">The new height.</param>
        public void ResizeOnHeight(ResizeMethod method, long newHeight)
        {
            Guard.VerifyArgumentGreaterThanZero(newHeight, "newHeight");
            var info = GetInfo();
            var newWidth = calculateNewResizeDimension(info.Header.Width, info.Header.Height, newHeight);
            Resize(method, newWidth, newHeight);
        }

        private Int64 calculateNewResizeDimension(Int64 dimensionOne, Int64 dimensionTwo, Int64 newDimension)
        {
            // The other dimension scales by the same ratio, with a minimum of 1. For example,
            // height 3000 and width 2000 with a new width of 1000 gives 1500.
            var result = Convert.ToInt64(Convert.ToDouble(dimensionOne) / Convert.ToDouble(dimensionTwo) * Convert.ToDouble(newDimension));
            if (result == 0)
            {
                result = 1;
            }
            return result;
        }

        private Int64 calcualteNewResizeDimensionFromPercentage(Int64 percentage, Int64 dimension)
        {
            var multiplier = Convert.ToDouble(percentage) / 100.0;
            // Convert.ToInt64 rounds half to even, and a zero result becomes 1. For example, 50%
            // of 2000 gives 1000, and 1% of 50 gives 0.5, which rounds to 0 and is raised to 1.
            var result = Convert.ToInt64(Convert.ToDouble(dimension) * multiplier);
            if (result == 0)
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Resizes the dimensions of the image on bounds.
        /// </summary>
        /// <param name="method">The method to resize by.</param>
        /// <param name="newWidth">The new width.</param>
        /// <param name="newHeight">The new height.</param>
        /// <exception cref="ArgumentException"/>
        public void ResizeOnBounds(ResizeMethod method, long newWidth, long newHeight)
        {
            Guard.VerifyArgumentGreaterThanZero(newWidth, "newWidth");
            Guard.VerifyArgumentGreaterThanZero(newHeight, "newHeight");

            var originalDimensions = this.GetInfo();
            double imageHeight = Convert.ToDouble(originalDimensions.Header.Height);
            double imageWidth = Convert.ToDouble(originalDimensions.Header.Width);
            double ratioHeight = Convert.ToDouble(newHeight) / imageHeight;
            double ratioWidth = Convert.ToDouble(newWidth) / imageWidth;
            // This method only shrinks. It resizes only when one ratio is below 1 and the other is
            // at most 1, so images already inside the bounds, or smaller in one dimension only,
            // are left alone.
            if (ratioHeight < 1 && ratioWidth <= 1 || ratioHeight <= 1 && ratioWidth < 1)
            {
                // The smaller ratio scales both sides. For example, 1600x1600 into 800x600 gives
                // ratios of 0.5 and 0.375, so the result is 600x600.
                if (ratioHeight < ratioWidth)
                {
                    newHeight = Convert.ToInt64(imageHeight * ratioHeight);
                    newWidth = Convert.ToInt64(imageWidth * ratioHeight);
                }
                else
                {
                    newHeight = Convert.ToInt64(imageHeight * ratioWidth);
                    newWidth = Convert.ToInt64(imageWidth * ratioWidth);
                }
                this.Resize(method, newWidth, newHeight);
            }
        }

        /// <summary>
        /// Resizes the image using bicubic interpolation.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <exception cref="ArgumentException"/>
        public void ResizeBicubic(long width, long height)
        {
            Guard.CheckInt32Overflow(width, "width");
            Guard.CheckInt32Overflow(height, "height");
            checkDisposed();
            var info = this.GetInfo();
            // One-bit images are promoted to 8 bits first, so the native bicubic resize has grey
            // levels to work with.
            if (info.Header.BitCount == 1)
            {
                PromoteTo8Bits();
            }

            if (OBIMGLIBNative.IMG_resize_bitmap_bicubic(_properties.Handle, (int)width, (int)height) >= 0)
            {
                setCurrentHeightAndWidthAndBitDepth();
            }
            else
            {
                // If the native call fails, this falls back to a plain resize, which throws on its
                // own failure.
                Resize(width, height);
            }
        }

        /// <summary>
        /// Resizes the image with interpolation.
        /// </summary>
        /// <param name="newWidth">The new width.</param>
        /// <param name="newHeight">The new height.</param>
        /// <exception cref="ArgumentException"/>
        public void ResizeWithInterpolation(long newWidth, long newHeight)
        {
            Guard.CheckInt32Overflow(newHeight, "newHeight");
            Guard.CheckInt32Overflow(newWidth, "newWidth");
            checkDisposed();

            // Same fallback as bicubic: an interpolation failure is retried as a plain resize.
            if (OBIMGLIBNative.IMG_resize_bitmap_interp(_properties.Handle, (int)newWidth, (int)newHeight) >= 0)
            {
                setCurrentHeightAndWidthAndBitDepth();
            }
            else
            {
                Resize(newWidth, newHeight);
            }
        }

        /// <summary>
        /// Resizes the image to gray.
        /// </summary>
        ///<param name="width">The width.</param>
        ///<param name="height">The height.</param>
        /// <exception cref="ArgumentException"/>
        public void ResizeToGray(long width, long height)
        {
            Guard.CheckInt32Overflow(width, "width");
            Guard.CheckInt32Overflow(height, "height");

            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_resize_to_gray(_properties.Handle, (int)width, (int)height));
            setCurrentHeightAndWidthAndBitDepth();
        }

        /// <summary>
        /// Resizes the image to a thumbnail.
        /// </summary>
        /// <param name="newWidth">The new width.</param>
        /// <param name="newHeight">The new height.</param>
        /// <exception cref="ArgumentException"/>
        public void CreateThumbnail(long newWidth, long newHeight)
        {
            Guard.CheckInt32Overflow(newHeight, "newHeight");
            Guard.CheckInt32Overflow(newWidth, "newWidth");
            checkDisposed();

            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_create_thumbnail(_properties.Handle, (int)newWidth, (int)newHeight));
            setCurrentHeightAndWidthAndBitDepth();
        }

        /// <summary>
        /// Rotates the image the specified angle.
        /// </summary>
        /// <param name="nHundredthDegrees">The n hundredth degrees.</param>
        /// <exception cref="ArgumentException"/>
        public void Rotate(long nHundredthDegrees)
        {
            Guard.CheckInt32Overflow(nHundredthDegrees, "nHundredthDegrees");
            checkDisposed();
            // The angle is reduced to 0 to 35999 hundredths of a degree before the native call.
            // For example, -9000 is passed as 27000.
            nHundredthDegrees = normalizeAngle(nHundredthDegrees);
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_rotate_bitmap(_properties.Handle, (int)nHundredthDegrees));
            setCurrentHeightAndWidthAndBitDepth();
        }

        /// <summary>
        /// Gets the crop rectangle of this image.
        /// </summary>
        /// <param name="xOrigin">The x origin.</param>
        /// <param name="yOrigin">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void GetCropRectangle(ref int xOrigin, ref int yOrigin, ref int width, ref int height)
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_get_croprect(_properties.Handle, ref xOrigin, ref yOrigin, ref width, ref height));
        }

        /// <summary>
        /// Sets the crop rectangle of this image.
        /// </summary>
        /// <param name="xOrigin">The x origin.</param>
        /// <param name="yOrigin">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <exception cref="ArgumentException"/>
        public void SetCropRectangle(long xOrigin, long yOrigin, long width, long height)
        {
            Guard.CheckInt32Overflow(xOrigin, "xOrigin");
            Guard.CheckInt32Overflow(yOrigin, "yOrigin");
            Guard.CheckInt32Overflow(width, "width");
            Guard.CheckInt32Overflow(height, "height");

            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_set_croprect(_properties.Handle, (int)xOrigin, (int)yOrigin, (int)width, (int)height));
            setCurrentHeightAndWidthAndBitDepth();
        }

        /// <summary>
        /// Sets the DPI resolution for the original image
        /// </summary>
        /// <param name="xDPI">X-axis DPI resolution</param>
        /// <param name="yDPI">Y-axis DPI resolution</param>
        public void SetDPI(int xDPI, int yDPI)
        {
            Image.updateDPI(this, xDPI, yDPI);
        }

        private static void updateDPI(Image image, int xDPI, int yDPI)
        {
            // The DPI values are written unchanged into the pels-per-meter fields of the native
            // header, in place.
            IntPtr pBI = image.getBitmapPtr();
            BITMAPINFOHEADER bitmapInfoHeader = Marshal.PtrToStructure<BITMAPINFOHEADER>(pBI);
            bitmapInfoHeader.XPelsPerMeter = xDPI;
            bitmapInfoHeader.YPelsPerMeter = yDPI;
            Marshal.StructureToPtr(bitmapInfoHeader, pBI, false);
        }

        /// <summary>
        /// Sets the image X DPI.
        /// </summary>
        /// <param name="xDpi">The x DPI.</param>
        /// <exception cref="ArgumentException"/>
        public void SetXDPI(long xDpi)
        {
            Guard.CheckInt32Overflow(xDpi, "xDpi");
            // Zero and negative DPI values are rejected. Values are written as given into the
            // pels-per-meter field.
            if (xDpi <= 0)
            {
                throw new ArgumentException("Invalid DPI Specified.", "xDpi");
            }
            checkDisposed();
            var bitmapPtr = getBitmapPtr();
            BITMAPINFOHEADER bitmapInfoHeader = Marshal.PtrToStructure<BITMAPINFOHEADER>(bitmapPtr);
            bitmapInfoHeader.XPelsPerMeter = (Int32)xDpi;
            Marshal.StructureToPtr<BITMAPINFOHEADER>(bitmapInfoHeader, bitmapPtr, false);
        }

        /// <summary>
        /// Sets the image Y DPI.
        /// </summary>
        /// <param name="yDpi">The DPI.</param>
        /// <exception cref="ArgumentException"/>
        public void SetYDPI(long yDpi)
        {
            Guard.CheckInt32Overflow(yDpi, "yDpi");
            if (yDpi <= 0)
            {
                throw new ArgumentException("Invalid DPI Specified.", "yDpi");
            }
            checkDisposed();
            var bitmapPtr = getBitmapPtr();

            BITMAPINFOHEADER bitmapInfoHeader = Marshal.PtrToStructure<BITMAPINFOHEADER>(bitmapPtr);
            bitmapInfoHeader.YPelsPerMeter = (Int32)yDpi;
            Marshal.StructureToPtr<BITMAPINFOHEADER>(bitmapInfoHeader, bitmapPtr, false);
        }

        internal void ConvertToFaxableImage()
        {
            this.checkDisposed();

            var info = GetInfo();
            // Colour and grey images are halftoned to 1 bit before the page is laid out.
            if (info.Header.BitCount > 1)
            {
                DitherHalftoneMono();
            }

            // The fax page is 200x200 dpi, so the conversion factor is 1. The page is 8.64 x 200 =
            // 1728 pixels wide and 10.88 x 200 = 2176 pixels high.
            const float horizontalResolution = 200;
            const float verticalResolution = 200;

            var conversionFactor = verticalResolution / horizontalResolution;

            const float width = 8.6400f * horizontalResolution;
            const float height = 10.8800f * verticalResolution;

            var currentHeight = info.Header.Height * conversionFactor;
            var currentWidth = (float)info.Header.Width;

            // Oversized images are scaled by the smaller factor so both sides fit. For example,
            // 2550x3300 gives factors of 0.678 and 0.659, so the image is drawn at about
            // 1681x2176. Smaller images keep their size.
            if (currentHeight > height || currentWidth > width)
            {
                var widthFactor = width / currentWidth;
                var heightFactor = height / currentHeight;
                
                var FactorOfChange = Math.Min(widthFactor, heightFactor);

                currentWidth = currentWidth * FactorOfChange;
                currentHeight = currentHeight * FactorOfChange;
            }
            
            // The target bitmap is always the full page size. The image is drawn at its top-left
            // corner.
            int xAxis = (int)Math.Round(width, MidpointRounding.AwayFromZero);
            int yAxis = (int)Math.Round(height, MidpointRounding.AwayFromZero);
            var bitmapHandle = IntPtr.Zero;
            var hdc = IntPtr.Zero;
            var oldbitmaphandle = IntPtr.Zero;
            try
            {
                hdc = GDI32.CreateCompatibleDC(IntPtr.Zero);
                if (hdc == IntPtr.Zero)
                {
                    throw new GDIException("Failed to create a compatible device context.");
                }

                bitmapHandle = Utils.CreateHBitmap(this, hdc, xAxis, yAxis, false);
                if (bitmapHandle == IntPtr.Zero)
                {
                    throw new GDIException("Failed to create bitmap.");
                }

                oldbitmaphandle = GDI32.SelectObject(hdc, bitmapHandle);
                if (oldbitmaphandle == IntPtr.Zero)
                {
                    throw new GDIException("SelectObject call failed");
                }

                // The page is filled with WHITENESS first, so the area not covered by the image
                // stays white.
                if (!GDI32.PatBlt(hdc, 0, 0, xAxis, yAxis, 0x00FF0062u))
                {
                    throw new GDIException("Unable to paint bitmap to white");
                }

                RenderToDevice(hdc, 0, 0, (int)currentWidth, (int)currentHeight);

                // The native handle is replaced with one built from the drawn page. This must
                // happen before the finally block deletes the GDI bitmap.
                int oldHandle = _properties.Handle;
                ImageUtility.VerifyReturnValue(this.privateFromBitmap(bitmapHandle));
                if (oldHandle >= 0)
                {
                    OBIMGLIBNative.IMG_delete_bitmap(oldHandle);
                }
                setCurrentHeightAndWidthAndBitDepth();
                // DPI is set after the handle is replaced, so it lands on the new fax page.
                this.SetDPI((int)horizontalResolution, (int)verticalResolution);
            }
            finally
            {
                // The original bitmap is selected back before the new one is deleted, because GDI
                // cannot delete a bitmap that is still selected into a DC.
                if (oldbitmaphandle != IntPtr.Zero && hdc != IntPtr.Zero)
                {
                    GDI32.SelectObject(hdc, oldbitmaphandle);
                    oldbitmaphandle = IntPtr.Zero;
                }

                if (bitmapHandle != IntPtr.Zero)
                {
                    GDI32.DeleteObject(bitmapHandle);
                    bitmapHandle = IntPtr.Zero;
                }

                if (hdc != IntPtr.Zero)
                {
                    GDI32.DeleteDC(hdc);
                    hdc = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Creates a copy of this image.
        /// </summary>
        /// <returns>A copy of this image.</returns>
        public IImage CreateCopy()
        {
            checkDisposed();
            checkDisposed();
            return FromBitmapInfoHeader(getBitmapPtr());
        }
        private static Image FromBitmapInfoHeader(IntPtr bitmapHeader)
        {
            int sRAttempts = 0;
            int bDAttempts = 0;
            int origW = 0, origH = 0, origBD = 0;
            bool qualReduced;
            int imgIndex = Image.privateFromBitmapInfoHeader(bitmapHeader,
                                                             sRAttempts, bDAttempts,
                                                             origW, origH, origBD,
                                                             out qualReduced);

            ImageUtility.VerifyReturnValue(imgIndex);

            return new Image(imgIndex, qualReduced);
        }

        private static int privateFromBitmapInfoHeader(IntPtr bitmapHeader,
                                                       int sizeReductionAttempts, int bitDepthReductionAttempts,
                                                       int originalWidth, int originalHeight, int originalBitDepth,
                                                       out bool qualityReduced)
        {
            qualityReduced = (sizeReductionAttempts > 0) || (bitDepthReductionAttempts > 0);

            Guard.VerifyArgumentNotNull(bitmapHeader, "bitmapHeader");

            Int32 imgIndex = OBIMGLIBNative.IMG_create_handle(bitmapHeader);

            if (shouldAttemptSizeReduction(imgIndex, sizeReductionAttempts, bitDepthReductionAttempts))
            {
                if (sizeReductionAttempts == 0)
                {
                    getBitmapInformation(bitmapHeader, out originalWidth, out originalHeight, out originalBitDepth);
                }

                using (attemptSizeReduction(ref sizeReductionAttempts, ref bitDepthReductionAttempts, originalWidth, originalHeight, originalBitDepth))
                {
                    imgIndex = privateFromBitmapInfoHeader(bitmapHeader,
                        sizeReductionAttempts, bitDepthReductionAttempts,
                        originalWidth, originalHeight, originalBitDepth,
                        out qualityReduced);

                }
            }

            return imgIndex;
        }

        /// <summary>
        /// Creates HBitmap object.
        /// </summary>
        public IntPtr CreateBitmap()
        {
            // GetHbitmap returns a new GDI bitmap. The caller owns it and must free it with
            // DeleteObject.
            using (Bitmap bitmap = new Bitmap(SaveToMemoryStream(new ImageSaveProps())))
            {
                return bitmap.GetHbitmap();
            }
        }

        /// <summary>
        /// Renders the image to a device.
        /// </summary>
        /// <param name="hdc">The device context.</param>
        /// <param name="xOrigin">The x origin.</param>
        /// <param name="yOrigin">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void RenderToDevice(IntPtr hdc, long xOrigin, long yOrigin, int width, int height)
        {
            // The raster operation last set through SetRasterOp is used here.
            Utils.RenderToDevice(this, hdc, xOrigin, yOrigin, width, height, _roperation);
        }

        internal void DisplayTransparent(IntPtr ptr, int xpos, int ypos, int width, int height, int color)
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_display_bitmap_transp(_properties.Handle, ptr, xpos, ypos, width, height, color));
        }

        /// <summary>
        ///  Save an image using the current settings. 
        /// </summary>
        /// <param name="props">The image save properties.</param>
        /// <exception cref="ObjectDisposedException" />
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ExpandException"/>
        public void SaveToFile(ImageSaveProps props)
        {
            checkDisposed();
            ImageUtility.VerifyFormat(props.FileType);
            fixImageProps(props);

            using (ImageUtility.SetJpegCompressionQuality(props.CompressionQuality > 0 ? props.CompressionQuality : ImageUtility.DefaultCompression))
            {
                if (props.FileType == ImageFileType.OBFax)
                {
                    var savePropsToUse = new ImageSaveProps
                    {
                        FileType = ImageFileType.BROOK_TROUT,
                        FileName = props.FileName,
                        JPEGTIFFSystemSetting = false,
                    };

                    // The fax output is made from a copy, so this image keeps its depth and size.
                    // The copy is disposed after saving.
                    using (var fax = (Image)CreateCopy())
                    {
                        fax.ConvertToFaxableImage();
                        fax.SaveToFile(savePropsToUse);
                    }
                    return;
                }

                // This can promote or dither this image itself to match the target format. A save
                // therefore may change its depth.
                props.FileType = determineImageFileTypeAndAdjustBitDepth(props);

                ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_save_bitmap(_properties.Handle, props.FileName, (int)props.FileType));
            }
        }

        /// <summary>
        /// Save an image using the current settings and returns a new FileStream 
        /// which will persist even after the current image is disposed or goes out of scope.
        /// </summary>
        /// <param name="props"></param>
        /// <returns>FileStream which will persist</returns>
        public FileStream SaveToFileStream(ImageSaveProps props)
        {
            SaveToFile(props);
            // The file is deleted when the returned stream closes, unless the caller takes
            // ownership of it.
            return new System.IO.FileStream(props.FileName,
                FileMode.OpenOrCreate,
                FileAccess.ReadWrite,
                FileShare.ReadWrite,
                128 * 1024,
                props.CallerOwnsDisposal ? FileOptions.None : FileOptions.DeleteOnClose);
        }

        /// <summary>
        /// Allocates an unmanaged memory buffer and loads it with the image using the  
        /// current settings.
        /// </summary>
        /// <param name="props">The image save properties.</param>
        /// <returns>The allocated memory.</returns>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ObjectDisposedException"/>
        public byte[] SaveToMemory(ImageSaveProps props)
        {
            checkDisposed();
            ImageUtility.VerifyFormat(props.FileType);
            fixImageProps(props);

            if (props.FileType == ImageFileType.OBFax)
            {
                var savePropsToUse = new ImageSaveProps
                {
                    FileType = ImageFileType.BROOK_TROUT,
                    Width = props.Width,
                    Height = props.Height
                };

                using (var fax = (Image)CreateCopy())
                {
                    fax.ConvertToFaxableImage();
                    return fax.SaveToMemory(savePropsToUse);
                }
            }

            props.FileType = determineImageFileTypeAndAdjustBitDepth(props);
            return this.saveToUnmanagedMemory(props);
        }

        /// <summary>
        /// Allocates an unmanaged memory buffer and loads it with the image using the 
        /// current settings.  Returns the image in MemoryStream for easier consumption
        /// </summary>
        /// <param name="props">The image save properties.</param>
        /// <returns>MemoryStream with the image contents</returns>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ObjectDisposedException"/>
        public MemoryStream SaveToMemoryStream(ImageSaveProps props)
        {
            return new MemoryStream(this.SaveToMemory(props));
        }

        /// <summary>
        /// Estimates the image memory size.
        /// </summary>
        /// <param name="fileStream">The file stream.</param>
        /// <returns>The estimated image memory size.</returns>
        public long ImageMemorySize(FileStream fileStream)
        {
            int width;
            int height;
            int bitDepth;
            getBitmapInformation(fileStream, out width, out height, out bitDepth);
            if (width > 0 && height > 0 && bitDepth > 0)
            {
                return ImageUtility.EstimateImageMemory(width, height, bitDepth);
            }
            return 0;
        }

        /// <summary>
        /// Saves to immutable memory.
        /// </summary>
        /// <param name="props">The image save properties.</param>
        /// <returns></returns>
        /// <exception cref="ExpandException" />
        private byte[] saveToUnmanagedMemory(ImageSaveProps props)
        {
            IntPtr buffer = IntPtr.Zero;
            // The value starts at -9, which counts as a memory error. Non-TIFF types, which skip
            // the TIFF attempt, therefore always enter the growth loop below.
            Int32 bytesUsed = -9;

            try
            {
                if (isFileTypeTiff(props.FileType))
                {
                    buffer = tryOptimizeForTiff(props.FileType, out bytesUsed);
                }

                // Some bitmaps will have decompression issues into a normal
                // buffer. If we receive a memory error - or a 0
                // we attempt to resize the buffer so we may succeed.
                if (isObImgLibMemoryAllocationError(bytesUsed))
                {
                    // The estimate uses the width, height and bit depth in the save properties.
                    // fixImageProps has filled these from the image if any of them was zero.
                    Int64 suggestedMemorySize = this.getSuggestedMemorySize(props.Width, props.Height, props.BPP);
                    for (Int32 ndx = 0; ndx < MAX_REALLOC_ATTEMPTS; ++ndx)
                    {
                        // Each try adds room for a 40-byte DIB header plus 1 KB. For example, an
                        // estimate of 100000 gives 101064 bytes. After a failure it is doubled to
                        // 202128, and the next try uses 203192.
                        suggestedMemorySize = Convert.ToInt32(suggestedMemorySize) + DIB_HEADER + ONE_KB;
                        if (buffer != IntPtr.Zero)
                        {
                            buffer = Marshal.ReAllocHGlobal(buffer, new IntPtr(Convert.ToInt32(suggestedMemorySize)));
                            // The buffer's leading bytes are zeroed before each retry so a
                            // previous partial write is not mistaken for output.
                            Marshal.Copy(BLANK_BUFFER, 0, buffer, BLANK_BUFFER.Length);
                        }
                        else
                        {
                            buffer = Marshal.AllocHGlobal(Convert.ToInt32(suggestedMemorySize));
                        }

                        bytesUsed = OBIMGLIBNative.IMG_save_bitmap_mem(_properties.Handle,
                                                                       buffer,
                                                                       (Int32)props.FileType);
                        // A result that exactly fills the buffer may have been truncated, so it is
                        // forced back to a memory error and the loop grows the buffer again.
                        if (bytesUsed == suggestedMemorySize)
                        {
                            // A completely filled buffer is treated as too small
                            bytesUsed = -9;
                        }
                        if (this.successfullySavedBitmap(bytesUsed))
                        {
                            // We have to re size the buffer to the actual size
                            // else we'll have garbage in the buffer
                            buffer = trimExcessAllocation(bytesUsed, buffer);
                            break;
                        }

                        suggestedMemorySize = doubleSuggestedMemory(suggestedMemorySize);
                    }
                }

                // If all five tries failed, or the last save returned a non-memory error, this
                // throws, and the finally block still frees the buffer.
                ImageUtility.VerifyReturnValue(bytesUsed);

                // The output is copied into a managed array before the finally block releases the
                // unmanaged buffer.
                var outBytes = new byte[bytesUsed];
                Marshal.Copy(buffer, outBytes, 0, bytesUsed);

                return outBytes;
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    ImageUtility.FreeMemoryPointer(ref buffer);
                }
            }
        }

        private IntPtr trimExcessAllocation(int actualSize, IntPtr buffer)
        {
            return Marshal.ReAllocHGlobal(buffer, new IntPtr(actualSize));
        }

        private Boolean successfullySavedBitmap(Int64 bytesUsed)
        {
            return bytesUsed > 0;
        }

        private Int64 doubleSuggestedMemory(Int64 suggestedMemorySize)
        {
            return suggestedMemorySize *= 2;
        }

        private Int64 getSuggestedMemorySize(Int64 width, Int64 height, Int64 bpp)
        {
            // Images deeper than 8 bits start from a tenth of the raw estimate, on the assumption
            // that they compress well. The doubling loop recovers if that guess is too small.
            var suggestedMemoryDivisor = (bpp <= 8 ? 1 : 10);
            var estimatedImageMemory = ImageUtility.EstimateImageMemory(width, height, bpp);
            return estimatedImageMemory / suggestedMemoryDivisor;
        }

        /// <summary>
        /// Zero and these negative codes are the results treated as "buffer too small", which lead
        /// to a larger buffer. Any other negative result is passed on to VerifyReturnValue as a
        /// real error.
        /// </summary>
        private Boolean isObImgLibMemoryAllocationError(Int32 bytesUsed)
        {
            return bytesUsed == 0 ||
                   bytesUsed == -3 ||
                   bytesUsed == -9 ||
                   bytesUsed == -10 ||
                   bytesUsed == -38;
        }

        /// <summary>
        /// Sets the width, height, and bit count of the image properties if they
        /// are zero.
        /// </summary>
        /// <param name="props">The image save properties.</param>
        private void fixImageProps(ImageSaveProps props)
        {
            // If any one of width, height or depth is zero, all three are replaced with the
            // image's own values.
            if (props.Width == 0 || props.Height == 0 || props.BPP == 0)
            {
                var info = GetInfo();
                props.Width = info.Header.Width;
                props.Height = info.Header.Height;
                props.BPP = info.Header.BitCount;
            }
        }

        /// <summary>
        /// Tries to optimize for TIFF formats.
        /// </summary>
        /// <param name="tifftype">The type of TIFF.</param>
        /// <param name="bytesUsed">The bytes used.</param>
        /// <returns>A pointer to the buffer.</returns>
        private unsafe IntPtr tryOptimizeForTiff(ImageFileType tifftype, out Int32 bytesUsed)
        {
            // The library is first given a fixed 4096-byte buffer. On a memory error it usually
            // has written at least the TIFF header, and that header is used to size a second
            // attempt.
            IntPtr buffer = IntPtr.Zero;
            bytesUsed = -9;
            buffer = Marshal.AllocHGlobal(TIFF_HEADER_BUFFER_SIZE);
            // The start of the new buffer is zeroed before the save, so the header check after a
            // failed save does not see stale bytes.
            Marshal.Copy(BLANK_BUFFER, 0, buffer, BLANK_BUFFER.Length);
            bytesUsed = OBIMGLIBNative.IMG_save_bitmap_mem(_properties.Handle,
                                                           buffer,
                                                           (int)tifftype);

            if (this.isObImgLibMemoryAllocationError(bytesUsed))
            {
                bool bSizeEstimationAvailable = false;
                UInt32 ulEstimatedSize = 0;

                byte* pPtr = (byte*)((IntPtr)buffer);

                // Code copied from the library. To evaluate the buffer size
                // required to get the estimated size of the tif header.
                TiffHeader* TifHeader = (TiffHeader*)pPtr;
                // IFD entries start two bytes past the first-IFD offset, because those two bytes
                // hold the entry count. The pointer is computed before the byte-order check, but
                // it is only read inside the little-endian branch.
                IFDEntry* pIFDEntry = (IFDEntry*)(pPtr + TifHeader->ulIFD1 + 2);

                // Only the little-endian ("II") layout is walked. For any other layout the
                // estimate stays unavailable, and the first save result is returned unchanged.
                if ((TifHeader->cID1 == 'I') && (TifHeader->cID2 == 'I'))
                {
                    // The walk is bounded by the header buffer, so entries lying beyond the first
                    // 4096 bytes are never read.
                    while ((byte*)pIFDEntry < pPtr + TIFF_HEADER_BUFFER_SIZE)
                    {
                        // An entry whose tag and type are both zero ends the list. The estimate
                        // counts as usable only when this terminator is reached inside the buffer.
                        if ((pIFDEntry->usTag == 0) && (pIFDEntry->usType == 0))
                        {
                            bSizeEstimationAvailable = true;
                            break;
                        }
                        else if (pIFDEntry->usTag == 279)
                        {
                            // Tag 279 is the TIFF strip byte counts tag. With a count of one, the
                            // single value is stored inline in the entry's data field.
                            if (pIFDEntry->ulCount == 1)
                            {
                                ulEstimatedSize += pIFDEntry->ulDataPF;
                            }
                            else
                            {
                                // With more than one count, the data field is an offset from the
                                // header start to an array of 32-bit counts. If that array starts
                                // past the buffer, the walk stops without an estimate.
                                UInt32* lPtrIdx = (UInt32*)(pPtr + pIFDEntry->ulDataPF);
                                if ((byte*)lPtrIdx >= pPtr + TIFF_HEADER_BUFFER_SIZE)
                                {
                                    break;
                                }
                                UInt32 ulCount = 0;
                                while (ulCount < pIFDEntry->ulCount)
                                {
                                    ulEstimatedSize += *(UInt32*)lPtrIdx;
                                    // Summing stops once the next element would lie past the
                                    // buffer end.
                                    if ((byte*)(++lPtrIdx) > pPtr + TIFF_HEADER_BUFFER_SIZE)
                                    {
                                        break;
                                    }
                                    ++ulCount;
                                }
                                // A partially read array stops the walk, so the terminator is
                                // never reached and no estimate is used.
                                if (ulCount < pIFDEntry->ulCount)
                                {
                                    break;
                                }
                            }
                        }
                        ++pIFDEntry;
                    }
                }

                if (bSizeEstimationAvailable && ulEstimatedSize > 0)
                {
                    // The summed strip sizes are first cut to a third. If that still fails, the
                    // buffer grows to 3.5 times the reduced value. For example, a sum of 30000
                    // gives 10000 bytes, then 35000 bytes.
                    ulEstimatedSize /= 3;
                    // ReAllocHGlobal may move the block, so the old pPtr must not be used after
                    // this point.
                    buffer = Marshal.ReAllocHGlobal(buffer, new IntPtr(ulEstimatedSize));
                    // The first bytes are blanked before each save attempt, as on the initial
                    // allocation.
                    Marshal.Copy(BLANK_BUFFER, 0, buffer, BLANK_BUFFER.Length);
                    bytesUsed = OBIMGLIBNative.IMG_save_bitmap_mem(_properties.Handle,
                                                                   buffer,
                                                                   (Int32)tifftype);

                    if (this.isObImgLibMemoryAllocationError(bytesUsed))
                    {
                        ulEstimatedSize = Convert.ToUInt32(ulEstimatedSize * 3.5);
                        buffer = Marshal.ReAllocHGlobal(buffer, new IntPtr(ulEstimatedSize));
                        Marshal.Copy(BLANK_BUFFER, 0, buffer, BLANK_BUFFER.Length);
                        bytesUsed = OBIMGLIBNative.IMG_save_bitmap_mem(_properties.Handle,
                                                                       buffer,
                                                                       (Int32)tifftype);
                    }
                }
            }

            return buffer;
        }

        /// <summary>
        /// Dithers to monochrome using Bayer.
        /// </summary>
        /// <exception cref="ObjectDisposedException"/>
        public void DitherBayerMono()
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_bayer_mono(_properties.Handle));
            _properties.CurrentBitsPerPixel = BitDepth.OneBitPerPixel;
        }

        /// <summary>
        /// Dithers to color using octree colorization.
        /// </summary>
        /// <param name="bpp">The bits per pixel.</param>
        /// <exception cref="ObjectDisposedException"/>
        public void DitherOctreeColor(BitDepth bpp)
        {
            switch (bpp)
            {
                case BitDepth.FourBitsPerPixel:
                case BitDepth.EightBitsPerPixel:
                    checkDisposed();
                    // The palette size matches the depth: 16 colours for 4 bits, 256 for 8.
                    ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_octree_color(_properties.Handle, (int)bpp, IntPtr.Zero, bpp == BitDepth.FourBitsPerPixel ? 16 : 256));
                    _properties.CurrentBitsPerPixel = bpp;
                    break;
                default:
                    throw new InvalidOperationException("bits_per_pixel value '" + bpp.ToString() + "' is not valid. Valid values are 4 or 8");
            }
        }

        /// <summary>
        /// Dithers to monochrome using threshold.
        /// </summary>
        /// <param name="threshold">The threshold.</param>
        /// <exception cref="ObjectDisposedException"/>
        public void DitherThresholdMono(Int32 threshold)
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_thresh_mono(_properties.Handle, threshold));
            _properties.CurrentBitsPerPixel = BitDepth.OneBitPerPixel;
        }

        /// <summary>
        /// Dithers to color using MedianCutColor.
        /// </summary>
        /// <exception cref="ObjectDisposedException"/>
        public void DitherMedianCutColor()
        {
            checkDisposed();
            // Only 24-bit images are reduced. Any other depth is left unchanged without an error.
            if (GetInfo().Header.BitCount == 24)
            {
                ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_mediancut_color(_properties.Handle));
                _properties.CurrentBitsPerPixel = BitDepth.EightBitsPerPixel;
            }
        }

        /// <summary>
        /// Converts a CMYK image to RGB, if possible.
        /// </summary>
        /// <returns><c>True</c> if there was a <c>CMYK</c> image to convert, <c>False</c> otherwise.</returns>
        /// <exception cref="ObjectDisposedException"/>
        internal Boolean TryCMYKToRGB()
        {
            checkDisposed();
            // A failure here is reported as false rather than thrown, so images that are not CMYK
            // pass through.
            if (OBIMGLIBNative.IMG_cmyk_to_rgb(_properties.Handle) >= 0)
            {
                _properties.CurrentBitsPerPixel = BitDepth.TwentyFourBitsPerPixel;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dithers to monochrome using halftones.
        /// </summary>
        /// <exception cref="ObjectDisposedException"/>
        public void DitherHalftoneMono()
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_halftone_mono(_properties.Handle));
            _properties.CurrentBitsPerPixel = BitDepth.OneBitPerPixel;
        }

        /// <summary>
        /// Dithers to monochrome using diffusion.
        /// </summary>
        /// <exception cref="ObjectDisposedException"/>
        public void DiffusionMono()
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_diffusion_mono(_properties.Handle));
            _properties.CurrentBitsPerPixel = BitDepth.OneBitPerPixel;
        }

        /// <summary>
        /// Dithers to color using diffusion.
        /// </summary>
        /// <exception cref="ObjectDisposedException"/>
        public void DiffusionColor()
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_diffusion_color(_properties.Handle));
            _properties.CurrentBitsPerPixel = BitDepth.FourBitsPerPixel;
        }

        /// <summary>
        /// Erases a rectangle.
        /// </summary>
        /// <param name="xPosition">The x position.</param>
        /// <param name="yPosition">The y position.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="color">The color.</param>
        /// <param name="eraseInsideRectangle">Where to erase in or out of the rectangle.</param>
        /// <exception cref="ObjectDisposedException"/>
        public void EraseRectangle(int xPosition, int yPosition, int width, int height, Color color, bool eraseInsideRectangle)
        {
            checkDisposed();
            ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMG_erase_rect(_properties.Handle,
                                                                          xPosition, yPosition,
                                                                          width, height,
                                                                          ColorTranslator.ToWin32(color),
                                                                          (eraseInsideRectangle ? 1 : 0)));
        }

        /// <summary>
        /// Sets the raster operation code to be used by native core GDI methods.
        /// </summary>
        /// <param name="rasterOP">The raster OP code.</param>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ObjectDisposedException"/>
        public void SetRasterOp(GDIRasterOpCode rasterOP)
        {
            checkDisposed();
            switch (rasterOP)
            {
                case GDIRasterOpCode.DstInvert:
                case GDIRasterOpCode.NotSrcCopy:
                case GDIRasterOpCode.NotSrcErase:
                case GDIRasterOpCode.PatInvert:
                case GDIRasterOpCode.SrcErase:
                case GDIRasterOpCode.SrcInvert:
                case GDIRasterOpCode.Blackness:
                case GDIRasterOpCode.MergeCopy:
                case GDIRasterOpCode.MergePaint:
                case GDIRasterOpCode.PatCopy:
                case GDIRasterOpCode.PatPaint:
                case GDIRasterOpCode.SrcCopy:
                case GDIRasterOpCode.SrcAND:
                case GDIRasterOpCode.SrcPaint:
                case GDIRasterOpCode.Whiteness:
                    _roperation = rasterOP;
                    // The operation is kept locally for RenderToDevice and also set on the native
                    // handle. The local value is updated even if the native call then throws.
                    ImageUtility.VerifyReturnValue(OBIMGLIBNative.IMGLOW_set_rop(_properties.Handle, (Int32)rasterOP));
                    break;
                default:
                    throw new ArgumentException("Invalid RasterOpCode", "rasterOP");
            }
        }

        private void setCurrentHeightAndWidthAndBitDepth()
        {
            var info = GetBitmapInfoHeader();
            _properties.CurrentSize = new Size(info.Width, info.Height);
            _properties.CurrentBitsPerPixel = (BitDepth)info.BitCount;
        }

        private ImageFileType determineImageFileTypeAndAdjustBitDepth(ImageSaveProps props)
        {
            checkDisposed();
            if (ImageFileType.OBTiff == props.FileType)
            {
                // OBTiff maps to G4 fax for 1-bit images and LZW for deeper ones. JPEG is used
                // only when the system setting allows it and the depth is above 8.
                props.FileType = ImageFileType.TIFF_G4_FAX;
                if (props.BPP > 1)
                {
                    props.FileType = ImageFileType.TIFF_LZW;
                    if (props.JPEGTIFFSystemSetting && props.BPP > 8)
                    {
                        props.FileType = ImageFileType.TIFF_JPEG;
                    }
                }
            }

            // BMP output is forced to 8 bits: shallower images are promoted, and deeper ones are
            // octree-dithered. Other formats turn 16-bit and 32-bit images into 24-bit.
            if (props.FileType == ImageFileType.BMP_UNCOMPRESSED || props.FileType == ImageFileType.BMP_COMPRESSED)
            {
                if (props.BPP < 8)
                {
                    PromoteTo8Bits();
                }
                else if (props.BPP > 8)
                {
                    DitherOctreeColor(BitDepth.EightBitsPerPixel);
                }
            }
            else if (props.BPP == 16 || props.BPP == 32)
            {
                PromoteTo24Bits();
            }
            return props.FileType;
        }

        private IntPtr getBitmapPtr()
        {
            var ret = new BITMAPINFO();
            var bitDepth = 0;

            // The returned pointer refers to the native header. Changes written through it apply
            // to the image directly.
            var infoPtr = OBIMGLIBNative.IMG_bitmap_info(_properties.Handle, ref ret.Header.Width, ref ret.Header.Height, ref bitDepth);
            ret.Header.BitCount = (UInt16)bitDepth;
            ImageUtility.VerifyReturnValue(infoPtr);

            return infoPtr;
        }

        private BITMAPINFOHEADER getBitmapInfoHeader()
        {
            checkDisposed();
            return Marshal.PtrToStructure<BITMAPINFOHEADER>(this.getBitmapPtr());
        }

        private void checkDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("Meldanix.Drawing.Image");
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="isDisposing">value that states if the object is disposing.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                // The handle is reset to -1 after deletion, so a later Dispose or the finalizer
                // does not delete it again.
                if (_properties.Handle >= 0)
                {
                    OBIMGLIBNative.IMG_delete_bitmap(_properties.Handle);
                    _properties.Handle = -1;
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Finalizer for Image.
        /// </summary>
        ~Image()
        {
            Dispose(false);
        }

        #region IDisposable Members
        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
