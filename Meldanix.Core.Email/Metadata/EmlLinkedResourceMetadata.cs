using System;
using System.IO;
using Aspose.Email;

namespace Meldanix.Core.Email.Metadata
{
    /// <summary>
    /// Implementation of <see cref="IAttachmentMetadata"/> that wraps a <see cref="LinkedResource"/>.
    /// </summary>
    public sealed class EmlLinkedResourceMetadata : IAttachmentMetadata, IDisposable
    {
        /// <summary>
        /// Owned by this wrapper: disposing it disposes the linked resource and drops the
        /// reference.
        /// </summary>
        private LinkedResource _linkedResource;
        private long _linkedResourceByteLength;
        private bool _isDisposed;

        
        /// <summary>
        /// Initializes a new instance of the <see cref="EmlLinkedResourceMetadata"/> class.
        /// </summary>
        /// <param name="linkedResource">The linked resource representing this attachment.</param>
        public EmlLinkedResourceMetadata( LinkedResource linkedResource )
        {
            _linkedResource = linkedResource;
        }


        /// <summary>
        /// Finalizes an instance of the <see cref="EmlLinkedResourceMetadata"/> class. 
        /// </summary>
        ~EmlLinkedResourceMetadata()
        {
            Dispose( false );
        }


        /// <summary>
        /// Works out the size by saving the whole resource into memory on first use, then caches
        /// it.
        /// </summary>
        private long LinkedResourceByteLength
        {
            get
            {
                // Zero means "not yet measured", so an empty resource is saved again on every
                // call.
                if ( _linkedResourceByteLength == 0 )
                {
                    using ( var stream = new MemoryStream() )
                    {
                        _linkedResource.Save(stream);
                        _linkedResourceByteLength = stream.Length;
                    }
                }

                return _linkedResourceByteLength;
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
            // The name comes from the content type's name parameter rather than from an attachment
            // name.
            get { return _linkedResource.ContentType.Name; }
        }

        /// <summary>
        /// Gets the file extension of this attachment (including '.'), for example, ".jpg", or ".msg".
        /// </summary>
        /// <value>The file extension.</value>
        public string FileExtension
        {
            get { return Path.GetExtension( _linkedResource.ContentType.Name ); }
        }

        /// <summary>
        /// Gets the name and extension of the attachment.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get { return _linkedResource.ContentType.Name; }
        }

        /// <summary>
        /// Gets the IANA-compliant MIME type of the attachment. For example, &quot;application/pdf&quot;.
        /// </summary>
        /// <value>The type of the MIME.</value>
        public string MimeType
        {
            get { return _linkedResource.ContentType.MediaType; }
        }

        /// <summary>
        /// Gets the size of this attachment, in bytes.
        /// </summary>
        /// <value>The size of the file.</value>
        public long FileSize
        {
            get { return LinkedResourceByteLength; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is embbeded.
        /// </summary>
        /// <value><c>true</c> if this instance is embbeded; otherwise, <c>false</c>.</value>
        public bool IsEmbbeded
        {
            // Linked resources are always treated as embedded content.
            get { return true; }
        }

        /// <summary>
        /// Saves this email attachment file data to the specified stream.
        /// </summary>
        /// <param name="stream">the stream.</param>
        public void Save(Stream stream)
        {
            _linkedResource.Save( stream );
        }

        #region IDisposable Members
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // The finalizer passes false and so never touches the resource, a managed object
                // that may already be finalized.
                if (disposing)
                {
                    if (_linkedResource != null)
                    {
                        _linkedResource.Dispose();
                        _linkedResource = null;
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
