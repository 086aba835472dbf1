/*
 * Gives each built-in keyword type a fixed long number, so code can name the type instead of its
 * stored number. Several members are extra names for one number; for example, DocHandle and
 * DocumentHandling both equal DocumentHandle, 19. Comparing values treats such names as the same
 * type, but Enum.ToString on a shared value may return any one of its names, so code that needs a
 * fixed text must not rely on it. A stored number with no member still casts to the enum without
 * error, and Enum.IsDefined is how to tell it apart.
 */
namespace Meldanix.Keywords
{
    /// <summary>
    /// Ids of built-in keyword types; the values are stored, so existing numbers must never change.
    /// </summary>
    public enum SystemKeywordTypes : long
    {
        /// <summary>
        /// Zero is the default of an unset field of this type, so a keyword type read as 0 matches
        /// NullKeyType rather than a real type.
        /// </summary>
        NullKeyType = 0L,

        Description = 1L,

        Filename = 2L,

        DestinationDirectory = 3L,

        SoftwareVersion = 4L,

        BuildVersion = 5L,

        DatabaseVersion = 6L,

        MailTo = 7L,

        MailCc = 8L,

        MailBcc = 9L,

        MailFrom = 10L,

        MailSubject = 11L,

        MailMessageID = 12L,

        MailReturnPath = 13L,

        MailDate = 14L,

        MailState = 15L,

        MailCertified = 16L,

        MailAttachmentCount = 17L,

        BatchNumber = 18L,

        DocumentHandle = 19L,
        // The workflow copy and split tasks' names of the document handle.
        DocHandle = DocumentHandle,
        /// <summary>
        /// Adding or removing an alias like this never changes a stored number. Renaming
        /// DocumentHandle itself would stop Enum.Parse from accepting its old text.
        /// </summary>
        DocumentHandling = DocumentHandle,

        StartColumn = 20L,

        EndColumn = 21L,

        BatchAmount = 22L,

        ExceptionReason = 23L,

        FaxUniqueID = 24L,

        MailToAddress = 25L,

        MailCcAddress = 26L,

        MailFromAddress = 27L,

        /// <summary>
        /// The numbers skip 28 to 49; leave the gaps unused.
        /// </summary>
        EnclosureCount = 50L,

        AccountNumber_System = 51L,

        CheckSerialNumber = 52L,

        CheckAmount = 53L,

        Institution = 54L,

        StatementCycleDate = 55L,

        TransactionCode = 56L,

        CheckSequenceNumber = 57L,

        CheckConsecutiveNumber = 58L,

        /// <summary>
        /// ABA is 60, so 59 has no member after CheckConsecutiveNumber at 58.
        /// </summary>
        ABA = 60L,

        /// <summary>
        /// 61 to 65 have no member either, so the numbers jump from ABA at 60 to ExceptionCode at
        /// 66.
        /// </summary>
        ExceptionCode = 66L,

        StubAmount = 67L,

        Batch = 68L,

        WorkModeCode = 69L,

        Transaction = 70L,

        SiteID = 71L,

        EPC = 72L,

        Position44 = 73L,

        SAPArchiveLinkBarcode = 74L,

        SAPObjectID = 75L,

        MailAttachmentName = 76L,

        ReservationNumber = 77L,

        InternalChartNumber = 78L,

        MailDateTime = 79L,

        MailStatus = 80L,

        /// <summary>
        /// AccountNumberA through ABAA (81 to 85) are numbers of their own, not aliases of
        /// AccountNumber_System, CheckSerialNumber, TransactionCode, CheckSequenceNumber and ABA,
        /// so a stored 81 never equals 51.
        /// </summary>
        AccountNumberA = 81L,

        CheckSerialNumberA = 82L,

        TransactionCodeA = 83L,

        CheckSequenceNumberA = 84L,

        ABAA = 85L,

        ProcessingReportDate = 86L,

        /// <summary>
        /// The numbers skip 87 to 100.
        /// </summary>
        LB_AutoPublishOrderNumber = 101L,

        AlphaBatchNumber = 102L,

        DKT_ExamNumber = 103L,

        DKT_ExamQuestion = 104L,

        DKT_ExamAnswer = 105L,

        DKT_CompletedBy = 106L,

        DKT_ExamScore = 107L,

        DKT_QuestionKeygroup = 108L,

        /// <summary>
        /// 109 has no member; the numbers step from DKT_QuestionKeygroup at 108 to DT_SourceSiteID
        /// at 110.
        /// </summary>
        DT_SourceSiteID = 110L,

        DT_SourceDocumentID = 111L,

        DT_SourceUsername = 112L,

        DT_DocPopURL = 113L,

        MeditechRetrievalID = 114L,

        Check21_ReturnReason = 115L,

        CourtView_SystemID = 116L,

        CourtView_DocketID = 117L,

        /// <summary>
        /// 118 and 119 have no member; the SPS_ block then runs without gaps from 120 to 132.
        /// </summary>
        SPS_SiteDescription = 120L,

        SPS_SiteTemplate = 121L,

        SPS_SiteTitle = 122L,

        SPS_SiteLCID = 123L,

        SPS_SiteURL = 124L,

        SPS_Subsite_URL = 125L,

        SPS_UseUniquePermissions = 126L,

        SPS_VisitorsGroup = 127L,

        SPS_OwnersGroup = 128L,

        SPS_MembersGroup = 129L,

        SPS_OWNER_ROLE_NAME = 130L,

        SPS_MEMBER_ROLE_NAME = 131L,

        SPS_VISITOR_ROLE_NAME = 132L,

        Check21_Immediate_Origin_Name = 133L,

        Check21_Immediate_Origin_Number = 134L,

        Check21_MICR_OnUs_Field = 135L,

        Check21_MICR_AuxOnUs = 136L,

        Check21_MICR = 137L,

        Check21_ReturnReason_FullText = 138L,

        TS_TestName = 139L,

        TS_TestID = 140L,

        TS_AssociatedDocID = 141L,

        TS_UserName = 142L,

        TS_UserID = 143L,

        TS_Score = 144L,

        TS_Result = 145L,

        RCM_LOCKBOX_CODE_KEY = 146L,

        RCM_ARBATCHNO_KEY = 147L,

        RCM_FACILITY_CODE_KEY = 148L,

        RCM_QUEUE_KEY = 149L,

        RCM_USER_INITIALS_KEY = 150L,

        RCM_DEPOSIT_DATE_KEY = 151L,

        RCM_EDIBATCHNO_KEY = 152L,

        RCM_ACCOUNTNO_KEY = 153L,

        RCM_CASENO_KEY = 154L,

        RCM_EOB_AMOUNT_KEY = 155L,

        RCM_EOB_DEPOSIT_DATE_KEY = 156L,

        RCM_HOSTBATCHNO_KEY = 157L,

        RCM_INSURANCE_CLAIMNO_KEY = 158L,

        RCM_INSURANCE_COMPANYNAME_KEY = 159L,

        RCM_INVOICENO_KEY = 160L,

        RCM_PATIENT_FIRST_NAME_KEY = 161L,

        RCM_PATIENT_LAST_NAME_KEY = 162L,

        RCM_PATIENT_MRN_KEY = 163L,

        RCM_POSTEDDATE_KEY = 164L,

        RCM_RCMBATCHNO_KEY = 165L,

        RCM_SERVICE_FROM_DATE_KEY = 166L,

        RCM_SERVICE_TO_DATE_KEY = 167L,

        RCM_TRUE_INVOICE_NO_KEY = 168L,

        RCM_OCR_BATCH_NO_KEY = 169L,

        RCM_CHECK_NO_KEY = 170L,

        RCM_CHECK_DATE_KEY = 171L,

        RCM_NAME = 172L,

        RCM_DATE = 173L,

        RCM_CATEGORY = 174L,

        RCM_USERNAME = 175L,

        RCM_INSURED_FIRST_NAME_KEY = 176L,

        RCM_INSURED_LAST_NAME_KEY = 177L,

        RCM_PROVIDER_TAX_ID_KEY = 178L,

        RCM_INSURED_GROUP_ID_KEY = 179L,

        RCM_INSURED_ID_NUMBER_KEY = 180L,

        /// <summary>
        /// 181 is not used.
        /// </summary>
        CHK_RUNNUMBER = 182L,

        CHK_BATCHNUMBER = 183L,

        CHK_SEQUENCENUMBER = 184L,

        CHK_TRANSACTIONNUMBER = 185L,

        CHK_DEBITCREDITTYPE = 186L,

        CHK_ACCOUNTTYPE = 187L,

        CHK_CHECKSERIALNUMBER = 188L,

        CHK_RETURNEDITEMINDICATOR = 189L,

        CHK_ONUS = 190L,

        CHK_TELLERNUMBER = 191L,

        CHK_CONTROLDOCUMENTTYPE = 192L,

        CHK_KILLEDINDICATOR = 193L,

        CHK_IMAGEONLYINDICATOR = 194L,

        CHK_HOSTBATCH = 195L,

        CHK_HOSTRUN = 196L,

        CHK_HOSTSEQUENCE = 197L,

        CHK_ACCOUNTNUMBER = 198L,

        CHK_FIID = 199L,

        PROC_DIPSOURCEFILENAME = 200L,

        PROC_DIPINDEXFILENAME = 201L,

        /// <summary>
        /// RCM_PAID_AMOUNT at 202 sits among the CHK_ and PROC_ members, so the numbers are not
        /// grouped by prefix and a prefix cannot be tested by a number range.
        /// </summary>
        RCM_PAID_AMOUNT = 202L,

        CHK_POCKETNUM = 203L,

        CHK_ACCEPTINGENTITYTELLERNUM = 204L,

        CHK_TRANSMITINDICATOR = 205L,

        CHK_OWNINGENTITYBRANCHID = 206L,

        CHK_HostHeader = 207L,

        CHK_CentralBusinessDate = 208L,

        CHK_BranchBusinessDate = 209L,

        CHK_SortPatternID = 210L,

        CHK_SorterID = 211L,

        CHK_JobID = 212L,

        CHK_BlockNumber = 213L,

        CHK_ChargebackReturnCode = 214L,

        CHK_RelSequenceNumber = 215L,

        CHK_SelectorID = 216L,

        CHK_DebitCreditFlag = 217L,

        CHK_OnusFlag = 218L,

        CHK_FloatDays = 219L,

        CHK_WorkType = 220L,

        CHK_ApplicationCode = 221L,

        CHK_SequenceNumber9 = 222L,

        CHK_CreatedBy = 223L,

        CHK_UpdatedBy = 224L,

        CHK_BranchID = 225L,

        CHK_TellerATMID = 226L,

        MAIL_IMPORT_MAILDATETIMERECEIVED = 227L,

        CHK_POSTINGDATE = 228L,

        CHK_PROCESSDATE = 229L,

        CHK_DATESTORED = 230L,

        CHK_STATUS = 231L,

        CHK_TRANTYPE = 232L,

        CHK_UNIQUEID = 233L,

        CHK_INSTOWNER = 234L,

        CHK_DELETED = 235L,

        CHK_FEDDIN = 236L,
        /// <summary>
        /// From here the members use int literals instead of long ones; the enum's long base widens
        /// each, so 237 is stored the same as 237L. The numbers continue from CHK_FEDDIN at 236
        /// without a gap up to 245.
        /// </summary>
        DocumentDescription = 237,
        Document_Link = 238,
        FT_InstitutionKeyword = 239,
        Name = 240,
        ObjectDescription = 241,
        Retrieval04 = 242,
        SystemKeyword = 243,
        medicalRecordNum = 244,
        TimeTraceDate = 245,
        /// <summary>
        /// These aliases reuse existing numbers: Account is 51, Amount 53, ABANumber 60 and
        /// Position 73. Converting one of them back to text may give the original member's name.
        /// </summary>
        Account = AccountNumber_System,
        Amount = CheckAmount,
        ABANumber = ABA,
        Position = Position44,
        // The subscription server's names of the mail keyword types.
        MailCC = MailCc,
        /// <summary>
        /// MailCCAddress and MailCcAddress differ only in letter case. Enum.Parse with ignoreCase
        /// set accepts either spelling and, since both are 26, returns the same value. The same
        /// holds for MailCC and MailBCC against MailCc and MailBcc.
        /// </summary>
        MailCCAddress = MailCcAddress,
        MailBCC = MailBcc,
        MailMsgID = MailMessageID,
        ReturnPath = MailReturnPath,
        State = MailState,
        EMailCertificationStatus = MailCertified,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        GeneralKeyword = 246,
        /// <summary>
        /// 247 to 259 are new numbers, not aliases of the SPS_ members at 120 to 132, so a value
        /// stored as SPS_SiteTitle (122) does not equal OnBaseSPSTitle (256).
        /// </summary>
        OnBaseSPSDescription = 247,
        OnBaseSPSLCID = 248,
        OnBaseSPSMemberRoleName = 249,
        OnBaseSPSMembersGroup = 250,
        OnBaseSPSOwnerRoleName = 251,
        OnBaseSPSOwnersGroup = 252,
        OnBaseSPSSiteURL = 253,
        OnBaseSPSSubsiteURL = 254,
        OnBaseSPSTemplateName = 255,
        OnBaseSPSTitle = 256,
        OnBaseSPSUseUniquePermissions = 257,
        OnBaseSPSVisitorRoleName = 258,
        OnBaseSPSVistorsGroup = 259,
        // The configuration repository's (017) name for the keyword that describes a document.
        DocumentDescriptor = DocumentDescription,
        // The Canvas transaction retrieval's names: the remittance transaction keyword, and the
        // deposit ticket's, whose number no caller or data shows, so it takes an unused one.
        TransactionNumber = Transaction,
        /// <summary>
        /// 299 stands apart from the run from 246 to 260, so 261 to 298 have no member. A new
        /// member must avoid 299 as well as every number already taken.
        /// </summary>
        DepositTicketNumber = 299,
        // The keyword the configuration repository's OnBase Apps component handler (017) stores an
        // imported app's ID under; no code or data gives its number, so it takes an unused one.
        OnBase_ApplicationID = 260,
    }
}
