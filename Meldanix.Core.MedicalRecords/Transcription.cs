/*
 * Loads an editable transcription from the document behind a medical-record deficiency, lets a
 * physician edit or sign it, and stores the result as a new document revision. FromDeficiency
 * checks the deficiency and document type, reads the text, splits it into header, body, footer and
 * change log using a plain-text or HTML parser, and then locks the transcription. SaveChanges,
 * SaveAndSign and Sign all call updateTranscription. It adds edit and sign columns to the log,
 * rebuilds the full document around the body, stores it, moves notes to the new revision, and may
 * accept the deficiency. Each of the three then queues an HL7 event carrying a property set of
 * signer details.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A transcription works as an ILockable whose lock key is the document ID. Every update first
    /// checks the lock that FromDeficiency takes. SaveAndSign and Sign release the lock when they
    /// finish. SaveChanges keeps it so the physician can go on editing.
    /// </summary>
    public class Transcription : ILockable
    {
        #region Constants

        /// <summary>
        /// Saved bodies are rejected if they contain this title, so the body can never hold the
        /// plain-text separator that the parser searches for.
        /// </summary>
        private const string SEPARATOR_LINE_TITLE = "END OF DOCUMENT / CHANGE LOG FOLLOWS";
        /// <summary>
        /// This full line is written between the footer (or body) and the change log in plain-text
        /// transcriptions. getTranscription finds it by scanning backwards for an exact whole-line
        /// match.
        /// </summary>
        private const string SEPARATOR_LINE = "===================== END OF DOCUMENT / CHANGE LOG FOLLOWS =====================";

        private const string XPathHtmlBody = "//body";
        /// <summary>
        /// These XPath expressions find the first-page header and footer divs by their
        /// "-aw-headerfooter-type" style marker. The matching nodes are cut out of the HTML before
        /// the body is read, and put back when it is saved.
        /// </summary>
        private const string XPathHtmlHeader = "//div[contains(@style, '-aw-headerfooter-type:header-first')]";
        private const string XPathHtmlFooter = "//div[contains(@style, '-aw-headerfooter-type:footer-first')]";
        /// <summary>
        /// Matches the change-log container by its id. The template below uses the same id, so a
        /// log made from the template is found again on the next load.
        /// </summary>
        private const string XPathHtmlChangeLog = "//*[@id='ChangeLog']";
        /// <summary>
        /// When a styled element holds only this entity, it is treated as an empty paragraph and
        /// gets a line break in its place.
        /// </summary>
        private const string NonBreakingSpace = "&#xa0;";

        private const string HtmlStyleAttributeName = "style";
        private const string AsposeIngoreElementStyleName = "-aw-import:ignore";
        private const string LineBreakElement = "</br>";
        /// <summary>
        /// Used as the starting HTML log when an HTML transcription has no ChangeLog div yet. Its
        /// first row holds the separator title and sits after a page break; LogBuilder.BuildHtml
        /// adds columns to it.
        /// </summary>
        private static string _changeLogHtmlTemplate = "<div id='ChangeLog'>" + "<p><br style='page-break-before:always; clear:both'/></p>" + "<table class='ChangeLogTable'>" + "<tr><td colspan='2' style='border-bottom-style:double; border-bottom-width:3pt; text-align:center'>END OF DOCUMENT / CHANGE LOG FOLLOWS</td></tr>" + "<tr><td style='width:300px'>&nbsp;</td><td style='width:300px'>&nbsp;</td></tr>" + "</table>" + "</div>";

        #endregion Constants

        #region Class Members
        string _header;
        string _footer;
        string _body;
        string _bodyForEditing;
        /// <summary>
        /// Holds the whole HTML document after the header, footer and change log have been removed.
        /// createTranscriptionBytesFromHtml reloads it as the frame for the saved HTML.
        /// </summary>
        string _htmlContents = null;
        string _log;
        /// <summary>
        /// Starts empty and is passed into the sign column as the meaning statement when signing.
        /// </summary>
        string _meaningStatementText = string.Empty;
        bool _isHtml = false;
        bool _isLocked = false;
        Session _session;

        /// <summary>
        /// Written by the public save/sign methods before HL7 queueing, because
        /// createHL7PropertySet formats it into the timestamp property.
        /// </summary>
        DateTime _propertySetTimestamp;

        /// <summary>
        /// Lazily filled caches. PrimaryPhysician loads by the deficiency's assigned physician ID,
        /// and SessionPhysician by the session user's ID.
        /// </summary>
        Physician _primaryPhysician;
        Physician _sessionPhysician;
        bool _isProxy = false;

        #endregion Class Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Transcription" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        private Transcription(Session session)
        {
            _header = string.Empty;
            _footer = string.Empty;
            _log = string.Empty;
            this.CharactersPerLine = 0;
            _isLocked = false;
            _session = session;
            this.Deficiency = null;
        }

        #endregion

        /// <summary>
        /// Gets the deficiency.
        /// </summary>
        /// <value>The deficiency.</value>
        public DocumentDeficiency Deficiency { get; private set; }

        /// <summary>
        /// Gets or sets the transcription body text.  If the transcription is in HTML format, HTML text will be returned.
        /// 
        /// This text could be used as input to a DataGrid, but NOT to an edit box (see BodyForEditing.  This
        /// is because Could return HTML snippets that may not display properly in an edit box.
        /// </summary>
        public string Body
        {
            // Plain-text bodies come back wrapped to CharactersPerLine. HTML bodies come back as
            // set.
            get
            {
                return _body;
            }
            set
            {
                // Plain text goes through the line-wrap formatter, so CharactersPerLine must be
                // set before Body is assigned. The parsers do that just after construction. HTML
                // is stored unchanged.
                _body = (_isHtml) ? value : TranscriptionFormatter.FormatTranscriptionTextWithLineWraps(value, (int)this.CharactersPerLine);
                var settings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
                // With the preserve setting on, the editable copy keeps the caller's unwrapped
                // text. Otherwise it matches the wrapped body. saveRawTranscription writes this
                // copy to a separate raw rendition.
                if (settings.PreserveLineBreaksWhenEditingTranscriptions)
                {
                    BodyForEditing = value;
                } else
                {
                    BodyForEditing = _body;
                }
            }
        }

        /// <summary>
        /// Returns the transcription body for editing.  This version of the transcription could be put into
        /// a text box field which is guarenteed to remove all non-text snippets and prescribe the current
        /// "Preserve Text Formatting when Editing" setting that is in effect.  If this is not set to false, 
        /// VbCrlf characters (ASCII 13) might be reintroduced in the transcription body.
        /// 
        /// This is not the same as the Body property which is what should be used with DataGrids or other locations
        /// that might not support editing (read-only).
        /// </summary>
        public string BodyForEditing
        {
            get
            {
                return _bodyForEditing;
            }
            private set
            {
                _bodyForEditing = value;
            }
        }

        /// <summary>
        /// Gets or sets the meaning statement.
        /// </summary>
        public string MeaningStatement
        {
            get
            {
                return _meaningStatementText;
            }
            set
            {
                _meaningStatementText = value;
            }
        }

        /// <summary>
        /// Returns true if the settings is enabled to allow secondaries to sign as primaries and the session physician is a resident.
        /// </summary>
        public bool IsSecondarySignerAsPrimaryPhysician
        {
            // True only when the setting that allows secondary-only deficiencies is on, the
            // session physician is a resident, and the deficiency has no assigned physician (ID
            // 0). It reads Deficiency, so it is valid only after FromDeficiency has set it.
            get { return MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName).AllowSecondaryOnlyDeficiencies && this.SessionPhysician.IsResident && this.Deficiency.PhysicianAssignedID == 0; }
        }

        /// <summary>
        /// Gets the physician that the deficiency is assigned to.
        /// </summary>
        Physician PrimaryPhysician
        {
            get
            {
                // Loaded once and then reused. Physician.FromID is called with the deficiency's
                // assigned physician ID and a true flag.
                if (_primaryPhysician == null)
                {
                    _primaryPhysician = Physician.FromID(_session, this.Deficiency.PhysicianAssignedID, true);
                }
                return _primaryPhysician;
            }
        }

        /// <summary>
        /// Gets the physician associated with the session user.
        /// </summary>
        public Physician SessionPhysician
        {
            get
            {
                if (_sessionPhysician == null)
                {
                    _sessionPhysician = Physician.FromID(_session, _session.User.ID, true);
                }

                // A null result is accepted only for proxy transcriptions. For others it throws,
                // so later code that reads IsResident or SignatureName can rely on getting a
                // physician.
                if (_sessionPhysician == null)
                {
                    if (IsProxy == false) throw new MedicalRecordsException(String.Format("Failed to get physician information for user {0} ", _session.User.DisplayName));
                }
                return _sessionPhysician;
            }
        }

        /// <summary>
        /// String for Transcription Header
        /// </summary>
        internal string Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
            }
        }

        /// <summary>
        /// String For Transcription Footer
        /// </summary>
        internal string Footer
        {
            get
            {
                return _footer;
            }
            set
            {
                _footer = value;
            }
        }

        /// <summary>
        /// return HTML string for Transcription Change Log
        /// </summary>
        internal string Log
        {
            get
            {
                return _log;
            }
            set
            {
                _log = value;
            }
        }

        /// <summary>
        /// Number of Characters Per Line for transcriptions formatting.
        /// </summary>
        public long CharactersPerLine { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Transcription"/> is proxy.
        /// </summary>
        /// <value><c>true</c> if proxy; otherwise, <c>false</c>.</value>
        public bool IsProxy
        {
            get { return _isProxy; }
            set { _isProxy = value; }
        }

        #region Public Static Methods

        /// <summary>
        /// Given the session and a document, inspect the the contents to find a transcription header, footer, and ChangeLog.
        /// Returns the header, footer, and ChangeLog as strings. Only "editable" transcription document deficiencies are supported.
        /// </summary>
        public static Transcription FromDeficiency(Session session, DocumentDeficiency docDeficiency)
        {
            // Only EditableTranscription deficiencies get past this point.
            if (docDeficiency.Type != Meldanix.Common.MedicalRecords.DeficiencyType.EditableTranscription)
            {
                throw new MedicalRecordsInvalidOptionException("The deficiency is not of type 'Editable Transcription'.A transcription can only be created from an 'Editable Transcription' deficiency.");
            }

            // The document type must be one of the configured transcription types, because the
            // plain-text parser needs its header and footer line counts.
            TranscriptionType transType = TranscriptionType.GetTranscriptionDocumentTypes(session.DataSourceName).Find(docDeficiency.Document.DocumentTypeID);

            if (transType == null)
            {
                throw new MedicalRecordsInvalidOptionException("The document associated with the deficiency is of a document type that is not configured as a transcription. Cannot retrieve transcription information from the document.");
            }

            // The kind of the latest revision's default rendition picks the parser. HTML goes to
            // getHtmlTranscription; anything else goes to the line-based getTranscription.
            var isHtml = docDeficiency.CoreDocument.IsLatestRevisionDefaultRenditionHtml();
            long charsPerLine;
            var transText = getTranscriptionText(session, docDeficiency.CoreDocument, out charsPerLine);

            Transcription transcription = isHtml ?
                getHtmlTranscription(session, transType, transText, charsPerLine) :
                getTranscription(session, transType, transText, charsPerLine);

            // The constructor already stores the session, so this assignment repeats it.
            // Deficiency is set only here, and everything that needs the document ID, such as
            // locking, reads it from there.
            transcription._session = session;
            transcription.Deficiency = docDeficiency;
            // The lock is taken last, once parsing has succeeded. A parse failure therefore throws
            // before any lock exists.
            transcription.acquireLock();

            return transcription;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Saves changes to an active transcription.
        /// </summary>
        /// <param name="isCovering"></param>
        public void SaveChanges(bool isCovering)
        {
            MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
            // The edit log is appended unless the setting disables it. The document is not signed
            // and the lock is kept.
            updateTranscription(!settings.DisableAppendEditLogToTranscription, false, isCovering, false);
            // The edit timestamp is "now", taken after the save, and the HL7 property set built
            // next formats it.
            _propertySetTimestamp = DateTime.Now;
            // Queues the HL7 save message, but only when the document type's HL7 configuration has
            // a save message ID.
            queueHL7MessageForEditAndSave();
        }

        /// <summary>
        /// Cancels changes to an active transcription.
        /// </summary>
        public void CancelChanges()
        {
            releaseLock();
        }

        /// <summary>
        /// Saves the transcription and signs it.
        /// </summary>
        public void SaveAndSign(bool isCovering)
        {
            // Runs before any change is stored. If the body still holds the missing-data marker,
            // the lock is released and an exception is thrown.
            checkForMissingDataIdentifier();

            MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
            // Signs, may append the edit log, and releases the lock after the document is stored
            // and the deficiency is accepted.
            updateTranscription(!settings.DisableAppendEditLogToTranscription, true, isCovering, true);

            // Read after the deficiency is accepted, so the decision date set by that acceptance
            // goes into the HL7 property set.
            _propertySetTimestamp = getTranscriptionSignTimestamp();
            queueHL7MessageForSaveAndSign();
        }

        /// <summary>
        /// Signs an already saved transcription.  This method should be called if the transcription
        /// has already been saved, and the physician wants to re-sign the transcription.
        /// </summary>
        public void Sign(bool isCovering)
        {
            checkForMissingDataIdentifier();
            // Adds no edit log column. Only a sign column is added, and the lock is released
            // afterwards.
            updateTranscription(false, true, isCovering, true);

            _propertySetTimestamp = getTranscriptionSignTimestamp();
            queueHL7MessageForSaveAndSign();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the resident decision date for resident signers and the physician decision date
        /// for all others. It reads the cached _sessionPhysician field, which updateTranscription
        /// fills through SessionPhysician for non-proxy transcriptions.
        /// </summary>
        private DateTime getTranscriptionSignTimestamp()
        {
            if (_sessionPhysician.IsResident)
            {
                return this.Deficiency.ResidentDecisionDate;
            }
            else
            {
                return this.Deficiency.PhysicianDecisionDate;
            }
        }

        /// <summary>
        /// Signing uses MessageID, while edit-and-save uses SaveMessageID. When the relevant ID is
        /// zero or less, no event log or queue entry is written.
        /// </summary>
        private void queueHL7MessageForSaveAndSign()
        {
            HL7Transcription messageInfo = getHL7TranscriptionMessageInfo();

            if (messageInfo.MessageID > 0)
            {
                HL7EventLog log = createHL7EventLogForTranscription(messageInfo);
                log.MessageID = messageInfo.MessageID;
                // The event log row must be inserted first, because the queue entry refers to its
                // ID.
                log.Insert();
                queueHL7Message(log.ID);
            }
        }

        private void queueHL7MessageForEditAndSave()
        {
            HL7Transcription messageInfo = getHL7TranscriptionMessageInfo();

            if (messageInfo.SaveMessageID > 0)
            {
                HL7EventLog log = createHL7EventLogForTranscription(messageInfo);
                log.MessageID = messageInfo.SaveMessageID;
                log.Insert();
                queueHL7Message(log.ID);
            }
        }

        private void queueHL7Message(long logID)
        {
            HL7SendQueue queueEntry = new HL7SendQueue(_session);
            queueEntry.HL7EventLogID = logID;
            queueEntry.Insert();
        }

        private HL7Transcription getHL7TranscriptionMessageInfo()
        {
            // The HL7 transcription settings are looked up by the deficiency's document type. A
            // missing configuration stops the save or sign after the document has already been
            // stored.
            HL7Transcription messageInfo = HL7Transcription.GetMessageInfo(_session, this.Deficiency.DocumentTypeID);

            if (messageInfo == null)
            {
                throw new MedicalRecordsInvalidOptionException(String.Format("HL7Transcription not found for document type {0}.", this.Deficiency.CoreDocument.DocumentType.Name));
            }

            return messageInfo;
        }

        private HL7EventLog createHL7EventLogForTranscription(HL7Transcription messageInfo)
        {
            HL7EventLog log = new HL7EventLog(_session);
            log.Date = DateTime.Now;
            log.DestinationID = messageInfo.DestinationID;
            log.DocumentID = this.Deficiency.DocumentID;

            // Split-OBX configurations send per document; all others send per deficiency.
            if (messageInfo.IsSplitOBX)
            {
                log.SendMethod = HL7EventLogSendMethod.ByDocument;
            }
            else
            {
                log.SendMethod = HL7EventLogSendMethod.ByDeficiency;
            }

            log.StatusID = 0;

            // The property set is created before the event log is inserted. A failed set returns
            // -1, and the log is then inserted with no PropertySetID.
            long ps = createHL7PropertySet();

            if (ps > 0)
            {
                log.PropertySetID = ps;
            }

            return log;
        }

        /// <summary>
        /// Inserts four property rows: physician ID, physician name, timestamp and
        /// primary/secondary. All share the ID given to the first row, which is the set ID
        /// returned. Any exception is logged and -1 is returned, so HL7 queueing goes ahead without
        /// properties.
        /// </summary>
        private long createHL7PropertySet()
        {
            long propertySetID = -1;

            try
            {
                long userID = _session.User.ID;
                // The physician is looked up from all physicians by the session user's ID,
                // separately from the SessionPhysician cache.
                Physician sessionDeficiencyPhysician = Physician.GetAllPhysicians(_session, true).Find(userID);

                HL7PropertySet phycianIDKey = new HL7PropertySet(_session);
                phycianIDKey.Name = Enum.GetName(typeof(HL7PropertySetKey), HL7PropertySetKey.PhysicianID);
                phycianIDKey.Value = Convert.ToString(sessionDeficiencyPhysician.PhysicianID);
                phycianIDKey.Insert();

                HL7PropertySet physicianNameKey = new HL7PropertySet(_session);
                physicianNameKey.Name = Enum.GetName(typeof(HL7PropertySetKey), HL7PropertySetKey.PhysicianName);
                physicianNameKey.Value = sessionDeficiencyPhysician.FullName;
                // Giving the later rows the first row's ID is what groups them into one set under
                // that ID.
                physicianNameKey.ID = phycianIDKey.ID;
                physicianNameKey.Insert();

                HL7PropertySet timestampKey = new HL7PropertySet(_session);

                // An accepted deficiency, or an edited one signed by a resident, is reported with
                // the sign-timestamp key. Everything else is reported as an edit timestamp.
                if (this.Deficiency.Status == DeficiencyStatus.Accepted)
                {
                    timestampKey.Name = Enum.GetName(typeof(HL7PropertySetKey), HL7PropertySetKey.TranscriptionSignTimestamp);
                }
                else if ((this.Deficiency.Status == DeficiencyStatus.Edited) && _sessionPhysician.IsResident)
                {
                    timestampKey.Name = Enum.GetName(typeof(HL7PropertySetKey), HL7PropertySetKey.TranscriptionSignTimestamp);
                }
                else
                {
                    timestampKey.Name = Enum.GetName(typeof(HL7PropertySetKey), HL7PropertySetKey.TranscriptionEditTimestamp);
                }

                // Formatted as four-digit year, month, day, hour, minute and second with no
                // separators. For example, 5 March 2021 at 14:07:09 becomes 20210305140709.
                timestampKey.Value = _propertySetTimestamp.ToString("yyyyMMddHHmmss");
                timestampKey.ID = phycianIDKey.ID;
                timestampKey.Insert();

                HL7PropertySet prSecKey = new HL7PropertySet(_session);
                prSecKey.Name = Enum.GetName(typeof(HL7PropertySetKey), HL7PropertySetKey.PrimarySecondary);

                // Residents are reported as Secondary and all other physicians as Primary.
                if (sessionDeficiencyPhysician.IsResident)
                {
                    prSecKey.Value = Enum.GetName(typeof(HL7PrimarySecondaryKeyValue), HL7PrimarySecondaryKeyValue.Secondary);
                }
                else
                {
                    prSecKey.Value = Enum.GetName(typeof(HL7PrimarySecondaryKeyValue), HL7PrimarySecondaryKeyValue.Primary);
                }

                prSecKey.ID = phycianIDKey.ID;
                prSecKey.Insert();

                propertySetID = phycianIDKey.ID;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
            }

            return propertySetID;
        }

        /// <summary>
        /// Returns the text to parse and reports the document type's characters-per-line value.
        /// With the preserve setting on, it prefers a stored raw text rendition. Otherwise it reads
        /// the default rendition. When a raw rendition should exist but doesn't, one is created
        /// from the default text.
        /// </summary>
        private static string getTranscriptionText(Session session, Document doc, out long charsPerLine)
        {
            if (!doc.IsLatestRevisionDefaultRenditionTextOrHtml())
            {
                throw new MedicalRecordsInvalidOptionException("The latest revision of the document is not of the correct file type. The transcription text cannot be retrieved.");
            }

            charsPerLine = DocumentTypeProperties.GetDocumentTypeProperties(doc).CharactersPerLine;
            var transText = string.Empty;

            var provider = new DocumentDataProvider(session);
            var renditionFound = false;
            // With the preserve setting off, transText stays empty and renditionFound stays false,
            // so the default rendition is always read.
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).PreserveLineBreaksWhenEditingTranscriptions)
            {
                transText = readRawTranscriptionText(session, doc, out renditionFound);
            }
            // Refreshes the document after a possible rendition lookup, before its latest
            // revision's default rendition is read.
            doc.Refresh();
            // Falls back only when no raw rendition was found and nothing was read. A raw
            // rendition that exists but is empty is returned as it is.
            if (!renditionFound && StringUtils.IsNullOrEmpty(transText))
            {
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.EditDocument))
                using (PageData pd = provider.GetDocument(doc.LatestRevision.DefaultRendition))
                {
                    // Reads the whole stream with a single Read call into a buffer of the stream's
                    // length, then decodes it as UTF-8.
                    byte[] data = new byte[pd.Stream.Length];
                    pd.Stream.Read(data, 0, (int)pd.Stream.Length);
                    transText = Encoding.UTF8.GetString(data);
                }

                if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).PreserveLineBreaksWhenEditingTranscriptions)
                {
                    // The raw rendition is created from the default text here, so later loads find
                    // it through readRawTranscriptionText.
                    createRawTranscriptionFile(session, doc, transText);
                }
            }
            return transText;
        }

        private static string readRawTranscriptionText(Session session, Document doc, out bool foundRendition)
        {
            foundRendition = false;
            string transText = null;
            var provider = new DocumentDataProvider(session);
            var txtFileType = FileType.FromID(session.DataSourceName, FileTypes.FT_TEXT);
            Rendition rendition;
            // Both edit and view-revisions privilege checks are overridden, so the rendition
            // lookup does not depend on the user's own rights.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.EditDocument, DocumentPrivilege.ViewRevisionsAndRenditions }))
            {
                rendition = doc.GetRenditionForLatestRevision(txtFileType);
            }
            // A rendition marked IsNew means no text rendition exists for the latest revision. In
            // that case the method returns null and reports false.
            if (!rendition.IsNew)
            {
                foundRendition = true;
                using (PageData pd = provider.GetDocument(rendition))
                {
                    byte[] data = new byte[pd.Stream.Length];
                    pd.Stream.Read(data, 0, (int)pd.Stream.Length);
                    transText = Encoding.UTF8.GetString(data);
                }
            }
            return transText;
        }

        private static void createRawTranscriptionFile(Session session, Document doc, string transcriptionText)
        {
            // Document types that do not allow renditions only get a logged message. The caller
            // carries on without a raw file.
            if (!doc.DocumentType.Options.Renditionable)
            {
                ErrorViewerWriter.WriteMessage("Cannot create raw transcription file, the transcription document type does not allow multiple renditions, you must configure the document type to allow multiple renditions when the \"Preserve Text Formatting when Editing\" option is enabled.");
                return;
            }
            // The text is stored as a UTF-8 text-type rendition with the extension "raw" on the
            // document's latest revision.
            using (PageData pd = PageData.CreatePageDataOnBytes(Encoding.UTF8.GetBytes(transcriptionText), "raw"))
            {
                var txtFileType = FileType.GetFileTypesForSystem(session.DataSourceName).Find((long)FileTypes.FT_TEXT);
                var docProps = new DocumentStorageProperties();
                docProps.SystemProperties.FileType = txtFileType;
                docProps.DocumentProperties.Document = doc;

                var provider = new StorageProvider(session);
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
                {
                    provider.StoreRendition(new PageDataList(pd), docProps);
                }
            }
        }

        /// <summary>
        /// Parse given transcription contents to get header, footer, and 
        /// Change Log.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="transType">transcription type</param>
        /// <param name="incomingRawTranscriptionText">transcription content</param>
        /// <param name="charsPerLine">number of characters per line</param>
        /// <returns>Transcription</returns>
        [SuppressMessage("Globalization", "CA1307:Specify StringComparison for clarity", Justification="KEEPING FOR LEGACY")]
        [SuppressMessage("Globalization", "CA1309:Use ordinal StringComparison", Justification="KEEPING FOR LEGACY")]
        [SuppressMessage("Style", "IDE0066:Convert switch statement to expression", Justification="KEEPING FOR LEGACY")]
        private static Transcription getTranscription(Session session, TranscriptionType transType, string incomingRawTranscriptionText, long charsPerLine)
        {
            // Splits plain text by line counts. The first HeaderLineCount lines are the header.
            // Everything after the last separator line is the change log. The FooterLineCount
            // lines before the separator, or before the end, are the footer. The body is the text
            // between header and footer, located by character offsets in the raw text.
            string rawTranscriptionText;

            // Every line, including the last, must end in "\n" for the header length to work as a
            // character offset into rawTranscriptionText.
            if (incomingRawTranscriptionText.EndsWith("\n"))
            {
                rawTranscriptionText = incomingRawTranscriptionText;
            }
            else
            {
                // Add a new line on to the end of the transcription
                // text. We did not read the end of the text file with 
                // ReadLine().
                rawTranscriptionText = incomingRawTranscriptionText + "\n";
            }

            Transcription transcription = new Transcription(session);
            transcription.CharactersPerLine = charsPerLine;

            // Get all of the lines in the transcription into an array.
            string[] transcriptionLines = rawTranscriptionText.Split('\n');

            for (int j = 0; j < transcriptionLines.Length; j++)
            {
                transcriptionLines[j] = transcriptionLines[j] + "\n";
            }

            // For example, a type with 3 header and 2 footer lines needs at least 5 split
            // elements, the trailing empty one included.
            if (transcriptionLines.Length < (transType.HeaderLineCount + transType.FooterLineCount))
            {
                throw new MedicalRecordsInvalidOptionException(String.Format("The transcription document is invalid. The transcription type specifies {0} line(s) for the header and {1} line(s) for the footer, but the document has only {2} line(s).", transType.HeaderLineCount, transType.FooterLineCount, transcriptionLines.Length));
            }

            // Capacity is the total of all line lengths, so the buffer can hold any part without
            // growing.
            StringBuilder sb = new StringBuilder(transcriptionLines.Sum(s => s.Length));

            // Get the header of the transcription
            for (int i = 0; i < transType.HeaderLineCount; i++)
            {
                // This check always passes because of the length check above. The header is the
                // concatenation of the first HeaderLineCount lines, each with its ending.
                if (i < transcriptionLines.Length)
                {
                    string line = transcriptionLines[i];

                    sb.Append(line);
                }
            }
            transcription.Header = sb.ToString();

            // Get the start index of the change log.
            int logStart = -1;

            // Scans from the end, so a separator-looking line in the body does not cut off the
            // real log; the last match wins.
            for (int i = transcriptionLines.Length - 1; i >= 0; i--)
            {
                if (transcriptionLines[i] == SEPARATOR_LINE + Environment.NewLine)
                {
                    logStart = i;
                    break;
                }
            }

            // Get the ChangeLog.
            if (logStart >= 0)
            {
                sb.Clear();

                for (int i = logStart + 1; i < transcriptionLines.Length; i++)
                {
                    // Each log line is trimmed at the end and rejoined with Environment.NewLine. A
                    // raw "a \r\n" line becomes "a" followed by the platform newline.
                    sb.AppendFormat("{0}" + Environment.NewLine, transcriptionLines[i].TrimEnd(null));
                }

                if (sb.Length > 0)
                {
                    String log = sb.ToString();

                    // This has to be a logic bug since you would think the above
                    // for loop (i < transcriptionLines.Length) should read the last line
                    // and it should not have to trim them again. But this still
                    // can't explain the extra line that is being added.
                    //
                    // By doing this, the finding of the replacement strings in the Replace function 
                    // should still work since the length of the log remains the same.
                    log = log.TrimEnd(null);

                    // The whole log is trimmed at the end and then given exactly one trailing
                    // newline, so empty trailing lines after the log are dropped.
                    transcription.Log = log + Environment.NewLine;
                }
                else
                {
                    transcription.Log = String.Empty;
                }
            }

            // The header doesn't extend occupy the logStart index.
            if (transType.FooterLineCount > 0 && logStart > 0)
            {
                // createTranscriptionBytes writes an extra newline after the footer and before the
                // separator, which leaves an empty line. Stepping back one index skips that line,
                // so the footer lines end just above it.
                logStart--;
            }

            // Get the transcription.

            // Some transcriptions are just a header and a log.
            // In this case, don't look for a footer. Unless, we don't 
            // have a log start either.
            sb.Clear();

            // Either the last line of the document or the log start is where we'll start.
            int startingIndexForFooter = logStart >= 0 ? logStart : transcriptionLines.Length - 1;

            // The loop reads FooterLineCount lines ending just before the chosen index. Zero
            // footer lines leaves the footer empty.
            for (int i = startingIndexForFooter - transType.FooterLineCount; i < startingIndexForFooter; i++)
            {
                sb.Append(transcriptionLines[i]);
            }
            transcription.Footer = sb.ToString();

            // Calculate the start of the body string
            int bodyStart = 0;

            // Header pieces keep their original characters plus one "\n" per split, so
            // Header.Length is the body's start offset in rawTranscriptionText.
            if (StringUtils.IsNotNullOrEmpty(transcription.Header))
            {
                bodyStart = transcription.Header.Length;
            }

            // Calculate the end of the body string
            int bodyEnd = -1;

            if (transType.FooterLineCount > 0)
            {
                if (logStart > 0)
                {
                    // The footer search is limited to text before the separator, and the body ends
                    // at the newline just before the footer's first line.
                    int index = rawTranscriptionText.IndexOf((Environment.NewLine + SEPARATOR_LINE));
                    bodyEnd = rawTranscriptionText.Substring(0, index).LastIndexOf((Environment.NewLine + transcription.Footer));
                }
                else
                {
                    bodyEnd = rawTranscriptionText.LastIndexOf((Environment.NewLine + transcription.Footer));
                }
            }
            else if (logStart > 0)
            {
                // With no footer, the stored text has the body, two newlines and then the
                // separator. The search finds the second newline, and taking away 2 (one "\r\n")
                // drops the first one too.
                bodyEnd = rawTranscriptionText.IndexOf((Environment.NewLine + SEPARATOR_LINE));

                // Get rid of the Environment.NewLine character that was put after the footer 
                // when splitting up the transcription and strings.
                bodyEnd -= 2;
            }
            else
            {
                bodyEnd = rawTranscriptionText.Length;
            }

            // If the footer or separator text is not found, the body runs to the end of the text.
            if (bodyEnd < 0)
            {
                bodyEnd = rawTranscriptionText.Length;
            }

            int bodyLength = bodyEnd - bodyStart;

            // Assigning Body wraps plain text to CharactersPerLine and sets BodyForEditing from
            // it.
            transcription.Body = rawTranscriptionText.Substring(bodyStart, bodyLength);

            return transcription;
        }

        /// <summary>
        /// Parses the HTML with HtmlAgilityPack. It takes the first-page header and footer divs and
        /// the ChangeLog element out of the tree, keeps their outer HTML, and uses the remaining
        /// body inner HTML, with ignore markers removed, as both Body and BodyForEditing.
        /// </summary>
        private static Transcription getHtmlTranscription(Session session, TranscriptionType transType, string html, long charsPerLine)
        {
            Transcription transcription = new Transcription(session);
            transcription._isHtml = true;
            transcription.CharactersPerLine = charsPerLine;

            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(html);

            // The body node is selected before the removals. Because removal detaches nodes from
            // the same tree, the header, footer and log are no longer in its InnerHtml.
            var body = htmlDoc.DocumentNode.SelectSingleNode(XPathHtmlBody);

            var header = htmlDoc.DocumentNode.SelectSingleNode(XPathHtmlHeader);
            if (header != null)
            {
                transcription.Header = header.OuterHtml;
                header.Remove();
            }

            var footer = htmlDoc.DocumentNode.SelectSingleNode(XPathHtmlFooter);
            if (footer != null)
            {
                transcription.Footer = footer.OuterHtml;
                footer.Remove();
            }

            var changeLog = htmlDoc.DocumentNode.SelectSingleNode(XPathHtmlChangeLog);
            if (changeLog != null)
            {
                transcription.Log = changeLog.OuterHtml;
                changeLog.Remove();
            }

            body = RemoveAsposeIgnoreStyles(body);

            transcription.Body = body?.InnerHtml ?? string.Empty;
            // Assigned after Body, so the HTML editing copy always equals the body, whatever the
            // preserve setting says.
            transcription.BodyForEditing = body?.InnerHtml ?? string.Empty;
            // Captured after the removals and style cleanup, so the saved frame holds no header,
            // footer or log.
            transcription._htmlContents = htmlDoc.DocumentNode.OuterHtml;

            return transcription;
        }

        /// <summary>
        /// Takes the "-aw-import:ignore" entry out of every style attribute in the body and its
        /// descendants. A style holding only that entry is removed entirely. Returns the same node
        /// changed in place, or null for a null body.
        /// </summary>
        internal static HtmlNode RemoveAsposeIgnoreStyles(HtmlNode body)
        {
            if (body == null)
            {
                return null;
            }

            //Remove "aw-import:ignore" from style attribute and/or remove entire attribute
            foreach (var attr in body.DescendantsAndSelf().SelectMany(a => a.Attributes).Where(a => a.Name == HtmlStyleAttributeName && a.Value.Contains(AsposeIngoreElementStyleName)).ToList())
            {
                var node = attr.OwnerNode;

                //Aspose removes break tags in some cases, so let's add them back in
                if (node.InnerHtml == NonBreakingSpace)
                {
                    node.InnerHtml = string.Empty;
                    node.ChildNodes.Add(HtmlNode.CreateNode(LineBreakElement));
                }

                // "color:red; -aw-import:ignore" splits into two entries and becomes "color:red".
                // "-aw-import:ignore;" also splits into two entries, an empty one included, so it
                // leaves an empty style value instead of having the attribute removed.
                var values = attr.Value.Split(';');
                if (values.Count() == 1)
                {
                    attr.Remove();
                }
                else
                {
                    //99.99% of the case values will be at the end, so we'll leave the random , semicolon, for now
                    attr.Value = string.Join(";", values.Where(s => !s.Trim().Equals(AsposeIngoreElementStyleName)));
                }
            }

            return body;
        }

        #endregion Private static Methods

        #region Private methods
        /* Locking */

        /// <summary>
        /// Lock Transcription
        /// </summary>
        private void acquireLock()
        {
            // Takes the lock when the item is unlocked or is held under another session ID. When
            // this session already holds it, no new lock is requested. In every case _isLocked
            // becomes true, and updateTranscription checks that flag.
            LockManager lockManager = new LockManager(_session);

            // Lock this transcription.
            LockableItem item;

            if (lockManager.IsLocked(new LockableItem(_session, this), out item) == false ||
               item.SessionID != _session.SessionID)
            {
                lockManager.Lock(new LockableItem(_session, this));

                // The session-cache flag lets releaseLock know this session took a lock.
                _session.Cache.AddItem(CacheKey.MedicalRecordsTranscriptionLock, true, true);
            }

            _isLocked = true;
        }

        /// <summary>
        /// Release Transcription Lock
        /// </summary>
        private void releaseLock()
        {
            // Unlocks only when the session-cache flag is present, then clears it. Calling this
            // twice does nothing the second time.
            if (_session.Cache.ContainsKey(CacheKey.MedicalRecordsTranscriptionLock))
            {
                LockManager lockManager = new LockManager(_session);

                lockManager.Unlock(new LockableItem(_session, this));

                _session.Cache.RemoveItem(CacheKey.MedicalRecordsTranscriptionLock, true);
            }
        }

        /// <summary>
        /// The order matters. The lock and physician assignment are checked first. The log columns
        /// are built before the new revision is stored, so the revision ID they read is the
        /// pre-save one. Then the main and raw renditions are saved, notes move to the new
        /// revision, and the deficiency is accepted when signing. The lock is released last.
        /// </summary>
        private void updateTranscription(bool updateEditLog, bool signDoc, bool isCovering, bool release)
        {
            if (_isLocked == false)
            {
                throw new MedicalRecordsInvalidOptionException("Cannot update a transcription if a lock was not acquired first.");
            }

            // Check physician assignment.
            if (IsProxy == false)
            {
                // Proxy transcriptions skip the assignment check, and they may have a null
                // SessionPhysician.
                SessionPhysician.CheckPhysicianAssignment(_session, this.Deficiency, isCovering);
            }

            // Taken before the log is rebuilt, because a log that came in with the document forces
            // it to be written back even when neither editing nor signing adds a column.
            bool incomingLog = !String.IsNullOrEmpty(this.Log);

            LogBuilder.Column editColumn = GetEditLogColumn(updateEditLog);
            LogBuilder.Column signColumn = GetSignLogColumn(signDoc, isCovering);

            // Update the change log
            if (_isHtml)
            {
                // An HTML transcription with no ChangeLog div starts from the template, which
                // holds the separator row.
                var currentHtmlLog = incomingLog ? this.Log : _changeLogHtmlTemplate;

                this.Log = LogBuilder.BuildHtml(currentHtmlLog, editColumn, signColumn);
            }
            else
            {
                // Plain-text columns are appended to the end of the existing log text.
                this.Log += LogBuilder.Build(editColumn, signColumn);
            }

            // The separator and log are written when the loaded document already had a log or when
            // this update adds an edit or sign column.
            bool appendEditLog = incomingLog || updateEditLog || signDoc;
            string comment = signDoc ? "Transcription Signed by Physician" : "Transcription Edited by Physician";

            // Save the transcription.
            saveTranscription(appendEditLog, comment);

            var settings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
            if (settings.PreserveLineBreaksWhenEditingTranscriptions)
            {
                // A second copy is stored from BodyForEditing as a raw text rendition, so
                // preserved line breaks can be reloaded later.
                saveRawTranscription(appendEditLog, comment);
            }

            // Move all reference notes attached to the transcription to the 
            // latest document revision.
            moveNotesToLatestRevision();

            // Sign the transcription
            if (signDoc)
            {
                // The deficiency is accepted only after the signed revision is stored, using the
                // session physician and the covering flag.
                SessionPhysician.AcceptDeficiency(_session, this.Deficiency, String.Empty, isCovering);
            }

            if (release)
            {
                releaseLock();
            }
        }

        /// <summary>
        /// This method checks a transcription body for a missing data identifier. If one is found, 
        /// a MedicalRecordsTranscriptionContainsMissingDataIdentifierException is thrown.
        /// </summary>
        private void checkForMissingDataIdentifier()
        {
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);

            var missingDataIdentifier = settings.MissingDataIdentifier;
            // An empty identifier setting turns the check off. Any occurrence in Body blocks
            // signing.
            if (StringUtils.IsNotNullOrEmpty(missingDataIdentifier) && this.Body.Contains(missingDataIdentifier))
            {
                // Release this transcription.
                if (_isLocked)
                {
                    releaseLock();
                }

                // Throw an exception
                throw new MedicalRecordsTranscriptionContainsMissingDataIdentifierException(Localization.Strings.GetString("STR_RC_TRANSCRIPTION_MISSING_DATA", missingDataIdentifier));
            }
        }

        /// <summary>
        /// Return the log string for this update.
        /// </summary>
        /// <returns></returns>
        private LogBuilder.Column GetEditLogColumn(bool updateEditLog)
        {
            // Returns a blank edit column unless updateEditLog is set. A proxy edit is credited to
            // the user's display name, and any other edit to the physician's log signature.
            LogBuilder.Column editColumn = LogBuilder.Column.GetBlankEditColumn();

            if (updateEditLog)
            {
                string loggedInUserName = _session.User.DisplayName;

                if (IsProxy == false)
                {
                    loggedInUserName = GetPhysicianSignatureForLog(SessionPhysician);
                }

                // The edit column gets the latest revision ID plus two, read before this update
                // stores its new revision.
                long revisionID = getRevisionID() + 2;
                editColumn = LogBuilder.Column.GetEditColumn(_session, loggedInUserName, revisionID);
            }

            return editColumn;
        }

        /// <summary>
        /// Return the log string for physician signature
        /// </summary>
        /// <param name="signDoc">Whether the document is being signed.</param>
        /// <param name="isCovering">Whether the session physician signs for the assigned physician.</param>
        /// <returns></returns>
        private LogBuilder.Column GetSignLogColumn(bool signDoc, bool isCovering)
        {
            // A sign column is added when signing by a non-resident, or by a resident allowed to
            // sign as primary. A resident signing in any other case gets a blank sign column.
            bool normalSign = signDoc && !this.SessionPhysician.IsResident;
            bool physSignAsSecondary = signDoc && IsSecondarySignerAsPrimaryPhysician;

            LogBuilder.Column signColumn = LogBuilder.Column.GetBlankSignColumn();

            if (normalSign || physSignAsSecondary)
            {
                // Update the change log.
                string loggedInUserName = GetPhysicianSignatureForLog(SessionPhysician);

                if (isCovering)
                {
                    // When covering, the column names the assigned physician after "for ", next to
                    // the signer's own signature.
                    string physName = "for " + GetPhysicianSignatureForLog(PrimaryPhysician);
                    signColumn = LogBuilder.Column.GetCoverForPhysicianSignColumn(_session, loggedInUserName, physName, this.MeaningStatement, (int)this.CharactersPerLine, this.Deficiency);
                }
                else
                {
                    signColumn = LogBuilder.Column.GetSignColumn(_session, loggedInUserName, this.MeaningStatement, (int)this.CharactersPerLine, this.Deficiency);
                }
            }

            return signColumn;
        }

        private string GetPhysicianSignatureForLog(Physician physician)
        {
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
            // Example: SignatureName "Dr X" with PhysicianID 42 gives "Dr X #42" when the setting
            // is on, and just "Dr X" when it is off.
            return settings.IncludePhysicianNumberInSignatureDeficiencyText ?
                    string.Format("{0} #{1}", physician.SignatureName, physician.PhysicianID) :
                    string.Format("{0}", physician.SignatureName);
        }

        /// <summary>
        /// Save Current Transcription to Core
        /// </summary>
        /// <param name="appendEditLog">should the change log be saved with this edit?</param>
        /// <param name="comment">comment</param>
        private void saveTranscription(bool appendEditLog, string comment)
        {
            // Only the separator title is checked here, so any body holding that phrase is
            // rejected before anything is written.
            if (this.Body.IndexOf(SEPARATOR_LINE_TITLE) != -1)
            {
                throw new MedicalRecordsInvalidOptionException("The separator line (end of document marker) cannot be included as part of the transcription body.");
            }

            Document doc = this.Deficiency.CoreDocument;

            // The new revision uses the latest default rendition's file extension and file type,
            // so an HTML or text document keeps its format.
            using (PageData pd = PageData.CreatePageDataOnBytes(_isHtml ? createTranscriptionBytesFromHtml(appendEditLog, this.Body, Encoding.UTF8) : createTranscriptionBytes(appendEditLog, this.Body, Encoding.UTF8), doc.DefaultRenditionOfLatestRevision.FileExtension))
            {
                DocumentStorageProperties docProps = new DocumentStorageProperties();
                docProps.DocumentProperties.Document = doc;
                docProps.DocumentProperties.Comment = comment;
                docProps.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(doc.DefaultRenditionOfLatestRevision.FileTypeID);

                StorageProvider provider = new StorageProvider(_session);
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CreateRevision))
                {
                    provider.StoreRevision(new PageDataList(pd), docProps);
                }
            }
        }

        /// <summary>
        /// Writes the editing copy, rebuilt the same way as the main save, as a text-type "raw"
        /// rendition. Document types without renditions only log a message, and the method returns
        /// with nothing stored.
        /// </summary>
        private void saveRawTranscription(bool appendEditLog, string comment)
        {
            Document doc = this.Deficiency.CoreDocument;

            //do not continue if the doctype dows not allow multiple renditions
            if (!doc.DocumentType.Options.Renditionable)
            {
                ErrorViewerWriter.WriteMessage("Cannot save raw transcription file, the transcription document type does not allow multiple renditions, you must configure the document type to allow multiple renditions when the \"Preserve Text Formatting when Editing\" option is enabled.");
            }
            else
            {
                // This copy is checked for the full separator line instead of the title.
                if (this.BodyForEditing.IndexOf(SEPARATOR_LINE) != -1)
                {
                    throw new MedicalRecordsInvalidOptionException("The separator line (end of document marker) cannot be included as part of the transcription body.");
                }

                // Refreshed so the rendition attaches to the revision that saveTranscription just
                // stored.
                doc.Refresh();
                using (PageData pd = PageData.CreatePageDataOnBytes(_isHtml ? createTranscriptionBytesFromHtml(appendEditLog, this.BodyForEditing, Encoding.UTF8) : createTranscriptionBytes(appendEditLog, this.BodyForEditing, Encoding.UTF8), "raw"))
                {
                    DocumentStorageProperties docProps = new DocumentStorageProperties();
                    docProps.DocumentProperties.Document = doc;
                    docProps.DocumentProperties.Comment = comment;
                    docProps.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find((long)FileTypes.FT_TEXT);

                    StorageProvider provider = new StorageProvider(_session);
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
                    {
                        provider.StoreRendition(pd, docProps);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds plain text as header + body + newline + footer, with "newline + separator +
        /// newline + log" added when appendEditLog is set. getTranscription expects this layout.
        /// The length total is only the buffer's starting capacity.
        /// </summary>
        private byte[] createTranscriptionBytes(bool appendEditLog, string bodyText, Encoding encoding)
        {
            // Put the transcription text in StringBuilder.
            int totalLength = Header.Length + Environment.NewLine.Length +
                                       bodyText.Length + Environment.NewLine.Length + Footer.Length;

            if (appendEditLog)
            {
                totalLength += Environment.NewLine.Length + SEPARATOR_LINE.Length + Environment.NewLine.Length +
                               Log.Length;
            }

            StringBuilder transcriptionBuffer = new StringBuilder(totalLength);

            if (Header.Length > 0)
            {
                transcriptionBuffer.Append(Header);
            }

            transcriptionBuffer.Append(bodyText);

            // This newline separates the body from the footer, or from the separator when there is
            // no footer.
            if (Footer.Length > 0 || appendEditLog)
            {
                transcriptionBuffer.Append(Environment.NewLine);
            }

            if (Footer.Length > 0)
            {
                // Without a log, one trailing "\r\n" or "\n" is cut from the footer so the file
                // does not end with an extra line. A footer ending in neither is appended
                // unchanged.
                if (!appendEditLog)
                {
                    if (Footer.EndsWith("\r\n"))
                    {
                        transcriptionBuffer.Append(Footer.Substring(0, Footer.Length - 2));
                    }
                    else if (Footer.EndsWith("\n"))
                    {
                        transcriptionBuffer.Append(Footer.Substring(0, Footer.Length - 1));
                    }
                }
                else
                {
                    // With a log, the footer keeps its line ending. The newline added next then
                    // leaves the empty line that getTranscription skips when it looks for the
                    // footer.
                    transcriptionBuffer.Append(Footer);
                }
            }

            if (appendEditLog)
            {
                transcriptionBuffer.Append(Environment.NewLine);
                transcriptionBuffer.Append(SEPARATOR_LINE);
                transcriptionBuffer.Append(Environment.NewLine);
                transcriptionBuffer.Append(Log);
            }

            return encoding.GetBytes(transcriptionBuffer.ToString());
        }

        /// <summary>
        /// Reloads the stored HTML frame, replaces the body contents with bodyText, and puts the
        /// header back as the first child and the footer as the last child of the body's first
        /// child. When appendEditLog is set, the log goes after the body's last child.
        /// </summary>
        private byte[] createTranscriptionBytesFromHtml(bool appendEditLog, string bodyText, Encoding encoding)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(_htmlContents);
            var body = htmlDoc.DocumentNode.SelectSingleNode(XPathHtmlBody);

            // Everything below depends on bodyText starting with the wrapping element. Its first
            // node becomes the parent for the header and footer.
            body.InnerHtml = bodyText;

            //Parent normal div
            var outerElem = body.FirstChild;

            if (!string.IsNullOrWhiteSpace(Header))
            {
                HtmlNode insertBeforeElem = outerElem.FirstChild;
                var newNode = HtmlNode.CreateNode(Header);

                outerElem.InsertBefore(newNode, insertBeforeElem);
            }

            if (!string.IsNullOrWhiteSpace(Footer))
            {
                HtmlNode insertAfterElem = outerElem.LastChild;
                var newNode = HtmlNode.CreateNode(Footer);

                outerElem.InsertAfter(newNode, insertAfterElem);
            }

            // A log that is non-empty but not requested is left out of the saved HTML.
            if (!string.IsNullOrWhiteSpace(Log) && appendEditLog)
            {
                var newNode = HtmlNode.CreateNode(Log);

                body.InsertAfter(newNode, body.LastChild);
            }

            return encoding.GetBytes(htmlDoc.DocumentNode.OuterHtml);
        }

        private long getRevisionID()
        {
            // Reloads the document by ID with client and query security overridden, so the ID
            // returned is the latest one stored.
            using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.EditMRDeficiency))
            {
                using (_session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    Document doc = Document.FromID(_session, this.Deficiency.DocumentID);
                    return doc.LatestRevision.ID;
                }
            }
        }

        /// <summary>
        /// Before updating the transcription document with a new revision, take all 
        /// reference notes that are attached to that document revision and associate
        /// them with the new document revision once the new revision has been put into
        /// Core.
        /// </summary>
        private void moveNotesToLatestRevision()
        {
            // Must run after saveTranscription. The document is loaded again so LatestRevision is
            // the revision just stored, and every note is pointed at it before StoreNotes saves
            // them.
            Document doc = null;

            using (_session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Document.FromID(_session, this.Deficiency.DocumentID);
            }

            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.EditDocument))
            {
                long docRevisionID = doc.LatestRevision.ID;

                // Get the notes associated with this transcription document.
                foreach (Note note in doc.Notes)
                {
                    // Changig the DocumentRevisionID property on the core note moves the note to the new revision on save
                    note.DocumentRevisionID = docRevisionID;
                }
            }

            using (_session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Edit))
            {
                doc.StoreNotes();
            }
        }
        #endregion Private methods

        #region ILockable Members
        public LockType LockType
        {
            get
            {
                return LockType.MRTranscription;
            }
        }

        public long LockKeyID
        {
            // The lock key is the deficiency's document ID, so this works only after
            // FromDeficiency has set Deficiency.
            get { return this.Deficiency.DocumentID; }
        }

        public DateTime LockTime
        {
            // Returns the current time on every read; no lock time is stored.
            get { return DateTime.Now; }
        }
        #endregion
    }
}
