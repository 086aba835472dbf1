/*
 * Collects purge results in two public lists and turns them into a text report when the base class
 * raises PreviewStoreReport. Callers fill DocumentsPurged and PurgeErrors before that event fires.
 * The handler then writes a header, a table of purged documents and a list of errors, and it
 * writes the last two only when their list holds entries.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Reporting.Sections;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Reporting
{
    /// <summary>
    /// Report Document for Document Purge results
    /// </summary>
    public class DocumentPurgeReport : SectionReport
    {
        /// <summary>
        /// Documents purged
        /// </summary>
        public List<DocumentPurgeReportItem> DocumentsPurged { get; set; }
        /// <summary>
        /// List of purge errors that occurred during document purge.
        /// </summary>
        public List<string> PurgeErrors { get; set; }

        /// <summary>
        /// Constructor for Document Purge Report
        /// </summary>
        /// <param name="session"></param>
        public DocumentPurgeReport(Session session)
            : base(session, ReportFormat.Text)
        {
            DescriptionValue = "Document Purge Report";
            ReportDocumentType = SystemDocumentTypes.SystemDocumentReport;
            PurgeErrors = new List<string>();
            DocumentsPurged = new List<DocumentPurgeReportItem>();
            // Sections are built only when the event fires, not here, so items added to the lists
            // after construction still reach the report.
            PreviewStoreReport += (sender, e) => this.GenerateReport();
        }

        private void GenerateReport()
        {
            // The header comes first and is always written, while the other two sections may be
            // skipped, so a purge with nothing purged and no errors yields a report holding just
            // the header.
            GenerateHeader();
            GeneratePurgedDocumentsSection();
            GenerateErrorSection();
        }

        private void GenerateHeader()
        {
            HeaderSection header = CreateSection<HeaderSection>("Header", DescriptionValue);
            header.Label = DescriptionValue;
            header.UserName = Session.User.Name;
            header.DataSource = Session.DataSourceName;
            SystemProperties sysProps = SystemProperties.GetSystemProperties(Session.DataSourceName);
            header.DatabaseVersion = sysProps.DBVersion;
            header.SoftwareVersion = sysProps.CoreVersion;
            // StartDate stays DateTime.MinValue unless MarkStartTime was called, and
            // GetElapsedTime then returns TimeSpan.MinValue; if only the stop time is unset, it
            // stamps the stop time now and reports at least one second.
            header.DateStarted = this.StartDate;
            header.ElapsedTime = GetElapsedTime();
        }

        private void GeneratePurgedDocumentsSection()
        {
            if (DocumentsPurged.Count > 0)
            {
                SectionGroup documentsPurged = CreateSection<SectionGroup>("Documents Purged", "Documents Purged");
                TableSection table = new TableSection();
                table.Name = "Documents";
                table.AddColumn("Doc#");
                table.AddColumn("Document Name");
                table.AddColumn("Document Type");
                table.AddColumn("Deleted By");
                foreach (DocumentPurgeReportItem doc in DocumentsPurged)
                {
                    // Each row gets four values in the same order as the four columns above, and
                    // the numeric ID is turned into text for the cell.
                    table.AddRow(Convert.ToString(doc.ID), doc.DocumentName, doc.DocumentTypeName, doc.DeletedBy);
                }
                documentsPurged.Add(table);
            }
        }

        private void GenerateErrorSection()
        {
            if (PurgeErrors.Count > 0)
            {
                // Each error string becomes one line of the section, in the order it was added to
                // PurgeErrors.
                SimpleSection section = CreateSection<SimpleSection>("Errors", "Errors");
                foreach (string error in PurgeErrors)
                {
                    section.AddLine(error);
                }
            }
        }
    }

    /// <summary>
    /// Item stored in the report on the results of document purge
    /// </summary>
    public class DocumentPurgeReportItem
    {
        /// <summary>
        /// Document ID
        /// </summary>
        public Int64 ID { get; set; }
        /// <summary>
        /// Document name
        /// </summary>
        public string DocumentName { get; set; }
        /// <summary>
        /// Document type
        /// </summary>
        public string DocumentTypeName { get; set; }
        /// <summary>
        /// Name of user that deleted document
        /// </summary>
        public string DeletedBy { get; set; }
    }

}
