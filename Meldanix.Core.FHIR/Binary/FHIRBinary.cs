/*
 * Presents a stored binary record as a FHIR Binary. The identifier, last-updated time and version
 * are read straight from the record, the MIME type is fixed at construction, and the content is
 * fetched only on request.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Core.FHIR.Binary.Data;
using Meldanix.Core.FHIR.Wrappers;
using Microsoft.Owin.Logging;

namespace Meldanix.Core.FHIR.Binary
{
    internal sealed class FHIRBinary : IFHIRBinary
    {
        #region members

        private readonly FHIRBinaryData _binaryData;
        private readonly ICoreWrapper _coreWrapper;

        #endregion members

        #region constructors

        public FHIRBinary(FHIRBinaryData binaryData, ICoreWrapper coreWrapper, IMimeType mimeType)
        {
            Guard.VerifyArgumentNotNull(binaryData, nameof(binaryData));
            Guard.VerifyArgumentNotNull(coreWrapper, nameof(coreWrapper));
            Guard.VerifyArgumentNotNull(mimeType, nameof(mimeType));

            _binaryData = binaryData;
            _coreWrapper = coreWrapper;
            MimeType = mimeType;
        }

        #endregion constructors

        #region properties

        public string ResourceIdentifier => _binaryData.ResourceIdentifier;
        public DateTime LastUpdated => _binaryData.LastUpdated;
        public long VersionId => _binaryData.VersionId;
        public IMimeType MimeType { get; }

        #endregion properties

        #region methods

        /// <summary>
        /// Each call goes back to the core wrapper with the record's document, revision and file
        /// type IDs, so this object holds no stream between calls. The returned task is already
        /// complete.
        /// </summary>
        public Task<Stream> GetStream()
        {
            var stream = _coreWrapper.GetStreamForDocument(_binaryData.DocumentID, _binaryData.RevisionID, _binaryData.FileTypeID);
            return Task.FromResult(stream);
        }

        #endregion methods
    }
}
