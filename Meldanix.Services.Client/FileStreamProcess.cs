/*
 * Base for processes that move a file between a local stream and the service, keyed by a Guid. It
 * holds the local stream, a caller's buffer, whether it owns that stream, and an optional
 * exception handler. Initialize opens the ServiceFileStream that the default Read, Write and Close
 * use, so it must run before them. Dispose closes the service stream only after writing and
 * disposes the local stream only when it owns it.
 */
using System;
using System.IO;
using System.Web.Services.Protocols;
using Meldanix.Public;
using Meldanix.Logging;

using Meldanix.Types;

namespace Meldanix.Services.Client
{
    #region FileStreamProcess
    public abstract class FileStreamProcess : ClientProcess
    {
        #region Fields
        private Guid _guid;
        private Stream _stream;
        private byte[] _buffer;
        private bool _disposeStream;
        private bool _usedForWriting;

        private ServiceFileStream _serviceStream;

        private FileStreamProcessExceptionHandler exceptionHandler;

        private bool _isDisposed;
        #endregion //Fields

        #region Constructors

        protected FileStreamProcess(Guid guid, Stream stream, byte[] buffer, bool disposeStream, FileStreamProcessExceptionHandler exceptionHandler)
        {
            // Stream and buffer are required, while guid and exceptionHandler may be default or
            // null.
            Guard.VerifyArgumentNotNull(stream, "Stream");
            Guard.VerifyArgumentNotNull(buffer, "Buffer");

            _guid = guid;
            _stream = stream;
            _buffer = buffer;
            _disposeStream = disposeStream;
            this.exceptionHandler = exceptionHandler;
        }

        /// <summary>
        /// With no exception handler, FileDownloadProcess rethrows every failure it does not treat
        /// itself.
        /// </summary>
        protected FileStreamProcess(Guid guid, Stream stream, byte[] buffer, bool disposeStream)
            : this(guid, stream, buffer, disposeStream, null)
        {}

        #endregion //Constructors

        #region Methods

        protected virtual void Initialize(IServiceClient serviceClient)
        {
            _serviceStream = new ServiceFileStream(serviceClient, _guid);
        }

        internal override bool CanTimeout
        {
            get { return false; }
        }

        protected Guid Guid { get { return _guid; } }
        protected Stream Stream { get { return _stream; } }
        protected byte[] Buffer { get { return _buffer; } }

        protected virtual void Close()
        {
            // The null check keeps Close harmless when Initialize never ran or a derived class
            // used another stream.
            if (_serviceStream != null)
            {
                _serviceStream.Close();
            }
        }

        /// <summary>
        /// Lets a derived class mark the process as an upload without calling Write, so that
        /// Dispose closes the service stream.
        /// </summary>
        protected internal void SetForWriting()
        {
            _usedForWriting = true;
        }

        protected virtual void Write(byte[] buffer, int offset, int count)
        {
            _usedForWriting = true;
            _serviceStream.Write(buffer, offset, count);
        }

        protected virtual int Read(byte[] buffer, int offset, int count)
        {
            return _serviceStream.Read(buffer, offset, count);
        }

        /// <summary>
        /// The _isDisposed flag makes repeated calls do nothing. Closing and stream disposal happen
        /// only when isDisposing is true.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    // Closing the ServiceStream is the appropriate behavior for uploads only.
                    // Nothing may be written to the ServiceStream after closing it.
                    if (_usedForWriting)
                    {
                        Close();
                    }

                    if (_disposeStream)
                    {
                        _stream.Dispose();
                    }
                }

                _isDisposed = true;
            }
        }
        #endregion //Methods

        #region Properties

        protected FileStreamProcessExceptionHandler ExceptionHandler
        {
            get { return exceptionHandler; }
        }

        #endregion //Properties
    }
    #endregion //FileStreamProcess
}
