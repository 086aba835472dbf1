/*
 * Builds the storage properties used to replace an existing document's content with a new file.
 * The document and file type are resolved through the given session. A missing document or file
 * type is recorded as an error issue and then thrown as an OperationOutcomeException with the same
 * message. Callers therefore get either a populated properties object or an exception.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Data.Legacy;
using Meldanix.Security;
using Microsoft.Owin.Logging;

namespace Meldanix.Core.FHIR.Binary
{
    internal sealed class DocumentReplacementPropertiesProvider : IDocumentReplacementPropertiesProvider
    {
        #region members

        private readonly IIssueWriter _issueWriter;
        private readonly ILogger _logger;

        #endregion members

        #region constructors

        public DocumentReplacementPropertiesProvider(IIssueWriter issueWriter, ILoggerFactory loggerFactory)
        {
            Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
            Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

            _issueWriter = issueWriter;

            _logger = loggerFactory.Create(nameof(DocumentReplacementPropertiesProvider));
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Both IDs must be greater than zero. The document is loaded first because its
        /// DocumentTypeID is needed to look up the document type further down.
        /// </summary>
        public DocumentStorageProperties BuildDocumentReplacementProperties(
            Session session, long fileTypeID, long docID, bool addToDefaultLifecycle)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(fileTypeID, nameof(fileTypeID));
            Guard.VerifyArgumentGreaterThanZero(docID, nameof(docID));

            DocumentStorageProperties properties = new DocumentStorageProperties();

            properties.DocumentProperties.Document = Document.FromID(session, docID);

            if (properties.DocumentProperties.Document == null)
            {
                FormattableString issue = $"An internal error occurred. Unable to retrieve document '{docID}'. The resource was not updated.";
                _issueWriter.AddErrorIssue(_logger, issue, IssueType.NotFound, "", "");
                // Only the verbose log names the session's user. The issue and the exception share
                // the shorter text of the issue string.
                _issueWriter.LogVerbose(_logger, $"An internal error occurred. Unable to retrieve document '{docID}'. The resource was not updated. Either this document does not exist or '{session.User.Name}' does not have permission to access it.");
                throw new OperationOutcomeException(issue.ToString());
            }

            // The document type is found in the session's full list of document types by the
            // document's own DocumentTypeID. This is why it is read only after the document null
            // check.
            properties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(session).Find(properties.DocumentProperties.Document.DocumentTypeID);

            properties.SystemProperties.FileType = FileType.FromID(session.DataSourceName, fileTypeID);

            if (properties.SystemProperties.FileType == null)
            {
                FormattableString issue = $"An internal error occurred. Unable to resolve File Type '{fileTypeID}'.";
                _issueWriter.AddErrorIssue(_logger, issue, IssueType.NotFound, "", "");
                throw new OperationOutcomeException(issue.ToString());
            }

            // When addToDefaultLifecycle is true, StorageOptions keeps whatever value the new
            // DocumentStorageProperties starts with. Otherwise the content is stored as a normal
            // document revision.
            if (!addToDefaultLifecycle)
            {
                properties.StorageOptions = StorageOptions.CreateAsNormalDocRev;
            }

            // Reindexing is requested on every replacement, whatever the lifecycle flag.
            properties.DocumentProperties.ReindexDocument = true;
            return properties;
        }

        #endregion methods
    }
}
