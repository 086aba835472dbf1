namespace Meldanix.Core.UnityForms
{
    using System;
    using System.IO;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Forms;
    using Meldanix.Core.Forms;
    using Meldanix.Logging;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Provides helper methods for storing form instances as images (e.g. TIFFs)
    /// </summary>
    public static class StoreFormAsImageUtility
    {
        /// <summary>
        /// Generates a TIFF memory stream for a given form instance
        /// </summary>
        /// <param name="session">session to use when getting the image</param>
        /// <param name="formInstance">form instance</param>
        /// <returns>memory stream of the form rendered in TIFF format</returns>
        public static MemoryStream GenerateTiffMemoryStream(Session session, FormInstance formInstance)
        {
            MemoryStream memoryStream = null;
            // Disposing the storage deletes the temp files, but the returned stream is already a
            // separate in-memory copy.
            using (TempFileStorage storage = new TempFileStorage())
            {
                bool failed;

                try
                {
                    FormWriterFactory.WriterMode writerMode = FormWriterFactory.WriterMode.IMAGE;
                    // Passing null properties means no service root is needed, since IMAGE mode
                    // resolves images from temp files.
                    failed = !FormPrintService.RunConvertFormHtmlToTiffMemoryStreamAsyncInSeperateTask(writerMode, session, formInstance, storage, null, out memoryStream);
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(0, "RunConvertFormHtmlToTiffMemoryStreamAsyncInSeperateTask Method Failed: " + e.Message, LogLevel.Error);
                    // The error is logged and rethrown. The timeout case is only logged, and null
                    // is returned.
                    throw;
                }

                if (failed)
                {
                    ErrorViewerWriter.Write(0, "Form instance with ID " + formInstance.ID + " failed to convert before timeout. This could be any combination of the form taking to long to initialize, " +
                                               "the custom actions taking too long to run and / or the form being too long to capture in the time given. The timeout can be configured using \"FormSaveToTiffTimeout\" in the Web.Config file.", LogLevel.Error);
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Archives an image to a new page of an existing UF Document
        /// </summary>
        /// <param name="session">session to use when performing the store</param>
        /// <param name="document">document to receive the image</param>
        /// <param name="memoryStream">image to add</param>
        /// <param name="storageProvider">storage provider to use</param>
        /// <param name="documentType">(optional) document type to apply to the document after add, which implicitly enforces rules about which Keywords are copied from template</param>
        /// <returns>storage document</returns>
        public static Document ArchiveImage(Session session,
            Document document,
            MemoryStream memoryStream,
            StorageProvider storageProvider,
            DocumentType documentType = null)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(memoryStream, nameof(memoryStream));
            Guard.VerifyArgumentNotNull(storageProvider, nameof(storageProvider));

            // ToArray copies the whole buffer whatever the stream position is, so the caller does
            // not need to rewind.
            var pageData = PageData.CreatePageDataOnBytes(memoryStream.ToArray(), ExtensionString.tiff);
            pageData.GeneralProperties.ContentType = "image/tiff";

            var photoDocumentType = documentType ?? document.DocumentType;
            // When the documentType is populated, copy any Common Keyword Types
            var storageProperties = new DocumentStorageProperties()
            {
                DocumentProperties =
                {
                    DocumentType = photoDocumentType
                },
                SystemProperties =
                {
                    //File type TIFF
                    FileType = FileType.FromID(session.DataSourceName, Meldanix.FileTypes.Image)
                }
            };

            // Keywords are copied after the document type is set, so only keywords that type
            // allows carry over.
            Meldanix.Core.Forms.Utility.CopyCommonKeywords(storageProperties, document);

            // override document type privs to be able to store the document
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CopyIn))
            {
                // Store the page data to make a new document
                return storageProvider.StoreNewDocument(pageData, storageProperties);
            }
        }
    }
}
