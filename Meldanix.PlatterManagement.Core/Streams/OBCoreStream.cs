using System;

namespace Meldanix.PlatterManagement.Core.Streams
{
    /// <summary>
    /// The read stream of a native encrypting or decrypting stream (IOCalls.PM_OpenEncryptingStream,
    /// PM_OpenDecryptingStream2). It holds the source wrapper and its callbacks so that they stay
    /// referenced while the native stream is open, and reports the length it was given.
    /// </summary>
    internal class OBCoreStream : FileAccessReadStream
    {
        private StreamWrapper _streamWrapper;
        private CoreStreamFunctions _callbacks;
        private readonly long _length;

        public OBCoreStream(StreamWrapper streamWrapper, CoreStreamFunctions callbacks, IPMLogger logger, string name, IntPtr pCoreStream, long length)
            : base(logger, name, pCoreStream)
        {
            _streamWrapper = streamWrapper;
            _callbacks = callbacks;
            _length = length;
        }

        public override long Length
        {
            get { return _length; }
        }

        protected override void Dispose(bool disposing)
        {
            // The native stream is closed first; only then may the callbacks be collected.
            base.Dispose(disposing);
            GC.KeepAlive(_streamWrapper);
            GC.KeepAlive(_callbacks.Read);
            _streamWrapper = null;
            _callbacks = new CoreStreamFunctions();
        }
    }
}
