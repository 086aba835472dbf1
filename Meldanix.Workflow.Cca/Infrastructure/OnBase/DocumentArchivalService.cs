/*
 * Stores a text report as a new document of the system workflow configuration report type, tagged
 * with a description keyword, and returns the new document's ID. All steps run inside the scope
 * returned by OverrideDocumentTypePrivilegeChecks for storing documents. That scope is disposed
 * when the method returns or throws.
 */
using System;
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;

namespace Meldanix.Workflow.Cca.Infrastructure.OnBase
{
    internal class DocumentArchivalService : IDocumentArchivalService
    {
        private readonly Session _session;

        public DocumentArchivalService(Session session)
        {
            _session = session;
        }

        public long ArchiveConfigurationReport(string description, string contents)
        {
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreDocuments))
            {
                var fileType = FileType.FromID(_session.DataSourceName, FileTypes.Text);

                // If the text file type cannot be found, the method stops before any document
                // properties are built.
                if (fileType == null)
                    throw new InvalidOperationException($"Unknown file type ID: {(long)FileTypes.Text}");

                var documentType = DocumentType.GetSystemDocumentType(_session.DataSourceName, Common.Core.SystemDocumentTypes.WorkflowConfigurationReport);
                var document = new DocumentStorageProperties();
                document.DocumentProperties.DocumentType = documentType;
                document.SystemProperties.FileType = fileType;

                var docDescriptionKeyword = KeywordType.GetSystemKeywordType(_session.DataSourceName, Keywords.SystemKeywordTypes.ObjectDescription)
                    .CreateKeyword(_session);
                docDescriptionKeyword.SetValue(description);

                document.KeywordProperties.Keywords = new KeywordList();
                document.KeywordProperties.Keywords.Add(docDescriptionKeyword);

                // The contents are encoded as UTF-8 bytes. The extension falls back to txt only
                // when the file type has no extension of its own.
                var encodedContents = System.Text.Encoding.UTF8.GetBytes(contents);
                using (var pageData = new PageData(encodedContents, fileType?.Extension ?? "txt"))
                {
                    var storageProvider = new StorageProvider(_session);
                    // The page data is disposed after the store completes, and the method returns
                    // the stored document's ID.
                    var newDoc = storageProvider.StoreNewDocument(pageData, document);
                    return newDoc.ID;
                }
            }
        }
    }
}
