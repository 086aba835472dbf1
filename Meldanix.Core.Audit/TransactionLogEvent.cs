/*
 * Defines the numeric codes stored for transaction audit events, each a long in which value >> 16
 * gives the category and value & 0xFFFF gives the event within it. Each category opens with a
 * member whose event part is 0, naming the category as a whole, and its events count up from 1.
 * Since the number, not the name, is what gets stored, a member's category is decided by its value
 * alone, whatever prefix its name carries. New events take the next unused low part in their
 * category.
 */
namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Constants for TRANSACTION Audit Log event IDs which should be used when
    /// putting new transaction Log data.
    /// The defined values of this enum should not be changed, since this
    /// value is stored in the audit store. If changing the value is required,
    /// an AS upgrade must be performed.
    /// </summary>
    public enum TransactionLogEvent : long
    {
        /// <summary>
        /// Same layout as the config events: the category is the high part (value &gt;&gt; 16) and
        /// the event is the low 16 bits. DocumentAction = 1 &lt;&lt; 16, and DocumentDeleted =
        /// 65536 + 3. Members marked DEPRECATED keep their numbers, because stored records still
        /// refer to them.
        /// </summary>
        DocumentAction = 65536,
        /// <summary>
        /// 65537 = (1 &lt;&lt; 16) + 1, so it splits into category 1, event 1. With 16 bits for the
        /// event part, a category holds at most 65535 events before its values would run into the
        /// next category.
        /// </summary>
        DocumentCreated = 65537,
        DocumentPageCopied = 65538, /*DEPRECATED*/
        DocumentDeleted = 65539,
        DocumentDeletedUnindexed = 65540,
        DocumentUndeleted = 65541,
        ListContentsReport = 65542,
        SearchResultsReport = 65543,
        DocumentDestroyedByRIM = 65544,
        UploadToCIC = 65545,
        ReturnedFromCIC = 65546,
        UploadToDocuSign = 65547,
        ReturnedFromDocuSign = 65548,
        SentToDocumentSeparation = 65549,
        /// <summary>
        /// 65550 = 65536 + 14 is the highest event in category 1, so the next document event would
        /// take 65551.
        /// </summary>
        DocPacketCreated = 65550,

        /// <summary>
        /// Category 2. The _OLD members and their newer replacements, such as
        /// FolderManagedAddedDocument at 131094, carry different numbers, so old and new records
        /// stay distinguishable.
        /// </summary>
        FolderAction = 131072,
        /// <summary>
        /// 131073 = (2 &lt;&lt; 16) + 1, the first event of category 2; the folder events then run
        /// on without gaps up to event 25.
        /// </summary>
        FolderCreated = 131073,
        FolderViewed = 131074,
        FolderKeywordsViewed = 131075,
        FolderDeleted = 131076,
        FolderAddedDocument_OLD = 131077, /*DEPRECATED*/
        FolderRemovedDocument_OLD = 131078, /*DEPRECATED*/
        FolderManagedAddedDocument_OLD = 131079,  /*DEPRECATED*/
        FolderChangedKeywords = 131080,
        FolderViewChildren = 131081,
        FolderKeywordUpdateFailed_OLD = 131082, /*DEPRECATED*/
        FolderPurge = 131083,
        FolderMove = 131084,
        FolderCopy = 131085,
        FolderKeywordDeleted = 131086,
        FolderKeywordAdded = 131087,
        FolderModifiedDate = 131088,
        FolderUndeleted = 131089,
        FolderSealed = 131090,
        FolderUnsealed = 131091,
        FolderAddedItem = 131092,
        FolderRemovedItem = 131093,
        FolderManagedAddedDocument = 131094,
        FolderKeywordUpdateFailed = 131095,
        FolderDeleteOrphan = 131096,
        /// <summary>
        /// 131097 = 131072 + 25, the highest folder event; a new folder event would take 131098.
        /// </summary>
        FolderContentsKeywordsModified = 131097,

        /// <summary>
        /// 196608 = 3 &lt;&lt; 16, so 196608 &gt;&gt; 16 = 3 and 196608 &amp; 0xFFFF = 0: the
        /// category-3 base, with no event part.
        /// </summary>
        DocumentNoteAction = 196608,
        DocumentNoteCreated = 196609,
        DocumentNoteViewed = 196610,
        DocumentNoteDeleted = 196611,
        DocumentNoteChanged = 196612,
        DocumentNoteUnityRetrieved = 196613,
        /// <summary>
        /// 196614 = 196608 + 6, the highest note event in category 3.
        /// </summary>
        DocumentAllNotesViewed = 196614,

        /// <summary>
        /// Category 4 = 262144. Not every offset is used: 262176, 262196 and 262197 are absent.
        /// Values are stored, so new events take numbers after 262211 instead of reusing these.
        /// </summary>
        DocModAction = 262144,
        DocModViewed = 262145,
        DocModPrinted = 262146,
        DocModMailed = 262147,
        DocModReindexed = 262148,
        DocModCheckedOut = 262149,
        DocModCheckedIn = 262150,
        DocModUndoCheckOut = 262151,
        DocModRevisionCreated = 262152,
        DocModRenditionCreated = 262153,
        DocModRevisionDeleted = 262154, /*DEPRECATED*/
        DocModBurnRedactionBitmaps = 262155, /*DEPRECATED*/
        DocModBarCodePageAppended = 262156,
        DocModDropPageInto = 262157,
        DocModDragPageFrom = 262158,
        DocModRotationSaved = 262159,
        DocModAddedPage = 262160,
        DocModChangedDocumentDate = 262161,
        DocModChangedFileType = 262162,
        DocModProcessPassword = 262163,
        DocModMarkUpLayerAdded = 262164, /*DEPRECATED*/
        DocModMarkUpLayerModified = 262165,
        DocModOverwrite = 262166,
        DocModAppendImportedImage = 262167, /*DEPRECATED*/
        DocModFieldModified = 262168,
        DocModUnityRetrieved = 262169,
        DocModThumbnailViewerDocumentViewed = 262170,
        DocModBarCodeDocumentAppended = 262171, /*DEPRECATED*/
        DocModMailedAsLink = 262172,
        DocModScannedMorePages = 262173,
        DocModMovedPage = 262174,
        DocModThumbnailPrinted = 262175,
        DocModBurnRedactionNotes = 262177, /*DEPRECATED*/
        DocModAddedPageFromPageData = 262178,
        DocModDocumentPhysicallySigned = 262179,
        DocModReorderedPages = 262180,
        DocModRescannedPage = 262181,
        DocModMarkedPageRescan = 262182,
        DocModMarkedDocRescan = 262183,
        DocModMarkedForManagerReview = 262184,
        DocModMarkedForQaReIndex = 262185,
        DocModDocumentReceivedManagerOK = 262186,
        DocModDocumentReceivedQaReviewOK = 262187,
        DocModMarkedForAdditionalPages = 262188,
        DocModPageRotated = 262189,
        DocModPageFlipped = 262190,
        DocModMarkupLayerModifiedbySessionOwner = 262191,
        DocModAppendImportedImageSweep = 262192,
        DocModAppendImportedImageScan = 262193,
        DocModUndoIndexingAction = 262194,
        DocModMarkedForQaReview = 262195,
        DocModRenditionOverwrite = 262198,
        DocModUnMarkedPageRescan = 262199,
        DocModUnMarkedForAdditionalPagesBefore = 262200,
        DocModUnMarkedForAdditionalPagesAfter = 262201,
        DocModDocumentIncludedInPacket = 262202,
        DocModGeolocationAdded = 262203,
        DocModTextEncodingSaved = 262204,
        DocModRenditionDeleted = 262205,
        DocModModifiedInCoauth = 262206,
        DocModIndexedFromIndexQueue = 262207,
        DocModIndexedFromReIndexQueue = 262208,
        DocModIndexedFromQaReIndexQueue = 262209,
        DocModIndexedFromSecondaryIndexQueue = 262210,
        /// <summary>
        /// 262211 = 262144 + 67, so this member belongs to category 4 by its value even though its
        /// name lacks the DocMod prefix of its neighbours.
        /// </summary>
        DocContentAccessed = 262211,

        /// <summary>
        /// 327680 = 5 &lt;&lt; 16, the base of category 5; its events run from 327681 to 327689
        /// without gaps.
        /// </summary>
        DocumentKeywordAction = 327680,
        DocumentKeywordsViewed = 327681,
        DocumentKeywordsChanged = 327682,
        DocumentKeywordsUpdateDocType = 327683,
        DocumentKeywordsUpdateGlobal = 327684,
        DocumentKeywordDeleted = 327685,
        DocumentKeywordAdded = 327686,
        DocumentKeywordUnityRetrieved = 327687,
        DocumentKeywordSecurityMaskedViewed = 327688,
        /// <summary>
        /// 327689 = 327680 + 9, the highest keyword event in category 5.
        /// </summary>
        DocumentKeywordsDocumentTypeChangeRequested = 327689,

        /// <summary>
        /// Category 6 = 393216. Offsets 393254 and 393255 are not used.
        /// </summary>
        DocumentProcessAction = 393216,
        DocumentProcessRedactionCreated = 393217, /*DEPRECATED*/
        DocumentProcessExported = 393218,
        DocumentProcessCutAndPaste = 393219, /*DEPRECATED*/
        DocumentProcessSignatureAdded = 393220, /*DEPRECATED*/
        DocumentProcessSignatureDeleted = 393221, /*DEPRECATED*/
        DocumentProcessAddedToIndexServer = 393222, /*DEPRECATED*/
        DocumentProcessAddedToVerity = 393223, /*DEPRECATED*/
        DocumentProcessRemovedFromVerity = 393224, /*DEPRECATED*/
        DocumentProcessAddedOCR = 393225, /*DEPRECATED*/
        DocumentProcessAddedReferenceToBriefcase = 393226,
        DocumentProcessAddedToWorkspace = 393227,
        DocumentProcessRemovedFromWorkspace = 393228,
        DocumentProcessCreatedPost = 393229,
        DocumentProcessPagesCopiedNew = 393230,
        DocumentProcessRemovedFromDocumentRetention = 393231,
        DocumentProcessAddToDocumentRetention = 393232,
        DocumentProcessDigitalSigMsg = 393233,
        DocumentProcessDKTAdminAcknowledge = 393234,
        DocumentProcessVerifyDigitalSig = 393235,
        DocumentProcessAddTimeStampDigitalSig = 393236,
        DocumentProcessVerifyTimeStampDigitalSig = 393237,
        DocumentProcessExportTimeStampDigitalSig = 393238,
        DocumentProcessTimeStampDigitalSigMsg = 393239,
        DocumentProcessDKTRemoveReadRequirement = 393240,
        DocumentProcessRetentionAdminReindex = 393241,
        DocumentProcessRetentionAdminDelete = 393242,
        DocumentProcessOutOfTimeStampSigs = 393243,
        DocumentProcessDefunctOutOfTimeStampSigs = 393244,
        DocumentProcessDataMineView = 393245,
        DocumentProcessDataMineExtract = 393246,
        DocumentProcessDataMinePrint = 393247,
        DocumentProcessAutomatedIndex = 393248,
        DocumentProcessEncryption = 393249,
        DocumentProcessAddedToCaseForBriefcase = 393250,
        DocumentProcessAddedToEnvelope = 393251,
        DocumentProcessRemovedFromEnvelope = 393252,
        DocumentProcessAllDocsRemovedFromEnvelope = 393253,
        /// <summary>
        /// 393256 = 393216 + 40; these four message broker events take category-6 events 40 to 43
        /// in a row.
        /// </summary>
        DocumentProcessMessageBrokerPublished = 393256,
        DocumentProcessMessageBrokerResponseCompleted = 393257,
        DocumentProcessMessageBrokerDataError = 393258,
        DocumentProcessMessageBrokerSystemError = 393259,
        DocumentProcessSavedFileLocally = 393260,
        DocumentProcessDocumentRetentionDestroy = 393261,
        DocumentProcessDocumentRetentionPurge = 393262,
        DocumentProcessExportToCertifiedRecords = 393263,
        DocumentProcessRemovedFromCaseForBriefcase = 393264,
        DocumentProcessGenerateCSVFile = 393265,
        DocumentProcessUpdateRetentionStatus = 393266,
        DocumentProcessRetentionMarkedForPurge = 393267,
        DocumentProcessDocumentRetentionEvaluate = 393268,
        DocumentProcessDatabaseRecordCreated = 393269,
        DocumentProcessFileMovedToDiskgroup = 393270,
        /// <summary>
        /// 393271 = 393216 + 55, the highest event in category 6, so a new one would take 393272.
        /// </summary>
        DocumentProcessS3FileRepaired = 393271,

        /// <summary>
        /// Categories 7 to 15 follow as n &lt;&lt; 16, for example 15 &lt;&lt; 16 = 983040 for
        /// FHIRLogging.
        /// </summary>
        Check21 = 458752,
        /// <summary>
        /// 458753 = (7 &lt;&lt; 16) + 1, the first event of category 7.
        /// </summary>
        Check21PrintSubCheck = 458753,
        /// <summary>
        /// Even as a deprecated member, 458754 keeps event 2 of category 7 taken, so the next event
        /// there would be 458755.
        /// </summary>
        Check21ViewIRD = 458754, /*DEPRECATED*/

        /// <summary>
        /// 524288 = 8 &lt;&lt; 16, the base of category 8, with events 1 to 7 following.
        /// </summary>
        PhysicalRecordsManagement = 524288,
        PhysicalRecordsRepositoryChange = 524289,
        PhysicalRecordsLocationChange = 524290,
        PhysicalRecordsCheckIn = 524291,
        PhysicalRecordsCheckOut = 524292,
        PhysicalRecordsCopyRequest = 524293,
        PhysicalRecordsCurrentLocationChange = 524294,
        PhysicalRecordsRequested = 524295,

        /// <summary>
        /// 589824 = 9 &lt;&lt; 16, the base of category 9.
        /// </summary>
        VolumeTracking = 589824,
        VolumeTrackingLocatorModified = 589825,
        VolumeTrackingLocatorHomeModified = 589826, /*DEPRECATED - replaced with ChartLocator*/
        VolumeTrackingLocatorPatientModified  = 589827, /*DEPRECATED - replaced with ChartLocator*/
        VolumeTrackingLocatorChartLinked = 589828,
        /// <summary>
        /// 589829 = 589824 + 5; the deprecated events 2 and 3 before it keep their numbers, so the
        /// chart link events stay at 4 and 5.
        /// </summary>
        VolumeTrackingLocatorChartUnlinked = 589829,

        /// <summary>
        /// 655360 = 10 &lt;&lt; 16, the base of category 10, whose events run to 655374 = 655360 +
        /// 14.
        /// </summary>
        BriefcaseLogging = 655360,
        BriefcaseDocumentTakenOffline = 655361,
        BriefcaseDocumentRemovedFromOffline = 655362,
        BriefcaseDocumentUpdated = 655363, /*DEPRECATED*/
        BriefcaseDocumentCreatedNew = 655364,
        BriefcaseSyncStarted = 655365,
        BriefcaseSyncCompleted = 655366,
        BriefcaseSyncFailed = 655367,
        BriefcaseDocumentNoteAdded = 655368,
        BriefcaseDocumentNoteRemoved = 655369,
        BriefcaseDocumentNoteModified = 655370,
        BriefcaseDocumentNotesChanged = 655371,
        BriefcaseDocumentKeywordsModified = 655372,
        BriefcaseFieldApplicationLocked = 655373,
        BriefcaseFieldApplicationKeysetDataSynced = 655374,

        /// <summary>
        /// 720896 = 11 &lt;&lt; 16, the base of category 11, with events 1 to 3.
        /// </summary>
        UnityScriptLogging = 720896,
        UnityScriptDocumentLogging = 720897,
        UnityScriptNoteLogging = 720898,
        UnityScriptFolderLogging = 720899,

        /// <summary>
        /// 786432 = 12 &lt;&lt; 16, the base of category 12, with events 1 to 5.
        /// </summary>
        MobileOnBaseLogging = 786432,
        MobileOnBaseSyncNewDocument = 786433,
        MobileOnBaseSyncNewNote = 786434,
        MobileOnBaseSyncUpModifiedNote = 786435,
        MobileOnBaseUpdateNoteProperties = 786436,
        MobileOnBaseSyncUpDeletedNote = 786437,

        /// <summary>
        /// 851968 = 13 &lt;&lt; 16; this category has a single event, 851969.
        /// </summary>
        ScanStep = 851968,
        ScanStepEISExport = 851969,

        /// <summary>
        /// 917504 = 14 &lt;&lt; 16, the base of category 14; two members here share a suffix but
        /// carry distinct values, 917507 and 917508, so they remain separate stored events.
        /// </summary>
        IHELogging = 917504,
        IHEXDSDocumentRegistration_ITI42 = 917505,
        IHEXDSDocumentRetrieval_ITI43 = 917506,
        IHEXDRDocumentOutbound_ITI41 = 917507,
        IHEXDRDocumentInbound_ITI41 = 917508,

        FHIRLogging = 983040,
        FHIRCREATE = 983041,
        FHIRUPDATE = 983042,
        FHIRREAD = 983043,
        /// <summary>
        /// 983044 = 983040 + 4, the highest event in category 15.
        /// </summary>
        FHIRDELETE = 983044,

        /// <summary>
        /// The categories stop being consecutive here. 1048576 = 16 &lt;&lt; 16 and 2097152 = 32
        /// &lt;&lt; 16. The category number still comes from value &gt;&gt; 16.
        /// </summary>
        EpicFhirNotificationLogging = 1048576,
        /// <summary>
        /// 1048577 = (16 &lt;&lt; 16) + 1, so value &gt;&gt; 16 = 16 for both events in this
        /// category.
        /// </summary>
        EpicFhirUpdate = 1048577,
        EpicFhirCreate = 1048578,

        /// <summary>
        /// 2097152 &gt;&gt; 16 = 32, so categories 17 to 31 have no members; a value in that range
        /// would match no member when cast to this enum.
        /// </summary>
        PhysicianAcknowledgmentLogging = 2097152,
        PhysicianAcknowledgmentLinked = 2097153,
        PhysicianAcknowledgmentUnlinked = 2097154,
        PhysicianAcknowledgmentReset = 2097155,
        /// <summary>
        /// 2097156 = 2097152 + 4 sits in category 32 by value, beside the acknowledgment events,
        /// although its name speaks of packets.
        /// </summary>
        AuditDocPacketCreationCompleted = 2097156,
        /// <summary>
        /// 2097157 = 2097152 + 5 is a different stored number from DocModDocumentIncludedInPacket
        /// (262202, category 4), so the two are told apart in stored records despite their similar
        /// names.
        /// </summary>
        AuditDocumentIncludedinPacket = 2097157,
    }
}
