using System.IO;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms.VerificationReports;
using Meldanix.Core;

namespace Meldanix.Core.Forms {
    /// <summary>
    /// This is a utility class designed to provide methods for storing and retrieving <see cref="FIUVerificationReport"/>s as
    /// OnBase documents.  This class also depends on well-known enumeration values within the application configuration
    /// database, and you should use caution when updating these values.
    /// </summary>
    public static class FIUVerificationReportUtility {
        #region Private Member Variables

        private const int DESCRIPTION_KEYWORD_ID = 1;
        private const int FILE_TYPE_ID = 1;
        private const int SYSTEM_DOCUMENTS_DOCTYPE_ID = 2;

        #endregion

        #region Public Methods

        /// <summary>
        /// Calling this extension method will end the verification report, serialize it, and store the report as
        /// an OnBase txt document.  The return value is the newly created OnBase Document object.
        /// </summary>
        /// <param name="verificationReport">The verification report.</param>
        /// <param name="session">The Meldanix.Core.session.</param>
        /// <returns>The document representing the verification report stored in OnBase.</returns>
        public static Document CreateOnBaseDocument(this FIUVerificationReport verificationReport, Session session) {
            Document docResult = null;
            verificationReport.UserName = session.User.DisplayName;
            // The report is ended before writing, so the end state is part of the stored text.
            verificationReport.EndReport();
            using (var reportStream = new MemoryStream()) {
                // StreamWriter uses UTF-8 without a byte order mark by default.
                using (var writer = new StreamWriter(reportStream)) {
                    verificationReport.WriteTo(writer, DataSource.GetDataSourceTime(session.DataSourceName));
                    // Flush pushes the buffered text into reportStream before StoreReport rewinds
                    // and reads it. Without it the stored document could be empty or cut short.
                    writer.Flush();
                    docResult = StoreReport(reportStream, session, verificationReport);
                }
            }
            return docResult;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Stores an FIUVerificationReport in OnBase as a textfile.
        /// </summary>
        /// <param name="stream">The contents of the report, as a stream.</param>
        /// <param name="session">The Meldanix.Core.session.</param>
        /// <param name="verificationReport">The verification report.</param>
        /// <returns>The document representing the verification report stored in OnBase.</returns>
        private static Document StoreReport(Stream stream, Session session, FIUVerificationReport verificationReport) {
            stream.Seek(0, SeekOrigin.Begin);
            var sp = new StorageProvider(session);
            var pageData = PageData.CreatePageDataOnStream(stream, ExtensionString.txt);
            Keyword descriptionKeyword = CreateDescriptionKeyword(session, verificationReport.ProcessName);
            var dsprops = CreateReportDocumentProperties(session, descriptionKeyword);
            Document reportDocument;
            // Document type privilege checks are overridden only while storing, so a user without
            // store rights on the report document type can still save the report.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreDocuments)) {
                reportDocument = sp.StoreNewDocument(pageData, dsprops);
            }
            return reportDocument;
        }

        /// <summary>
        /// Creates a description keyword given a description string.  This method will cap the length of the
        /// description to the length of the DESCRIPTION keyword.
        /// </summary>
        /// <param name="session">The Meldanix.Core.session.</param>
        /// <param name="value">The value for the description.</param>
        /// <returns>The description keyword.</returns>
        private static Keyword CreateDescriptionKeyword(Session session, string value) {
            Keyword kw = KeywordType.CreateKeyword(session, DESCRIPTION_KEYWORD_ID);
            // For example, a maximum length of 50 cuts a 70-character process name to its first 50
            // characters. A null ProcessName throws NullReferenceException here.
            if (value.Length > kw.KeywordType.MaximumLength) {
                value = value.Substring(0, System.Convert.ToInt32(kw.KeywordType.MaximumLength));
            }
            kw.SetNormalizedString(value);
            return kw;
        }

        /// <summary>
        /// Creates the document properties for a verification report.
        /// </summary>
        /// <param name="session">The Meldanix.Core.session.</param>
        /// <param name="descriptionKeyword">The description keyword.</param>
        /// <returns>THe document properties.</returns>
        private static DocumentStorageProperties CreateReportDocumentProperties(Session session, Keyword descriptionKeyword) {
            var dsprops = new DocumentStorageProperties {
                DocumentProperties = { DocumentType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(SYSTEM_DOCUMENTS_DOCTYPE_ID), },
                SystemProperties = { FileType = FileType.GetFileTypesForSystem(session.DataSourceName).Find(FILE_TYPE_ID) }
            };
            dsprops.KeywordProperties.Keywords = new Meldanix.Common.Core.Keywords.KeywordList {descriptionKeyword};
            return dsprops;
        }

        #endregion
    }
}
