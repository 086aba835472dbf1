/*
 * Builds a plain-text conversion report in memory and can store it as a new database document. The
 * constructor writes a header and starts a stopwatch. Callers then append lines and headings, and
 * the summary reports the time elapsed since that header. GenerateReport turns the buffer into a
 * cached string and drops the builder, so every write must come before it. ArchiveReport builds
 * the text through GenerateReport, stores it with a description keyword and returns the new
 * document's ID.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Workflow.Shared;


namespace Meldanix.Workflow.Core.Scheduler.Conversion
{
    /// <summary>
    /// Collects report text in order of writing; it is not synchronized, so writes from one caller
    /// at a time are assumed.
    /// </summary>
    public class ConversionReport
    {
        private readonly Session _session;
        /// <summary>
        /// Set to null by GenerateReport; any write after that point fails on this null builder.
        /// </summary>
        private StringBuilder _sb = new StringBuilder();
        /// <summary>
        /// Null until the first GenerateReport call, then the cached result returned by later
        /// calls.
        /// </summary>
        private string _reportContents;
        /// <summary>
        /// Started at the end of the header, so the summary's elapsed time leaves out header setup.
        /// </summary>
        private Stopwatch _sw;

        public ConversionReport(Session session)
        {
            Guard.DoNotVerify(session);
            _session = session;
            WriteReportHeader();
        }

        private void WriteReportHeader()
        {
            WriteLine(Strings.GetString(StringResourceKeys.STR_RC_WFTIMER_CONV_REPORT));
            // Writes the user's display name and the data source name separated by " - ".
            WriteLine("{0} - {1}", _session.User.DisplayName, _session.DataSourceName);
            WriteLine(Convert.ToString(DataSource.GetDataSourceTime(_session.DataSourceName)));
            WriteLine();
            _sw = Stopwatch.StartNew();
        }

        public void WriteReportSummary(long convertedCount)
        {
            Guard.DoNotVerify(convertedCount);
            // Elapsed time comes from the stopwatch started in the header, so it covers the whole
            // span from construction to this call.
            string summary = Strings.GetString(StringResourceKeys.STR_RC_CONVERTED_PARA_ELAPSED_PARAM, convertedCount, _sw.Elapsed);

            WriteLine();
            WriteLine();
            WriteLevel1Heading(summary);
        }

        public void WriteLine()
        {
            _sb.AppendLine();
        }

        public void WriteLine(string text)
        {
            Guard.DoNotVerify(text);
            _sb.AppendLine(text);
        }

        public void WriteLine(string text, params object[] args)
        {
            Guard.DoNotVerify(text);
            Guard.DoNotVerify(args);
            _sb.AppendFormat(text, args);
            _sb.AppendLine();
        }

        public void WriteLevel1Heading(string heading)
        {
            Guard.DoNotVerify(heading);
            // Both headings put the text between two 80-character rules: '=' for level 1 and '-'
            // for level 2.
            WriteLine(new string('=', 80));
            WriteLine(heading);
            WriteLine(new string('=', 80));
        }

        public void WriteLevel2Heading(string heading)
        {
            Guard.DoNotVerify(heading);
            WriteLine(new string('-', 80));
            WriteLine(heading);
            WriteLine(new string('-', 80));
        }

        public string GenerateReport()
        {
            // Only the first call freezes the buffer; later calls return the same string even if
            // more writes were attempted.
            if (_reportContents == null)
            {
                _reportContents = _sb.ToString();
                _sb = null;
            }

            return _reportContents;
        }

        public long ArchiveReport()
        {
            string report = GenerateReport();

            try
            {
                // If no system file type matches, the document type's own file type is used below,
                // and its extension names the stored page.
                FileType fileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(1);
                DocumentType documentType = DocumentType.FromID(_session.DataSourceName, 59);
                var properties = new DocumentStorageProperties();

                properties.DocumentProperties.DocumentType = documentType;

                if (fileType == null)
                {
                    fileType = documentType.FileType;
                }

                properties.SystemProperties.FileType = fileType;
                properties.DocumentProperties.StorageType = StorageType.Database;
                properties.StorageOptions = StorageOptions.Default;
                properties.KeywordProperties.KeywordStorageValidationOptions = KeywordStorageValidationOptions.Allow;
                properties.DocumentProperties.CommitDocument = true;
                properties.KeywordProperties.RefreshKeywords = false;

                // The description keyword is added only when the document type has keyword type 1;
                // otherwise the document is stored with no keywords set here.
                if (documentType.KeywordTypes.ContainsID(1))
                {
                    string keywordValue = Strings.GetString(StringResourceKeys.STR_RC_WFTIMER_CONVERSION_PARAM, DataSource.GetDataSourceTime(_session.DataSourceName));

                    // Clips the value to 255 characters; a 300-character value keeps its first
                    // 255.
                    if (keywordValue.Length > 255)
                    {
                        keywordValue = keywordValue.Substring(0, 255);
                    }

                    KeywordType descriptionKeywordType = KeywordType.GetSystemKeywordType(_session.DataSourceName, SystemKeywordTypes.Description);
                    Guard.VerifyArgumentNotNull(descriptionKeywordType, "Description KeywordType");
                    Keyword keyword = descriptionKeywordType.CreateKeyword(_session);
                    keyword.SetValue(keywordValue);
                    properties.KeywordProperties.Keywords = new KeywordList
                    {
                        keyword
                    };
                }

                // The report is stored as UTF-8 bytes; the stream is rewound so the storage call
                // reads from the start.
                var reportStream = new MemoryStream(Encoding.UTF8.GetBytes(report));
                reportStream.Seek(0, SeekOrigin.Begin);
                Document reportDocument;
                using (PageData pageData = new PageData(reportStream, fileType.Extension))
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
                {
                    reportDocument = new StorageProvider(_session).StoreNewDocument(pageData, properties);
                }

                return reportDocument.ID;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                throw new ArchiveConfigurationReportException(ex);
            }
        }
    }
}
