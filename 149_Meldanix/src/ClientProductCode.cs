namespace Meldanix
{
    /// <summary>
    /// A code tied to each product being executed during login
    /// </summary>
    public enum ClientProductCode : long
    {
        /// <summary>
        /// Invalid is -1 so it can never collide with a real product code, which all start at zero.
        /// </summary>
        Invalid = -1,
        /// <summary>
        /// No product named: the licence manager picks the client product from the login's
        /// classification. Negative, like Invalid, so it never collides with a real product code.
        /// </summary>
        None = -2,
        /// <summary>
        /// Values are explicit and leave gaps (for example 5 to 10 and 12 to 15 are unused), so a
        /// new code must be given its own explicit value rather than relying on auto-increment.
        /// </summary>
        Core = 0,
        Workflow = 1,
        WorkView = 2,
        MicrosoftFullText = 3,
        VerityFullText = 4,
        /// <summary>
        /// The jump from 4 to 11 is intentional; codes are matched by number, so none of the
        /// existing values may be renumbered.
        /// </summary>
        ArchivalAPI = 11,
        CoreRetrievalsPerHour = 16,
        EnterpriseCoreAPI = 17,
        DisconnectedScanning = 18,
        FrontOfficeScanning = 19,
        WebScanning = 28,
        IntegrationForECopyShareScan = 30,
        KnowledgeTransferOnlyClient = 40,
        CADViewOnlyServices = 41,
        CADViewMarkupServices = 42,
        MedicalRecordsSigning = 44,
        OneTouchIntegration = 47,
        FiservAperioIntegration = 51,
        FieldReporting = 53,
        CountyRecording = 54,
        ExpressScanning = 55,
        HomeCare = 56,
        PaperlessRegistrationForMeditech = 57,
        PaperlessRegistrationSignaturePadServerForMeditech = 58,
        PharmacyExpressScanningForMeditech = 59,
        IntegrationForCourtView = 60,
        UnityBriefcase = 61,
        IntegrationForAutonomyIDOLFullText = 62,
        EngineeringViewerNamedClientLicense = 63,
        IntegrationForPFUMediastaffADKiosk = 64,
        IntelligentIndexing = 66,
        OnBaseOfficeBusinessApplicationFor2007Client = 67,
        OnBaseOfficeBusinessApplicationFor2010Client = 68,
        IntegrationForLawsonTEM = 69,
        AcceleratedFinancialReportingManagement = 70,
        IntegrationForMergePatientRegistration = 71,
        IntegrationForHPMFPPerDevice = 72,
        IntegrationForHPMFPEnterprise = 73,
        IntegrationForEMRConcurrentClient = 74,
        DesktopDocumentImagingUnlimited = 75,
        ProductionDocumentImagingTwain = 76,
        ProductionDocumentImagingKofaxOrTwain = 77,
        ProductionDocumentImagingIsisOrTwain = 78,
        ProductionDocumentImagingIsis = 79,
        AdhocDocumentOCR = 80,
        ElectronicDocumentSeparation = 81,
        DocumentImagingforPACS = 82,
        DesktopDocumentImaging200pph = 83,
        DesktopDocumentImaging30ppm = 84,
        DesktopDocumentImaging15ppm = 85,
        HostEnabler = 86,
        AdvancedCapture = 87,
        IntegrationForDTSearchFullText = 88,
        SharepointAdhocScanning = 89,
        AdhocCapture = 90,
        IntegrationForECopyEnterprise = 91,
        ApplicationServerGateway = 92,
        IntegrationForR4 = 93,
        PointOfService = 94,
        EDIProcessing = 95,
        ADEOrValidation = 96,
        RevenueCycleManagement = 97,
        ChargeProcessing = 98,
        /// <summary>
        /// 99 is skipped between ChargeProcessing and HostPostingInterface, and 101 to 103 and 105
        /// are also unused.
        /// </summary>
        HostPostingInterface = 100,
        PaymentProcessingAutomatedPlugins = 104,
        ReceivablesMangementAutomatedPlugins = 106,
        AdditionalAutolinkToHostSystem = 107,
        GeneralLedgerJournalEntryAndExport = 110,
        DocumentImagingExportFor3rdPartySystem = 111,
        IntegrationForReQuordConnector = 112,
        ElectronicPlanReview = 113,
        CaseManager = 114,
        IntegrationForMisysFusionBankingCreditManagementEnterprise = 115,
        ExternalAccess = 116,
        IntegrationForKonicaMinoltaBizhubMarketplaceMFP = 117,
        IntegrationForKonicaMinoltaDispatcherPhoenix = 118,
        OnBaseOfficeBusinessApplicationFor2013Client = 119,
        FullPageOCR = 120,
        IntelligentCaptureForAP = 121,
        OnBaseInsuranceFieldAdjusterApplication = 122,
        IntegrationForKYOCERA = 123,
        MobileAccess = 124,
        EpicWelcomeKiosk = 125,
        ClinicalIndexingForGECentricity = 126,
        ClinicalDesktopDocumentImagingforGECentricity = 127,
        InformationManagement = 128,
        IntegrationForSharp = 129,
        Configuration = 130,
        IntegrationForXeroxMFP = 131,
        MobileBriefcase = 132,
        IntegrationForTempestDevelopmentGroup = 133,
        IntegrationForMeritageSystems = 134,
        IntegrationForNuancePDFProducts = 135,
        MobileeCaptureForAndroid = 136,
        IntegrationForCanonUniFLOW = 137,
        AsianLanguageOCR = 138,
        ICRSupportforFullPageOCRAndAdvancedCapture = 139,
        PlanReviewIntegrationToolkit = 140,
        OnBaseOfficeBusinessApplicationFor2016Client = 141,
        IntegrationForRicohMFP = 142,
        AgendaAndMinutes = 143,
        ImageFormComposition = 144,
        IntegrationForJournalTechnologies = 145,
        IntelligentClassification = 146,
        IntelligentCaptureForEOB = 147,
        MobileeCaptureiOS = 148,
        InteractiveDataCapture = 149,
        OnBaseReinsuranceMarketplace = 150,
        CADDocumentViewerConcurrentClient = 151,
        IntegrationForBSASoftware = 152,
        /// <summary>
        /// WorkflowWorkview is its own code and is not the combination of the Workflow (1) and
        /// WorkView (2) values.
        /// </summary>
        WorkflowWorkview = 153,
        IntegrationForFujiXeroxMFP = 154,
        IntegrationForLexmarkMFP = 155,
        OnBaseIntegrationForSalesforce = 156,
        WebCombinedViewer = 157,
        MeldanixAPInvoiceApproval = 158,
        OnBaseIntegrationForSAPSuccessFactors = 159,
        /// <summary>
        /// The trailing comma lets new codes be appended below without editing this line; each must
        /// still get an explicit value above 160.
        /// </summary>
        MeldanixForWorkdayExtend = 160,
    }
}
