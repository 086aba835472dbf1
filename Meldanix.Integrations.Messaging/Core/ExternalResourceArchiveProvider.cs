/*
 * Stores an external resource's stream as a new document and returns the new item's ID. The stream
 * is wrapped in page data tagged with the configured file extension and passed to a storage
 * provider for the session. After a successful store, the staged copy on disk can optionally be
 * deleted. If storage fails, the stream is disposed, the exception is logged as an error and then
 * rethrown.
 */
using System;
using System.IO;

using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Integrations.Messaging.Transport;
using Meldanix.Logging;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Integrations.Messaging.Core
{
    /// <summary>
    /// Provides methods for archiving external resources.
    /// </summary>
    public class ExternalResourceArchiveProvider
    {
        /// <summary>
        /// Archives the external resource.
        /// </summary>
        /// <param name="session">Current user session.</param>
        /// <param name="externalResource">External resource to archive.</param>
        /// <param name="documentStorageProperties">Document storage properties.</param>
        /// <param name="deleteStagedFile">Flag to determine document retention.</param>
        /// <returns>ID of external resource that was archived.</returns>
        public static long ArchiveExternalResource(Session session, ExternalResource externalResource,
            DocumentStorageProperties documentStorageProperties, bool deleteStagedFile = false)
        {
            Guard.VerifyArgumentNotNull(documentStorageProperties, nameof(documentStorageProperties));
            // The stream and the extension are required because the page data is built from both;
            // an empty extension is rejected before any storage work starts.
            Guard.VerifyArgumentNotNull(externalResource.ResourceStream, "Resource stream.");
            Guard.StringIsNotNullOrEmpty(documentStorageProperties.SystemProperties.Extension,
                "DocumentStorageProperties.SystemProperties.Extension");

            var resultingItemID = -1L;
            PageData documentPageData = null;
            try
            {
                using (documentPageData = new PageData(externalResource.ResourceStream,
                    documentStorageProperties.SystemProperties.Extension))
                {
                    // The returned ID is taken from the document the storage provider creates, and
                    // the page data is disposed as soon as the using block ends.
                    resultingItemID =
                        new StorageProvider(session).StoreNewDocument(documentPageData, documentStorageProperties).ID;
                }
            }
            catch (Exception ex)
            {
                // On failure both the caller's stream and the page data are disposed before the
                // original exception is rethrown, so the caller cannot reuse the stream after a
                // failed store.
                if (externalResource.ResourceStream != null)
                {
                    externalResource.ResourceStream.Dispose();
                }

                documentPageData?.Dispose();
                ErrorViewerWriter.Write(ex, level: Microsoft.Extensions.Logging.LogLevel.Error);
                throw;
            }

            // Reached only when storage succeeded, since every failure rethrows above; a null or
            // empty staged location skips the delete.
            if (deleteStagedFile && !string.IsNullOrEmpty(externalResource.StagedFileLocation))
            {
                File.Delete(externalResource.StagedFileLocation);
            }

            return resultingItemID;
        }

    }
}
