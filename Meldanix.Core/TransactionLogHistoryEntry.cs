/*
 * Turns one transaction-log row into read-only properties and resolves the row's action to a
 * string-resource key. Four static dictionaries, filled once in the static constructor, hold
 * new-style and legacy action codes, one pair for documents and one for folders.
 * ActionStringConstant builds a key from the row's category and sub-action and tries the matching
 * new map. If that misses, it tries the matching legacy map using the raw action column, and if
 * both miss it returns a fixed unknown-action key. The row's category alone decides whether the
 * document or the folder maps are searched. The other properties read columns of the wrapped row
 * directly, while DisplayName and historyType are held on the entry itself.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Audit;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents an entry in a transation log
    /// </summary>
    public class TransactionLogHistoryEntry : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<FenteLor.transactionxlog>
    {
        #region Enums

        /// <summary>
        /// Unknown is 0, so a newly created entry whose historyType is never assigned reads as
        /// Unknown.
        /// </summary>
        internal enum HistoryType : long
        {
            Unknown = 0,
            /// <summary>
            /// Document and Folder take 1 and 2 by implicit numbering after Unknown = 0. Inserting
            /// a member above them would renumber both.
            /// </summary>
            Document,
            Folder
        }

        // old constants < 4.0
        internal enum LegacyAction : long
        {
            // Document Actions
            Created = 0x0010,
            /// <summary>
            /// The legacy map uses these numbers as its keys and compares them with the action
            /// column of each row. Changing a member's value breaks lookups for rows already
            /// written with the old number. For example, NoteCreated is 0x12 (18), two above
            /// Created at 0x10 (16).
            /// </summary>
            NoteCreated = 0x0012,
            RevisionCreated = 0x0015,
            RenditionCreated = 0x0016,
            RedactionCreated = 0x0017,
            /// <summary>
            /// CreatedFromExistingPage and Viewed are written in decimal. 24 is 0x18 and 32 is
            /// 0x20, so they fall in the same hex groups as the hex members around them. NoteViewed
            /// 34 is 0x22 and KeywordsViewed 35 is 0x23.
            /// </summary>
            CreatedFromExistingPage = 24,
            Viewed = 32,
            NoteViewed = 34,
            KeywordsViewed = 35,
            /// <summary>
            /// Deleted starts the 0x40 group at 64. NoteDeleted, RevisionDeleted and
            /// UnindexedDocDeleted follow at 66, 68 and 70.
            /// </summary>
            Deleted = 0x0040,
            NoteDeleted = 0x0042,
            RevisionDeleted = 0x0044,
            UnindexedDocDeleted = 0x0046,
            /// <summary>
            /// NoteModified is 0x80 (128), the highest of the low codes. The next group starts at
            /// 0x0401.
            /// </summary>
            NoteModified = 0x0080,

            /// <summary>
            /// Print through DocumentDateChanged run from 0x0401 to 0x040F, which is 1025 to 1039.
            /// No member has 0x0408 or 0x0409, so a row carrying either code resolves to the
            /// unknown key unless its new-style key matched first.
            /// </summary>
            Print = 0x0401,
            Mail = 0x0402,
            Export = 0x0403,
            ChangedDocumentPassword = 0x0404,
            KeywordModified = 0x0405,
            DropPageInto = 0x0406,
            DragPageFrom = 0x0407,
            KeywordDeleted = 0x040A,
            KeywordAdded = 0x040B,
            Reindex = 0x040C,
            FullTextDocument = 0x040D,
            RotationSaved = 0x040E,
            DocumentDateChanged = 0x040F,

            /// <summary>
            /// The second block runs from 0x0801 to 0x080F (2049 to 2063) and leaves 0x0804,
            /// 0x0808, 0x0809 and 0x080D unassigned. Some members use lowercase hex digits and
            /// others uppercase, which the compiler treats the same.
            /// </summary>
            CheckOutDocument = 0x0801,
            CheckInDocument = 0x0802,
            UndoCheckOutDocument = 0x0803,
            AddElectronicSig = 0x0805,
            DeleteElectronicSig = 0x0806,
            CreateRedactionImage = 0x0807,
            PagesCopiedNew = 0x080a,
            VerityFullTextDocument = 0x080B,
            VerifyRemoveDocument = 0x080C,
            AddPageToDocument = 0x080e, //2062
            PrintSubCheck = 0x080f, //2063
            // Report actions
            HistoryReportCreated = 0x4005,
            /// <summary>
            /// 0x4005 and 0x4006 are 16389 and 16390, outside the 1024 to 2302 span of
            /// LegacyDocumentActionRange. Both map to the same resource key as Created, so these
            /// rows resolve to the same string as a Created row.
            /// </summary>
            TransactionReportCreated = 0x4006,

            // Retention stuff
            RemovedFromRetention = 0x4000001,
            /// <summary>
            /// The retention series runs from 0x4000001 to 0x4000009, which is 67108865 to
            /// 67108873. There is one code per member, in order and with no gaps.
            /// </summary>
            AddedToRetention = 0x4000002,
            DocRetentionReindex = 0x4000003,
            DocRetentionDelete = 0x4000004,
            DocRetentionDestroy = 0x4000005,
            DocRetentionPurge = 0x4000006,
            UpdateDocRetentionStatus = 0x4000007,
            MarkForPurging = 0x4000008,
            DocRetentionEvaluate = 0x4000009,

            // Envelope stuff
            AddedAsRefToBriefcase = 0x800000,
            /// <summary>
            /// The 0x800000 series starts at 8388608. AddDocToWorkspace, RemovedFromWorkspace and
            /// PostedToDocument take 8388609, 8388610 and 8388611.
            /// </summary>
            AddDocToWorkspace = 0x800001,
            RemovedFromWorkspace = 0x800002,
            PostedToDocument = 0x800003,
            /// <summary>
            /// 67108874 is 0x400000A, the number right after DocRetentionEvaluate (0x4000009).
            /// Although it is written in decimal, it continues the retention series on the same
            /// 0x4000000 base.
            /// </summary>
            Logout = 67108874,
            /// <summary>
            /// 67108875 is 0x400000B. The comma after the last member is allowed in a C# enum and
            /// has no effect.
            /// </summary>
            UnderPS880Compliance = 67108875,
        }

        /// <summary>
        /// Folder codes are kept in a separate enum and map from the document codes. Their numbers
        /// only need to be unique among folder actions.
        /// </summary>
        internal enum LegacyFolderAction : long
        {
            /// <summary>
            /// Each folder code is its LegacyAction counterpart plus one: Created 16 becomes 17
            /// (0x011), Viewed 32 becomes 33, KeywordsViewed 35 becomes 36 and Deleted 64 becomes
            /// 65. These numbers are compared with the action column only when a row's actionnum is
            /// 2.
            /// </summary>
            Created = 0x011,
            Viewed = 0x021,
            KeywordsViewed = 0x024,
            Deleted = 0x041
        }

        /// <summary>
        /// These values are the category half of the lookup key: they are shifted left 16 bits and
        /// combined with the sub-action. FolderSys (2) is the one value that routes a lookup to the
        /// folder maps.
        /// </summary>
        internal enum TransactionActionCategory : long
        {
            /// <summary>
            /// Shifted left 16 bits, DocSys 1 becomes 0x10000 (65536). A DocSys key therefore lies
            /// between 0x10000 and 0x1FFFF as long as the sub-action stays below 65536.
            /// </summary>
            DocSys = 1,
            /// <summary>
            /// 2 &lt;&lt; 16 is 0x20000 (131072). Every folder lookup key has this bit set, because
            /// OR-ing in the sub-action can set bits but never clears them.
            /// </summary>
            FolderSys = 2,
            NoteSys = 3,
            /// <summary>
            /// DocMod 4 shifts to 0x40000 (262144), so a DocMod row with sub-action 1 looks up
            /// 262145.
            /// </summary>
            DocMod = 4,
            DocKeyword = 5,
            DocProcess = 6,
            Check21 = 7,
            PhysRecMgmt = 8,
            VolumeTracking = 9,
            /// <summary>
            /// No member has the value 10. ActionStringConstant tests only for FolderSys, so a
            /// category of 10, or any other unnamed number, is still shifted and searched in the
            /// document maps. UnityScript 11 shifts to 0xB0000 (720896).
            /// </summary>
            UnityScript = 11,
        }

        /// <summary>
        /// No LegacyAction member equals 1024 or 2048. An action column holding exactly one of
        /// these base values therefore finds no entry in the legacy document map.
        /// </summary>
        internal enum LegacyNonSpecificActionConstants : long
        {
            /// <summary>
            /// Print (0x0401, 1025) through DocumentDateChanged (0x040F, 1039) are this base plus 1
            /// to 15.
            /// </summary>
            DocumentActions = 1024,
            /// <summary>
            /// CheckOutDocument (0x0801, 2049) through PrintSubCheck (0x080F, 2063) are this base
            /// plus 1 to 15.
            /// </summary>
            DocumentActions2 = 2048
        }

        /// <summary>
        /// This is the bounds of the legacy document action block, 1024 through 2302. Print, at
        /// 0x0401 (1025), is the first legacy action inside it.
        /// </summary>
        internal enum LegacyDocumentActionRange : long
        {
            /// <summary>
            /// 1024 equals DocumentActions, the base just below Print.
            /// </summary>
            BeginRange = 1024,
            /// <summary>
            /// 2302 is 0x08FE. The range spans both the 0x04xx block and the 0x08xx block, which
            /// ends at PrintSubCheck (2063). Report and retention codes such as 0x4005 and
            /// 0x4000001 lie beyond it.
            /// </summary>
            EndRange = 2302
        }
        #endregion //Enums

        #region Private Maps

        /// <summary>
        /// Keyed by the raw action column of a row, matched against LegacyAction values. It is
        /// consulted only for rows whose actionnum is not 2, and only after the new document map
        /// misses.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<long, System.String> _legacyDocumentActionCodes = new System.Collections.Generic.Dictionary<long, System.String>();
        /// <summary>
        /// Keyed by (actionnum &lt;&lt; 16) | subactionnum. A row hits an entry only if its
        /// computed key equals one of the TransactionLogEvent values converted in the static
        /// constructor.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<long, System.String> _newDocumentActionCodes = new System.Collections.Generic.Dictionary<long, System.String>();
        /// <summary>
        /// Keyed by the action column, matched against LegacyFolderAction values. It is reached
        /// only for rows whose actionnum is 2, and only after the new folder map misses.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<long, System.String> _legacyFolderActionCodes = new System.Collections.Generic.Dictionary<long, System.String>();
        /// <summary>
        /// Searched first for rows with actionnum 2 and never for any other row. readonly fixes
        /// only the references of these four maps, not their contents. Concurrent readers see
        /// consistent maps only as long as nothing adds entries after the static constructor.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<long, System.String> _newFolderActionCodes = new System.Collections.Generic.Dictionary<long, System.String>();

        /// <summary>
        /// The four maps are filled once, before first use of the type, and are only read
        /// afterwards. Concurrent lookups therefore see complete maps.
        /// </summary>
        static TransactionLogHistoryEntry()
        {
            //Legacy document event map
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.Created), "STR_RC_LOG_CREATED_DOCUMENT");
            // Dictionary.Add throws on a duplicate key. In the static constructor, that exception
            // surfaces as a TypeInitializationException and every later use of the class fails.
            // Each value converted here must therefore be distinct within its map. Convert.ToInt64
            // yields the enum member's underlying number, so each key is exactly the member's
            // value.
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.NoteCreated), "STR_RC_CREATEDNOTE");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.RevisionCreated), "STR_RC_CREATEDREVISION");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.RenditionCreated), "STR_RC_CREATEDRENDITION");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.RedactionCreated), "STR_RC_LOG_CREATEDREDACTION");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.CreatedFromExistingPage), "STR_RC_LOG_CREATED_DOCUMENT_FROMEXISTING");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.Viewed), "STR_RC_VIEWEDDOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.NoteViewed), "STR_RC_VIEWEDNOTE");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.KeywordsViewed), "STR_RC_VIEWEDDOCUMENTKEYWORDS");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.Deleted), "STR_RC_LOG_DELETED_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.NoteDeleted), "STR_RC_DELETEDNOTE");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.RevisionDeleted), "STR_RC_LOG_DELETED_REVISION");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.UnindexedDocDeleted), "STR_RC_LOG_PURGED_UNINDEXED_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.NoteModified), "STR_RC_MODIFIEDNOTE");

            // From here on, the keys come from the 0x04xx and 0x08xx blocks, 1025 through 2063,
            // with the gaps listed on the enum.
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.Print), "STR_RC_LOG_PRINTED_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.Mail), "STR_RC_LOG_MAILED_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.Export), "STR_RC_LOG_EXPORTEDDOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.ChangedDocumentPassword), "STR_RC_LOG_DOCUMENTPASSWORD");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.KeywordModified), "STR_RC_LOG_MODIFIED_DOCUMENTKEYWORDS");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DropPageInto), "STR_RC_LOG_DROPPED_PAGE_INTO_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DragPageFrom), "STR_RC_LOG_DRAGGED_PAGE_FROM_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.KeywordDeleted), "STR_RC_DELETEKEYWORD");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.KeywordAdded), "STR_RC_ADDKEYWORD");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.Reindex), "STR_RC_LOG_REINDEX_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.FullTextDocument), "STR_RC_ADDEDTOINDEXSERVER");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.RotationSaved), "STR_RC_DOCUMENTROTATIONSAVED");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DocumentDateChanged), "STR_RC_MODIFYDOCUMENTDATE");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.CheckOutDocument), "STR_RC_LOG_CHECKED_OUT_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.CheckInDocument), "STR_RC_LOG_CHECKED_IN_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.UndoCheckOutDocument), "STR_RC_LOG_CANCELLED_CHECK_OUT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.AddElectronicSig), "STR_RC_LOG_ADD_DIGITAL_SIGNATURES");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DeleteElectronicSig), "STR_RC_LOG_REMOVED_ELECTRONICSIG");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.CreateRedactionImage), "STR_RC_BURNREDACTIONBITMAPS");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.PagesCopiedNew), "STR_RC_CREATEDDOCUMENTFROMEXISTING");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.VerityFullTextDocument), "STR_RC_LOG_ADDED_TO_VERITY");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.VerifyRemoveDocument), "STR_RC_LOG_REMOVED_FROM_VERITY");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.AddPageToDocument), "STR_RC_LOG_PAGE_ADDED_TO_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.PrintSubCheck), "STR_RC_LOG_PRINT_SUB_CHECK");
            // Values need not be unique. HistoryReportCreated and TransactionReportCreated both
            // reuse the resource key of Created, so three different action numbers resolve to one
            // string.
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.HistoryReportCreated), "STR_RC_LOG_CREATED_DOCUMENT");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.TransactionReportCreated), "STR_RC_LOG_CREATED_DOCUMENT");
            // The retention keys start at 67108865. They are ordinary long keys, so their size has
            // no effect on lookup.
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.RemovedFromRetention), "STR_RC_LOG_REMOVED_FROM_RETENTION");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.AddedToRetention), "STR_RC_LOG_ADDED_TO_RETENTION");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DocRetentionReindex), "STR_RC_DOCRETREINDEX");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DocRetentionDelete), "STR_RC_LOG_DOCRETENTIONDELETED");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DocRetentionDestroy), "STR_RC_LOG_DOCRET_DESTROY");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DocRetentionPurge), "STR_RC_LOG_DOCRET_PURGE");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.UpdateDocRetentionStatus), "STR_RC_LOG_DOCRETENTIONSTATUSUPDATED");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.MarkForPurging), "STR_RC_LOG_DOCRETENTIONMARKEDFORPURGE");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.DocRetentionEvaluate), "STR_RC_LOG_DOCRET_EVALUATE");
            // These four entries use the same resource keys as
            // DocumentProcessAddedReferenceToBriefcase, DocumentProcessAddedToWorkspace,
            // DocumentProcessRemovedFromWorkspace and DocumentProcessCreatedPost in the new map. A
            // row resolves to the same key whichever map matches it.
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.AddedAsRefToBriefcase), "STR_RC_LOG_ADDED_REFERENCE_DOC");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.AddDocToWorkspace), "STR_RC_ADDED_TO_WORKSPACE");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.RemovedFromWorkspace), "STR_RC_REMOVEDFROMWORKSPACE");
            _legacyDocumentActionCodes.Add(Convert.ToInt64(LegacyAction.PostedToDocument), "STR_RC_LOG_ADDEDPOST");

            //New document event map
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentCreated), "STR_RC_LOG_CREATED_DOCUMENT");
            // DocumentPageCopied shares its resource key with the legacy CreatedFromExistingPage
            // entry, and DocumentCreated above shares one with Created. Many new entries reuse
            // legacy keys like this, so such rows give the same result whether the new key or the
            // legacy fallback matched.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentPageCopied), "STR_RC_LOG_CREATED_DOCUMENT_FROMEXISTING");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentDeleted), "STR_RC_LOG_DELETED_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentDeletedUnindexed), "STR_RC_LOG_PURGED_UNINDEXED_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentUndeleted), "STR_RC_UNDELETED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.ListContentsReport), "STR_RC_LOG_LISTCONTENT_REPORT_CREATED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.SearchResultsReport), "STR_RC_LOG_SEARCHRESULTS_REPORT_CREATED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentDestroyedByRIM), "STR_RC_LOG_DESTROYED_BY_RECORDSMANAGEMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.UploadToCIC), "STR_RC_LOG_UPLOADTOCIC");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.ReturnedFromCIC), "STR_RC_LOG_RETURNEDFROMCIC");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.UploadToDocuSign), "STR_RC_LOG_UPLOADTODOCUSIGN");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.ReturnedFromDocuSign), "STR_RC_LOG_RETURNEDFROMDOCUSIGN");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.SentToDocumentSeparation), "STR_UC_DOCSEPARATION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocPacketCreated), "STR_RC_LOG_DOCPACKETCREATED");
            // The four note events resolve to the same keys as the legacy NoteCreated, NoteViewed,
            // NoteDeleted and NoteModified codes.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentNoteCreated), "STR_RC_CREATEDNOTE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentNoteViewed), "STR_RC_VIEWEDNOTE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentNoteDeleted), "STR_RC_DELETEDNOTE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentNoteChanged), "STR_RC_MODIFIEDNOTE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentNoteUnityRetrieved), "STR_RC_LOG_NOTE_RETRIEVED_VIA_UNITY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentAllNotesViewed), "STR_UC_VIEWEDALLNOTES");
            // DocModViewed and, further down, DocModThumbnailViewerDocumentViewed both resolve to
            // STR_RC_VIEWEDDOCUMENT, the same key as legacy Viewed. Only the event values used as
            // keys must differ.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModViewed), "STR_RC_VIEWEDDOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModPrinted), "STR_RC_LOG_PRINTED_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMailed), "STR_RC_LOG_MAILED_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModReindexed), "STR_RC_LOG_REINDEX_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModCheckedOut), "STR_RC_LOG_CHECKED_OUT_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModCheckedIn), "STR_RC_LOG_CHECKED_IN_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModUndoCheckOut), "STR_RC_LOG_CANCELLED_CHECK_OUT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModRevisionCreated), "STR_RC_CREATEDREVISION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModRenditionCreated), "STR_RC_CREATEDRENDITION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModRevisionDeleted), "STR_RC_LOG_DELETED_REVISION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModBurnRedactionBitmaps), "STR_RC_BURNREDACTIONBITMAPS");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModBarCodePageAppended), "STR_RC_LOG_BARCODE_PAGE_APPEND");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModDropPageInto), "STR_RC_LOG_DROPPED_PAGE_INTO_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModDragPageFrom), "STR_RC_LOG_DRAGGED_PAGE_FROM_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModRotationSaved), "STR_RC_DOCUMENTROTATIONSAVED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModAddedPage), "STR_RC_LOG_PAGE_ADDED_TO_DOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModChangedDocumentDate), "STR_RC_LOG_MODIFIED_DOCUMENT_DATE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModChangedFileType), "STR_RC_MODIFIEDDOCUMENTFILETYPE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkUpLayerAdded), "STR_RC_LOG_CREATEDMARKUPLAYER");
            // DocModMarkupLayerModifiedbySessionOwner, added later, maps to this same resource
            // key.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkUpLayerModified), "STR_RC_LOG_MODIFIEDMARKUPLAYER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModProcessPassword), "STR_RC_LOG_DOCUMENTPASSWORD");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModOverwrite), "STR_RC_LOG_DOCUMENTMODIFIED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModAppendImportedImage), "STR_RC_LOG_APPENDEDIMPORTEDIMAGE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModFieldModified), "STR_RC_FIELDMODIFIED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModUnityRetrieved), "STR_RC_LOG_DOCUMENT_RETRIEVED_VIA_UNITY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModThumbnailViewerDocumentViewed), "STR_RC_VIEWEDDOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMailedAsLink), "STR_RC_LOG_MAILED_DOCUMENT_ASLINK");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModScannedMorePages), "STR_RC_LOG_SCANNED_MORE_PAGES");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMovedPage), "STR_RC_LOG_MOVED_PAGE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModThumbnailPrinted), "STR_RC_PRINTED_DOCUMENT_THUMBNAIL");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModBurnRedactionNotes), "STR_RC_BURN_REDACTION_NOTES");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModDocumentPhysicallySigned), "STR_RC_SIGNATURE_ADDED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModAddedPageFromPageData), "STR_RC_ADDPAGETODOCFROMPAGEDATA");
            // DocModReorderedPages shares STR_RC_LOG_MOVED_PAGE with DocModMovedPage above. The
            // returned key alone cannot tell these two events apart.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModReorderedPages), "STR_RC_LOG_MOVED_PAGE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModRescannedPage), "STR_RC_LOG_RESCANNEDPAGE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkedPageRescan), "STR_RC_LOG_MARKEDPAGERESCAN");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkedDocRescan), "STR_RC_LOG_DOCMARKEDRESCAN");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkedForManagerReview), "STR_RC_LOG_DOCMARKEDFORMANAGER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkedForQaReIndex), "STR_RC_LOG_DOCMARKEDFORQAREINDEX");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModDocumentReceivedManagerOK), "STR_RC_LOG_DOCRECEIVEDMANAGEROK");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModDocumentReceivedQaReviewOK), "STR_RC_LOG_DOCRECEIVEDQAREVIEWOK");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkedForAdditionalPages), "STR_RC_MARKEDFORADDITIONALPAGES");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModPageRotated), "STR_RC_PAGEROTATED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModPageFlipped), "STR_RC_PAGEFLIPPED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkupLayerModifiedbySessionOwner), "STR_RC_LOG_MODIFIEDMARKUPLAYER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModAppendImportedImageScan), "STR_RC_LOG_APPENDEDIMPORTEDIMAGESCAN");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModAppendImportedImageSweep), "STR_RC_LOG_APPENDEDIMPORTEDIMAGESWEEP");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModUndoIndexingAction), "STR_RC_UNDO");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModMarkedForQaReview), "STR_RC_LOG_DOCMARKEDFORQAREVIEW");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModRenditionOverwrite), "STR_RC_LOG_RENDITIONOVERWRITTEN");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModUnMarkedPageRescan), "STR_RC_LOG_UNMARKEDPAGERESCAN");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModUnMarkedForAdditionalPagesBefore), "STR_RC_LOG_UNMARKADDITIONALPAGES_BEFORE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModUnMarkedForAdditionalPagesAfter), "STR_RC_LOG_UNMARKADDITIONALPAGES_AFTER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModDocumentIncludedInPacket), "STR_RC_LOG_DOCINCLUDEDINPACKET");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModTextEncodingSaved), "STR_RC_LOG_TEXTENCODINGSAVED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModRenditionDeleted), "STR_RC_LOGX_RENDITIONDELETED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModModifiedInCoauth), "STR_RC_LOG_COAUTHDOCCHANGES");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModIndexedFromIndexQueue), "STR_RC_LOG_INDEXEDDOCUMENT");
            // The index-queue and secondary-index-queue events share one key, and the two re-index
            // events below share another. The returned key does not show which queue a document
            // came from.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModIndexedFromSecondaryIndexQueue), "STR_RC_LOG_INDEXEDDOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModIndexedFromReIndexQueue), "STR_RC_LOG_REINDEXEDDOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocModIndexedFromQaReIndexQueue), "STR_RC_LOG_REINDEXEDDOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocContentAccessed), "STR_RC_LOG_ACCESSEDDOCCONTENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordsViewed), "STR_RC_VIEWEDDOCUMENTKEYWORDS");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordsChanged), "STR_RC_LOG_MODIFIED_DOCUMENTKEYWORDS");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordsUpdateDocType), "STR_RC_LOG_UPDATEDKEYWORD_DOCTYPE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordsUpdateGlobal), "STR_RC_LOG_UPDATEDKEYWORD_GLOBAL");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordDeleted), "STR_RC_DELETEKEYWORD");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordAdded), "STR_RC_ADDKEYWORD");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordUnityRetrieved), "STR_RC_LOG_KEYWORD_RETRIEVED_VIA_UNITY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordSecurityMaskedViewed), "STR_RC_LOG_KEYWORD_SECURITY_MASK_VIEWED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentKeywordsDocumentTypeChangeRequested), "STR_RC_LOGX_KEYWORDS_DOCUMENT_TYPE_CHANGE_REQUESTED_ACTION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRedactionCreated), "STR_RC_LOG_CREATEDREDACTION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessExported), "STR_RC_LOG_EXPORTEDDOCUMENT");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessCutAndPaste), "STR_RC_CUTANDPASTE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessSignatureAdded), "STR_RC_LOG_ADD_DIGITAL_SIGNATURES");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessSignatureDeleted), "STR_RC_LOG_REMOVED_ELECTRONICSIG");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddedToIndexServer), "STR_RC_ADDEDTOINDEXSERVER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddedToVerity), "STR_RC_LOG_ADDED_TO_VERITY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRemovedFromVerity), "STR_RC_LOG_REMOVED_FROM_VERITY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddedOCR), "STR_RC_LOG_DOCUMENT_OCRED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddedReferenceToBriefcase), "STR_RC_LOG_ADDED_REFERENCE_DOC");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddedToWorkspace), "STR_RC_ADDED_TO_WORKSPACE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRemovedFromWorkspace), "STR_RC_REMOVEDFROMWORKSPACE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessCreatedPost), "STR_RC_LOG_ADDEDPOST");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessPagesCopiedNew), "STR_RC_CREATEDDOCUMENTFROMEXISTING");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRemovedFromDocumentRetention), "STR_RC_LOG_REMOVED_FROM_RETENTION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddToDocumentRetention), "STR_RC_LOG_ADDED_TO_RETENTION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDigitalSigMsg), "STR_RC_LOG_DIGITIALSIGS_ACTIVITY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDKTAdminAcknowledge), "STR_RC_LOG_DKT_ADMINACKNOWLEDGE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessVerifyDigitalSig), "STR_RC_DIGITALSIGNATURESTITLE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddTimeStampDigitalSig), "STR_RC_LOG_ADD_TIMESTAMPSIG");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessVerifyTimeStampDigitalSig), "STR_RC_LOG_VERIFY_TIMESTAMPSIG");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessExportTimeStampDigitalSig), "STR_RC_LOG_EXPORTED_TIMESTAMPDOC");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessTimeStampDigitalSigMsg), "STR_RC_LOG_TIMESTAMPSIG_ACTIVITY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDKTRemoveReadRequirement), "STR_RC_LOG_DKT_READINGREQUIREMENTREMOVED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRetentionAdminReindex), "STR_RC_DOCRETREINDEX");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRetentionAdminDelete), "STR_RC_LOG_DOCRETENTIONDELETED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessOutOfTimeStampSigs), "STR_RC_LOG_OUT_OF_TIMESTAMPSIGS");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDefunctOutOfTimeStampSigs), "STR_RC_LOG_OUT_OF_FOLDERTIMESTAMPSIGS");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDataMineView), "STR_RC_LOG_VIEWED_DOCWITHDATAMINING");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDataMineExtract), "STR_RC_LOG_EXTRACTED_DOCWITHDATAMINING");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDataMinePrint), "STR_RC_LOG_PRINTED_DOCWITHDATAMINING");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAutomatedIndex), "STR_RC_LOG_DOCZONALOCR");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessEncryption), "STR_RC_LOG_ENCRYPTING");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddedToCaseForBriefcase), "STR_RC_LOG_DOCUMENTADDTOCASEFORBRIEFCASE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAddedToEnvelope), "STR_RC_LOG_DOC_ADDED_ENVELOPE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRemovedFromEnvelope), "STR_RC_LOG_DOC_REMOVED_ENVELOPE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessAllDocsRemovedFromEnvelope), "STR_RC_LOG_ALL_DOCS_REMOVED_ENVELOPE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessMessageBrokerPublished), "STR_RC_LOG_DOC_PUBLISHED_TO_MSGBROKER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessMessageBrokerResponseCompleted), "STR_RC_LOG_DOC_PROCESSED_FROM_MSGBROKER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessMessageBrokerDataError), "STR_RC_LOG_DOC_DATAERROR_MSGBROKER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessMessageBrokerSystemError), "STR_RC_LOG_DOC_SYSERROR_MSGBROKER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessSavedFileLocally), "STR_RC_LOG_SAVED_FILE_LOCALLY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDocumentRetentionDestroy), "STR_RC_LOG_DOCRET_DESTROY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDocumentRetentionPurge), "STR_RC_LOG_DOCRET_PURGE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessExportToCertifiedRecords), "STR_RC_LOG_DECLARE_CERTIFIED_RECORD");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRemovedFromCaseForBriefcase), "STR_RC_LOG_DOCUMENTREMOVEFROMCASEFORBRIEFCASE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessGenerateCSVFile), "STR_TLOG_DOCSENTTOCSV");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessUpdateRetentionStatus), "STR_RC_LOG_DOCRETENTIONSTATUSUPDATED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessRetentionMarkedForPurge), "STR_RC_LOG_DOCRETENTIONMARKEDFORPURGE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDocumentRetentionEvaluate), "STR_RC_LOG_DOCRET_EVALUATE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessDatabaseRecordCreated), "STR_RC_LOG_DB_RECORD_CREATED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessFileMovedToDiskgroup), "STR_RC_LOG_MOVED_TO_DISKGROUP");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.DocumentProcessS3FileRepaired), "STR_RC_LOG_S3_FILE_REPAIRED");
            // Check21PrintSubCheck uses the same resource key as the legacy PrintSubCheck code
            // (0x080F, 2063).
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.Check21PrintSubCheck), "STR_RC_LOG_PRINT_SUB_CHECK");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.Check21ViewIRD), "STR_RC_LOG_VIEWIRDHISTORY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicalRecordsRepositoryChange), "STR_RC_LOG_CHANGED_REPOSITORY");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicalRecordsLocationChange), "STR_RC_LOG_LOCATIONCHANGED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicalRecordsCheckIn), "STR_RC_LOG_CHECKEDIN_PHYSICALRECORD");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicalRecordsCheckOut), "STR_RC_LOG_CHECKEDOUT_PHYSICALRECORD");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicalRecordsCopyRequest), "STR_RC_LOG_COPIED_PHYSICALRECORD");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicalRecordsCurrentLocationChange), "STR_RC_LOG_CHANGED_CHECKOUT_LOCATION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicalRecordsRequested), "STR_RC_LOG_REQUESTED_PHYSICALRECORD");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.VolumeTrackingLocatorModified), "STR_RC_LOG_LOCATORINFOMODIFIED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.VolumeTrackingLocatorHomeModified), "STR_RC_LOG_CHANGED_HOMELOCATION");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.VolumeTrackingLocatorPatientModified), "STR_RC_LOG_CHANGED_PATIENTINFO");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.VolumeTrackingLocatorChartLinked), "STR_RC_LOG_CHARTLINKED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.VolumeTrackingLocatorChartUnlinked), "STR_RC_LOG_CHARTUNLINKED");

            //Legacy Folder map
            _legacyFolderActionCodes.Add(Convert.ToInt64(LegacyFolderAction.Created), "STR_RC_CREATEDFOLDER");
            // These four entries are keyed 17, 33, 36 and 65, the LegacyFolderAction values. They
            // use the same resource keys as the first four new folder events.
            _legacyFolderActionCodes.Add(Convert.ToInt64(LegacyFolderAction.Viewed), "STR_RC_VIEWEDFOLDER");
            _legacyFolderActionCodes.Add(Convert.ToInt64(LegacyFolderAction.KeywordsViewed), "STR_RC_VIEWEDFOLDERKEYWORDS");
            _legacyFolderActionCodes.Add(Convert.ToInt64(LegacyFolderAction.Deleted), "STR_RC_DELETEDFOLDER");

            //New Folder map
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderCreated), "STR_RC_CREATEDFOLDER");
            // A new folder entry can match only if its value has the 0x20000 bit set, because
            // every folder lookup key is 0x20000 OR-ed with the sub-action. An event without that
            // bit could be added here and never match.
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderViewed), "STR_RC_VIEWEDFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderKeywordsViewed), "STR_RC_VIEWEDFOLDERKEYWORDS");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderDeleted), "STR_RC_DELETEDFOLDER");
            // The _OLD events share resource keys with FolderAddedItem, FolderRemovedItem,
            // FolderManagedAddedDocument and FolderKeywordUpdateFailed further down, so rows
            // written with either code resolve alike. Their event values must still differ, or Add
            // throws.
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderAddedDocument_OLD), "STR_RC_ADDEDITEMTOFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderRemovedDocument_OLD), "STR_RC_REMOVEITEMFROMFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderManagedAddedDocument_OLD), "STR_RC_ADDEDITEMTOMANAGEDFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderChangedKeywords), "STR_RC_MODIFYFOLDERKEYWORDS");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderViewChildren), "STR_RC_VIEWEDFOLDERANDCHILDREN");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderKeywordUpdateFailed_OLD), "STR_RC_FOLDERKEYWORDAUTOUPDATEFAILURE");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderPurge), "STR_RC_PURGEDFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderMove), "STR_RC_MOVEDFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderCopy), "STR_RC_COPIEDFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderKeywordDeleted), "STR_RC_DELETE_FOLDER_KEYWORD");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderKeywordAdded), "STR_RC_ADDED_FOLDER_KEYWORD");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderModifiedDate), "STR_RC_MODIFIED_FOLDER_DATE");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderUndeleted), "STR_RC_UNDELETED_FOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderSealed), "STR_RC_SEALED_FOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderUnsealed), "STR_RC_UNSEALED_FOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderAddedItem), "STR_RC_ADDEDITEMTOFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderRemovedItem), "STR_RC_REMOVEITEMFROMFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderManagedAddedDocument), "STR_RC_ADDEDITEMTOMANAGEDFOLDER");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderKeywordUpdateFailed), "STR_RC_FOLDERKEYWORDAUTOUPDATEFAILURE");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderDeleteOrphan), "STR_RC_FOLDERDELETEORPHAN");
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FolderContentsKeywordsModified), "STR_RC_MODIFIEDFOLDERCONTENTSKW");

            // Handle both old and the new unity event log strings
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.UnityScriptDocumentLogging), "STR_RC_UNITYSCRIPTDOCUMENTLOG");
            // UnityScriptDocumentLogging and UnityScriptNoteLogging go into the document map, so
            // they are found only for rows whose actionnum is not 2.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.UnityScriptNoteLogging), "STR_RC_UNITYSCRIPTNOTELOG");
            // UnityScriptFolderLogging goes into the folder map, so it is found only for rows
            // whose actionnum is 2. A folder row never searches the document maps, and a document
            // row never searches the folder maps.
            _newFolderActionCodes.Add(Convert.ToInt64(TransactionLogEvent.UnityScriptFolderLogging), "STR_RC_UNITYSCRIPTFOLDERLOG");

            // Health Care events
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.IHEXDSDocumentRegistration_ITI42), "STR_RC_DOCUMENTREGISTERED_WITH_XDSREGISTRY");
            // All the health-care events go into the document map, so they resolve only for rows
            // whose actionnum is not 2. Each value must differ from every document-map key added
            // earlier, or the static constructor throws.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.IHEXDSDocumentRetrieval_ITI43), "STR_RC_DOCUMENTRETRIEVED_BY_XDSDOCUMENTCONSUMER");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.IHEXDRDocumentInbound_ITI41), "STR_RC_XDR_DOCUMENTINBOUND");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.IHEXDRDocumentOutbound_ITI41), "STR_RC_XDR_DOCUMENTOUTBOUND");
            // Each of the four FHIR events gets its own resource key. If a row's new key misses,
            // the lookup still falls back to its action column in the legacy map.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FHIRCREATE), "STR_TLOG_FHIR_CREATE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FHIRUPDATE), "STR_TLOG_FHIR_UPDATE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FHIRREAD), "STR_TLOG_FHIR_READ");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.FHIRDELETE), "STR_TLOG_FHIR_DELETE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.EpicFhirCreate), "STR_RC_EPIC_FHIR_CREATE");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.EpicFhirUpdate), "STR_RC_EPIC_FHIR_UPDATE");
            // The three acknowledgment events are the last entries added. After this, the maps are
            // only read.
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicianAcknowledgmentLinked), "STR_TLOG_PHYSACK_LINKED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicianAcknowledgmentUnlinked), "STR_TLOG_PHYSACK_UNLINKED");
            _newDocumentActionCodes.Add(Convert.ToInt64(TransactionLogEvent.PhysicianAcknowledgmentReset), "STR_TLOG_PHYSACK_RESET");
        }
        #endregion

        #region Fields (2) 

        /// <summary>
        /// This is internal state assigned outside this file; nothing here reads or sets it.
        /// </summary>
        internal HistoryType historyType;
        /// <summary>
        /// This value is not taken from the log row. It stays empty until a caller assigns it
        /// through DisplayName.
        /// </summary>
        string _displayName = String.Empty;

        #endregion //Fields

        #region Constructors (1) 
        /// <summary>
        /// Creates an empty history entry, which may represent either a document or a folder history record.
        /// </summary>
        public TransactionLogHistoryEntry()
            : base()
        {
        }

        #endregion //Constructors
        #region Properties (9) 

        /// <summary>
        /// The date that the action occured
        /// </summary>
        public DateTime LogDate
        {
            get
            {
                // Read from the wrapped row on every access. This class keeps no copy and has no
                // setter, so the value follows whatever row the base class holds.
                return this.dataObject.logdate;
            }
        }
        /// <summary>
        /// The hyItemNum of the Item/Folder being logged
        /// </summary>
        public long ItemNum
        {
            get
            {
                // The same column is returned for document and folder rows. ActionStringConstant
                // makes the document-or-folder choice from actionnum, not from this value.
                return this.dataObject.itemnum;
            }
        }

        /// <summary>
        /// The Display Item Number as seen in Document search/Workflow
        /// </summary>
        public String DisplayName
        {
            get
            {
                // Unlike the other properties, this one does not touch the wrapped row, so
                // replacing the row's data leaves the display name as it was.
                return _displayName;
            }
            // Any string is stored as given, including null. The getter only returns the empty
            // string until the first assignment.
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// The text message associated with the log entry.
        /// </summary>
        public System.String Message
        {
            get
            {
                // Passed through as stored in the row. It is separate from the resource key that
                // ActionStringConstant returns, and no formatting is applied here.
                return this.dataObject.tmessage;
            }
        }

        /// <summary>
        /// The legacy code representing the action
        /// </summary>
        public long Action
        {
            // This is the value the legacy fallback maps use, read unchanged from the action
            // column.
            get
            {
                // For rows with actionnum 2, this number is matched against the folder codes 17,
                // 33, 36 and 65. For all other rows it is matched against the LegacyAction codes,
                // and in both cases only after the new-style key misses.
                return this.dataObject.action;
            }
        }

        /// <summary>
        /// The 4.0 code representing the action
        /// </summary>
        public long ActionNum
        {
            // This is the category half of the new-style key. A value of 2 makes
            // ActionStringConstant use the folder maps.
            get
            {
                // For example, DocSys 1 contributes 0x10000 to the lookup key, so with sub-action
                // 5 the key is 65541. ActionStringConstant reads the same row column directly, so
                // it and this property see the same value.
                return this.dataObject.actionnum;
            }
        }

        /// <summary>
        /// Get the resource String constant equivelent for this action
        /// </summary>
        public string ActionStringConstant
        {
            // The returned value is a resource key, not display text. Callers are expected to look
            // it up in the string resources.
            get
            {
                // TryGetValue sets returnString to null on a miss. That is why each miss moves on
                // to the next map instead of returning, and why the final fallback assigns the
                // unknown key explicitly.
                string returnString;

                // The key is built as (actionnum << 16) | subactionnum, so the category fills the
                // upper bits and the sub-action the lower 16. For example, actionnum 4 and
                // subactionnum 3 give 0x40003, which is 262147. A subactionnum of 65536 or more
                // would spill into the category bits and could match a different entry. Only
                // category 2 (FolderSys) takes the folder maps; every other value, including 0 or
                // an unknown category, is looked up as a document action.
                if (this.dataObject.actionnum != (long)TransactionActionCategory.FolderSys)
                {
                    //New action
                    Int64 actionLookup = ((long)this.dataObject.actionnum << 16);
                    // For example, actionnum 1 and subactionnum 7 give 0x10007 (65543). If no new
                    // document entry equals 65543, the action column is tried next. An action of
                    // 1025 (Print) then yields STR_RC_LOG_PRINTED_DOCUMENT, and an action found in
                    // neither map yields STR_RC_UNKNOWNACTION.
                    actionLookup |= this.dataObject.subactionnum;
                    // The legacy fallback ignores actionnum and subactionnum entirely and uses
                    // only the action column.
                    if (!_newDocumentActionCodes.TryGetValue(actionLookup, out returnString))
                        if (!_legacyDocumentActionCodes.TryGetValue(this.dataObject.action, out returnString))
                            returnString = "STR_RC_UNKNOWNACTION";
                }
                else
                {
                    //New Folder Action
                    Int64 actionLookup = ((long)this.dataObject.actionnum << 16);
                    // Every key here has the form 0x20000 | subactionnum, so subactionnum 3 gives
                    // 0x20003 (131075). On a miss, the action column is tried against the legacy
                    // folder codes, so an action of 33 yields STR_RC_VIEWEDFOLDER.
                    actionLookup |= this.dataObject.subactionnum;
                    // A folder row that matches neither folder map gets the same unknown key as a
                    // document row. It is never retried against the document maps.
                    if (!_newFolderActionCodes.TryGetValue(actionLookup, out returnString))
                        if (!_legacyFolderActionCodes.TryGetValue(this.dataObject.action, out returnString))
                            returnString = "STR_RC_UNKNOWNACTION";
                }

                // Every map value added in the static constructor is a non-null literal, and every
                // path ends in either a map hit or the unknown key. The result is therefore never
                // null.
                return returnString;
            }
        }


        /// <summary>
        /// The HyUserNum of the user that performed the action
        /// </summary>
        public long UserID
        {
            get
            {
                // Returned as the raw user number from the row. This class does not resolve it to
                // a name.
                return this.dataObject.usernum;
            }
        }

        /// <summary>
        /// ExtraInfo1
        /// </summary>
        public long ExtraInfo1
        {
            get
            {
                // Passed through unchanged from the row. Nothing in this class interprets it, and
                // ActionStringConstant does not use it.
                return this.dataObject.extrainfo1;
            }
        }
        #endregion //Properties
    }
}
