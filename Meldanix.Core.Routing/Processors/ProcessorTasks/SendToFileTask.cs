/*
 * Writes a document's native content to a file in the configured folder as one step of a processor
 * transaction, and deletes that file on rollback. The constructor checks the folder path, the file
 * name parts and that the folder exists, and Execute may run only once per instance. Execute
 * builds the file name by temporarily replacing keyword placeholders in the configuration's file
 * name parts and restoring them afterwards. It then picks a free name and copies the content
 * stream to disk, remembering the written path so that Rollback can remove it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Logging;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Routing.Processors.ProcessorTasks
{
    /// <summary>
    /// A processor task for exporting a native file to a folder.
    /// </summary>
    public class SendToFileTask : IProcessorTask
    {
        /// <summary>
        /// Guards Execute against a second run on the same instance.
        /// </summary>
        private bool _executionAttempted;
        private const int BufferSize = 1048576; // 1024 * 1024
        /// <summary>
        /// Prefix of a static part's value that names a keyword type ID to be read from the
        /// document.
        /// </summary>
        private const string KeywordNotation = "%K";
        /// <summary>
        /// FileNamePart value for a static part, the only kind of part searched for keyword
        /// placeholders.
        /// </summary>
        private const long StaticFileNamePart = 4;
        private readonly Document _document;
        private readonly Session _session;
        private readonly SendToFileConfiguration _sendToFileConfig;
        /// <summary>
        /// Set only after the content has been fully written. While it is null, Rollback deletes
        /// nothing.
        /// </summary>
        private string _exportedFilePath;

        /// <summary>
        /// Creates a new instance of <see cref="SendToFileTask"/>
        /// </summary>
        /// <param name="document">The document to export to a file.</param>
        /// <param name="session">The session for the document.</param>
        /// <param name="sendToFileConfig">The configuration to use when exporting the file.</param>
        public SendToFileTask(Document document, Session session, SendToFileConfiguration sendToFileConfig)
        {
            Guard.VerifyArgumentNotNull(document);
            Guard.VerifyArgumentNotNull(session);
            Guard.VerifyArgumentNotNull(sendToFileConfig);

            if (string.IsNullOrWhiteSpace(sendToFileConfig.FilePath))
            {
                var message = "Export file path is missing from the Brainware Integration configuration.";
                DiagnosticsLogger.WriteErrorMessage(message);

                throw new ArgumentException(message);
            }

            if (sendToFileConfig.FileNameParts == null || !sendToFileConfig.FileNameParts.Any())
            {
                var message = "File name parts are missing from the Brainware Integration configuration.";
                DiagnosticsLogger.WriteErrorMessage(message);

                throw new ArgumentException(message);
            }

            if (!Directory.Exists(sendToFileConfig.FilePath))
            {
                DiagnosticsLogger.WriteErrorMessage("The path " + sendToFileConfig.FilePath + " does not exist.");
                throw new DirectoryNotFoundException();
            }

            _document = document;
            _session = session;
            _sendToFileConfig = sendToFileConfig;
        }

        /// <inheritdoc/>
        public bool Execute()
        {
            if (_executionAttempted)
            {
                throw new InvalidOperationException("Execution has already been attempted for this task.");
            }

            _executionAttempted = true;

            try
            {
                var documentDataProvider = new DocumentDataProvider(_session);
                var pageData = documentDataProvider.GetDocument(
                    _document.DefaultRenditionOfLatestRevision,
                    ContentType.NativeFormat,
                    new GetDocumentProperties());

                Path.GetFileName(pageData.GeneralProperties.URL);
                var fileExt = pageData.GeneralProperties.Extension;

                // ReplaceKeywordIDWithValues writes into the configuration's part objects, which
                // every task built from the same configuration shares. The original values are
                // therefore saved here and restored in the finally block; without this, the next
                // document would see this document's keyword values instead of the %K
                // placeholders.
                var originalStaticValues = _sendToFileConfig.FileNameParts.Select(part => part.StaticValue).ToList();
                string fileName;
                try
                {
                    ReplaceKeywordIDWithValues(_session, _sendToFileConfig.FileNameParts, _document);

                    fileName = _sendToFileConfig.GetFileName(false, _document.BatchID, _document.ID, pageData.GeneralProperties.PageNumber);
                }
                finally
                {
                    for (var i = 0; i < originalStaticValues.Count; i++)
                    {
                        _sendToFileConfig.FileNameParts[i].StaticValue = originalStaticValues[i];
                    }
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    // When the parts produce an empty name, the document ID is used instead.
                    fileName = _document.ID.ToString();
                }

                var fileFullPathAndName = Path.Combine(_sendToFileConfig.FilePath, fileName);
                var fileFullPathAndNameExt = $"{fileFullPathAndName}.{fileExt}";

                var next = 1;
                // Appends a counter until the name is free. If report.pdf exists, the next tries
                // are report(1).pdf, report(2).pdf and so on.
                while (File.Exists(fileFullPathAndNameExt))
                {
                    fileFullPathAndNameExt = $"{fileFullPathAndName}({next.ToString()}).{fileExt}";
                    next++;
                }

                // Viewing and view-logging privilege checks are overridden for the write, and only
                // while it runs.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(
                    new List<DocumentPrivilege>
                    {
                        DocumentPrivilege.LogFileDateViewed,
                        DocumentPrivilege.ViewDocument
                    }))
                {
                    try
                    {
                        CreateFileFromStream(pageData, fileFullPathAndNameExt);
                        _exportedFilePath = fileFullPathAndNameExt;
                    }
                    catch(Exception ex)
                    {
                        // CreateFileFromStream wraps IO errors, so the inner exception is rethrown
                        // here with its original stack trace. An exception with no inner one is
                        // rethrown as it is.
                        ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw();
                    }
                }            
            }
            catch (Exception ex)
            {
                DiagnosticsLogger.WriteErrorMessage($"Unable to write file for document ID {_document.ID}:{Environment.NewLine}{ex}");
                // Rethrown after logging so that ProcessorTransaction marks the task as failed and
                // rolls back.
                throw;
            }

            return true;
        }

        /// <inheritdoc/>
        public void Rollback()
        {
            // Exported document cleanup on failure.
            if (!string.IsNullOrEmpty(_exportedFilePath))
            {
                try
                {
                    // Delete failures are only logged, so the transaction's rollback of earlier
                    // tasks still runs.
                    File.Delete(_exportedFilePath);
                }
                catch(Exception ex)
                {
                    DiagnosticsLogger.WriteErrorMessage($"Unable to delete file for document ID {_document.ID}:{Environment.NewLine}{ex}");
                }
            }
        }

        /// <summary>
        /// For each static part whose value starts with %K, parses the rest as a keyword type ID
        /// and replaces the value with the document's first keyword of that type. For example,
        /// %K105 becomes the raw value of the document's first keyword of type 105. A non-numeric
        /// ID, an unknown type or a document without such a keyword sets the value to null, which
        /// drops the part from the name. Any exception is logged and swallowed, leaving the parts
        /// processed so far replaced.
        /// </summary>
        private static void ReplaceKeywordIDWithValues(
            Session session,
            List<FileNamePartConfiguration> fileNameParts,
            Document document)
        {
            try
            {
                // Find the FileNameParts from configuration file
                foreach (FileNamePartConfiguration fileNamePartItem in fileNameParts)
                {
                    // If the FileNamePartItem is STATIC and the value notation has the keyword id
                    if (fileNamePartItem.FileNamePart == StaticFileNamePart
                        && !string.IsNullOrEmpty(fileNamePartItem.StaticValue)
                        && fileNamePartItem.StaticValue.StartsWith(KeywordNotation))
                    {
                        // Extract the keyword id
                        var keywordTypeID = fileNamePartItem.StaticValue.Remove(0, KeywordNotation.Length);

                        // Use the keyword ID to query for KeywordType
                        long nKeywordTypeID = -1;
                        if (long.TryParse(keywordTypeID, out nKeywordTypeID))
                        {
                            var keywordType = KeywordType.FromID(session.DataSourceName, nKeywordTypeID);
                            if (keywordType != null)
                            {
                                // Use the KeywordType to query the Keyword from the document
                                var keywords = document.GetKeywordsOfType(keywordType);
                                if (keywords != null && keywords.Any())
                                {
                                    // Replace the StaticValue with the keyword value retrieved from the document
                                    fileNamePartItem.StaticValue = keywords.First().RawValue.ToString();

                                    // Go to the next FileNamePart configuration
                                    continue;
                                }
                            }
                        }

                        // If any of the conditions above failed. Set the StaticValue to null.
                        // The combined file name will different based on values of the remaining FileNamePart items.
                        fileNamePartItem.StaticValue = null;
                    }
                }
            }
            catch (Exception ex)
            {
                DiagnosticsLogger.WriteErrorMessage($"Unable to replace keyword IDs for document ID {document.ID}:{Environment.NewLine}{ex}");
            }
        }

        /// <summary>
        /// Copies the stream in 1 MB chunks until Read returns 0. File.Create replaces a file of
        /// the same name, which is why Execute first searches for a free name.
        /// </summary>
        private static void CreateFileFromStream(PageData pageData, string filePath)
        {
            try
            {
                using (Stream docStream = File.Create(filePath))
                {
                    var count = 0;
                    var bytes = new byte[BufferSize];

                    while ((count = pageData.Stream.Read(bytes, 0, BufferSize)) > 0)
                    {
                        docStream.Write(bytes, 0, count);
                    }

                    docStream.Flush();
                }
            }
            catch (IOException ioEx)
            {
                // Wrapped here with a message; Execute unwraps it again before rethrowing.
                throw new IOException("Error creating document from the Core.", ioEx);
            }
        }
    }
}
