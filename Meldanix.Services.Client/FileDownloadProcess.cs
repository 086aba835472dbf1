/*
 * Downloads a server file named by a Guid into a caller's stream, one buffer at a time. Initialize
 * chooses the transfer path. A client that handles its own transfer supplies the stream, and a
 * SOAP client, given directly or via its type converter, gets a FileTransferStream. Any other
 * client falls back to the base service stream. IsOptimizedRead then routes Read and Close.
 * ReadFileIntoStream pulls chunks, writes them and raises FileDownloadProgress, and failures abort
 * the transfer at most once.
 */
using System;
using System.IO;
using Meldanix.Types;
using Meldanix.Public;
using System.ComponentModel;
using Meldanix.Logging;

namespace Meldanix.Services.Client
{
    public class FileDownloadProcess : FileStreamProcess
    {
        private Stream _fileTransferStream;
        private bool _isAborted;
        private DownloadProgressArgs _downloadProgressArgs;

        private readonly object _lockObject = new object();

        /// <summary>
        /// Passes true for disposeStream, so the target stream is disposed along with the process.
        /// </summary>
        public FileDownloadProcess(Guid guid, Stream streamToWriteTo, byte[] buffer)
            : base(guid, streamToWriteTo, buffer, true)
        {

        }
        public FileDownloadProcess(Guid guid, Stream streamToWriteTo, byte[] buffer, bool disposeStream)
            : base(guid, streamToWriteTo, buffer, disposeStream)
        {

        }
        public FileDownloadProcess(Guid guid, Stream streamToWriteTo, byte[] buffer, bool disposeStream, FileStreamProcessExceptionHandler exceptionHandler)
            : base(guid, streamToWriteTo, buffer, disposeStream, exceptionHandler)
        {

        }

        /// <summary>
        /// Initialize has to run first, because Read and Close depend on the path it selects.
        /// </summary>
        public override void Process(IServiceClient serviceClient, string sessionID)
        {
            Initialize(serviceClient);
            ReadFileIntoStream();
        }

        protected override void Initialize(IServiceClient serviceClient)
        {
            var remotingServiceClient = serviceClient as IHandleOwnFileTransfer;
            if (remotingServiceClient != null)
            {
                var remotingStream = remotingServiceClient.Download(Guid);
                IsOptimizedRead = true;
                _fileTransferStream = remotingStream;
                return;
            }

            SoapServiceClient soapServiceClient = serviceClient as SoapServiceClient;

            if (soapServiceClient == null)
            {
                // A client that is not a SoapServiceClient may still convert to one through its
                // type converter, and then it takes the same FileTransferStream path.
                TypeConverter converter = TypeDescriptor.GetConverter( serviceClient );
                if (converter.CanConvertTo( typeof(SoapServiceClient)))
                {
                    soapServiceClient = (SoapServiceClient)converter.ConvertTo( serviceClient, typeof(SoapServiceClient) );
                }
            }

            if (soapServiceClient != null)
            {
                IsOptimizedRead = true;
                _fileTransferStream = new FileTransferStream(soapServiceClient, Guid);
                return;
            }

            // When neither path applies, Read and Close fall through to the ServiceFileStream that
            // the base class creates.
            base.Initialize(serviceClient);
        }

        private bool IsOptimizedRead { get; set; }

        protected override int Read(byte[] buffer, int offset, int count)
        {
            if (IsOptimizedRead)
            {
                return _fileTransferStream.Read(buffer, offset, count);
            }

            return base.Read(buffer, offset, count);
        }

        protected override void Close()
        {
            if (IsOptimizedRead)
            {
                _fileTransferStream.Close();
                return;
            }

            base.Close();
        }

        /// <summary>
        /// The lock and flag make the abort happen only once across threads. Only a
        /// FileTransferStream is aborted; a stream from IHandleOwnFileTransfer is just closed
        /// later.
        /// </summary>
        private void AbortTransfer()
        {
            lock (_lockObject)
            {
                if (IsOptimizedRead && !_isAborted)
                {
                    _isAborted = true;
                    var fileTransferStream = _fileTransferStream as FileTransferStream;
                    if (fileTransferStream != null)
                    {
                        fileTransferStream.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Contains both summary and total data.
        /// </summary>
        public DownloadProgressArgs DownloadProgressArgs
        {
            // Created lazily, carrying the Guid as text. ClearDownloadProgress drops it, so each
            // download starts from zero totals.
            get
            {
                if (_downloadProgressArgs == null)
                {
                    _downloadProgressArgs = new DownloadProgressArgs();
                    _downloadProgressArgs.Guid = Guid.ToString();
                }

                return _downloadProgressArgs;
            }
        }

        private void ClearDownloadProgress()
        {
            _downloadProgressArgs = null;
        }

        #region File Reading
        private void ReadFileIntoStream()
        {
            try
            {
                ClearDownloadProgress();

                // For each chunk, the callback writes it locally, folds its size and read time
                // into the progress, and reports if the window is full.
                ForEachRead( (bytesread, elapsed) =>
                {
                    WriteToLocalStream( Buffer, 0, bytesread );
                    UpdateDownloadProgressArgs( DownloadProgressArgs, bytesread, elapsed );
                    FireDownloadProgress( DownloadProgressArgs, false );
                } );
                // A final report is always offered, even when less than one buffer's worth arrived
                // since the last one.
                FireDownloadProgress( DownloadProgressArgs, true );
                Stream.Flush();
            }
            catch (ObjectDisposedException e)
            {
                // A disposed stream ends the download quietly: the transfer is aborted and the
                // error is logged, not rethrown.
                AbortTransfer();
                DiagnosticsLogger.WriteError( e );
            }
            catch (Exception e)
            {
                // Any other error is rethrown unless an exception handler marks it handled.
                if (ExceptionIsNotHandled( e ))
                    throw;
            }
        }

        private void WriteToLocalStream( byte[] buffer, int start, int count )
        {
            // Writes the first count bytes of the buffer. Each chunk starts at index 0 because
            // Read always fills from offset 0.
            Stream.Write( buffer, 0, count );
        }

        /// <summary>
        /// Passes each chunk size and the time its read took to action. The timer is stopped while
        /// action runs, so write and event time are excluded. The loop ends when Read returns 0.
        /// Close runs on both success and failure, and a failing read or action aborts the transfer
        /// before the exception is rethrown.
        /// </summary>
        private void ForEachRead( Action<Int32, TimeSpan> action )
        {
            System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
            timer.Start();
            try
            {
                var read = 0;
                while ((read = Read( Buffer, 0, Buffer.Length )) > 0)
                {
                    timer.Stop();

                    action( read, timer.Elapsed );

                    timer.Restart();
                }
            }
            catch
            {
                AbortTransfer();
                throw;
            }
            finally
            {
                Close();
                timer.Stop();
            }
        }
        #endregion //File Reading

        #region Error Handling
        /// <summary>
        /// Returns true when no handler exists or the handler leaves Handled false.
        /// </summary>
        private bool ExceptionIsNotHandled( Exception exception )
        {
            // if the consumer does not handle, always rethrow
            bool throwException = true;

            if (ExceptionHandler != null)
            {
                FileStreamExceptionArgs args = new FileStreamExceptionArgs
                {
                    Exception = exception,
                    Handled = false
                };
                ExceptionHandler( this, args );
                throwException = !args.Handled;
            }
            return throwException;
        }

        #endregion //Error Handling

        #region Progress Reporting
        public delegate void FileDownloadProcessProgressHandler( DownloadProgressArgs args );
        public event FileDownloadProcessProgressHandler FileDownloadProgress;

        private int BufferSize { get { return Buffer.Length; } }

        private void FireDownloadProgress( DownloadProgressArgs args, bool finalprogress )
        {
            // Fires only once at least one buffer's worth has built up since the last reset, or
            // for the final call.
            if (FileDownloadProgress != null && (args.BytesRead >= BufferSize || finalprogress))
            {
                FileDownloadProgress( args );
            }
        }

        /// <summary>
        /// BytesRead and RequestTime form a window that resets after reaching BufferSize, while the
        /// totals never reset. For example, with a 4096 buffer and 1000-byte reads, 1000, 2000,
        /// 3000 and 4000 stay silent and 5000 fires. The next read then restarts the window at
        /// 1000.
        /// </summary>
        private void UpdateDownloadProgressArgs( DownloadProgressArgs args, int bytesRead, TimeSpan duration )
        {
            if (args.BytesRead >= BufferSize)
            {
                args.RequestTime = 0;
                args.BytesRead = 0;
            }

            args.RequestTime += duration.TotalSeconds;
            args.BytesRead += bytesRead;
            args.TotalRequestTime += duration.TotalSeconds;
            args.TotalBytes += bytesRead;
        }
        #endregion //Progress Reporting
    }

    /// <summary>
    /// The window fields cover bytes and seconds since the last reset, and the Total fields cover
    /// the whole download.
    /// </summary>
    public class DownloadProgressArgs
    {
        public Int32 BytesRead { get; set; }
        public Int32 TotalBytes { get; set; }
        public Double RequestTime { get; set; }
        public Double TotalRequestTime { get; set; }
        public String Guid { get; set; }
    }

    public class FileStreamExceptionArgs
    {
        public Exception Exception { get; set; }
        public bool Handled { get; set; }
    }
}
