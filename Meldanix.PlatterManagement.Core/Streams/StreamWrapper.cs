using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Meldanix.PlatterManagement.Core.Streams
{
    /// <summary>
    /// Exposes a managed source stream to the native platter management library as a set of
    /// callbacks (CoreStreamFunctions).
    /// </summary>
    internal class StreamWrapper
    {
        private readonly Stream _source;
        private byte[] _buffer = new byte[0];

        public StreamWrapper(Stream source)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
        }

        public Stream Source
        {
            get { return _source; }
        }

        /// <summary>
        /// Each call gives new delegates bound to this wrapper; the caller keeps them alive for as
        /// long as the native stream may call them.
        /// </summary>
        public CoreStreamFunctions GetCoreStreamFunctions()
        {
            CoreStreamFunctions functions = new CoreStreamFunctions();
            functions.Read = Read;
            functions.Seek = Seek;
            functions.Tell = Tell;
            return functions;
        }

        private int Read(IntPtr buffer, int count)
        {
            try
            {
                if (count <= 0)
                    return 0;
                if (_buffer.Length < count)
                    _buffer = new byte[count];
                int read = _source.Read(_buffer, 0, count);
                if (read > 0)
                    Marshal.Copy(_buffer, 0, buffer, read);
                return read;
            }
            catch (Exception)
            {
                // An exception must not cross into the native caller.
                return -1;
            }
        }

        private long Seek(long offset, int origin)
        {
            try
            {
                return _source.Seek(offset, (SeekOrigin)origin);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        private long Tell()
        {
            try
            {
                return _source.Position;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
