/*
 * Builds a paged plain-text document-tracking report and stores it as a new document.
 * GenerateReport loads the report document type, its lines-per-page limit and the data source
 * time, then picks a per-institution report or a single report from the system's institution
 * level. Each report writes a page header, then a list of noncompliant folders and a list of
 * exceptions grouped by exception code. Every writer adds to the shared _lineCount, and
 * checkStartNewPage pads to the page end and writes a new header when the next block would not
 * fit. The finished text goes to a temporary file and is stored with a description keyword.
 */
namespace Meldanix.Core
{
    using Meldanix.Data.Legacy;
    using Meldanix.Keywords;
    using Meldanix.Common.Core.Keywords;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class DocTrackReport
    {
        private const int HEADER_LINE_COUNT = 5;
        private const int INSTITUION_HEADER_LINE_COUNT = 4;
        private const int SECTION_LINE_COUNT = 2;
        private const int ITEM_HEADER_LINE_COUNT = 3;
        private const int FOLDER_LINE_COUNT = 1;
        private const int EXCEPTION_LINE_COUNT = 5;
        private const string SEPARATOR = "-------------------------------------------------------------------------------";
        private const string INSTITUTION_SEPARATOR = "===============================================================================";
        private const string SECTION_SEPARATOR = "************************";
        private Session _session;
        /// <summary>
        /// Lines used on the current page, including its header; the page-break check compares this
        /// against _maxLinesPerPage.
        /// </summary>
        private int _lineCount;
        /// <summary>
        /// Taken from the report document type's LinesPerPage in GenerateReport, so it must be set
        /// before any page-break check runs.
        /// </summary>
        private long _maxLinesPerPage;
        /// <summary>
        /// Starts at 1 for the first page; checkStartNewPage increments it before writing each
        /// later page header.
        /// </summary>
        private int _pageCount = 1;
        private DateTime _startDate;
        private DocumentType _reportDocType;
        private bool _isInstitutionalSystem;
        /// <summary>
        /// Loaded only for institutional systems, and read by addInstitutionHeader to resolve
        /// institution names.
        /// </summary>
        private InstitutionList _allInstitutions;

        public DocTrackReport(Session session)
        {
            this._session = session;
            // Systems whose institution level is above 1 get one report section per institution;
            // otherwise a single section for institution 0.
            this._isInstitutionalSystem = ((long) SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel) > 1L;
        }

        private void addExceptions(StringBuilder reportBuilder, long institution)
        {
            // Asks for 10 lines so the section heading moves to a new page rather than landing
            // near the bottom of the current one.
            this.checkStartNewPage(reportBuilder, 10);
            this._lineCount += this.addSectionHeader(reportBuilder, Meldanix.Localization.Strings.GetString("STR_RC_DT_EXCEPTIONS", new object[0]));
            DocTrackDocExceptionList exceptionsForInstitution = DocTrackDocException.GetExceptionsForInstitution(this._session.DataSourceName, institution);
            if (exceptionsForInstitution.HasItems<DocTrackDocException>())
            {
                // A type heading is written whenever an exception's code differs from the previous
                // one, so exceptions sharing a code are grouped only when they are adjacent in the
                // list. Starting from 0 means an exception with code 0 at the head of the list
                // gets no heading.
                long exceptionSubType = 0L;
                foreach (DocTrackDocException exception in exceptionsForInstitution)
                {
                    if (exception.ExceptionCode != exceptionSubType)
                    {
                        // The type heading takes three lines; the check leaves room for it plus
                        // the entry that follows.
                        this.checkStartNewPage(reportBuilder, 8);
                        reportBuilder.Append("-------------------------------------------------------------------------------");
                        reportBuilder.Append("\n");
                        reportBuilder.AppendFormat("{0}: {1}", Meldanix.Localization.Strings.GetString("STR_RC_EXCEPTIONTYPE", new object[0]), exception.MessageTitle);
                        reportBuilder.Append("\n");
                        reportBuilder.Append("-------------------------------------------------------------------------------");
                        reportBuilder.Append("\n");
                        this._lineCount += 3;
                        exceptionSubType = exception.ExceptionCode;
                    }
                    // Each entry is at most five lines: document, folder, added-by, date and a
                    // blank line.
                    this.checkStartNewPage(reportBuilder, 5);
                    Document document = Document.FromID(this._session, exception.DocumentID);
                    // Exceptions whose document cannot be loaded are left out entirely, with no
                    // lines counted for them.
                    if (document != null)
                    {
                        reportBuilder.AppendFormat("{0}: {1}\n", Meldanix.Localization.Strings.GetString("STR_RC_DOCUMENT", new object[0]), document.NameLocalized);
                        this._lineCount++;
                        // A folder ID of 0 or below means the exception is not tied to a folder,
                        // so no folder line is written.
                        if (exception.FolderID > 0L)
                        {
                            Folder folder = Folder.FromID(this._session, exception.FolderID);
                            if (folder != null)
                            {
                                // Prints the name of the folder the exception is recorded against.
                                reportBuilder.AppendFormat("{0}: {1}\n", Meldanix.Localization.Strings.GetString("STR_RC_FOLDER", new object[0]), folder.NameLocalized);
                                this._lineCount++;
                            }
                        }
                        // The user is looked up in the cached user list for the data source; when
                        // not found the added-by line is omitted.
                        UserInfo userInfo = UserInfoList.GetCachedUserInfo(this._session.DataSourceName).Find(exception.UserID);
                        if (userInfo != null)
                        {
                            reportBuilder.AppendFormat("{0}: {1}\n", Meldanix.Localization.Strings.GetString("STR_RC_ADDEDBY", new object[0]), userInfo.DisplayName);
                            this._lineCount++;
                        }
                        // The date line is skipped when IsBelviZaNull treats the create date as
                        // empty.
                        if (!Meldanix.BelviZaEmptyTime.IsBelviZaNull(exception.CreateDate))
                        {
                            reportBuilder.AppendFormat("{0}: {1}\n", Meldanix.Localization.Strings.GetString("STR_RC_DATEADDED", new object[0]), exception.CreateDate);
                            this._lineCount++;
                        }
                        reportBuilder.Append("\n");
                        this._lineCount++;
                    }
                }
            }
            else
            {
                reportBuilder.Append(Meldanix.Localization.Strings.GetString("STR_RC_NO_EXCEPTIONS", new object[0]));
                reportBuilder.Append("\n\n");
            }
        }

        private void addFolderCompliance(StringBuilder reportBuilder, long institution)
        {
            this._lineCount += this.addSectionHeader(reportBuilder, Meldanix.Localization.Strings.GetString("STR_RC_NONCOMPLIANT_FOLDERS", new object[0]));
            // Institution 0 is passed here for a non-institutional system.
            FolderList noncompliantFolders = DocTrackDetail.GetNoncompliantFolders(this._session, institution);
            if (noncompliantFolders.HasItems<Folder>())
            {
                foreach (Folder folder in noncompliantFolders)
                {
                    // Each folder name is one line, so the page break is checked per folder.
                    this.checkStartNewPage(reportBuilder, 1);
                    reportBuilder.AppendFormat("{0}\n", folder.NameLocalized);
                    this._lineCount++;
                }
                reportBuilder.Append("\n");
            }
            else
            {
                reportBuilder.Append(Meldanix.Localization.Strings.GetString("STR_RC_ALL_FOLDERS_COMPLIANT", new object[0]));
                reportBuilder.Append("\n\n");
            }
        }

        private int addInstitutionHeader(StringBuilder reportBuilder, long institutionID)
        {
            reportBuilder.Append("===============================================================================");
            reportBuilder.Append("\n");
            // Needs _allInstitutions, which GenerateReport loads before the institutional report
            // is built; an unknown ID prints an empty name followed by the ID, e.g. ID 12 gives
            // the label, a blank name and (12).
            Institution institution = this._allInstitutions.Find(institutionID);
            string name = (institution == null) ? string.Empty : institution.Name;
            reportBuilder.AppendFormat("{0}: {1} ({2})", Meldanix.Localization.Strings.GetString("STR_RC_INSTITUTION", new object[0]), name, institutionID);
            reportBuilder.Append("\n");
            reportBuilder.Append("===============================================================================");
            reportBuilder.Append("\n\n");
            // Two separator lines, the name line and a blank line make four.
            return 4;
        }

        private int addPageHeader(StringBuilder reportBuilder)
        {
            reportBuilder.Append("-------------------------------------------------------------------------------");
            reportBuilder.Append("\n");
            reportBuilder.Append(Meldanix.Localization.Strings.GetString("STR_RC_DOCTRACKREPORT", new object[0]));
            // The page number text comes from a localized format string filled with _pageCount.
            reportBuilder.AppendFormat("                                   {0}", Meldanix.Localization.Strings.GetString("STR_RC_PAGENUMHEADER", new object[] { this._pageCount }));
            reportBuilder.Append("\n");
            reportBuilder.AppendFormat("{0}", Meldanix.Common.DateTimeFormatUtility.ToString(this._startDate, Meldanix.Common.DateTimeFormat.DateAndTimeToString));
            reportBuilder.Append("\n");
            reportBuilder.Append("-------------------------------------------------------------------------------");
            reportBuilder.Append("\n\n");
            // Five lines: two separators, the title line, the date line and a trailing blank line.
            return 5;
        }

        private int addSectionHeader(StringBuilder reportBuilder, string sectionText)
        {
            reportBuilder.AppendFormat("   {0}  ", "************************");
            reportBuilder.Append(sectionText);
            reportBuilder.AppendFormat("  {0}", "************************");
            reportBuilder.Append("\n\n");
            // The star-framed title line plus one blank line.
            return 2;
        }

        /// <summary>
        /// Pads the current page with blank lines up to the limit, then starts the next page with a
        /// header, so _lineCount restarts at the header's five lines. Example: limit 60, count 57,
        /// 5 lines wanted: 62 exceeds 60, so three blank lines are added, the page count goes up
        /// and the count becomes 5. With a limit of five or less, every call starts a new page.
        /// </summary>
        private void checkStartNewPage(StringBuilder reportBuilder, int linesToAdd)
        {
            if ((this._lineCount + linesToAdd) > this._maxLinesPerPage)
            {
                while (this._lineCount < this._maxLinesPerPage)
                {
                    reportBuilder.Append("\n");
                    this._lineCount++;
                }
                this._pageCount++;
                this._lineCount = this.addPageHeader(reportBuilder);
            }
        }

        private StringBuilder createInstitutionalReport()
        {
            // Initial capacity of 1024 characters; the builder grows as needed.
            StringBuilder reportBuilder = new StringBuilder(0x400);
            // Only institutions returned by the document-tracking status data get a section.
            List<long> institutions = DocTrackStatusInfo.GetDocTrackStatusInstitutions(this._session.DataSourceName);
            this._lineCount += this.addPageHeader(reportBuilder);
            foreach (long institution in institutions)
            {
                // Keeps the institution header and the start of its first section on the same
                // page.
                this.checkStartNewPage(reportBuilder, 10);
                this._lineCount += this.addInstitutionHeader(reportBuilder, institution);
                this.addFolderCompliance(reportBuilder, institution);
                this.addExceptions(reportBuilder, institution);
            }
            return reportBuilder;
        }

        private StringBuilder createNoninstitutionalReport()
        {
            StringBuilder reportBuilder = new StringBuilder(0x400);
            this._lineCount += this.addPageHeader(reportBuilder);
            this.addFolderCompliance(reportBuilder, 0L);
            this.addExceptions(reportBuilder, 0L);
            return reportBuilder;
        }

        public void GenerateReport()
        {
            // Without the system report document type nothing is built or stored.
            this._reportDocType = DocumentType.GetSystemDocumentType(this._session.DataSourceName, Meldanix.Common.Core.SystemDocumentTypes.DocTrackReport);
            if (this._reportDocType != null)
            {
                // The page limit and start date must be set before either report is built, because
                // every page header and break check reads them.
                this._maxLinesPerPage = DocumentTypeProperties.GetDocumentTypeProperties(this._reportDocType).LinesPerPage;
                string reportData = null;
                this._startDate = DataSource.GetDataSourceTime(this._session.DataSourceName);
                if (this._isInstitutionalSystem)
                {
                    this._allInstitutions = Institution.GetInstitutions(this._session.DataSourceName);
                    reportData = this.createInstitutionalReport().ToString();
                }
                else
                {
                    reportData = this.createNoninstitutionalReport().ToString();
                }
                // storeReport returns the ID of the stored document, but it is not used here.
                this.storeReport(reportData);
            }
        }

        private long storeReport(string reportData)
        {
            DocumentStorageProperties storageProps = new DocumentStorageProperties();
            storageProps.SystemProperties.FileType = FileType.GetFileTypesForSystem(this._session.DataSourceName).Find(1L);
            storageProps.DocumentProperties.DocumentType = this._reportDocType;
            using (Meldanix.Common.TempFileStorage.TempFile tempUploadFile = CoreUtility.GetTempFileStorage(this._session).CreateNewTempFile(Meldanix.Common.Core.ExtensionString.txt, false))
            {
                // The report text is written in the data source's internal encoding.
                Encoding encoding = Meldanix.Common.Core.DataSourceManager.Get(this._session.DataSourceName).InternalEncoding;
                // The writer is closed before PageData opens the file, so all text is flushed to
                // disk first.
                using (StreamWriter sw = new StreamWriter(tempUploadFile.FilePath, false, encoding))
                {
                    sw.Write(reportData);
                }
                using (PageData pageData = PageData.CreatePageDataOnFile(tempUploadFile.FilePath))
                {
                    KeywordType descKeywordType = KeywordType.GetSystemKeywordType(this._session.DataSourceName, SystemKeywordTypes.DocumentDescription);
                    Meldanix.Common.Guard.VerifyArgumentNotNull<KeywordType>(descKeywordType, "Description KeywordType", null, new object[0]);
                    Meldanix.Common.Core.Keywords.Keyword docDescKeyword = descKeywordType.CreateKeyword(this._session);
                    // The stored document's description is the localized report title.
                    docDescKeyword.SetValue<string>(Meldanix.Localization.Strings.GetString("STR_RC_DOCTRACKREPORT", new object[0]));
                    storageProps.KeywordProperties.Keywords = new KeywordList();
                    storageProps.KeywordProperties.Keywords.Add(docDescKeyword);
                    StorageProvider storageProvider = new StorageProvider(this._session);
                    // The override is disposed when this using block ends, so it covers only the
                    // store call.
                    using (this._session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.View))
                    {
                        // Returns the new document's ID; PageData and then the temporary file are
                        // disposed after the store completes.
                        return storageProvider.StoreNewDocument(pageData, storageProps).ID;
                    }
                }
            }
        }
    }
}
