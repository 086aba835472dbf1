/*
 * Uploads a stream like the plain upload process and also reports progress through an optional
 * callback. Process reports Indeterminate first. It then either hands the whole stream to an
 * IHandleOwnFileTransfer client with no further reports, or it initializes, copies the stream
 * chunk by chunk, closes, and reports Completed with the byte total. Initialize picks a
 * FileTransferStream for SOAP clients with seekable streams and the base route otherwise, and
 * IsOptimizedWrite carries that choice into Write and Close.
 */
using System;
using System.IO;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Provides the logic for processing a file upload request with progress.  Derived from <see cref="FileStreamProcess"/>.
    /// </summary>
    public class FileUploadProgressProcess : FileStreamProcess
    {
        FileTransferStream _fileTransferStream;

        public FileUploadProgressProcess(Guid guid, Stream dataToSend, byte[] buffer, ProgressChangedDelegate progressChangedCallback)
            : base(guid, dataToSend, buffer, true)
        {
            ProgressChangedCallback = progressChangedCallback;
            // SetForWriting runs here at construction and again before every write.
            SetForWriting();
        }

        public FileUploadProgressProcess(Guid guid, Stream dataToSend, byte[] buffer, ProgressChangedDelegate progressChangedCallback, bool disposeStream)
            : base(guid, dataToSend, buffer, disposeStream)
        {
            ProgressChangedCallback = progressChangedCallback;
            SetForWriting();
        }

        #region Properties

        public ProgressChangedDelegate ProgressChangedCallback { get; set; }

        #endregion

        #region Methods

        protected override void Initialize(IServiceClient serviceClient)
        {
            if (serviceClient is IHandleOwnFileTransfer)
                return;

            // The fast path needs a seekable stream, because
            // Stream.Length is read when the transfer stream is created.
            if (Stream.CanSeek && CanOptimizeWrite(serviceClient))
            {
                var soapServiceClient = serviceClient as SoapServiceClient;
                IsOptimizedWrite = true;
                _fileTransferStream = new FileTransferStream(soapServiceClient, Guid);
                _fileTransferStream.SetLength(Stream.Length);
            }
            else
            {
                base.Initialize(serviceClient);
            }
        }

        private bool IsOptimizedWrite { get; set; }

        /// <summary>
        /// The seek check is done in Initialize, so this tests only the client type.
        /// </summary>
        private bool CanOptimizeWrite(IServiceClient serviceClient) =>
          serviceClient is ISoapServiceClient;

        #endregion

        #region FileStreamProcess Overrides

        public override void Process(IServiceClient serviceClient, string sessionID)
        {
            if (ProgressChangedCallback != null)
            {
                // The -1 values mean that no byte counts are known yet.
                ProgressChangedCallback(Guid,
                    ProgressState.Indeterminate,
                    -1L, -1L);
            }

            if (serviceClient is IHandleOwnFileTransfer ownStream)
            {
                // On this route there are no Uploading or Completed reports and Close isn't
                // called.
                IsOptimizedWrite = true;
                ownStream.Upload(Guid, Stream);
            }
            else
            {
                Initialize(serviceClient);

                int bytesRead;
                // The running total of bytes read, reported once at completion.
                long totalBytes = 0;
                while ((bytesRead = Stream.Read(Buffer, 0, Buffer.Length)) > 0)
                {
                    Write(Buffer, 0, bytesRead);
                    totalBytes += bytesRead;

                    // Uploading reports the size of the latest chunk, not the running total,
                    // against the full length. For example, a 10,000-byte stream read with a
                    // 4,096-byte buffer reports 4096, 4096 and then 1808, each of 10000. A
                    // non-seekable stream gets no Uploading reports because its Length can't be
                    // read.
                    if (Stream.CanSeek && ProgressChangedCallback != null)
                        ProgressChangedCallback(Guid, ProgressState.Uploading, bytesRead, Stream.Length);
                }

                // Close runs before Completed is reported; Completed carries totalBytes as both
                // values, for example 10000 of 10000.
                Close();

                if (ProgressChangedCallback != null)
                    ProgressChangedCallback(Guid, ProgressState.Completed, totalBytes, totalBytes);
            }
        }

        protected override void Write(byte[] buffer, int offset, int count)
        {
            SetForWriting();

            if (IsOptimizedWrite)
            {
                // Do not call progresschanged here, because the FileStreamProcesser
                // is incorporating a separate IO stream that this will uploading to.
                // For example, this stream in Read may be reading off a file on the file
                // systeam and uploading in chunks to the server.
                _fileTransferStream.Write(buffer, offset, count);
            }
            else
            {
                base.Write(buffer, offset, count);
            }
        }

        protected override void Close()
        {
            if (IsOptimizedWrite)
            {
                // The null check covers the case where the flag was set by the own-transfer route
                // and no transfer stream was created.
                if (_fileTransferStream != null)
                    _fileTransferStream.Close();
            }
            else
            {
                base.Close();
            }
        }

        #endregion
    }
}
