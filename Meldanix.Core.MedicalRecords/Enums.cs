using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;using Meldanix.Common.Core.Healthcare;using Meldanix.Common.MedicalRecords;using System;
namespace Meldanix.Core.MedicalRecords {



    #region AccessRequestStatus
    /// <summary>
    /// status of an access request
    /// </summary>
    public enum AccessRequestStatus {

        /// <summary>
        /// Pending review by a chart manager
        /// </summary>
        Pending = 1,

        /// <summary>
        /// access approved by manager and ready to be used
        /// </summary>
        Approved = 2,

        /// <summary>
        /// request has been rejected by a manager
        /// </summary>
        Rejected = 3
    }
    #endregion

    #region AccessRequestType
    /// <summary>
    /// Access requestType types
    /// </summary>
    public enum AccessRequestType {
        Chart = 1,
        Record = 2,
    }
    #endregion

    public enum AnalysisStatus {
        NotAnalyzed = 1,
        InProgress = 2,
        Completed = 3,
        NotProcessed = 4,
    }

    #region eAssignedFilter
    public enum AssignedFilter {
        /// <summary>
        /// No filtering applied. 
        /// </summary>
        None = 0,

        /// <summary>
        /// Checkbox 1) Records Unassigned 2) Records assinged to logged in physician
        /// </summary>
        NotAssignedOrAssignedToUser = 1,

        /// <summary>
        /// radio button Assigned 
        /// </summary>
        AssignedToUser = 2,

        /// <summary>
        /// radio button Unassigned
        /// </summary>
        NotAssigned = 3,
    }
    #endregion

    #region ChartAccessRequestType
    public enum ChartAccessRequestType {

        /// <summary>
        /// Regular chart access request type
        /// </summary>
        Regular = 0,

        /// <summary>
        /// Emergency chart access request type
        /// </summary>
        Emergency = 1,
    }
    #endregion

    #region ChartAnalysisStatus
    /// <summary>
    /// Values are stored in the database. QA states are the matching base state plus 100, for
    /// example Coding 2 and QACoding 102; preanalysis states are negatives of their base
    /// counterparts.
    /// </summary>
    public enum ChartAnalysisStatus : int { //update the database if this enum changes 
        PreanalysisCompleted = -40,
        PreanalysisPostCompletion = -24,
        PreanalysisCompletion = -22,

        Undefined = 0,

        Coding = 2,
        PostCoding = 6,
        CodingCompleted = 8,

        Analysis = 12,
        PostAnalysis = 16,
        AnalysisCompleted = 18,

        ChartCompletion = 22,
        PostChartCompletion = 24,

        Reanalysis = 32,
        ReanalysisInProgress = 33,
        PostReanalysis = 34,
        ReanalysisComplete = 40,

        Closed = 50,

        QACoding = 102,
        QAPostCoding = 106,
        QACodingCompleted = 108,

        QAAnalysis = 112,
        QAPostAnalysis = 116,
        QAAnalysisCompleted = 118,

        QAReanalysis = 132,
        QAPostReanalysis = 134,
        QAReanalysisCompleted = 138,
        AnalysisInProgress = 139,
        DischargedInAnalysis = 140,
        OnHoldByAnalyst = 141,
    }
    #endregion

    #region ChartChangeHistoryType
    public enum ChartChangeHistoryType {
        AnalystChange = 1,
        AdmittingPhysicianChange = 2,
        AttendingPhysicianChange = 3,
        ReanalystChange = 4,
        CoderChange = 5
    }
    #endregion

    /// <summary>
    /// Bit flags; combine with bitwise OR and test bits rather than comparing for equality.
    /// </summary>
    [Flags]
    internal enum ChartDeficiencyFlags {
      None = 0,
      /// <summary>When a deficiency is created from the Analysis Server RES, it will have this flag value
	    /// set. This is used to determine which deficiencies should be deleted when the chart gets cleared.
	    /// In addition, these deficiencies cannot be modified through the UI.
	    /// </summary>
      AnalysisServerGenerated = 1
    }

    public enum ChartNoteStatus {
        Active = 0,

        Completed = 1,

    }

    #region ChartQueueType
    /// <summary>
    /// QA queues are defined as 100 plus the base queue, so QACoding is 101, QAAnalysis 102 and
    /// QAReanalysis 104; there is no QA completion queue.
    /// </summary>
    public enum ChartQueueType {
        Coding = 1,
        Analysis = 2,
        Completion = 3,
        Reanalysis = 4,

        QACoding = 100 + ChartQueueType.Coding,
        QAAnalysis = 100 + ChartQueueType.Analysis,
        QAReanalysis = 100 + ChartQueueType.Reanalysis
    }
    #endregion

    #region ChartSearchFieldEnableType
    public enum ChartSearchFieldEnableType {

        /// <summary>
        /// Feild is disabled
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Field is enabled
        /// </summary>
        Enabled = 1
    }
    #endregion

    #region ChartStatus

    /// <summary>
    /// Different statuses that a chart can be in
    /// Update DB and lightning mrcharts.ChartStatus_List
    /// </summary>
    public enum ChartStatus {

        /// <summary>
        /// not sure of the status
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// waiting for an eform/web response to be completed
        /// </summary>
        NeedsEForm = 1,

        /// <summary>
        /// new chart that needs to be reviewed
        /// </summary>
        NeedsReview = 5,

        /// <summary>
        /// chart is currently being coded
        /// </summary>
        InCoding = 10,

        /// <summary>
        /// chart is currently being analyzed
        /// </summary>
        InAnalysis = 20,

        /// <summary>
        /// chart is open for physician review
        /// </summary>
        Open = 30,

        /// <summary>
        /// chart is discharged and still going thru the analysis process
        /// </summary>
        Inactive = 40,

        /// <summary>
        /// Clock has been stopped without required analysis/coding having been completed.
        /// </summary>
        StalledUnknown = 50,

        /// <summary>
        /// Clock has been stopped due to coding incomplete internally
        /// </summary>
        StalledCoding = 60,

        /// <summary>
        /// Clock has been stopped due to analysis incomplete internally
        /// </summary>
        StalledAnalysis = 70,

        /// <summary>
        /// admin set this chart to coding closed
        /// </summary>
        AdminOverrideCoding = 80,

        /// <summary>
        /// admin set this chart to analysis closed
        /// </summary>
        AdminOverrideAnalysis = 90,

        /// <summary>
        /// chart is closed and doesn't need any more analysis/coding
        /// </summary>
        Closed = 100,
        AnalysesInProgress = 101,
        AnalysesInProgressWithEmails = 102,
        CHART_ANALYZED = 103,
        CHART_CLOSED = 104,
        CHART_COLLECTED = 105,
        CHART_COLLECTED_PURGED = 106,
        CHART_QA_ANALYSIS = 107,
        CHART_QA_CODING = 108,
        CHART_QA_REANALYSIS = 109,
        CHART_REANALYSIS_INCOMPLETE = 110,
        CHART_REANALYZED = 111,
        CodeCompleted = 112,
        CodeReviewCompleted = 113,
        Coded = 114,
        Coding = 115,
        CodingCompleted = 116,
        CodingCompletedInactive = 117,
        Complete_Chart = 118,
        DELINQUENT_CHART = 119,
        Dischargeable = 120,
        Discharged = 121,
        ExportedUserChanged = 122,
        PhysicianQA = 123,
        PhysicianReanalysis = 124,
        QA = 125,
        QAReanalysis = 126,
        ReanalysisNeeded = 127,
        ReanalyzeRequired = 128,
        ReanalyzedRequiredInactive = 129,
        Unspecified = 130,
    }
    #endregion

    #region ChartlessDocumentSearchField

    /// <summary>
    /// Different fields that can be searched for on a chartless document
    /// </summary>
    public enum ChartlessDocumentSearchField {
        /// <summary>
        /// Members have no explicit values, so they number from 0 in declaration order; inserting
        /// or reordering changes every later value.
        /// </summary>
        ChartNumber,
        MRN,

        LastName,
        FirstName,
        SSN,
        MPI,

        DischargeDateFirst,
        DischargeDateLast,
        AdmitDateFirst,
        AdmitDateLast,
        FacilityID,
        FacilityFilterID,
        AdmitTypeID,
        DepartmentID,

        DocumentTypeID,
        DocumentDateFirst,
        DocumentDateLast
    }
    #endregion
    #region eCodingPriority
    /// <summary>
    /// describes the Coding Priority a chart has when it enters the Coding Queue
    /// </summary>
    public enum CodingPriority {

        /// <summary>
        /// Normal chart entering Coding Queue
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Chart that is high priority entering coding queue
        /// </summary>
        High = 1,
    }
    #endregion

    #region ConfidentialityFilterType
    /// <summary>
    /// Different values for confidentiality filtering on queues and searches
    /// </summary>
    public enum ConfidentialityFilterType {

        /// <summary>
        /// Filters are exclusive or document confidentiality codes
        /// </summary>
        Documents = 0,

        /// <summary>
        /// Filters are exclusive or patient and chart confidential codes
        /// </summary>
        PatientsandCharts = 1,

        /// <summary>
        /// Covers all three scopes at once, beyond the two single-scope values above.
        /// </summary>
        PatientsChartsandDocuments = 2
    }
    #endregion

    #region CoverForByOthers
    internal enum CoverForByOthers {
        No = 0,
        Yes = 1
    }
    #endregion

    #region CoverType
    internal enum CoverType {

        /// <summary>
        /// -1 means no cover, so 0 already grants full completion; never treat 0 as the empty
        /// value.
        /// </summary>
        None = -1,

        FullCompletion = 0,

        LimitedCompletion = 1,

        ViewOnly = 2
    }
    #endregion

    #region DelinquentType
    internal enum DelinquentType {
        NotDelinquent = 0, Delinquent = 1
    }
    #endregion

    /// <summary>
    /// Bit flags; each member must stay a distinct power of two.
    /// </summary>
    [Flags]
    internal enum DocumentDeficiencyFlags : int { //DO NOT SET THESE MANUALLY. DEFICIENCY.DLL HANDLES THIS. THEY ARE SET IN DEFICIENCY CACHE.
        None = 0,

        /// <summary>
        /// used in the Deficiency object and is a timestamp in S2006 format that indicates when HL7
        /// for this deficiency is sent out.  it's used externally for reporting (cc) and internally to time when the deficiency is acted upon
        /// </summary>
        HL7MessageSent = 1,

        /// <summary>
        /// this flag indicates that we need to apply a skip burn and if any HL7s need to be skipped down the line to other systems BEFORE a HL7 is sent out.
        /// this flag is set in the Analysis clients (integration), that we need to do further processing and is then ignored by all other systems as it only needs to be acted upn once.
        /// </summary>
        SkipsBurning = 2,

        /// <summary>
        /// indicates that this deficiency is specifically a Physician Query and where needed is denormalized and check against the DoctorQueryLog to know if the deficiency is old (but open) or new 
        /// </summary>
        PhysicianQuery = 4,

        /// <summary>
        /// indicates that this deficiency is an Advanced Text Edit transcription deficiency. Text edit transcription deficiencies not marked with this
	    /// flag are considered to be basic text edit transcription deficiencies, which are generally reviewed solely by a member of transcription.
	    /// <para>See Deficiency.IsAdvancedTextEditTranscriptionDeficiency for usage</para>
        /// </summary>
        AdvancedTextEditTranscription = 8,
        /// <summary>
        /// indicates that this deficiency wants to ensure images of its 'missing' documents are burned
        /// for exchangeTypes 'PHYSICIAN SIGNATURE ' 'STAT DEFICIENCY' etc.        	
        /// when the chart is sent externally. this flag is not valid for exchangeTypes 
        /// such as INCOMPLETE , PHYSICIAN QUERY who do not want all the source docs referenced in the deficiency for burning
        /// </summary>
        CreateBurnImageOnly = 16,
    }
    #region DropDownOptionType
    /// <summary>
    /// Various drop down options to be included in a drop down list...
    /// </summary>
    public enum DropDownOptionType {

        /// <summary>
        /// "Unassigned"
        /// </summary>
        Unassigned = -4,

        /// <summary>
        /// "Assigned"
        /// </summary>
        Assigned = -3,

        /// <summary>
        /// "All"
        /// </summary>
        All = -2,

        /// <summary>
        /// "Select"
        /// </summary>
        Select = -1
    }
    #endregion

    public enum EpicSD4ESortType {
        None,
        PhysicianIDAlpha,
        PhysicianIDNumeric,
        SignatureName,
    }


    /// <summary>
    /// Flags the modify the behavior of SyncDeficiencies.
    /// <para>If no flags are set, the default behavior will be to sync document deficiencies
    /// and chart deficiencies. Set SyncDeficiencies to sync all deficiencies owned by this
    /// session.</para>
    /// </summary>
    [Flags]
    public enum ExternalChartDeficiencyTypeFlags {
        [Obsolete("Deprecated Flag. Option no longer exists.", false)]
        SyncDeficiencies = 1
    }


    /// <summary>
    /// these are used to define individual properties of what an HL7 message should do.
    /// GLOSSARY: 
    ///  BURN = download/save documents 
    ///  INCLUDE = understands what to do with/index into a medical chart, aka accepted/not_accepted
    /// </summary>
    [Flags]
    internal enum HL7Flag {
        /// <summary>
        /// by default HL7 messages BURN and INCLUDE DOCUMENTS.
        /// this flag allows us to modify that behavior and instead choose not to ignore them
        /// so as to avoid overtransmission of data and confusion by the receiving outside entity
        /// </summary>
        ApplyAutoDeficiencyToTextDocsOnly = 2
    }

    #region HL7ControlValues
    /// <summary>
    /// Key values for HL7 control properties
    /// </summary>
    public enum HL7PrimarySecondaryKeyValue {
        Primary = 0,
        Secondary = 1
    }
    #endregion

    #region HL7PropertySetKeys
    /// <summary>
    /// Key values for HL7 control properties
    /// </summary>
    public enum HL7PropertySetKey {
        PhysicianID = 0,
        PhysicianName = 1,
        PrimarySecondary = 2,
        TranscriptionEditTimestamp = 3,
        TranscriptionSignTimestamp = 4
    }
    #endregion

    #region HtmlEntityType
    /// <summary>
    /// Entity type for html fields(DESCRIPTION: Field 1 (HTML):, Field 2 (HTML):, Field 3 (HTML):, User Field:(HTML) )
    /// </summary>
    /// 
    public enum HtmlEntityType : long {
        /// <summary>
        ///Used to strip an entire html element (e.g., <IMG SRC='#' HEIGHT = 50 WIDTH = 50>)
        /// We do not expect it to contain any text between open and close tags. 
        /// user cannot we use search symbole since it encodes whole result insluding NESTED PARTS 
        /// e.g.  [element][attribute]anything[/element] where [attribute] can be part of our fix list  or non alapha numeric charater)
        ///  user can use \^ in a search item when we want an actual ^ character												        											       
        /// </summary>
        Element = 1,

        /// <summary>
        ///Used to strip an attribute in an html element (e.g. HEIGHT in<IMG SRC='#' HEIGHT = 50 WIDTH = 50>) 
        /// </summary>
        Attribute = Element << 1
    }
    #endregion

    #region LifecycleType

    /// <summary>
    /// None is 2 rather than 0; 0 is Unstructured, which searches with None fall back to.
    /// </summary>
    public enum LifecycleType : int {
        /// <summary>
        /// Lifecycle is Unstructured when 
        /// Chart PK ChartID is NOT in Deficiency.ChartID, similarly Any Document PK DocumentNumber is NOT in Deficiency.DocumentID		 
        /// </summary>
        Unstructured = 0,

        /// <summary>
        /// Lifecycle is Structured when 
        /// Chart PK ChartID is in Deficiency.ChartID or any Document PK DocumentNumber is in Deficiency.DocumentID		
        /// </summary>
        Structured = 1,

        /// <summary>
        /// Lifecycle is None when 
        /// there is no Chat and no Document,
        /// For consultation web.Generally applicable to Chart, searches with None Lifecycle 
        /// defaults to Unstructured Lifecycle. 
        /// </summary>
        None = 2,
        DragAndDrop = 3,

    }
    #endregion
    #region eMedicalRecordFormFlag
    public enum MedicalRecordFormFlag {

        /// <summary>
        /// indicates this is a deficiency form
        /// </summary>
        DeficiencyForm = 0,

        /// <summary>
        /// indicates this is a physician query form
        /// </summary>
        PhysicianQueryForm = 1
    }
    #endregion

    #region MedRecNoteType
    internal enum MedRecNoteType {
        /// <summary>
        /// signature doesn't match, physician rejected
        /// </summary>
        SignatureNotApproved = 20,

        /// <summary>
        /// initials doesn't match, physician rejected
        /// </summary>
        InitialsNotApproved = 21,

        /// <summary>
        /// other deficiency type, physician rejected
        /// </summary>
        OtherNotApproved = 22,

        /// <summary>
        /// reassigned deficiency to resident by primary physician
        /// </summary>
        SignatureApproved = 25,

        /// <summary>
        /// reassigned deficiency to resident by primary physician
        /// </summary>
        InitialsApproved = 26,

        /// <summary>
        /// other deficiency type reassigned to, physician rejected
        /// </summary>
        OtherApproved = 27,

        /// <summary>
        /// note in deficiency form area
        /// </summary>
        Diagnosis = 30,

        /// <summary>
        /// note in deficiency form area
        /// </summary>
        Other = 31,

        /// <summary>
        /// incomplete form notes
        /// </summary>
        IncompleteForm = 32,

        /// <summary>
        /// physician rejects the missing info deficiency
        /// </summary>
        MissingInfoNotApproved = 33,

        /// <summary>
        /// physician approves the missing info deficiency
        /// </summary> 
        MissingInfoApproved = 34,

        /// <summary>
        /// physician rejects the edit transcription deficiency
        /// </summary>
        EditTranscriptionNotApproved = 35,

        /// <summary>
        /// physician approves the edit transcription deficiency
        /// </summary>
        EditTranscriptionApproved = 36,
        
        /// <summary>
        /// physician rejects the dual signature deficiency
        /// </summary>
        DualSignatureNotApproved = 37,
        
        /// <summary>
        /// dual signature deficiency has been reassigned to resident or approved by primary physician with Resident assigned
        /// </summary>
        DualSignatureResidentApproved = 38,
        
        /// <summary>
        /// dual signature deficiency has been approved by primary physician with Resident as primary
        /// </summary>
        DualSignatureApproved = 39,

        /// <summary>
        /// the document type of the document is to be identified by the physician
        /// </summary>
        UnspecifiedDoctypeNeeded = 40,

        /// <summary>
        /// physician identified and approved the document type
        /// </summary>
        UnspecifiedDoctypeApproved = 41
}
    #endregion

    #region MedicalControlSystem
    public enum MedicalControlSystem : long {
        MRMS = 205,
        Epic = 303,
        MRMService = 304,
    }
    #endregion

    #region MedicalRecordsSettings
    #region MedicalFacilitySettings
    /// <summary>
    /// Bit positions 1, 6 and 7 are unused; new settings must not reuse a position already stored.
    /// </summary>
    [Flags]
    public enum MedicalFacilitySettings {
        WarnOnMissingDocumentDeficiencyAccepted = 1 << 0,
        DisableMissingDictationDeficiencies = 1 << 2,
        WarnOnMissingDictationDeficiencyAccepted = 1 << 3,
        WarnOnIncompleteFormDeficiencyAccepted = 1 << 4,
        AutoCompleteOneDeficiencyIfMultipleFound = 1 << 5,
        WarnOnMissingInfoDeficiencyAccepted = 1 << 8,
        UsePINVerification = 1 << 9,
        EnablePhysicianSpecifiedMeaningStatement = 1 << 10,
        RequireDictationJobID = 1 << 11,
        Unconfigured = 1 << 12,
        RequirePostCompletionPhysicianQueryReview = 1 << 13,
        RequirePreCompletionPhysicianQueryReview = 1 << 14,
    }
    #endregion
    #endregion

    #region MetaDataFlagTypes
    [Flags]
    public enum MetaDataFlagTypes {
        /// <summary>
        /// Obsolete with no error, so it still compiles; 0x200 is an error, and its bit must stay
        /// reserved.
        /// </summary>
        [Obsolete("Deprecated Flag", false)]
        RequiredKeyType = 0x1
        , SearchPadding = 0x2
        , CreatesDocumentConfidentialityCode = 0x100
        , [Obsolete("Flag was moved to ChartMetaDataExtensionFlagTypes", true)]
        UsesAssigningAuthority = 0x200
    }
    #endregion


    #region OpenDeficiencyType
    internal enum OpenDeficiencyType {
        NoDeficiencies = 0, OpenDeficiencies = 1
    }
    #endregion



    public enum OrphanedDocumentsJobType : long {
        Unknown = 0,
        Patient = 1,
        Chart = 2
    }


    #region PhysicianInfoFlags
    [Flags]
    public enum PhysicianInfoFlags {
        Resident = 0x1
    }
    #endregion


    #region PhysicianQueryStatus
    public enum PhysicianQueryStatus {
        Any = 0,

        /// <summary>
        /// Only include sent requests
        /// </summary>
        Sent = 1,

        Unsent = 2
    }
    #endregion

    #region PopAuthenticationType
    public enum PopAuthenticationType {

        /// <summary>
        /// same as plain text password
        /// </summary>
        None = 0,

        SHA1 = 1,

        RC4 = 2
    }
    #endregion

    #region QA Type
    /// <summary>
    /// Values equal the matching QA ChartAnalysisStatus (102, 112, 132), so the two enums can be
    /// cast to each other; Any is 0.
    /// </summary>
    public enum QAType : long {
        Any = 0,

        /// <summary>
        /// A long cast is needed because ChartAnalysisStatus is int-based.
        /// </summary>
        Coding = (long)ChartAnalysisStatus.QACoding,
        Analysis = (long)ChartAnalysisStatus.QAAnalysis,
        Reanalysis = (long)ChartAnalysisStatus.QAReanalysis
    }
    #endregion

    [Flags]
    internal enum RequestDeleteStatus {
        NotDeleted = 0,
        ChartMerged = 0x0010
    }


    [Flags]
    public enum ReviewQueueFlags : long {
        None = 0,

        /// <summary>
        /// When set the Review Queue knows the data loaded does not have ability to import/export documents with confidentiality codes
        /// that do not aligh on ConfidentialityFilter.ConfidentialityCodeTypes. This will trigger a check on each document to ensure all
        /// confidentiality codes allow Export.
        /// </summary>
        DocumentTypeSecurity = 1
    }

    #region eRoutingType
    public enum RoutingType {
        None = 0,
        Analysis = 1,
        Reanalysis = 2,
        Coding = 3,
        Internal = 4,
        External = 5,
        ReanalysisDeficiency = 6
    }
    #endregion

    #region SuspensionFilter
    public enum SuspensionFilter {

        /// <summary>
        /// used for filtering to include both non-suspended and suspended records
        /// </summary>
        NoFilter = 0,

        /// <summary>
        /// used for filtering to include only suspended records
        /// </summary>
        SuspendedOnly = 1,

        /// <summary>
        /// used for filtering to include only non-suspended records
        /// </summary>
        NotSuspendedOnly = 2,
    }
    #endregion

    [Flags]
    public enum TranscriptionTypes {
        /// <summary>
        /// The review of the advanced text edit should be opened
        /// immediately.
        /// </summary>
        AutoOpen = 0x1
    }

    #region TransitType
    public enum TransitType {

        /// <summary>
        /// Transit is not last in sequence.
        /// </summary>
        NotLastInSequence = 0,

        /// <summary>
        /// Transit is last in sequence.
        /// </summary>
        LastInSequence = 1,
    }
    #endregion

    #region eVolumeCheckoutStatus
    /// <summary>
    /// Various chart volume checkout status values
    /// </summary>
    public enum VolumeCheckoutStatus {
        CheckedIn = 0,
        CheckedOut = 1,
        InTransit = 2
    }
    #endregion

    #region WorkOrder
    /// <summary>
    /// enumeration used to describe Workflow Queue Sort Option in Physician Work Rules
    /// </summary>

    public enum WorkOrder {
        NoSort = 0,

        /// <summary>
        /// Sort by Discharge Date (Ascending)
        /// </summary>
        OldestDischargeDate = 1,

        /// <summary>
        /// Sort by Array Order (Report Queue then Document Queue then Work Queue)
        /// </summary>
        FirstAvailable = 2,

        /// <summary>
        /// Sort by Discharge Date descending (time from admit to discharge)
        /// </summary>
        LongestLengthOfStay = 3,

        /// <summary>
        /// Sort by Discharge Date ascending  (time from admit to discharge)
        /// </summary>
        ShortestLengthOfStay = 4,

        /// <summary>
        /// Sort by Date Chart Added to the Coding Array
        /// </summary>
        CodingEntryDate = 5,
        None = 6,
    }
    #endregion

    #region eWorkRuleType
    /// <summary>
    /// enumeration used to describe the work rule type
    /// </summary>
    public enum WorkRuleType {

        /// <summary>
        /// Default flag
        /// </summary>
        Facility = 0,

        /// <summary>
        /// useed for Facility/Admit combinations
        /// </summary>
        FacilityAdmit = 1,

        /// <summary>
        /// Useed for Facility/Department combinations
        /// </summary>
        FacilityDept = 2
    }
    #endregion

    [Flags]
    public enum WorkflowQueueFlags {
        MRMQueue = 4
    }
}
