/*
 * Supplies a signature field's image by fetching it lazily from an ISignatureArchiver. The image
 * is identified either by a signed rendition or by document, revision and file type IDs, together
 * with the field's signature definition.
 */
using System.IO;
using Meldanix.Common.Forms;

namespace Meldanix.Core.Forms.Signatures
{
    public class PageDataSignatureFieldValue : SignatureFieldValue
    {
        private readonly SignatureFormField _signature = null;
        private readonly ISignatureArchiver _signatureArchiver;
        private readonly Rendition _signedRendition;
        private readonly long _documentID;
        private readonly long _revID;
        private readonly long _fileTypeID;

        /// <summary>
        /// In this form the ID fields stay zero and go unused while the rendition is non-null.
        /// </summary>
        public PageDataSignatureFieldValue(Rendition signedRendition, SignatureFormField signature, ISignatureArchiver signatureArchiver)
        {
            _signedRendition = signedRendition;
            _signature = signature;
            _signatureArchiver = signatureArchiver;
        }

        /// <summary>
        /// In this form the rendition stays null, so the getter takes the ID-based lookup.
        /// </summary>
        public PageDataSignatureFieldValue(long documentID, long revID, long fileTypeID, SignatureFormField signature, ISignatureArchiver signatureArchiver)
        {
            _documentID = documentID;
            _revID = revID;
            _fileTypeID = fileTypeID;
            _signature = signature;
            _signatureArchiver = signatureArchiver;
        }

        private Stream _stream = null;
        public override Stream ImageStream
        {
            get
            {
                // The first read performs the lookup and caches the stream; a null result is not
                // cached, so a later read retries.
                if (_stream == null)
                {
                    if (_signedRendition != null)
                    {
                        _stream = _signatureArchiver.GetSignatureImage(_signedRendition, _signature.SignatureDefinition);
                    }
                    else
                    {
                        _stream = _signatureArchiver.GetSignatureImage(_documentID,
                            _revID,
                            _fileTypeID,
                            _signature.SignatureDefinition.ID);
                    }
                }

                return _stream;
            }
            set
            {
                // Replaces the cached stream; assigning null makes the next read fetch from the
                // archiver again.
                _stream = value;
            }
        }
    }
}
