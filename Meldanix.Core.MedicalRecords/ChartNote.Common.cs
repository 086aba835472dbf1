using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.MedicalRecords;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
    using Meldanix.Core.MedicalRecords.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Logging;
    using FenteLor;

    /// <summary>
    /// This class supports many methods for interacting with the OnBase Medical Records Management core system.
    /// </summary>
    public class ChartNote : CoreDataObjectContainerSessionBased<codingnote>, IDataIndexedById, ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartNote"/> class.
        /// </summary>
        public ChartNote()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ChartNote class.
        /// </summary>
        /// <param name="session">Session this Chart Note will have</param>
        public ChartNote(Session session) : this()
        {
            // Every user name lookup, persistence call and audit entry reads this session, so a
            // note built without one fails there.
            Session = session;
        }

        /// <summary>
        /// Initializes a new instance of the ChartNote class using the specified codingnote data object.
        /// </summary>
        /// <param name="codingNote">The codingnote data object to use.</param>
        public ChartNote(codingnote codingNote) : this()
        {
            // Wraps the given data object directly; the document type stays 0, so the secure tab
            // filter never removes this note.
            dataObject = codingNote;
        }

        /// <summary>
        /// Initializes a new instance of the ChartNote class using the specified data objects.
        /// </summary>
        /// <param name="codingNoteDataObject">The codingnote data object to use.</param>
        /// <param name="chartXItemDataDataObject">The chartxitemdata data object to use.</param>
        internal ChartNote(codingnote codingNoteDataObject, chartxitemdata chartXItemDataDataObject) : this()
        {
            this.dataObject = codingNoteDataObject;
            // Only this constructor sets the document type, which the secure tab filter needs to
            // decide whether to drop the note.
            this.DocumentTypeID = chartXItemDataDataObject.itemtypenum;
        }
        
        #region Properties

        /// <summary>
        /// Gets or sets the ID of the analyst who's assigned to the note.
        /// </summary>
        public long AnalystUserID
        {
            get => this.dataObject.analystnum;

            set => this.dataObject.analystnum = value;
        }

        /// <summary>
        /// Gets the user name of the assigned analyst.
        /// </summary>
        public string AnalystUserName
        {
            get
            {
                // An analyst ID of 0 means no analyst is assigned, matching the Unassigned status
                // below.
                if (this.AnalystUserID == 0)
                {
                    return Localization.Strings.GetString("STR_RC_UNASSIGNED");
                }

                // This fallback text is returned when the cached user list has no entry for the
                // ID.
                string userName = Localization.Strings.GetString("STR_RC_CHART_NOTE_USER_NAME_NOT_AVAILABLE");
                UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(this.AnalystUserID);
                if (userInfo != null)
                {
                    userName = userInfo.DisplayName;
                }

                return userName;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the chart to which the note is assigned.
        /// </summary>
        public long ChartID
        {
            get => this.dataObject.chtnum;

            set => this.dataObject.chtnum = value;
        }

        /// <summary>
        /// Gets or sets the chart number of the chart to which the note is assigned.
        /// </summary>
        public string ChartNumber { get; set; }

        /// <summary>
        /// Gets or sets whether the chart note will have the option to allow the user to create a deficiency
        /// for the associated chart.
        /// </summary>
        public bool CanAddDeficiency { get; set; }

        /// <summary>
        /// Gets or sets the ID of the user who created the note.
        /// </summary>
        public long CreatedByUserID
        {
            get => this.dataObject.creatorusernum;

            set => this.dataObject.creatorusernum = value;
        }

        /// <summary>
        /// Gets the user name of user who created the note.
        /// </summary>
        public string CreatedByUserName
        {
            get
            {
                // This fallback is shown when the creator is no longer in the cached user list.
                string userName = Localization.Strings.GetString("STR_RC_CHART_NOTE_USER_NAME_NOT_AVAILABLE");
                UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(this.CreatedByUserID);
                if (userInfo != null)
                {
                    userName = userInfo.DisplayName;
                }

                return userName;
            }
        }

        /// <summary>
        /// Gets or sets the analyst review note disposition.
        /// </summary>
        private long Disposition
        {
            get => this.dataObject.disposition;

            set => this.dataObject.disposition = value;
        }

        /// <summary>
        /// Gets or sets the ID of the document to which the note belongs.
        /// </summary>
        public long DocumentID 
        {
            get => this.dataObject.itemnum;

            set => this.dataObject.itemnum = value;
        }

        /// <summary>
        /// Gets or sets the document type ID for the note's related document ID.
        /// </summary>
        internal long DocumentTypeID { get; set; }

        /// <summary>
        /// Gets or sets the UITabID of the note.
        /// </summary>
        public long TabID { get; set; }

        /// <summary>
        /// Gets or sets the date that the note was created.
        /// </summary>
        public DateTime EntryDate
        {
            get => this.dataObject.entrydate;

            set => this.dataObject.entrydate = value;
        }

        /// <summary>
        /// Gets or sets the ID of the chart's facility.
        /// </summary>
        public long FacilityID { get; set; }

        /// <summary>
        /// Gets or sets the ID of the chart's attending physician.
        /// </summary>
        public long AttendingPhysicianID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has Analysis privilege on the note.
        /// </summary>
        public bool HasAnalysisPrivilege
        {
            // Privileges are bit flags packed into one long; each property tests or sets only its
            // own bit and leaves the others alone.
            get => (FlagUtility.GetMultiFlag(MedicalRecordsPrivilegeType.Analysis).FlagValue & this.UserPrivileges) != 0; 
            
            set
            {
                long flagValue = FlagUtility.GetMultiFlag(MedicalRecordsPrivilegeType.Analysis).FlagValue;
                if (value)
                {
                    this.UserPrivileges |= flagValue;
                }
                else
                {
                    // Clears only the Analysis bit, so the Coding and Reanalysis bits are kept.
                    this.UserPrivileges &= ~flagValue;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user has Coding privilege on the note.
        /// </summary>
        public bool HasCodingPrivilege
        {
            get => (FlagUtility.GetMultiFlag(MedicalRecordsPrivilegeType.Coding).FlagValue & this.UserPrivileges) != 0;

            set
            {
                long flagValue = FlagUtility.GetMultiFlag(MedicalRecordsPrivilegeType.Coding).FlagValue;
                if (value)
                {
                    this.UserPrivileges |= flagValue;
                }
                else
                {
                    this.UserPrivileges &= ~flagValue;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether user has Reanalysis privilege on the note.
        /// </summary>
        public bool HasReanalysisPrivilege
        {
            get => (FlagUtility.GetMultiFlag(MedicalRecordsPrivilegeType.Reanalysis).FlagValue & this.UserPrivileges) != 0; 
            
            set
            {
                long flagValue = FlagUtility.GetMultiFlag(MedicalRecordsPrivilegeType.Reanalysis).FlagValue;
                if (value)
                {
                    this.UserPrivileges |= flagValue;
                }
                else
                {
                    this.UserPrivileges &= ~flagValue;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether user has Coding privilege AND type is Default.
        /// </summary>
        public bool IsCodingNote => this.HasCodingPrivilege && this.Type == ChartNoteType.Default;

        /// <summary>
        /// Gets or sets the ID of the chart note.
        /// </summary>
        public long ID
        {
            get => this.dataObject.codingnotenum;

            set => this.dataObject.codingnotenum = value;
        }

        /// <summary>
        /// Gets or sets the note type.
        /// </summary>
        public ChartNoteType Type
        {
            get => (ChartNoteType)this.dataObject.flags;

            // The note type is stored in the flags column as its enum value.
            set => this.dataObject.flags = Convert.ToInt64((Enum)value);
        }

        /// <summary>
        /// Gets or sets the status of the analyst review note.
        /// </summary>
        public bool IsCompleted
        {
            // A disposition of 1 means completed; any other stored value reads as not completed.
            get => (this.Disposition == 1);
            set => this.Disposition = value ? 1 : 0;
        }

        /// <summary>
        /// Gets or sets the page number on which the note was created.
        /// </summary>
        public long PageNumber
        {
            get => this.dataObject.itempagenum;

            set => this.dataObject.itempagenum = value;
        }

        /// <summary>
        /// Gets or sets the X coordinate of the note's placement on the document.
        /// </summary>
        public long PositionX
        {
            get => this.dataObject.notexposcol;

            set => this.dataObject.notexposcol = value;
        }

        /// <summary>
        /// Gets or sets the Y coordinate of the note's placement on the document.
        /// </summary>
        public long PositionY
        {
            get => this.dataObject.noteyposrow;

            set => this.dataObject.noteyposrow = value;
        }

        /// <summary>
        /// Gets or sets the response text used when completing an analyst review note.
        /// </summary>
        public string ResponseText
        {
            get => this.dataObject.responsetext;

            set => this.dataObject.responsetext = value;
        }

        /// <summary>
        /// Gets or sets the text of the note.
        /// </summary>
        public string Text 
        {
            get => this.dataObject.entrytext;

            set => this.dataObject.entrytext = value;
        }

        /// <summary>
        /// Gets or sets the note title.
        /// </summary>
        public string Title
        {
            get => this.dataObject.codingnotetitle;

            set => this.dataObject.codingnotetitle = value;
        }

        /// <summary>
        /// Gets the analyst review note status.
        /// </summary>
        public AnalystReviewNoteStatus Status
        {
            get
            {
                // Completion wins over assignment: a completed note is Closed even if an analyst
                // is still set.
                if (this.IsCompleted)
                {
                    return AnalystReviewNoteStatus.Closed;
                }

                if (this.AnalystUserID == 0)
                {
                    return AnalystReviewNoteStatus.Unassigned;
                }

                return AnalystReviewNoteStatus.Open;
            }
        }

        /// <summary>
        /// Gets or sets the user's privileges on the note.
        /// </summary>
        private long UserPrivileges
        {
            get => this.dataObject.userprivilege;

            set => this.dataObject.userprivilege = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Verifies whether any of flagged privilegies exist in the specified array.
        /// </summary>
        /// <param name="flags">CSV flag privilegies.</param>
        /// <param name="privs">Array of privileges.</param>
        /// <returns>Returns true if any flagged privileges are contained in the array.</returns>
        private static bool AreAnyFlagsSet(string flags, params MedicalRecordsPrivilegeType[] privs)
        {
            List<MedicalRecordsPrivilegeType> flagPrivs = new List<MedicalRecordsPrivilegeType>();
            // Expects a comma-separated list of enum names such as "Analysis,Coding". Enum.Parse
            // throws on an unknown or padded name, and a null string throws on Split.
            Array.ForEach(flags.Split(','), (string b) => flagPrivs.Add((MedicalRecordsPrivilegeType)Enum.Parse(typeof(MedicalRecordsPrivilegeType), b)));
            return flagPrivs.Exists((MedicalRecordsPrivilegeType f) => Array.Exists(privs, (MedicalRecordsPrivilegeType m) => m == f)); 
        }

        /// <summary>
        /// Creates a default note.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart's ID.</param>
        /// <param name="noteTitle">The title of the note.</param>
        /// <param name="noteText">The text of the note.</param>
        /// <param name="privileges">The privileges on the note.</param>
        /// <returns>The chart note that was created.</returns>
        public static ChartNote CreateDefaultChartNote(Session session, long chartID, string noteTitle, string noteText, string privileges)
        {
            // -1 for both values means no related document and no page.
            return CreateDefaultChartNote(session, chartID, noteTitle, noteText, privileges, -1, -1);
        }

        /// <summary>
        /// Creates a default note.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart's ID.</param>
        /// <param name="noteTitle">The title of the note.</param>
        /// <param name="noteText">The text of the note.</param>
        /// <param name="privileges">The privileges on the note.</param>
        /// <param name="relatedDocumentID">The related document ID on the note.</param>
        /// <param name="relatedPageNum">The related page number on the note.</param>
        /// <returns>The chart note that was created.</returns>
        internal static ChartNote CreateDefaultChartNote(Session session, long chartID, string noteTitle, string noteText, string privileges, long relatedDocumentID, long relatedPageNum)
        {
            ChartNote note = new ChartNote(session);

            note.ChartID = chartID;
            note.CreatedByUserID = session.User.ID;
            note.EntryDate = DateTime.Now;
            note.IsCompleted = false;
            // These defaults are overwritten by the related document and page arguments a few
            // lines below.
            note.DocumentID = 0;
            note.PageNumber = -1;
            note.PositionX = 0;
            note.PositionY = 0;
            note.Title = noteTitle;
            note.Text = noteText;
            note.DocumentID = relatedDocumentID;
            note.PageNumber = relatedPageNum;

            note.Type = ChartNoteType.Default;

            // Either Analysis or Reanalysis grants both bits, so these notes show up under both
            // privilege filters.
            if (ChartNote.AreAnyFlagsSet(privileges, MedicalRecordsPrivilegeType.Analysis, MedicalRecordsPrivilegeType.Reanalysis))
            {
                note.HasAnalysisPrivilege = true;
                note.HasReanalysisPrivilege = true;
            }

            if (ChartNote.AreAnyFlagsSet(privileges, MedicalRecordsPrivilegeType.Coding))
            {
                note.HasCodingPrivilege = true;
            }

            // The note is inserted only after the type and privilege bits are set, so it is stored
            // with them.
            note.Insert();

            return note;
        }

        /// <summary>
        /// Creates an analyst review note.  FOR AUTOMATED PROCESSES ONLY, NOT INTENDED FOR GENERAL USE.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart's ID.</param>
        /// <param name="documentID">The associated document ID.</param>
        /// <param name="pageNumber">The associated page number.</param>
        /// <param name="noteTitle">The title of the note.</param>
        /// <param name="noteText">The text of the note.</param>
        /// <returns>The chart note that was created.</returns>
        public static ChartNote CreateAnalystReviewNote(Session session, long chartID, long documentID, long pageNumber, string noteTitle, string noteText)
        {
            ChartNote note = new ChartNote(session);

            note.ChartID = chartID;
            note.CreatedByUserID = session.User.ID;
            note.EntryDate = DateTime.Now;
            note.IsCompleted = false;
            note.DocumentID = documentID;
            note.PageNumber = pageNumber;
            note.PositionX = 0;
            note.PositionY = 0;
            note.Title = noteTitle;
            note.Text = noteText;

            // A new review note takes the analyst of an existing assigned review note on the same
            // chart, so one chart's review notes stay with one analyst. With no assigned note it
            // stays unassigned (0).
            ChartNoteList otherNotesForChart = GetAssignedNotes(session, chartID, ChartNoteType.AnalystReview);
            if (otherNotesForChart.HasItems())
            {
                note.AnalystUserID = otherNotesForChart[0].AnalystUserID;
            }

            note.Type = ChartNoteType.AnalystReview;
            note.HasAnalysisPrivilege = true;
            note.HasReanalysisPrivilege = true;
            // Review notes get all three privilege bits, so every privilege filter keeps them.
            note.HasCodingPrivilege = true;

            note.Insert();

            // The audit entry is written after the insert, so an insert that throws leaves no
            // audit record.
            DeficiencyTransactionLog auditEvent = new DeficiencyTransactionLog(session, chartID, DeficiencyTransactionLogAction.AnalystReviewNoteCreated);
            auditEvent.DocumentID = documentID;
            // Records the page number exactly as it was passed in.
            auditEvent.ExtraInfo1 = pageNumber;
            auditEvent.Save();

            return note;
        }

        /// <summary>
        /// Assigns notes to users.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartIDs">The list of chart IDs that have notes.</param>
        /// <param name="userID">The user to which to assign the notes.</param>
        /// <param name="type">The note type.</param>
        public static void AssignNotes(Session session, List<long> chartIDs, long userID, ChartNoteType type)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            chartNoteDA.AssignNotes(chartIDs, userID, type);
        }

        /// <summary>
        /// Unassigns notes from users.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartIDs">The list of chart IDs that have notes.</param>
        /// <param name="userID">The user from which to unassign the notes.</param>
        /// <param name="type">The note type.</param>
        public static void UnassignNotes(Session session, List<long> chartIDs, long userID, ChartNoteType type)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            chartNoteDA.UnassignNotes(chartIDs, userID, type);
        }

        /// <summary>
        /// Gets all notes of the specified type assigned to a chart.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart's ID.</param>
        /// <param name="type">The type.</param>
        /// <returns>A list of assigned notes.</returns>
        public static ChartNoteList GetAssignedNotes(Session session, long chartID, ChartNoteType type)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            return chartNoteDA.GetAssignedNotes(chartID, type);
        }

        /// <summary>
        /// Gets the chart note with the specified ID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="noteID">The note's ID.</param>
        /// <returns>The selected chart note.</returns>
        public static ChartNote GetNote(Session session, long noteID)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            return chartNoteDA.GetNote(noteID);
        }

        /// <summary>
        /// Gets Chart Notes for the specified note IDs.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="noteIDs">The note IDs.</param>
        /// <returns>All notes that match the note ID array</returns>
        public static ChartNoteList GetNotes(Session session, long[] noteIDs)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            return chartNoteDA.GetNotes(noteIDs);
        }

        /// <summary>
        /// Updates the chart note text of the specified note.
        /// </summary>
        /// <remarks>
        /// This method does not take resized image bounds stored in coding note text XML into account.
        /// </remarks>
        /// <param name="session">The session.</param>
        /// <param name="noteID">The note's ID.</param>
        /// <param name="updatedText">The text of the note.</param>
        public static void UpdateNoteText(Session session, long noteID, string updatedText)
        {
            ChartNote theNote = ChartNote.GetNote(session, noteID);
            // A missing note is logged and reported as an argument error rather than a null
            // dereference.
            if (theNote is null)
            {
                string errMessage = "Chart note text update failed: chart note not found. Chart Note ID: " + noteID;
                ErrorViewerWriter.Write(0, errMessage, Microsoft.Extensions.Logging.LogLevel.Error);
                throw new ArgumentException(errMessage);
            }

            theNote.Text = updatedText;
            theNote.Update();
        }

        /// <summary>
        /// Gets all analyst review notes for the specified user.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="userID">The user.</param>
        /// <returns>A list of analyst review notes.</returns>
        public static ChartNoteList GetAnalystReviewNotes(Session session, long userID)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            return chartNoteDA.GetAnalystReviewNotesForUser(userID);
        }

        /// <summary>
        /// Gets a count of all analyst review notes for the specified user.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="userID">The user.</param>
        /// <returns>Number of analyst review notes.</returns>
        public static long GetAnalystReviewNotesCount(Session session, long userID)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            return chartNoteDA.GetAnalystReviewNotesCountForUser(userID);
        }

        /// <summary>
        /// Gets all analyst review notes for the specified chart.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="contextType">The context type of the page.</param>
        /// <returns>A list of analyst review notes.</returns>
        public static ChartNoteList GetAnalystReviewNotesForChart(Session session, long chartID, MedicalRecordsContextType contextType)
        {
            // Context and secure tab filtering happen before tab IDs are set, so hidden notes
            // never have their document looked up.
            ChartNoteList notes = GetNotesForContext(session, chartID, contextType, ChartNoteType.AnalystReview);

            UIPreference uiPref = Chart.FromId(session, chartID).UIPreference;

            foreach (ChartNote note in notes)
            {
                // 0 means no tab. It stays 0 for notes without a document, or when no tab maps to
                // the document type for this context and user.
                note.TabID = 0;

                if (note.DocumentID > 0)
                {
                    long docType = MedicalRecordsDocument.GetDocument(session, note.DocumentID).DocumentTypeID;
                    UITab tab = UITabXDocumentType.GetTab(session, contextType, uiPref, docType, session.User.ID);

                    if (tab != null)
                    {
                        note.TabID = tab.ID;
                    }
                }
            }

            return notes;
        }

        /// <summary>
        /// Gets all notes on the specified document regardless of type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="docID">The document ID.</param>
        /// <returns>A list of chart notes on the specified document.</returns>
        public static ChartNoteList GetAllNotesForDocument(Session session, long docID)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            return chartNoteDA.GetAllNotesForDocument(docID);
        }

        /// <summary>
        /// Gets all of the unassigned analyst review notes for the specified charts.
        /// </summary>
        /// <param name="session">
        /// Currently active session.
        /// </param>
        /// <param name="chartIDs">
        /// The chart IDs to check for unassigned analyst review notes.
        /// </param>
        /// <returns>
        /// A list of analyst review notes.
        /// </returns>
        public static ChartNoteList GetUnassignedAnalystReviewNotesForCharts(Session session, IEnumerable<long> chartIDs)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            return chartNoteDA.GetUnassignedAnalystReviewNotes(chartIDs);
        }

        /// <summary>
        /// Gets a count of all unassigned analyst review notes.
        /// </summary>
        /// <param name="session">
        /// Currently active session.
        /// </param>
        /// <returns>
        /// A count of unassigned analyst review notes.
        /// </returns>
        public static long GetUnassignedAnalystReviewNotesCount(Session session)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            return chartNoteDA.GetUnassignedAnalystReviewNotesCount();
        }

        /// <summary>
        /// Updates the chart ID for the analyst review note belonging to the provided document.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="documentID">The document ID.</param>
        /// <param name="chartID">The chart ID.</param>
        internal static void UpdateDocumentDeficiencyChartID(Session session, long documentID, long chartID)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            chartNoteDA.UpdateDocumentCodingNotesChartID(documentID, chartID);
        }

        /// <summary>
        /// Gets all of the notes of the specified type and applicable to the specified context.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart's ID.</param>
        /// <param name="contextType">The context type.</param>
        /// <param name="type">The note type.</param>
        /// <returns>A list of chart notes.</returns>
        public static ChartNoteList GetNotesForContext(Session session, long chartID, MedicalRecordsContextType contextType, ChartNoteType type)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            ChartNoteList notes = chartNoteDA.GetNotes(chartID, type);
            // Only Default notes are filtered by context; all other note types pass through
            // unchanged.
            notes = notes.FilterDefaultNoteTypesBy(contextType);

            // Filters this list in place, after the context filter has made a new list.
            notes.FilterSecureTabChartNotes(session);

            return notes;
        }

        /// <summary>
        /// Gets all of the notes for the specified current user privilege.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart's ID.</param>
        /// <param name="privilege">The current user's privilege.</param>
        /// <param name="type">The note type.</param>
        /// <returns>A list of chart notes.</returns>
        public static ChartNoteList GetNotes(Session session, long chartID, MedicalRecordsPrivilegeType privilege, ChartNoteType type)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            ChartNoteList notes = chartNoteDA.GetNotes(chartID, type).FilterBy(privilege);

            return notes;
        }

        /// <summary>
        /// Gets all of the notes for the associated to the chart IDs which are fetched first.
        /// </summary>        
        /// <param name="session">The session.</param>
        /// <param name="privilege">The current user's privilege.</param>
        /// <param name="chartIDs">The chart's ids.</param>
        /// <returns>A list of all active analyst review notes based on their associated chartIDs</returns>
        internal static ChartNoteList GetActiveAnalystReviewNotesForChartIDs(Session session, MedicalRecordsPrivilegeType privilege, IEnumerable<long> chartIDs)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            // The privilege filter runs first, then the confidentiality filter, then the secure
            // tab filter removes items in place.
            ChartNoteList notes = chartNoteDA.GetActiveNotesForChartIDs(ChartNoteType.AnalystReview, chartIDs)
                                             .FilterBy(privilege);

            MRMConfidentialityHelper.FilterChartNotes(session, notes, ConfidentialityFilterType.Documents);
            notes.FilterSecureTabChartNotes(session);

            return notes;
        }

        /// <summary>
        /// Returns true if there are active notes on the specified chart of the specified type.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartID">The chart's ID.</param>
        /// <param name="privilege">The current user's privilege.</param>
        /// <param name="type">The note type.</param>
        /// <returns>True/false.</returns>
        public static bool HasActiveNotes(Session session, long chartID, MedicalRecordsPrivilegeType privilege, ChartNoteType type)
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(session);
            // The privilege filter runs in memory after the fetch, so every active note is loaded
            // just to test for any.
            return chartNoteDA.GetActiveNotes(chartID, type).FilterBy(privilege).HasItems();
        }

        /// <summary>
        /// Inserts the data object into the database.
        /// </summary>
        public void Insert()
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(this.Session);
            chartNoteDA.Insert(this);
        }

        /// <summary>
        /// Update the data object in the database to reflect the current state.
        /// </summary>
        public void Update()
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(this.Session);
            chartNoteDA.Update(this);
        }

        /// <summary>
        /// Deletes the data object from the database.
        /// Assumes that the relationship between this data object and its childen
        /// is rendered useless by the deletion of the database table that is holding these
        /// and other data objects.  It does not cascade delete.
        /// </summary>
        public void Delete()
        {
            ChartNoteDataAccess chartNoteDA = new ChartNoteDataAccess(this.Session);
            // The audit entry is saved only after the delete call returns, so a delete that throws
            // is not logged.
            chartNoteDA.Delete(this);

            // Save an audit entry for timeline viewing.
            new DeficiencyTransactionLog(this.Session, this.ChartID, DeficiencyTransactionLogAction.AnalystReviewNoteDeleted).Save();
        }

        /// <summary>
        /// Completes the analyst review note by setting the analyst as the completing user, completed status, and an
        /// optional response.
        /// </summary>
        /// <param name="responseText">Response message.</param>
        public void Complete(string responseText)
        {
            // A response is required; null and empty text throw before any state changes.
            if (StringUtils.IsNullOrEmpty(responseText))
            {
                throw new MedicalRecordsException("Response text is required when completing an analyst review note");
            }

            this.ResponseText = responseText;
            this.IsCompleted = true;
            // Saved before the chart hold auto-completion runs, so that step sees this note as
            // completed.
            this.Update();

            ChartHold.AutoCompleteAnalystReviewNoteChartHolds(this.Session, this);

            // Save audit information
            DeficiencyTransactionLog auditEvent = new DeficiencyTransactionLog(this.Session, this.ChartID, DeficiencyTransactionLogAction.AnalystReviewNoteCompleted);
            auditEvent.ExtraInfo1 = this.ID;
            auditEvent.Save();
        }

        /// <summary>
        /// Assigns the Chart Note to a user.
        /// </summary>
        /// <param name="userID">The ID of the user to assign to.</param>
        public void Assign(long userID)
        {
            // Assigns only when no analyst is set (0 or negative); an assigned note is left alone
            // and nothing is audited.
            if (this.AnalystUserID <= 0)
            {
                this.AnalystUserID = userID;
                this.Update();

                DeficiencyTransactionLog auditEvent = new DeficiencyTransactionLog(this.Session, this.ChartID, DeficiencyTransactionLogAction.AnalystReviewNoteAssigned);
                auditEvent.ExtraInfo1 = this.ID;
                auditEvent.Save();
            }
        }

        /// <summary>
        /// Unassigns the Chart Note from the user.
        /// </summary>
        public void Unassign()
        {
            // Always writes and audits, even when the note was already unassigned.
            this.AnalystUserID = 0;
            this.Update();

            DeficiencyTransactionLog auditEvent = new DeficiencyTransactionLog(this.Session, this.ChartID, DeficiencyTransactionLogAction.AnalystReviewNoteUnassigned);
            auditEvent.ExtraInfo1 = this.ID;
            auditEvent.Save();
        }

        /// <summary>
        /// Clones the shallow copy of object.
        /// </summary>
        /// <returns>Shallow copy of the object.</returns>
        public object Clone()
        {
            // A shallow copy shares the data object, so setting a property on the clone changes
            // the original too.
            return MemberwiseClone() as ChartNote;
        }
        #endregion
    }
}
