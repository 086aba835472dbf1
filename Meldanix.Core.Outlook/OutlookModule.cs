/*
 * Imports Outlook messages and loose attachments into one scan-queue batch each call. Both process
 * methods build a single DocumentStorageProperties from the scan queue: the default or unindexed
 * document type, and a skip-workflow flag when the queue does not start workflow. They then store
 * every item through one StorageProvider. The same properties object is reused, so the first store
 * runs with CreateBatch true and each later store runs with it false. After the loop, CloseBatch
 * routes the batch by the BatchID held in the batch properties. Any exception ends the method
 * early without routing, is logged, and makes the result false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using static Meldanix.Core.Document;
using Meldanix.Logging;
using Meldanix.Common.Core.Utility;
using Path = System.IO.Path;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using IllegalCharacterScrubOptions = Meldanix.Common.Core.SubscriptionServer.Data.IllegalCharacterScrubOptions;

namespace Meldanix.Core.Outlook
{
    /// <summary>
    /// The module used for importing outlook messages and attachments.
    /// </summary>
    public class OutlookModule : Module
    {
        /// <summary>
        /// Initializes a new <see cref="OutlookModule" /> object with the parameters passed in
        /// </summary>
        /// <param name="session">The session from ReadMessage. (Sessions created directly from SessionManager aren't supported).</param>
        public OutlookModule(Session session)
        {
            // The session is kept for the object's lifetime and used for every lookup and store,
            // including the data source name used for scan queues and file type maps.
            _session = session;
        }

        /// <summary>
        /// Process the messages and add to the given batch
        /// </summary>
        /// <param name="messageItems">List of message data to process and store to OnBase. Can have multiple attachments.</param>
        /// <param name="scanQueueID">The scan queue to import the documnet into</param>
        /// <param name="batchName">The batch name to store the message as. If null, will use the scan queue's OutlookImportBatchName field.</param>
        /// <param name="imagesOnly">Whether to store only image attachments</param>
        /// <returns>True if the import completely succeeded (e.g. no errors/exceptions occurred within OnBase). Any other return value indicates there was a problem.</returns>
        public bool ProcessMessages(List<MessageItem> messageItems, long scanQueueID, string batchName, bool imagesOnly)
        {
            // Starts true and turns false only in the catch block. An exception therefore leaves
            // documents stored before it in place, and the method returns false without routing
            // the batch.
            bool success = true;
            try
            {
                DocumentStorageProperties properties = new DocumentStorageProperties();
                StorageProvider storage = new StorageProvider(Session);

                ScanQueue scanQueue = ScanQueue.GetScanQueues(Session.DataSourceName).Find(scanQueueID);
                DocumentType documentType = null;

                properties.BatchProperties.ScanQueue = scanQueue;
                properties.BatchProperties.CreateBatch = true;
                // CloseBatch is set false before each store, and the batch is instead handed to
                // the router once at the end.
                properties.BatchProperties.BatchStatus = BatchStatus.Indeterminate;

                if (properties.KeywordProperties.KeywordRecords == null)
                    properties.KeywordProperties.KeywordRecords = new Common.Core.Keywords.KeywordRecordList();

                // A positive DefaultDocumentTypeID selects that document type. Zero or a negative
                // value falls back to the unindexed document type. The chosen type also supplies
                // the fallback file type for attachments.
                if (scanQueue.DefaultDocumentTypeID > 0)
                    documentType = DocumentType.FromID(Session, scanQueue.DefaultDocumentTypeID);
                else
                    documentType = DocumentType.GetUnindexedDocumentType(Session);

                if (!scanQueue.InitiateWorkflow)
                    properties.StorageOptions |= StorageOptions.SkipWorkflow;

                properties.DocumentProperties.DocumentType = documentType;
                // With CommitDocument false, the stored documents are left for the final routing
                // call in CloseBatch rather than being committed one by one.
                properties.DocumentProperties.CommitDocument = false;
                properties.DocumentProperties.DocumentStatus = DocumentStatus.Online;

                // A null or empty batchName leaves BatchName unset on the batch properties.
                if (!string.IsNullOrEmpty(batchName))
                    properties.BatchProperties.BatchName = batchName;

                var extensionToFileTypeMimeTypeMap = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(Session.DataSourceName);
                ExtensionToFileTypeMimeType extFileTypeMimeType;

                // Looked up once before the loop, because every stored .msg file uses the Outlook
                // email file type.
                FileType emailFileType = FileType.GetFileTypesForSystem(Session.DataSourceName).Find((long)FileTypes.Outlook_Email);
                foreach (var message in messageItems)
                {
                    // The raw message stream is wrapped as a ".msg" page. The same PageData is
                    // stored as a document and then parsed for attachments.
                    using (PageData pageData = new PageData(message.MsgStream, ".msg"))
                    {
                        if (!imagesOnly)
                        {

                            properties.SystemProperties.FileType = emailFileType;
                            properties.BatchProperties.CloseBatch = false;

                            // When imagesOnly is true, the message itself is not stored and only
                            // its JPEG attachments are stored. If none exist, the batch is created
                            // by the first linked resource instead.
                            storage.StoreNewDocument(pageData, properties);

                            // Turned false after the first store anywhere in the loop, so later
                            // messages and attachments join the batch that the first store
                            // created.
                            properties.BatchProperties.CreateBatch = false;

                        }

                        using (MailMessage outlookEmail = MailMessage.Load(pageData.Stream))
                        {
                            if (outlookEmail.Attachments != null && outlookEmail.Attachments.HasItems())
                            {
                                foreach (Aspose.Email.Attachment emailAttachment in outlookEmail.Attachments)
                                {
                                    // With imagesOnly set, attachments whose scrubbed name does
                                    // not map to the JPEG file type are skipped. Otherwise every
                                    // attachment is stored.
                                    if (!imagesOnly || IsImage(emailAttachment.Name))
                                    {
                                        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                                        {

                                            emailAttachment.Save(memoryStream);

                                            // The stream is rewound after Save so the page reads
                                            // the attachment from its first byte, not from the
                                            // end.
                                            if (memoryStream.CanSeek)
                                                memoryStream.Seek(0, SeekOrigin.Begin);

                                            string attachmentNameScrubbed;
                                            // The attachment name is scrubbed of illegal
                                            // characters before its extension is taken. The
                                            // extension is lowercased for the page, while the map
                                            // lookup below strips the dot. For example, "Scan.JPG"
                                            // becomes ".jpg" and then the key "jpg".
                                            FileAndPathNameIllegalCharUtility.CreateSafeFileName(emailAttachment.Name, out attachmentNameScrubbed, IllegalCharacterScrubOptions.SilentlyScrub);

                                            using (PageData attachmentPage = new PageData(memoryStream, Path.GetExtension(attachmentNameScrubbed.ToLower())))
                                            {
                                                long fileTypeID = documentType.FileTypeID;

                                                // The file type starts as the document type's
                                                // FileTypeID and is replaced only when the extension
                                                // is found in the map.
                                                if (extensionToFileTypeMimeTypeMap.TryGetValue(attachmentPage.GeneralProperties.Extension.Replace(".", string.Empty), out extFileTypeMimeType))
                                                {
                                                    fileTypeID = extFileTypeMimeType.FileTypeID;
                                                }

                                                properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(Session.DataSourceName).Find(fileTypeID);
                                                properties.BatchProperties.CloseBatch = false;

                                                storage.StoreNewDocument(attachmentPage, properties);

                                                properties.BatchProperties.CreateBatch = false;
                                            }
                                        }
                                    }
                                }

                            }

                            // Linked resources are stored whether or not imagesOnly is set. They
                            // take their extension from the content type name instead of a
                            // scrubbed file name.
                            if (outlookEmail.LinkedResources != null && outlookEmail.LinkedResources.HasItems())
                            {

                                foreach (Aspose.Email.LinkedResource emailAttachment in outlookEmail.LinkedResources)
                                {
                                    using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                                    {
                                        emailAttachment.Save(memoryStream);

                                        if (memoryStream.CanSeek)
                                            memoryStream.Seek(0, SeekOrigin.Begin);

                                        using (PageData attachmentPage = new PageData(memoryStream, Path.GetExtension(emailAttachment.ContentType.Name)))
                                        {
                                            long fileTypeID = documentType.FileTypeID;

                                            if (extensionToFileTypeMimeTypeMap.TryGetValue(attachmentPage.GeneralProperties.Extension.Replace(".", string.Empty), out extFileTypeMimeType))
                                            {
                                                fileTypeID = extFileTypeMimeType.FileTypeID;
                                            }

                                            properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(Session.DataSourceName).Find(fileTypeID);
                                            properties.BatchProperties.CloseBatch = false;

                                            storage.StoreNewDocument(attachmentPage, properties);

                                            properties.BatchProperties.CreateBatch = false;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // Runs once after all messages, including when messageItems is empty, with
                // whatever BatchID the batch properties hold at that point.
                CloseBatch(properties.BatchProperties.BatchID);

            }
            catch (Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Process the given attachments and store in the given scan queue
        /// </summary>
        public bool ProcessAttachments(List<AttachmentItem> attItems, long scanQueueID, string batchName)
        {
            // Follows the same batch setup and store-then-route sequence as ProcessMessages. Each
            // AttachmentItem stream is stored as given, without rewinding or scrubbing its file
            // name.
            bool success = true;
            try
            {
                var properties = new DocumentStorageProperties();
                var storage = new StorageProvider(Session);

                ScanQueue scanQueue = ScanQueue.GetScanQueues(Session.DataSourceName).Find(scanQueueID);
                DocumentType documentType = null;

                properties.BatchProperties.ScanQueue = scanQueue;
                properties.BatchProperties.CreateBatch = true;
                properties.BatchProperties.BatchStatus = BatchStatus.Indeterminate;

                if (properties.KeywordProperties.KeywordRecords == null)
                    properties.KeywordProperties.KeywordRecords = new Common.Core.Keywords.KeywordRecordList();

                if (scanQueue.DefaultDocumentTypeID > 0)
                    documentType = DocumentType.FromID(Session, scanQueue.DefaultDocumentTypeID);
                else
                    documentType = DocumentType.GetUnindexedDocumentType(Session);

                if (!string.IsNullOrEmpty(batchName))
                    properties.BatchProperties.BatchName = batchName;

                if (!scanQueue.InitiateWorkflow)
                    properties.StorageOptions |= StorageOptions.SkipWorkflow;

                properties.DocumentProperties.DocumentType = documentType;
                properties.DocumentProperties.CommitDocument = false;
                properties.DocumentProperties.DocumentStatus = DocumentStatus.Online;

                if (!string.IsNullOrEmpty(batchName))
                    properties.BatchProperties.BatchName = batchName;

                var extensionToFileTypeMimeTypeMap = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(Session.DataSourceName);
                ExtensionToFileTypeMimeType extFileTypeMimeType;

                foreach (var attachment in attItems)
                {
                    var stream = attachment.AttStream;
                    var fileName = attachment.FileName;

                    // The extension comes from the unscrubbed FileName as supplied. An empty
                    // extension usually misses the map and falls back to the document type's file
                    // type.
                    using (PageData attachmentPage = new PageData(stream, Path.GetExtension(fileName)))
                    {
                        long fileTypeID = documentType.FileTypeID;

                        if (extensionToFileTypeMimeTypeMap.TryGetValue(attachmentPage.GeneralProperties.Extension.Replace(".", string.Empty), out extFileTypeMimeType))
                        {
                            fileTypeID = extFileTypeMimeType.FileTypeID;
                        }

                        properties.SystemProperties.FileType = FileType.GetFileTypesForSystem(Session.DataSourceName).Find(fileTypeID);
                        properties.BatchProperties.CloseBatch = false;
                        

                        storage.StoreNewDocument(attachmentPage, properties);

                        // The first attachment creates the batch, and every later attachment is
                        // added to it.
                        properties.BatchProperties.CreateBatch = false;
                    }
                }

                // Routing happens only when every attachment stored without an exception.
                CloseBatch(properties.BatchProperties.BatchID);
            }
            catch (Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Check if an attachment is an image
        /// </summary>
        private bool IsImage(string attachmentName)
        {
            // Fetches the extension map again on every call. It returns true only when the
            // scrubbed name's extension, without its dot, maps to the JPEG file type. Other image
            // formats return false.
            ExtensionToFileTypeMimeType extensionToFileTypeMimeType = null;

            string fileNameScrubbed;
            FileAndPathNameIllegalCharUtility.CreateSafeFileName(attachmentName, out fileNameScrubbed, IllegalCharacterScrubOptions.SilentlyScrub);

            bool hasValue = ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(Session.DataSourceName).TryGetValue(Path.GetExtension(fileNameScrubbed).Replace(".", string.Empty), out extensionToFileTypeMimeType);
            return (hasValue && extensionToFileTypeMimeType.FileTypeID == (long)FileTypes.JPEG);
        }

        void CloseBatch(long batchID)
        {
            // Passes the batch to the router with keyword validation, required keywords and the
            // OpenFile setting combined as flags. The result of the Try call is not checked.
            DocumentRouter.TryImportAndTransitionToActiveScanProcess(Session, batchID, ImportSettings.KeywordValidation | ImportSettings.OpenFile | ImportSettings.RequireKeywords);
        }

        /// <summary>
        /// The Onbase session to use for the import.
        /// </summary>
        public Session Session
        {
            get
            {
                return this._session;
            }
        }

        private Session _session;
    }
}
