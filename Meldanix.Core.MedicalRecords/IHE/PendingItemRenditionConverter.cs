using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Performs the actual conversion of a rendition with multiple files into a single file based on the IHE Community option.
    /// </summary>
    internal sealed class PendingItemRenditionConverter
    {
        /// <summary>
        /// Processes one pending item's rendition; the conversion result is kept either as a new
        /// revision or by overwriting the rendition.
        /// </summary>
        private readonly ICommunity _community;
        private readonly TransactionRoot _transactionRoot;
        private readonly IPendingItem _pendingItem;
        private readonly ICoreDocumentWrapper _coreDocument;

        /// <summary>
        /// Initializes a new instance of the <see cref="PendingItemRenditionConverter"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="pendingItem">The pending item.</param>
        /// <param name="coreDocument">The core document.</param>
        /// <param name="community">The community.</param>
        public PendingItemRenditionConverter(TransactionRoot root, IPendingItem pendingItem, ICoreDocumentWrapper coreDocument, ICommunity community)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(pendingItem, nameof(pendingItem));
            Guard.VerifyArgumentNotNull(coreDocument, nameof(coreDocument));
            Guard.VerifyArgumentNotNull(community, nameof(community));

            this._pendingItem = pendingItem;
            this._coreDocument = coreDocument;
            this._community = community;

            this._transactionRoot = root;
            // The rendition is resolved once here, so every later check and conversion uses this
            // same instance.
            this.Rendition = this._pendingItem.GetDocumentRendition(_transactionRoot, _coreDocument);
        }

        /// <summary>
        /// Gets the rendition.
        /// </summary>
        /// <value>
        /// The rendition.
        /// </value>
        public ICoreRenditionWrapper Rendition { get; }

        /// <summary>
        /// Determines if this instance can perform conversion.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can perform conversion; otherwise, <c>false</c>.
        /// </value>
        public bool CanPerformConversion
        {
            get
            {
                // Either path is enough: a revisable document type takes a new revision, otherwise
                // the community must allow overwriting.
                return _coreDocument.IsDocumentTypeRevisable ||
                       _community.CanOverwriteRendition;
            }
        }

        /// <summary>
        /// Performs the conversion.
        /// </summary>
        public void PerformConversion()
        {
            Func<string> errorMessage = () => FormattableString.Invariant($"For document {_coreDocument.ID}, rendition: {Rendition.ID}: The document type with ID: {_coreDocument.DocumentTypeID} does not allow revisioning and the community with ID: {_community.ID} does not allow overwriting renditions.");

            // Throws when neither path is allowed, before the status changes or any conversion
            // starts.
            Guard.VerifyArgumentNotFalse(CanPerformConversion, nameof(CanPerformConversion), errorMessage());

            // The status is set before the conversion so the item shows as in progress while it
            // runs; each outcome below sets a new status.
            _pendingItem.SetPendingItemStatus(_transactionRoot.DataAccessRoot, IHEStatusType.ConvertingImage);

            var renditionConverter = Rendition.GetRenditionConverter();
            // The result is disposed on every return below, so it must be stored before the using
            // block ends.
            using (var conversionResult = renditionConverter.ConvertImagesToMultiPageTiff(_transactionRoot.DataAccessRoot))
            {

                if (conversionResult.Result == Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion.ResultType.NotAnImage)
                {
                    string notAnImageError = FormattableString.Invariant($"Unable to convert multi-file rendition with ID: {Rendition.ID} for document with ID: {_coreDocument.ID} because it is not of an image file format.");
                    handleConversionFailure(notAnImageError);
                    return;
                }

                if (conversionResult.Result == Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion.ResultType.Failure)
                {
                    string failureMessage = FormattableString.Invariant($"Unable to convert multi-file rendition with ID: {Rendition.ID} for document with ID: {_coreDocument.ID} to a single file multi-page image document.");
                    handleConversionFailure(failureMessage);
                    return;
                }

                // Revision takes priority over overwriting when both are allowed.
                if (_coreDocument.IsDocumentTypeRevisable)
                {
                    var revision = renditionConverter.StoreConversionAsRevision(_transactionRoot.DataAccessRoot, conversionResult);
                    var message = FormattableString.Invariant($"A new revision was created for document with ID: {_coreDocument.ID}. Pending item: {_pendingItem.ID} will be updated with the latest revision.");
                    // The informational message goes through the transaction's error message field
                    // so the event log records it.
                    _transactionRoot.Transaction.ErrorMessage = message;
                    IHEEventLog.LogIHEEvent(_transactionRoot);

                    // We want to reset the pending item back to be eligible to be processed since a new revision was created.
                    _pendingItem.ResetPendingItemWithNewRevision(_transactionRoot.DataAccessRoot, revision.RevisionID);
                    return;
                }

                if (_community.CanOverwriteRendition)
                {
                    renditionConverter.OverwriteRendition(_transactionRoot.DataAccessRoot, conversionResult);
                    // The rendition was updated and overwritten, so set pending item back to NotStarted to be ready to be processed.
                    _pendingItem.SetPendingItemStatus(_transactionRoot.DataAccessRoot, IHEStatusType.NotStarted);
                    return;
                }

                // Reached only if neither path applies; the guard above already throws in that
                // case.
                handleConversionFailure(errorMessage());
            }
        }

        /// <summary>
        /// Determines whether [is conversion required].
        /// </summary>
        /// <returns></returns>
        internal bool IsConversionRequired()
        {
            // Conversion is also needed when a single-file rendition's image page data has
            // changed.
            return Rendition.HasMultipleFiles || Rendition.HasImagePageDataChanged();
        }

        private void handleConversionFailure(string error)
        {
            // Failed items are moved to the orphaned items with an ImageConversionFailed status
            // and are not retried here.
            IHEOrphanItem.SendToOrphanedItems(_transactionRoot, _pendingItem, error, IHEStatusType.ImageConversionFailed);
        }
    }
}
