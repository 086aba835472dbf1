/*
 * Uploads a stream to the server file identified by a Guid, reading it through a buffer and
 * writing each chunk. Process chooses one of three routes. A client that implements
 * IHandleOwnFileTransfer takes the whole stream itself. A SOAP client with a seekable stream gets
 * a FileTransferStream sized to the source length, and any other client falls back to base-class
 * writing. IsOptimizedWrite records the route and steers Write and Close.
 */
using System;
using System.IO;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Provides the logic for processing a file upload request.  Derived from <see cref="FileStreamProcess"/>.
    /// </summary>
    public class FileUploadProcess : FileStreamProcess
    {
        FileTransferStream _fileTransferStream;

        public FileUploadProcess(Guid guid, Stream dataToSend, byte[] buffer)
            : base(guid, dataToSend, buffer, true)
        { }

        public FileUploadProcess(Guid guid, Stream dataToSend, byte[] buffer, bool disposeStream)
            : base(guid, dataToSend, buffer, disposeStream)
        { }

        #region IClientProcess Members

        public override void Process(IServiceClient serviceClient, string sessionID)
        {
            // The client uploads the whole stream itself. Setting the flag makes Close skip
            // base.Close, and because _fileTransferStream stays null, nothing is closed.
            if (serviceClient is IHandleOwnFileTransfer ownStream)
            {
                IsOptimizedWrite = true;
                ownStream.Upload(Guid, Stream);
            }
            else
            {
                Initialize(serviceClient);
                int bytesRead;

                // The loop ends when Read returns 0. Each write passes only bytesRead bytes, so a
                // short final read doesn't resend stale buffer contents.
                while ((bytesRead = Stream.Read(Buffer, 0, Buffer.Length)) > 0)
                {
                    Write(Buffer, 0, bytesRead);
                }
            }
        }

        #endregion

        protected override void Write(byte[] buffer, int offset, int count)
        {
            SetForWriting();

            if (IsOptimizedWrite)
            {
                _fileTransferStream.Write(buffer, offset, count);
            }
            else
            {
                base.Write(buffer, offset, count);
            }
        }

        protected override void Initialize(IServiceClient serviceClient)
        {
            if (serviceClient is IHandleOwnFileTransfer)
                return;

            if (CanOptimizeWrite(serviceClient))
            {
                var stypeServiceClient = serviceClient as SoapServiceClient;
                IsOptimizedWrite = true;
                _fileTransferStream = new FileTransferStream(stypeServiceClient, Guid);
                // The total length is declared before any chunk is written, which is why
                // CanOptimizeWrite requires a seekable stream.
                _fileTransferStream.SetLength(Stream.Length);
            }
            else
                base.Initialize(serviceClient);
        }

        private bool IsOptimizedWrite { get; set; }

        private bool CanOptimizeWrite(IServiceClient serviceClient)
        {
            // All three conditions must hold; a null or non-seekable stream sends the upload
            // through the base class.
            return ((serviceClient is ISoapServiceClient) && Stream != null && Stream.CanSeek);
        }

        protected override void Close()
        {
            // Closes the transfer stream when the optimized route was taken; otherwise the base
            // class closes its own resources.
            if (IsOptimizedWrite)
            {
                if (_fileTransferStream != null)
                    _fileTransferStream.Close();
            }
            else
            {
                base.Close();
            }
        }
    }
}
