using System;
using System.IO;
using Aspose.Email;

namespace Meldanix.Core.Email.Metadata
{
    /// <summary>
    /// Implementation of <see cref="IAttachmentMetadata"/> that wraps an <see cref="Attachment"/>.
    /// </summary>
    public sealed class EmlAttachmentMetadata : IAttachmentMetadata, IDisposable
    {
        /// <summary>
        /// Owned by this wrapper: disposing it disposes the attachment and drops the reference.
        /// </summary>
        private Attachment _attachment;
        private long _attachmentByteLength;
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmlAttachmentMetadata"/> class.
        /// </summary>
        /// <param name="attachment">The attachment representing this attachment.</param>
        public EmlAttachmentMetadata(Attachment attachment)
        {
            _attachment = attachment;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="EmlAttachmentMetadata"/> class. 
        /// </summary>
        ~EmlAttachmentMetadata()
        {
            Dispose( false );
        }

        /// <summary>
        /// Works out the size by saving the whole attachment into memory on first use, then caches
        /// it.
        /// </summary>
        private long AttachmentByteLength
        {
            get
            {
                // Zero means "not yet measured", so a zero-byte attachment is saved again on every
                // call.
                if ( _attachmentByteLength == 0 )
                {
                    using ( var stream = new MemoryStream() )
                    {
                        _attachment.Save(stream);
                        _attachmentByteLength = stream.Length;
                    }
                }

                return _attachmentByteLength;
            }
        }

        /// <summary>
        /// Gets the name of the attachment which can be used for display, for example, naming a document when importing.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName
        {
            // The attachment name is used for DisplayName, FileName and the extension alike.
            get { return _attachment.Name; }
        }

        /// <summary>
        /// Gets the file extension of this attachment (including '.'), for example, ".jpg", or ".msg".
        /// </summary>
        /// <value>The file extension.</value>
        public string FileExtension
        {
            get { return Path.GetExtension(DisplayName); }
        }

        /// <summary>
        /// Gets the name and extension of the attachment.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get { return DisplayName; }
        }

        /// <summary>
        /// Gets the IANA-compliant MIME type of the attachment. For example, &quot;application/pdf&quot;.
        /// </summary>
        /// <value>The type of the MIME.</value>
        public string MimeType
        {
            get { return _attachment.ContentType.MediaType; }
        }

        /// <summary>
        /// Gets the size of this attachment, in bytes.
        /// </summary>
        /// <value>The size of the file.</value>
        public long FileSize
        {
            get { return AttachmentByteLength; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is embbeded.
        /// </summary>
        /// <value><c>true</c> if this instance is embbeded; otherwise, <c>false</c>.</value>
        public bool IsEmbbeded
        {
            // Attachments are never embedded here; the linked-resource wrapper returns true.
            get { return false; }
        }

        /// <summary>
        /// Saves this email attachment file data to the specified stream.
        /// </summary>
        /// <param name="stream">the stream.</param>
        public void Save(Stream stream)
        {
            _attachment.Save(stream);
        }

        #region IDisposable Members
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // The finalizer passes false and so never touches the attachment, a managed object
                // that may already be finalized.
                if (disposing)
                {
                    if (_attachment != null)
                    {
                        _attachment.Dispose();
                        _attachment = null;
                    }
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because the managed cleanup has already run.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
