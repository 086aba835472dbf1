/*
 * Wraps a MAPI attachment to report its name, extension, file name, MIME tag, size and embedded
 * flag, and to save its content to a stream. Name and size are worked out on first read and cached
 * in fields. Dispose clears the reference to the wrapped attachment.
 */
using Aspose.Email.Mapi;
using System;
using System.IO;

namespace Meldanix.Core.Email.Metadata
{
    public sealed class MsgAttachmentMetadata : IAttachmentMetadata, IDisposable
    {
        private MapiAttachment _attachment;
        private string _attachmentName;
        private long _attachmentByteLength;
        private bool _isDisposed;
        private bool _isEmbeddedAttachment;

        public MsgAttachmentMetadata(MapiAttachment attachment, bool isEmbeddedAttachment)
        {
            _attachment = attachment;
            _isEmbeddedAttachment = isEmbeddedAttachment;
        }

        ~MsgAttachmentMetadata()
        {
            Dispose(false);
        }

        private string AttachmentName
        {
            get
            {
                // Null means not yet computed. A blank DisplayName falls back to LongFileName.
                if(_attachmentName == null)
                {
                    if(string.IsNullOrWhiteSpace(_attachment.DisplayName))
                    {
                        _attachmentName = _attachment.LongFileName;
                    }
                    else
                    {
                        _attachmentName = _attachment.DisplayName;
                    }
                }

                return _attachmentName;
            }
        }

        private long AttachmentByteLength
        {
            get
            {
                // Zero means not yet measured, so an attachment that saves to zero bytes is saved
                // again on every read. The size is the length of a full save into memory.
                if(_attachmentByteLength == 0)
                {
                    using(MemoryStream stream = new MemoryStream())
                    {
                        _attachment.Save(stream);
                        _attachmentByteLength = stream.Length;
                    }
                }
                return _attachmentByteLength;
            }
        }

        public string DisplayName => AttachmentName;

        public string FileExtension
        {
            get
            {
                // The Extension property wins. Otherwise the extension comes from FileName, e.g.
                // "report.pdf" gives ".pdf", and a name without a dot gives an empty string.
                if (!string.IsNullOrWhiteSpace(_attachment.Extension))
                {
                    return _attachment.Extension;
                }
                else
                {
                    return Path.GetExtension(_attachment.FileName);
                }
            }
        }

        public string FileName => _attachment.FileName;

        public string MimeType => _attachment.MimeTag;

        public long FileSize => AttachmentByteLength;

        /// <summary>
        /// The constructor's caller sets this flag; nothing here inspects the attachment to decide
        /// it.
        /// </summary>
        public bool IsEmbbeded => _isEmbeddedAttachment;

        public void Save(Stream stream)
        {
            _attachment.Save(stream);
        }

        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Only the reference is cleared; the attachment itself is not disposed here.
                    _attachment = null;
                }

                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
