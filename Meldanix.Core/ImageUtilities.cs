using System;
using System.IO;
using Meldanix.Drawing;
using Meldanix.Core.PlatterManagement;
using Meldanix.PlatterManagement;
using System.Runtime.InteropServices;
using Meldanix.Common;
using Meldanix.Common.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Utility class for dealing with image file content.
    /// </summary>
    public static class ImageUtilities
    {
        /// <summary>
        /// Documents up to this size (512 * 1024 = 524288 bytes) are read as a stream instead of
        /// from a local file.
        /// </summary>
        private const long _MaxMemBlockSize = 512 * 1024;
        /// <summary>
        /// Largest block copied per read, 81920 bytes.
        /// </summary>
        private const int MAX_BLOCK_SIZE = 81920;

        /// <summary>
        /// Get the image file type from the url.  
        /// </summary>
        /// <param name="url">The URL with which to determine the file type</param>
        /// <param name="mimeType">The MIME type of the image</param>
        /// <param name="imageExtension">The image file extension</param>
        /// <returns>An ImageFileType object.</returns>
        public static ImageFileType GetImageFileType(Url url, out string mimeType, out string imageExtension)
        {
            ImageFileType fileType = ImageFileType.Error;
            Stream stream = null;
            // Small, non-empty documents that are not file accessible are read directly;
            // everything else goes through a local file.
            if (!url.IsFileCRTAccessible() && url.GetDocSize() <= _MaxMemBlockSize && url.GetDocSize() > 0)
            {
                stream = url.GetDocStream();
            }
            else
            {
                stream = url.GetLocalFileStream();
            }

            // The stream is disposed here, whichever way it was opened.
            using (stream)
            {
                fileType = GetFileType(stream);
            }

            mimeType = ImageUtility.GetMimeType(fileType);
            imageExtension = ImageUtility.GetFileExtension(fileType);

            return fileType;
        }

        /// <summary>
        /// Determines the image file type from a stream of image data.
        /// Note that for non-seekable streams this method will read
        /// and consume the data in the stream.
        /// </summary>
        /// <param name="stream">A stream containing image data</param>
        /// <returns>The image file type represented by the data.</returns>
        public static ImageFileType GetFileType(Stream stream)
        {
            // File streams are handed over directly, so no unmanaged copy is made.
            if (stream is FileStream)
            {
                return ImageUtility.GetFileType(stream as FileStream);
            }

            IntPtr memoryPtr = IntPtr.Zero;
            IntPtr allocSize = IntPtr.Zero;
            IntPtr ptr = IntPtr.Zero;

            try
            {
                // The unmanaged copy is freed in finally, even if type detection throws.
                ptr = CreateMemoryFromStream(stream, ref memoryPtr, ref allocSize);
                return ImageUtility.GetFileType(ptr);
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptr);
                }
            }
        }

        /// <summary>
        /// Determine the output stream format for the document page.
        /// </summary>
        /// <param name="properties">image properties for the image</param>
        /// <param name="image">the image on which to find bit depth</param>
        /// <param name="mimeType">the mime type to output</param>
        /// <param name="extension">the extension to output</param>
        /// <returns>the file type of the output</returns>
        public static ImageFileType DetermineOutputImageFileType(IGetPageProperties properties, IImage image,
            out string mimeType, out string extension)
        {
            mimeType = MimeType.ImageTiff;
            extension = ExtensionString.tif;
            switch (properties.ImageProperties.RenderingStrategy)
            {
                case ImageRenderingStrategy.GrayscaleImageAsG4Tiff:
                case ImageRenderingStrategy.DetermineImageTypeForClient:
                case ImageRenderingStrategy.ColorImageAsPngTiff:
                case ImageRenderingStrategy.ColorImageAsJpegTiff:
                case ImageRenderingStrategy.ColorImageAsJpeg:
                case ImageRenderingStrategy.DetermineImageTypeForWeb:
                    {
                        // Only the bit count of the header is read here; the branches below
                        // compare it against BitDepth values.
                        BitDepth bitDepth = (BitDepth)image.GetBitmapInfoHeader().BitCount; //Meldanix.Drawing throws an exception if HBitmap is used.  Therefore For TWAIN.  Currently this does not affect the TWAIN logic
                        if (properties.ImageProperties.RenderingStrategy == ImageRenderingStrategy.ColorImageAsJpeg)
                        {
                            if (bitDepth > BitDepth.BW)
                            {
                                mimeType = MimeType.ImageJpeg;
                                extension = ExtensionString.jpg;
                                return ImageFileType.JPEG;
                            }
                        }
                        else if (properties.ImageProperties.RenderingStrategy == ImageRenderingStrategy.ColorImageAsJpegTiff)
                        {
                            if (bitDepth == BitDepth.BW)  //only white and black (2)
                            {
                                return ImageFileType.TIFFMMR;
                            }
                            if (bitDepth > BitDepth.Gray256)  //grayscale or color (3-32 bit) 
                            {
                                return ImageFileType.UniversalTIFFJPEG; //cannot display 32 bit images, so convert to JPEGTIFF
                            }
                            return ImageFileType.TIFFLZW; //(4 - 8 bit)
                        }
                        else if (properties.ImageProperties.RenderingStrategy == ImageRenderingStrategy.DetermineImageTypeForClient)
                        {
                            if (bitDepth == BitDepth.BW) //black and white (2)
                            {
                                return ImageFileType.TIFFMMR;
                            }
                            if (bitDepth <= BitDepth.Gray256 && bitDepth > BitDepth.BW) //grayscale or color (4 - 8 bit) 
                            {
                                return ImageFileType.TIFFLZW;
                            }
                            if (bitDepth < BitDepth.ColorTrue && bitDepth > BitDepth.Gray256) //color (10 - 24bit)
                            {
                                mimeType = MimeType.ImageJpeg;
                                extension = ExtensionString.jpg;
                                return ImageFileType.JPEG;
                            }
                            if (bitDepth >= BitDepth.ColorTrue) //32bit
                            {
                                mimeType = MimeType.ImagePng;
                                extension = ExtensionString.png;
                                return ImageFileType.PNG;
                            }
                        }
                        else if (properties.ImageProperties.RenderingStrategy == ImageRenderingStrategy.DetermineImageTypeForWeb)
                        {
                            // Depths from BW to Gray256, or above ColorTrue, become PNG; all
                            // others become JPEG.
                            if ((bitDepth >= BitDepth.BW && bitDepth <= BitDepth.Gray256) || bitDepth > BitDepth.ColorTrue) //grayscale or folded 32 bit color (1-8 bit) or greater than 24
                            {
                                mimeType = MimeType.ImagePng;
                                extension = ExtensionString.png;
                                return ImageFileType.PNG;
                            }
                            mimeType = MimeType.ImageJpeg;
                            extension = ExtensionString.jpg;
                            return ImageFileType.JPEG;  //if not grayscale 32 bit depth, we can safely convert to JPEG
                        }
                    }
                    // Strategies that reach here without returning fall through to the content
                    // type checks below.
                    break;
                case ImageRenderingStrategy.ForceBlackAndWhite:
                    return ImageFileType.TIFFMMR;
            }

            //use image rendering strategy = undefined - use the content type of the image
            if ((ContentType.AutoDetect == properties.GeneralProperties.ContentType)
                || (ContentType.TiffImage == properties.GeneralProperties.ContentType)
                || (ContentType.NotSet == properties.GeneralProperties.ContentType))
            {
                // Unknown or unset content types default to a universal TIFF with the TIFF MIME
                // type set at the start.
                return ImageFileType.UniversalTIFF;
            }

            if (ContentType.FaxImage == properties.GeneralProperties.ContentType)
            {
                mimeType = MimeType.VndMeldanixFax;
                extension = ExtensionString.brk;
                return ImageFileType.FaxBRK;
            }

            if (ContentType.JpegImage == properties.GeneralProperties.ContentType)
            {
                mimeType = MimeType.ImageJpeg;
                extension = ExtensionString.jpg;
                return ImageFileType.JPEG;
            }

            if (ContentType.PngImage == properties.GeneralProperties.ContentType)
            {
                mimeType = MimeType.ImagePng;
                extension = ExtensionString.png;
                return ImageFileType.PNG;
            }

            if (ContentType.BmpImage == properties.GeneralProperties.ContentType)
            {
                mimeType = MimeType.ImageBmp;
                extension = ExtensionString.bmp;
                return ImageFileType.BMP;
            }

            //application needs to know if this failed
            mimeType = string.Empty;
            extension = string.Empty;
            return ImageFileType.Error;

        }

        /// <summary>
        /// Gets the page count of the document at the URL given.
        /// </summary>
        /// <param name="url">The url to the file to read the page count</param>
        /// <returns>The number of pages in the document</returns>
        public static long GetPageCount(Url url)
        {
            // The stream is disposed once the page count is read.
            using (Stream stream = getStream(url))
            {
                return GetPageCount(stream);
            }
        }

        /// <summary>
        /// Gets the page count of the document read from the given stream.
        /// </summary>
        /// <param name="stream">The stream of the image to read the page count from</param>
        /// <returns>The number of pages in the image</returns>
        public static long GetPageCount(Stream stream)
        {
            FileStream fs = stream as FileStream;
            if (fs != null)
            {
                return ImageUtility.GetPageCount(fs);
            }
            else
            {
                IntPtr allocSize = IntPtr.Zero;
                IntPtr memoryPtr = IntPtr.Zero;
                IntPtr source = IntPtr.Zero;

                try
                {
                    // The unmanaged copy is freed in finally, even if page counting throws.
                    source = CreateMemoryFromStream(stream, ref memoryPtr, ref allocSize);
                    return ImageUtility.GetPageCount(source);
                }
                finally
                {
                    if (source != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(source);
                    }
                }
            }
        }

        /// <summary>
        /// Uses a stream to create memory and returns the pointer to that memory
        /// </summary>
        /// <param name="stream">Stream to create memory from</param>
        /// <param name="memoryPtr">Pointer to memory.  If this is a preallocated pointer, "allocSize" must tell the method how much memory is pre-allocated so it knows when to increase/decrease memory.</param>
        /// <param name="allocSize">Output - The size of the allocated memory.</param>
        /// <returns>
        /// Pointer to the memory that after it is created
        /// </returns>
        /// <exception cref="System.ArgumentException">If the stream length is greater 2^31-1"</exception>
        public static IntPtr CreateMemoryFromStream(Stream stream, ref IntPtr memoryPtr, ref IntPtr allocSize)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");
            long streamPosition = 0;

            // A caller-supplied buffer needs its size, or the grow/reuse check below has nothing
            // to compare.
            if (memoryPtr != IntPtr.Zero && allocSize == IntPtr.Zero)
            {
                throw new ArgumentException("Size of allocated memory not specified");
            }

            if (!stream.CanSeek)
            {
                // Non-seekable streams are read to the end in growing blocks, and their position
                // is not restored.
                return createMemoryFromNonSeekableStream(stream, ref memoryPtr, ref allocSize);
            }

            // Saved so the stream can be put back where it was after reading.
            streamPosition = stream.Position;

            if (memoryPtr == IntPtr.Zero)
            {
                // The size is cast to int later, so larger streams are refused.
                if (stream.Length > int.MaxValue)  //hmm .. memory limited?
                {
                    throw new ArgumentException("Stream too big.");
                }

                allocSize = (IntPtr)stream.Length;
                memoryPtr = Marshal.AllocHGlobal(allocSize);
            }
            else
            {
                // A larger existing buffer is reused as is and never shrunk.
                if ((int)allocSize < stream.Length)
                {
                    allocSize = (IntPtr)stream.Length;
                    memoryPtr = Marshal.ReAllocHGlobal(memoryPtr, allocSize);
                }
            }

            //now fill memory with this file's bytes, one block at a time
            IFileAccessReadStream readStream = stream as IFileAccessReadStream;
            if (readStream != null)
            {
                // Fills the whole allocated size in one call when the stream supports it.
                readStream.FastRead(memoryPtr, (long)allocSize);
            }
            else
            {
                // The buffer is the allocated size capped at 81920; a 10000-byte stream uses one
                // 10000-byte block.
                int maxBlockSize = (int)allocSize;
                if ((int)allocSize > MAX_BLOCK_SIZE)
                {
                    maxBlockSize = MAX_BLOCK_SIZE;
                }

                int bytesRead = maxBlockSize;
                byte[] buffer = new byte[bytesRead];
                int totalBytes = 0;
                IntPtr temp = memoryPtr;

                while (bytesRead > 0)
                {
                    //read the next block from this file
                    bytesRead = stream.Read(buffer, 0, maxBlockSize);
                    if (bytesRead <= 0)
                    {
                        break;
                    }

                    //put this block into our memory
                    Marshal.Copy(buffer, 0, temp, bytesRead);
                    totalBytes += bytesRead;

                    //if read all the bytes that can fit in buffer, stop
                    if (totalBytes >= (int)allocSize)
                    {
                        break;
                    }

                    //bump our pointer for next read
                    temp = ImageUtility.IncrementPointer(temp, bytesRead);
                }
            }

            // Restores the position so the caller can read the stream again.
            stream.Position = streamPosition;
            return memoryPtr;
        }

        private static IntPtr createMemoryFromNonSeekableStream(Stream stream, ref IntPtr memoryPtr, ref IntPtr allocSize)
        {
            if (memoryPtr != IntPtr.Zero && allocSize == IntPtr.Zero)
            {
                throw new ArgumentException("Size of allocated memory not specified");
            }

            int totalRead = 0;
            int bytesRead = MAX_BLOCK_SIZE;
            byte[] buffer = new byte[MAX_BLOCK_SIZE];
            while (bytesRead > 0)
            {
                bytesRead = stream.Read(buffer, 0, MAX_BLOCK_SIZE);
                if (bytesRead == 0)
                {
                    break;
                }

                IntPtr copyFromHere;
                if (memoryPtr == IntPtr.Zero)
                {
                    // The first block sets the size; later blocks grow it to the total read so
                    // far.
                    allocSize = (IntPtr)bytesRead;
                    memoryPtr = Marshal.AllocHGlobal(allocSize);
                    copyFromHere = memoryPtr;
                }
                else
                {
                    try
                    {
                        allocSize = (IntPtr)(totalRead + bytesRead);
                        memoryPtr = Marshal.ReAllocHGlobal(memoryPtr, allocSize);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Frees the buffer before rethrowing so a failed grow does not leak it.
                        Marshal.FreeHGlobal(memoryPtr);
                        throw;
                    }
                    copyFromHere = ImageUtility.IncrementPointer(memoryPtr, totalRead);
                }

                Marshal.Copy(buffer, 0, copyFromHere, bytesRead);
                totalRead += bytesRead;
            }

            return memoryPtr;
        }

        private static Stream getStream(Url url)
        {
            // Same rule as GetImageFileType: small, non-empty, not file accessible documents are
            // streamed directly.
            if (!url.IsFileCRTAccessible() && url.GetDocSize() <= _MaxMemBlockSize && url.GetDocSize() > 0)
            {
                return url.GetDocStream();
            }

            return url.GetLocalFileStream();
        }

        public static Meldanix.Drawing.TiffHeaderInfoCacheItem GetTiffHeaderInfoCacheItem(Meldanix.Core.Session session, Meldanix.Core.DocumentPage docPage)
        {
            TiffHeaderInfoCache headerCache;
            // Creates the session's header cache on first use, shared by later calls.
            session.Cache.TryAddItem(
                CacheKey.TiffHeaderInfoCache,
                () => new TiffHeaderInfoCache(TiffHeaderInfoCache.DEFAULT_MAX_NUMBER_OF_ITEMS_CACHED),
                out headerCache);

            TiffHeaderInfoCacheItem tiffHeaderInfo;
            // Entries are keyed by document, revision, file type and relative path; a miss adds an
            // empty item for that key.
            if (!headerCache.FindTiffHeaderInfoCacheItem(docPage.DocumentID, docPage.RevisionID, docPage.FileTypeID, docPage.RelativePath, out tiffHeaderInfo))
            {
                tiffHeaderInfo = headerCache.AddOrReplaceTiffHeaderInfoCacheItem(docPage.DocumentID, docPage.RevisionID, docPage.FileTypeID, docPage.RelativePath, new TiffHeaderInfoCacheItem());
            }

            return tiffHeaderInfo;
        }
    }
}
