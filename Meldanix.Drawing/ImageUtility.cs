using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Meldanix.Drawing
{
    /// <summary>
    /// LEADTOOLS utility 
    /// </summary>
    public static class ImageUtility
    {
        /// <summary>Maximum block size imaging </summary>
        /// <remarks>This is used to define zones in-memory for larger files to decompress/compress.  Without 
        /// this, images will have scan-lines of image that are solid black or nonsense pixels.</remarks>
        const Int32 MAX_BLOCK_SIZE = 81920;

        /// <summary>Number of bit planes to use for the image (deprecated)</summary>
        private const Int32 BIT_PLANES = 1;

        /// <summary>Compression for uncompressed Bitmap images</summary>
        private const UInt32 BI_RGB = 0;

        /// <summary>Flag to use desired colors (specified in DIBSection when making bitmaps)</summary>
        private const UInt32 DIB_RGB_COLORS = 0;

        /// <summary>Gets or sets the JPEG compression quality for pdf, tif, and jpg export</summary>
        /// <value>Quality ranges from 1 through 100, inclusive.</value>
        public static Int32 JpegCompressionQuality
        {
            // The setter is private, so callers change this only through SetJpegCompressionQuality
            // and its disposable scope.
            get { return OBIMGLIBNative.JpegCompressionQuality; }
            private set { OBIMGLIBNative.JpegCompressionQuality = value; }
        }

        /// <summary>Gets a value for the default JPEG compression quality</summary>
        /// <value>Value that represents the default JPEG quality</value>
        public static Int32 DefaultCompression
        {
            // Fixed value. OverrideJpegCompressionQuality restores the engine's quality to this
            // number when the last open scope is disposed.
            get { return 70; }
        }

        /// <summary>Gets or sets the LEADTOOLS alias filter used while saving LEADTOOLS images</summary>
        /// <value>Specifies document type(s) the filter is valid for.</value>
        public static AliasType Alias
        {
            get { return OBIMGLIBNative.Alias; }
            private set { OBIMGLIBNative.Alias = value; }
        }

        /// <summary>Gets or sets the LEADTOOLS alias filter quality used while saving LEADTOOLS images</summary>
        public static Int32 AliasQuality
        {
            get { return OBIMGLIBNative.AliasQuality; }
            private set { OBIMGLIBNative.AliasQuality = value; }
        }

        /// <summary>Gets or sets the bit depth reduction for decompression </summary>
        public static BitDepthReduction BitDepthReduction
        {
            get { return OBIMGLIBNative.BitDepthReduction; }
            private set { OBIMGLIBNative.BitDepthReduction = value; }
        }

        /// <summary>Gets or sets the size used to decompress to</summary>
        internal static Size DecompressionSize
        {
            get { return OBIMGLIBNative.DecompressionSize; }
            private set { OBIMGLIBNative.DecompressionSize = value; }
        }

        /// <summary>
        /// Gets the LEADTOOLS library name that is in use
        /// </summary>
        public static String LibraryName
        {
            get { return OBIMGLIBNative.LibraryName; }
        }

        #region Public Method(s)

        /// <summary>
        /// Refreshes LEADTOOLS with the compression  quality value you pass in (which can be between 0-100 inclusive)
        /// </summary>
        /// <returns>An IDisposable that will set LEADTOOLS JPEG compression quality back to the default value</returns>
        /// <value>Value determined by your administrator</value>
        public static IDisposable SetJpegCompressionQuality(Int64 quality)
        {
            // The returned object must be disposed, for example in a using block. Until then the
            // engine keeps the quality for every caller in the process.
            return new OverrideJpegCompressionQuality(quality);
        }

        /// <summary>
        /// Refreshes LEADTOOLS the compression IMGLOW_alias value you pass in
        /// </summary>
        /// <param name="aliasType"><see cref="Meldanix.Drawing.AliasType"/></param>
        /// <returns>An IDisposable that will set LEADTOOLS Alias property back to the default value</returns>
        public static IDisposable SetAlias(AliasType aliasType)
        {
            // Disposing always resets the alias to AliasType.All, not to the value in force before
            // this call.
            return new OverrideAliasType(aliasType);
        }

        /// <summary>
        /// Refreshes LEADTOOLS the compression IMGLOW_alias quality value you pass in
        /// </summary>
        /// <value>Valid values are 1-100;">Should be a valid value between 1-100.<see cref="Meldanix.Drawing.AliasType"/></value>
        /// <returns>An IDisposable that will set LEADTOOLS Alias quality property back to the default value</returns>
        public static IDisposable SetAliasQuality(Int64 quality)
        {
            // Disposing always resets the alias quality to 100, whatever it was before.
            return new OverrideAliasQuality(quality);
        }

        /// <summary>
        /// Sets the bit depth reduction wit the value you pass in
        /// </summary>
        /// <param name="reduction">A value <see cref="Meldanix.Drawing.BitDepthReduction"/></param>
        /// <returns>An IDisposable that will set LEADTOOLS Bit depth reduction property back to the default value</returns>
        public static IDisposable SetBitDepthReduction(BitDepthReduction reduction)
        {
            // Disposing always resets the reduction to BitDepthReduction.None.
            return new OverrideBitDepthReduction(reduction);
        }

        /// <summary>
        /// Sets the decompression size with the value you pass in
        /// </summary>
        /// <param name="decompSize">A value expressed as a <see cref="System.Drawing.Size"/></param>
        /// <returns>An IDisposable that will set LEADTOOLS Decompressions property back to the default value</returns>
        public static IDisposable SetDecompressionSize(Size decompSize)
        {
            // Disposing always resets the size to OBIMGLIBNative.DEFAULT_DECOMPRESSION_SIZE.
            return new OverrideDecompressionSize(decompSize);
        }

        #region Nested type: OverrideJpegCompressionQuality

        /// <summary>
        /// Used for resetting LEADTOOLS JPEG compression quality when finished caller has finished using it
        /// </summary>
        /// <remarks> Will refresh to the default JPEG quality when used in a <see langword="using">
        ///     using (ImageUtility.SetJpegCompressionQuality(user))
        ///         ....logic....
        ///  </see> statement </remarks>
        private sealed class OverrideJpegCompressionQuality : IDisposable
        {
            internal OverrideJpegCompressionQuality(Int64 quality)
            {
                // Reference count of open scopes. Only the first of overlapping scopes applies its
                // quality; a nested or concurrent scope with a different quality increments the
                // count but leaves the engine value as it is.
                if (System.Threading.Interlocked.Add(ref _threadsSettingCompressionQuality, 1) == 1)
                    ImageUtility.JpegCompressionQuality = Convert.ToInt32(quality);
            }

            public void Dispose()
            {
                // The default is restored only when the count returns to zero, so an inner scope
                // ending does not undo the outer one. Disposing the same instance twice decrements
                // the count twice.
                if (System.Threading.Interlocked.Decrement(ref _threadsSettingCompressionQuality) == 0)
                    ImageUtility.JpegCompressionQuality = DefaultCompression;

                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region Nested type: OverrideAliasType

        /// <summary>
        /// Used for resetting LEADTOOLS Alias Type when finished caller has finished using it
        /// </summary>
        /// <remarks> Will refresh to the <see cref="Meldanix.Drawing.AliasType"/> sent in when used in a <see langword="using">
        ///     using (ImageUtility.SetAlias(user))
        ///         ....logic....
        ///  </see> statement, as an IDisposable</remarks>
        private sealed class OverrideAliasType : IDisposable
        {
            internal OverrideAliasType(AliasType aliasType)
            {
                // This override is not counted. Overlapping scopes overwrite each other, and the
                // first one disposed resets the value for all of them.
                OBIMGLIBNative.Alias = aliasType;
            }

            public void Dispose()
            {
                // Resets to All regardless of what an enclosing scope had set.
                OBIMGLIBNative.Alias = AliasType.All;
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region Nested type: OverrideAliasQuality

        /// <summary>
        /// Used for resetting LEADTOOLS Alias quality when finished caller has finished using it
        /// </summary>
        /// <remarks> Will refresh to the Alias quality with the value sent in when used in a 
        /// <see href="using">using (ImageUtility.SetAliasQuality(value))
        ///     ....logic....
        ///  </see> statement, as an IDisposable</remarks>
        private sealed class OverrideAliasQuality : IDisposable
        {
            internal OverrideAliasQuality(Int64 quality)
            {
                // Convert.ToInt32 throws OverflowException for values outside the Int32 range.
                ImageUtility.AliasQuality = Convert.ToInt32(quality);
            }

            public void Dispose()
            {
                // Resets to 100 regardless of what an enclosing scope had set.
                ImageUtility.AliasQuality = 100;
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region Nested type: OverrideBitDepthReduction

        /// <summary>
        /// Used for resetting LEADTOOLS bit depth reduction when finished caller has finished using it
        /// </summary>
        /// <remarks> Will refresh to the bit depth reduction sent in when used in a 
        /// <see langword="using">
        /// using (ImageUtility.SetBitDepthReduction(<see cref="Meldanix.Drawing.BitDepthReduction"/>))
        ///     ....logic....
        ///  </see>
        /// statement, as an IDisposable</remarks>
        private sealed class OverrideBitDepthReduction : IDisposable
        {
            internal OverrideBitDepthReduction(BitDepthReduction reduction)
            {
                ImageUtility.BitDepthReduction = reduction;
            }


            public void Dispose()
            {
                // Resets to None regardless of what an enclosing scope had set.
                ImageUtility.BitDepthReduction = BitDepthReduction.None;
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region Nested type: OverrideDecompressionSize

        /// <summary>
        /// Used for resetting LEADTOOLS decompression size when finished caller has finished using it
        /// </summary>
        /// <remarks> Will refresh to the decompression size sent in when used in a 
        /// <see langword="using">
        /// using (ImageUtility.SetDecompressionSize(<see cref="System.Drawing.Size"/>))
        ///     ....logic....
        ///  </see>
        /// statement, as an IDisposable</remarks>
        private sealed class OverrideDecompressionSize : IDisposable
        {
            internal OverrideDecompressionSize(Size decompSize)
            {
                ImageUtility.DecompressionSize = decompSize;
            }

            public void Dispose()
            {
                // Resets to the library default regardless of what an enclosing scope had set.
                ImageUtility.DecompressionSize = OBIMGLIBNative.DEFAULT_DECOMPRESSION_SIZE;
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #endregion

        #region LEADTOOLS File type helpers


        /// <summary>
        /// Gets the header information.
        /// </summary>
        /// <param name="stream">Stream that contains a TIFF document</param>
        /// <param name="offset">Start offset into TIFF file</param>
        /// <param name="physicalPage">Physical page in the multi-page TIFF file</param>
        /// <param name="imgOrientation">Image orientation</param>
        /// <param name="inverted">IFF tag signifying if the document is inverted</param>
        /// <param name="bps">Bits per sample tag signifying the bits per sample value</param>
        /// <param name="ifdPosition">Directory offset</param>
        public static void GetTIFFHeaderInformation(
            Stream stream, long offset, long physicalPage, out ushort imgOrientation,
            out ushort inverted, out ushort bps, 
            TiffPageHeader.TIFFHeaderIFDPosition ifdPosition)
        {
            // The out values are set before the try so they are always assigned. Any failure while
            // parsing the header leaves them at 0 instead of throwing.
            imgOrientation = 0;
            inverted = 0;
            bps = 0;

            try 
            {
                var tiffHeader = TiffPageHeader.ProcessTIFFStream(
                    stream, offset, physicalPage, ifdPosition);

                // A null header leaves all three outputs at 0. A failed TryGet leaves its own
                // output at whatever the call wrote.
                if ( tiffHeader != null )
                {
                    tiffHeader.TryGetOrientation(out imgOrientation);
                    tiffHeader.TryGetBitsPerSample(out bps);
                }
            }
            catch 
            {
                // do nothing, defaults already set...
            }
        }

        /// <summary>
        /// Returns a count of the pages in the image file
        /// </summary>
        /// <param name="stream">
        /// The Stream representing a single-page or multiple-page image file
        /// </param>
        /// <returns>
        /// An int value defining the count of pages
        /// </returns>
        public static Int64 GetPageCount(Stream stream)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");

            if (!stream.CanRead)
                throw new ArgumentException("Unable to read from stream");

            Int64 originalPosition = 0;
            if (stream.CanSeek)
                originalPosition = stream.Position;

            Int64 retVal = 0;

            // A FileStream is handed to the engine by its OS handle. Any other stream is first
            // copied into unmanaged memory.
            FileStream fstream = stream as FileStream;
            if (fstream == null)
            {
                IntPtr memoryPtr = IntPtr.Zero;
                try
                {
                    // Copying starts at offset 0 so the whole file is counted, not just the bytes
                    // after the caller's position.
                    if (stream.CanSeek)
                        stream.Position = 0;

                    memoryPtr = CreateMemoryFromStream(stream);

                    retVal = GetPageCount(memoryPtr);
                }
                finally
                {
                    // Frees the copy even when the count fails; FreeMemoryPointer ignores
                    // IntPtr.Zero.
                    FreeMemoryPointer(ref memoryPtr);
                }
            }
            else
            {
                retVal = getPageCount(fstream);
            }

            // Puts the caller's position back after the read.
            if (stream.CanSeek)
                stream.Position = originalPosition;

            return retVal;
        }

        /// <summary>
        /// Gets the page count of the memory buffer.
        /// </summary>
        /// <returns>The page count.</returns>
        /// <param name="memory">Where memory.</param>
        public static Int64 GetPageCount(IntPtr memory)
        {
            // The memory block is passed without a length, so the engine must find the image's
            // extent from its contents.
            var retVal = OBIMGLIBNative.IMGLOW_get_pages_mem(memory);
            VerifyReturnValue(retVal);
            return retVal;
        }

        /// <summary>
        /// Returns a count of the pages in the image file
        /// </summary>
        /// <param name="stream">The FileStream representing a single-page or multiple-page image file</param>
        /// <returns>An int value defining the count of pages</returns>
        private static Int64 getPageCount(FileStream stream)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");

            if (!stream.CanRead)
                throw new ArgumentException("Unable to read from stream");

            Int64 originalPosition = 0;
            if (stream.CanSeek) 
                originalPosition = stream.Position;

            try
            {
                if (stream.CanSeek)
                    stream.Position = 0;

                // The engine reads through the raw OS handle, which bypasses the FileStream's own
                // position and buffer. The finally block restores the managed position.
                var pageCount = OBIMGLIBNative.IMGLOW_get_pages_fd(stream.SafeFileHandle.DangerousGetHandle());
                VerifyReturnValue(pageCount);

                return pageCount;
            }
            finally
            {
                if (stream.CanSeek)
                    stream.Position = originalPosition;
            }
        }

        /// <summary>
        /// Returns a count of the pages in the image file
        /// </summary>
        /// <param name="filename">The path to the single-page or multiple-page image file</param>
        /// <returns>An int value defining the count of pages</returns>
        public static Int64 GetPageCount(String filename)
        {
            Guard.StringIsNotNullOrEmpty(filename, "filename");
            var retVal = OBIMGLIBNative.IMGLOW_get_pages(filename);
            VerifyReturnValue(retVal);
            return retVal;
        }

        /// <summary>
        /// Create a memory buffer from a stream
        /// </summary>
        public static IntPtr CreateMemoryFromStream(Stream stream)
        {
            IntPtr memorySize = IntPtr.Zero;
            IntPtr memory = IntPtr.Zero;
            return CreateMemoryFromStream(stream, ref memory, ref memorySize);
        }

        /// <summary>
        /// Create memory from stream
        /// </summary>
        public static IntPtr CreateMemoryFromStream(
            Stream stream, ref IntPtr memoryPtr, ref IntPtr allocSize)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");

            // A caller-supplied buffer must come with its size so the code can decide whether to
            // grow it.
            if (memoryPtr != IntPtr.Zero && allocSize == IntPtr.Zero)
                throw new ArgumentException("Size of allocated memory not specified");

            // The length of a non-seekable stream is unknown, so it is read in blocks into a
            // growing allocation.
            if (!stream.CanSeek)
                return createMemoryFromNonSeekableStream(stream, ref memoryPtr, ref allocSize);

            // The stream is copied from its current position, not from the start; callers that
            // want the whole file rewind first.
            if (memoryPtr == IntPtr.Zero)
            {
                // Sizes are later read back with ToInt32, so lengths above Int32.MaxValue are
                // refused.
                if (stream.Length > Int32.MaxValue)
                    throw new ArgumentException("Stream too big.");

                allocSize = new IntPtr(stream.Length);
                memoryPtr = Marshal.AllocHGlobal(allocSize);
            }
            else
            {
                // The buffer only grows; a larger caller buffer is kept as is, and reading stops
                // at the end of the stream.
                if (allocSize.ToInt32() < stream.Length)
                {
                    allocSize = new IntPtr(stream.Length);
                    memoryPtr = Marshal.ReAllocHGlobal(memoryPtr, allocSize);
                }
            }

            // The read size is capped at MAX_BLOCK_SIZE. For example, 200,000 bytes are read as
            // 81920 + 81920 + 36160.
            Int32 BytesToRead = allocSize.ToInt32() > MAX_BLOCK_SIZE ? MAX_BLOCK_SIZE : allocSize.ToInt32();
            Int32 NumBytesRead = BytesToRead;

            byte[] buffer = new byte[NumBytesRead];

            int TotalBytesRead = 0;
            IntPtr tempMemPtr = memoryPtr;
            while (NumBytesRead > 0)
            {
                NumBytesRead = stream.Read(buffer, 0, BytesToRead);
                if (NumBytesRead == 0)
                    break;

                Marshal.Copy(buffer, 0, tempMemPtr, NumBytesRead);

                TotalBytesRead += NumBytesRead;
                // Stops once allocSize bytes have been copied, so any stream bytes beyond the
                // allocation are not read.
                if (TotalBytesRead >= allocSize.ToInt32())
                    break;
                
                tempMemPtr = IncrementPointer(tempMemPtr, NumBytesRead);
            }

            // The caller owns the returned memory and must release it with FreeMemoryPointer or
            // Marshal.FreeHGlobal.
            return memoryPtr;
        }

        public static IntPtr IncrementPointer(IntPtr srcPtr, Int32 bytesRead)
        {
            // On a 32-bit process the pointer arithmetic is done in Int32; on a 64-bit process it
            // is done in Int64.
            return IntPtr.Size == 4 ?
                new IntPtr(srcPtr.ToInt32() + bytesRead) : new IntPtr(srcPtr.ToInt64() + bytesRead);
        }

        private static IntPtr createMemoryFromNonSeekableStream(
            Stream stream, ref IntPtr memoryPtr, ref IntPtr allocSize)
        {
            // The same rule as the seekable path, because this method can be reached with a
            // caller-supplied buffer.
            if (memoryPtr != IntPtr.Zero && allocSize == IntPtr.Zero)
                throw new ArgumentException("Size of allocated memory not specified");

            Int32 totalBytesRead = 0;
            Int32 BytesToRead = MAX_BLOCK_SIZE;
            Int32 NumBytesRead = BytesToRead;

            byte[] buffer = new byte[MAX_BLOCK_SIZE];

            while (NumBytesRead > 0)
            {
                NumBytesRead = stream.Read(buffer, 0, MAX_BLOCK_SIZE);
                if (NumBytesRead == 0)
                    break;

                IntPtr memLocation;
                // An empty stream never allocates and returns the incoming pointer, which may be
                // IntPtr.Zero.
                if (memoryPtr == IntPtr.Zero)
                {
                    allocSize = new IntPtr(NumBytesRead);
                    memoryPtr = Marshal.AllocHGlobal(allocSize);
                    memLocation = memoryPtr;
                }
                else
                {
                    try
                    {
                        // The allocation grows by exactly each block read, so allocSize always
                        // equals the bytes copied so far.
                        allocSize = new IntPtr(totalBytesRead + NumBytesRead);
                        memoryPtr = Marshal.ReAllocHGlobal(memoryPtr, allocSize);
                    }
                    catch (OutOfMemoryException)
                    {
                        // The old block is freed before rethrowing, so a failed grow does not
                        // leave the allocation behind.
                        Marshal.FreeHGlobal(memoryPtr);
                        throw;
                    }

                    memLocation = IncrementPointer(memoryPtr, totalBytesRead);
                }

                Marshal.Copy(buffer, 0, memLocation, NumBytesRead);
                totalBytesRead += NumBytesRead;
            }

            return memoryPtr;
        }

        /// <summary>
        /// Deallocates the memory.
        /// </summary>
        /// <param name="ptr">Pointer.</param>
        public static void FreeMemoryPointer(ref IntPtr ptr)
        {
            // Safe to call more than once: the pointer is zeroed after it is freed, and
            // IntPtr.Zero is ignored.
            if (IntPtr.Zero != ptr)
            {
                Marshal.FreeHGlobal(ptr);
                ptr = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns a LEADTOOLS BITMAPINFOHEADER structure for the image file (based on the given filestream)
        /// </summary>
        public static BITMAPINFOHEADER GetBitmapInfoHeader(FileStream fileStream)
        {
            Guard.VerifyArgumentNotNull(fileStream, "stream");

            if (!fileStream.CanRead)
                throw new ArgumentException("Unable to read from stream");

            Int64 originalPosition = 0;
            if (fileStream.CanSeek) 
                originalPosition = fileStream.Position;

            var bitmapInfoHeader = new BITMAPINFOHEADER();
            try
            {
                // The engine fills the header through the raw OS handle. The stream position is
                // restored afterwards whether or not the call succeeds.
                VerifyReturnValue(OBIMGLIBNative.IMGLOW_get_fileinfo_fd(
                    fileStream.SafeFileHandle.DangerousGetHandle(), ref bitmapInfoHeader));
            }
            finally
            {
                if (fileStream.CanSeek)
                    fileStream.Position = originalPosition;
            }
            
            return bitmapInfoHeader;
        }

        /// <summary>
        /// Returns a LEADTOOLS BITMAPINFOHEADER structure for the image file (based on the given filename)
        /// </summary>
        public static BITMAPINFOHEADER GetBitmapInfoHeader(String filename)
        {
            Guard.StringIsNotNullOrEmpty(filename, "filename");

            var bitmapInfoHeader = new BITMAPINFOHEADER();
            VerifyReturnValue(OBIMGLIBNative.IMGLOW_get_fileinfo(filename, ref bitmapInfoHeader));
            return bitmapInfoHeader;
        }

        /// <summary>
        /// Detects the file type through the OS handle and restores the stream position whether or
        /// not detection succeeds.
        /// </summary>
        public static ImageFileType GetFileType(FileStream fileStream)
        {
            Guard.VerifyArgumentNotNull(fileStream, "stream");

            if (!fileStream.CanRead)
                throw new ArgumentException("Unable to read from stream");

            Int64 originalPosition = 0;
            if (fileStream.CanSeek) 
                originalPosition = fileStream.Position;

            try
            {
                var retVal = OBIMGLIBNative.IMGLOW_get_filetype_fd(fileStream.SafeFileHandle.DangerousGetHandle());
                VerifyReturnValue(retVal);
                return (ImageFileType)retVal;
            }
            finally
            {
                if (fileStream.CanSeek)
                    fileStream.Position = originalPosition;
            }
            
        }

        /// <summary>
        /// Returns an Enum value that represents the image file type
        /// </summary>
        /// <param name="fileName">The path to the image file</param>
        /// <returns>An enum value that represents the LEADTOOLS image file type</returns>
        public static ImageFileType GetFileType(String filename)
        {
            Guard.StringIsNotNullOrEmpty(filename, "filename");
            var retVal = OBIMGLIBNative.IMGLOW_get_filetype(filename);
            VerifyReturnValue(retVal);
            return (ImageFileType)retVal;
        }

        /// <summary>
        /// Returns an Enum value that represents the image file type
        /// </summary>
        public static ImageFileType GetFileType(Stream stream)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");

            // FileStreams take the handle-based path, so no copy is made into unmanaged memory.
            var fileStream = stream as FileStream;
            if (fileStream != null)
                return GetFileType(fileStream);

            if (!stream.CanRead)
                throw new ArgumentException("Unable to read from stream");

            Int64 originalPosition = 0;
            if (stream.CanSeek)
                originalPosition = stream.Position;

            IntPtr memoryPtr = IntPtr.Zero;
            try
            {
                // The copy starts at the stream's current position, so a stream positioned past
                // the file header may not be recognised.
                memoryPtr = CreateMemoryFromStream(stream);

                return GetFileType(memoryPtr);
            }
            finally
            {
                if (stream.CanSeek)
                    stream.Position = originalPosition;

                FreeMemoryPointer(ref memoryPtr);
            }
        }

        /// <summary>
        /// Returns an Enum value that represents the image file type
        /// </summary>
        /// <returns>The filetype.</returns>
        /// <param name="memory">memory to search</param>
        public static ImageFileType GetFileType(IntPtr memory)
        {
            Guard.VerifyArgumentNotNull(memory, "memory");
            var retVal = OBIMGLIBNative.IMGLOW_get_filetype_mem(memory);
            VerifyReturnValue(retVal);
            return (ImageFileType)retVal;
        }

        /// <summary>
        /// Returns an Enum value that represents the image file type
        /// </summary>
        /// <param name="buffer">The array of bytes that represents the image document</param>
        /// <returns>An enum value that represents the LEADTOOLS image file type</returns>
        public static ImageFileType GetFileType(byte[] buffer)
        {
            Guard.VerifyArgumentNotNull(buffer, "buffer");
            if (buffer.Length == 0)
                throw new ArgumentException("Cannot load empty buffer.", "buffer");
            IntPtr parsedCodes = IntPtr.Zero;
            try
            {
                // A native copy is needed because the engine reads unmanaged memory. It is freed
                // in the finally block even when detection throws.
                parsedCodes = Marshal.AllocHGlobal(buffer.Length);
                Marshal.Copy(buffer, 0, parsedCodes, buffer.Length);
                var retVal = OBIMGLIBNative.IMGLOW_get_filetype_mem(parsedCodes);
                VerifyReturnValue(retVal);
                return (ImageFileType)retVal;
            }
            finally
            {
                if (parsedCodes != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(parsedCodes);
                    parsedCodes = IntPtr.Zero;
                }
            }
        }

        #region OBTIFF Solution

        ///<remarks> M4 obfuscation </remarks>
        public static void CipherHexCharacters(byte ch, long offset, byte[] buffer)
        {
            long high = ch / 16;
            long low = ch % 16;
            if (low == 16)
                low = 0;
            buffer[offset] = m_nCipherMapArray[low];
            buffer[offset] <<= 4;
            buffer[offset] += m_nCipherMapArray[high];
        }
        ///<remarks> M4 obfuscation </remarks>
        static byte[] m_nCipherMapArray;

        private static Int32 _threadsSettingCompressionQuality;

        static ImageUtility()
        {
			_threadsSettingCompressionQuality = 0;

            m_nCipherMapArray = new byte[16];
            m_nCipherMapArray[0] = 0;
            m_nCipherMapArray[1] = 8;
            m_nCipherMapArray[2] = 4;
            m_nCipherMapArray[3] = 12;
            m_nCipherMapArray[4] = 2;
            m_nCipherMapArray[5] = 10;
            m_nCipherMapArray[6] = 6;
            m_nCipherMapArray[7] = 14;
            m_nCipherMapArray[8] = 1;
            m_nCipherMapArray[9] = 9;
            m_nCipherMapArray[10] = 5;
            m_nCipherMapArray[11] = 13;
            m_nCipherMapArray[12] = 3;
            m_nCipherMapArray[13] = 11;
            m_nCipherMapArray[14] = 7;
            m_nCipherMapArray[15] = 15;
        }

        #endregion

        public static String GetMimeType(ImageFileType imageType)
        {
            // Any type not listed, including the TIFF-like cases grouped below, falls through to
            // image/tiff.
            switch (imageType)
            {
                case ImageFileType.BMP_COMPRESSED:
                case ImageFileType.BMP_UNCOMPRESSED:
                    return "image/bmp";
                case ImageFileType.GIF_INTERLACED:
                case ImageFileType.GIF:
                    return "image/gif";
                case ImageFileType.JPEG:
                    return "image/jpeg";
                case ImageFileType.PNG:
                    return "image/png";
                case ImageFileType.PHOTOSHOP:
                    return "image/psd";

                case ImageFileType.TIFF_PACK:
                case ImageFileType.TIFF_G4_FAX_FO:
                case ImageFileType.TIFF_ABIC_BW:
                case ImageFileType.TIFF_ABIC:
                case ImageFileType.TIFF_JPEG:
                case ImageFileType.TIFF_2D:
                case ImageFileType.TIFF_UNCOMPRESSED:
                case ImageFileType.XEROX_EPS:
                case ImageFileType.MODCA_IOCA:
                case ImageFileType.DIB:
                case ImageFileType.OBTiff:
                case ImageFileType.TIFF_G44:
                case ImageFileType.PICT:
                case ImageFileType.EPS:
                default:
                    return "image/tiff";
            }
        }

        /// <summary>
        /// This table is indexed by the ImageFileType numeric value, so its order must follow that
        /// enum. Entries repeat because several types share one extension.
        /// </summary>
        private static readonly String[] EXTENSIONS = new[]
                {
                    "tif","bmp","pcx","tga", "gif", "wpg", "wmf", "tif", "tif",
                    "tif","tif","dcx","bmp","jpg","eps","pict","tif","tif","cal",
                    "ld","xbm","mac","gx2","kfx","ioca","ico","iff",
                    "clip","img","bt","msp","cut","tga","g3","g4",
                    "xpm","xwd","rast","asc","pdc","tif","psd",
                    "imn","png","gif","eps","tif","tif","dib",
                    "ioca","000","tif","g3","g4","000","dcm","jdm",
                    "pcl","wfx","pdf","scitex","mag","dcs","bmp","bmp",
                    "ncr","tif","tif","wbmp","bmp","jp2","jbig","cod",
                    "tif","afp","ld","pcl","jbig2","fnet","pdf","cims",
                    "ciff","html","cff","xls","ppt","doc","rtf","","email","dwg","dxf","pdf16",
                    "docx","ooxml","xlsx"
                };

        public static String GetFileExtension(ImageFileType filetype)
        {
            // Negative values and values past the end of the table throw ArgumentException instead
            // of IndexOutOfRangeException.
            var fileAsLong = Convert.ToInt64(filetype);
            if (fileAsLong < 0 || fileAsLong >= EXTENSIONS.Length)
                throw new ArgumentException("Invalid file format specified. Unable to perform GetFileExtension.");

            return EXTENSIONS[fileAsLong];
        }

        /// <summary>
        /// set the input dpi
        /// </summary>
        /// <returns></returns>
        public static Int32 SetDocumentInput(Int32 dpi, Int32 bits_pix, Int32 format)
        {
            var retVal = OBIMGLIBNative.IMGLOW_set_document_input(dpi, bits_pix, format);
            VerifyReturnValue(retVal);
            return retVal;
        }

        /// <summary>
        /// Sets the output dimensions for the pdf
        /// </summary>
        /// <returns></returns>
        public static Int32 SetPDFOutput(Double xsize, Double ysize)
        {
            var retVal = OBIMGLIBNative.IMGLOW_set_pdf_output(xsize, ysize);
            VerifyReturnValue(retVal);
            return retVal;
        }

        /// <summary>
        /// Applies scaling to rectangles based on the matrix provided
        /// </summary>
        /// <param name="transformation"></param>
        public static void scaleXYWH(RectangleF transformation, Boolean fromDBtoViewer, ref Rectangle rect)
        {
            // rather than breaking this out into offset and scaling, we're
            //  just effectivly inverting things here before scaling.
            rect = new Rectangle(
                Convert.ToInt32(scale(rect.X,
                fromDBtoViewer, transformation.Width, transformation.X)),
                Convert.ToInt32(scale(rect.Y,
                fromDBtoViewer, transformation.Height, transformation.Y)),
                Convert.ToInt32(scale(rect.Width,
                fromDBtoViewer, transformation.Width, 0.0d)),
                Convert.ToInt32(scale(rect.Height,
                fromDBtoViewer, transformation.Height, 0.0d)));

        }

        /// <summary>
        /// From DB space to viewer: (inVal - offset) * scale. For example, inVal 100, offset 10,
        /// scale 2 gives 180. The reverse gives 180 / 2 + 10 = 100.
        /// </summary>
        private static long scale(long inVal, Boolean fromDBtoViewer, double scale, double offset)
        {
            //when going from DB space to displaying X was
            //      X = (int)(x * xf - xyOffset.X * xf);
            //when doing the opposite we need:
            //      X = (int)((x / xf) + xyOffset.X);

            if (fromDBtoViewer)
                return Convert.ToInt64((inVal * scale) - (offset * scale));

            // inVal / scale is floating-point division because scale is a double. Convert.ToInt64
            // then rounds to the nearest even number.
            return Convert.ToInt64((inVal / scale) + offset);
        }

        /// <summary>
        /// Gets the LEADTOOLS library name that is in use
        /// </summary>
        public static String GetLibraryName() { return OBIMGLIBNative.LibraryName; }

        internal static void VerifyReturnValue(IntPtr ret)
        {
            // Only values from OBIMGLIB_ERROR_MIN up to -1 count as errors. A negative value below
            // that range is passed through as a valid result.
            if (IntPtr.Size <= 4)
            {
                var retCode = ret.ToInt32();
                if (retCode >= ObImgLibException.OBIMGLIB_ERROR_MIN && retCode < 0)
                {
                    throw new ObImgLibException(retCode);
                }
            }
            else
            {
                var retCode = ret.ToInt64();
                if (retCode >= ObImgLibException.OBIMGLIB_ERROR_MIN && retCode < 0)
                {
                    throw new ObImgLibException((Int32)retCode);
                }
            }
        }

        /// <summary>
        /// Any negative Int32 result is treated as an engine error code.
        /// </summary>
        internal static void VerifyReturnValue(Int32 ret)
        {
            if (ret < 0)
            {
                throw new ObImgLibException(ret);
            }
        }

        /// <summary>
        /// Estimates a memory buffer size for the bitmap that will be returned
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="bpp"></param>
        /// <returns></returns>
        internal static Int64 EstimateImageMemory(Int64 width, Int64 height, Int64 bpp)
        {
            Int64 memoryBusDelta = 0;
            if (width == 0 || height == 0)
                throw new InvalidProgramException("Non-zero WIDTH and HEIGHT required.");
        
            // The row size is rounded up from bits to bytes with 31 bits of padding. For example,
            // width 100 at 24 bpp gives (2400 + 31) / 8 = 303 bytes per row.
            memoryBusDelta = (Int64)(width * bpp + 31) / 8;

            // Continuing the example: 50 rows times 303 bytes is 15150, which is not below 2048,
            // so the extra 1024 is skipped. Adding 15150 / 40 = 378 gives 15528.
            Int64 memSz = height * memoryBusDelta;

            //add in a little extra so we're not sizing exactly to the data we'll need
            if (memSz < 2048)
                memSz += 1024;
            memSz = memSz + memSz / 40;
            return memSz;
        }

        
        internal static void VerifyFormat(ImageFileType fileType)
        {
            // IMNET files are refused here with ApplicationException before any further
            // processing.
            if (fileType == ImageFileType.IMNET)
                throw new ApplicationException("Invalid file format.");
        }

        #endregion
    }
}
