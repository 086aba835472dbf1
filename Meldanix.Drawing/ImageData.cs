/*
 * Holds an image file as an in-memory byte array and reports facts about it. A Load overload
 * either copies a stream's remaining bytes, after an optional offset, or takes a caller's array.
 * It then copies those bytes to unmanaged memory just long enough for ImageUtility.GetPageCount to
 * report the page count. IsLoaded gates FileType and GetPage, which pass the stored bytes to
 * ImageUtility.GetFileType and Image.FromMemory on every call. Dispose and Reset clear the loaded
 * flag and the page count, so a new Load is needed before pages can be read again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Meldanix.Drawing
{
    public class ImageData : IDisposable
    {
        #region Fields

        /// <summary>
        /// Set by the first Dispose(bool) call so later calls change nothing; Reset clears it
        /// again.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Replaced by each Load; Dispose leaves the array in place and only clears the flag and
        /// count.
        /// </summary>
        private byte[] _image;
        private long _pageCount;
        /// <summary>
        /// False during a Load and after Dispose, so a Load that throws partway leaves the object
        /// reported as not loaded.
        /// </summary>
        private bool _isLoaded;

        #endregion

        #region Constructors and Destructors

        public ImageData()
        {
        }

        #endregion Constructors and Destructors

        #region Properties

        public ImageFileType FileType
        {
            get
            {
                // The type is worked out from the stored bytes on each read rather than cached.
                if (!IsLoaded)
                {
                    throw new Exception("No image data has been loaded");
                }

                return ImageUtility.GetFileType(_image);
            }
        }

        public long PageCount
        {
            get
            {
                return _pageCount;
            }
        }

        /// <summary>
        /// Length of the most recently loaded byte array, which keeps its value after Dispose.
        /// </summary>
        public long MemoryPoolSize
        {
            get
            {
                return _image.Length;
            }
        }

        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
        }

        #endregion Properties

        #region Public Methods


        public IImage GetPage(long pageNumber)
        {
            if (!IsLoaded)
            {
                throw new Exception("No image data has been loaded");
            }

            // Zero passes this check. There is no upper bound here, so a number past the last page
            // goes on to Image.FromMemory.
            if (pageNumber < 0)
            {
                throw new IndexOutOfRangeException($"Cannot request a negative page number");
            }

            return Image.FromMemory(_image, pageNumber);
        }

        public void Reset()
        {
            // Reset goes through the same Dispose path, then clears _isDisposed so that a later
            // Reset or Dispose still clears the state.
            Dispose(true);
            _isDisposed = false;
        }

        /// <summary>
        /// This function is used for setting the data from a stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public ImageData Load(Stream stream)
        {
            return Load(stream, 0);
        }

        /// <summary>
        /// This function is used to set the data from a stream at a given offset.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public ImageData Load(Stream stream, ulong offset)
        {
            Guard.VerifyArgumentNotNull(stream, nameof(stream));

            // Cleared before any validation or copying, so an exception from here on leaves
            // IsLoaded false.
            _isLoaded = false;

            if (!stream.CanRead)
            {
                throw new ArgumentException("Unable to read from stream", nameof(stream));
            }

            long startPos = 0;
            if (stream.CanSeek)
            {
                // Recorded so the finally block below can put the stream back where the caller had
                // it once the copy is done.
                startPos = stream.Position;
                // On seekable streams the offset is applied by moving the position. A non-seekable
                // stream has the offset bytes read and discarded instead.
                stream.Position += (long)offset;
            }
            else
            {
                // Skips in chunks of at most 4096 bytes. For example, an offset of 10000 reads
                // 4096, 4096, then 1808 bytes. If the stream ends early, skipping stops and the
                // copy below reads nothing more.
                byte[] skipBuffer = new byte[4096];
                ulong remaining = offset;
                while (remaining > 0)
                {
                    int read = stream.Read(skipBuffer, 0, (int)Math.Min((ulong)skipBuffer.Length, remaining));
                    if (read <= 0)
                    {
                        break;
                    }

                    remaining -= (ulong)read;
                }
            }

            try
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    // Copies from the current position to the end of the stream, so only the bytes
                    // after the offset are kept.
                    stream.CopyTo(ms);
                    _image = ms.ToArray();
                }
            }
            finally
            {
                if (stream.CanSeek)
                {
                    stream.Position = startPos;
                }
            }

            IntPtr unmanagedImage = IntPtr.Zero;
            try
            {
                // GetPageCount takes a pointer, so the managed bytes are copied into a temporary
                // unmanaged block. The finally frees it whether or not the count succeeds.
                unmanagedImage = Marshal.AllocHGlobal(_image.Length);
                Marshal.Copy(_image, 0, unmanagedImage, _image.Length);
                _pageCount = ImageUtility.GetPageCount(unmanagedImage);
            }
            finally
            {
                if (unmanagedImage != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(unmanagedImage);
                    unmanagedImage = IntPtr.Zero;
                }
            }

            _isLoaded = true;
            return this;
        }

        public ImageData Load(byte[] buffer)
        {
            Guard.VerifyArgumentNotNull(buffer, nameof(buffer));

            _isLoaded = false;
            if (buffer.Length == 0)
            {
                throw new ArgumentException("Cannot load empty buffer.", nameof(buffer));
            }

            // The caller's array is kept by reference rather than copied, so later changes the
            // caller makes to it are seen by FileType and GetPage.
            _image = buffer;

            IntPtr unmanagedImage = IntPtr.Zero;
            try
            {
                unmanagedImage = Marshal.AllocHGlobal(_image.Length);
                Marshal.Copy(_image, 0, unmanagedImage, _image.Length);
                _pageCount = ImageUtility.GetPageCount(unmanagedImage);
            }
            finally
            {
                if (unmanagedImage != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(unmanagedImage);
                    unmanagedImage = IntPtr.Zero;
                }
            }

            _isLoaded = true;
            return this;
        }

        #endregion Public Methods

        #region IDispose Members

        ~ImageData()
        {
            // Runs from the finalizer with false; Dispose(bool) does the same work either way
            // because it holds no managed objects to release.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);

            // The state has already been cleared, so the finalizer would have nothing left to do.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                _isLoaded = false;
                _pageCount = 0;

                _isDisposed = true;
            }
        }

        #endregion IDispose Members
    }
}
