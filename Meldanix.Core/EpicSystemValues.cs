namespace Meldanix.Core
{
    public static class EpicSystemValues
    {
        /// <summary>
        /// Each constant is a setting name matched by exact text, so renaming one breaks lookups of
        /// existing settings.
        /// </summary>
        public const string AllEpicUsers = "ALL EPIC USERS";
        public const string BypassTimestampValidation = "Bypass Timestamp Validation";
        public const string DefaultDocumentTypeName = "Default Document Type Name";
        public const string EpicDepartment = "EpicDepartment";
        public const string EpicEncryptedToken = "EpicEncryptedToken";
        public const string EpicEncryptionInitializationVectorRequired = "Epic Encryption Initialization Vector Required";
        public const string EpicEncryptionKey = "Epic Encryption Key";
        public const string EpicEncryptionKeySize = "Epic Encryption Key Size";
        public const string EpicPassword = "EpicPassword";
        public const string EpicRoles = "EpicRoles";
        public const string EpicTokenClockSkew = "Epic Token Clock Skew In Minutes";
        public const string RetrieveNativePDFInEpicIRA = "Retrieve Native PDF in Epic IRA";
        public const string RetrieveNativeImageInEpicIRA = "Retrieve Native Image in Epic IRA";
        public const string EpicUsername = "EpicUsername";
        //Multi tenancy variables
        public const string EpicEnvironmentID = "EpicEnvironmentID";
        public const string EnvironmentIDWhitelist = "Environment ID Whitelist";
        //Misfile variables
        public const string FacilityID = "Facility ID"; //Keyword to be used during the misfile process to set the keyword for the document.
        /// <summary>
        /// Value is a comma separated list of EForm life cycle IDs, for example "101, 102, 103".
        /// </summary>
        public const string MisfileWithEFormLifeCycleIDs = "Misfile With EForm Life Cycle IDs"; //Allow misfiles after the EForm has been reviewed. The format is "EformLifecycleID1, EformLifecycleID2, EformLifecycleID3". Where the the status of the Eform is that lifecycle and the EForm has expired then the document will be misfiled.
        //Roi Variables
        public const string RoiFilterKeys = "ROI Filter Keys"; //If you want to return a filtered set of keyword results to a release of information. To see example of functionality is presented, see the "Keyword based filtering of document results in a release of information request" section of the Core Configuration Guide.
        /// <summary>
        /// Names the setting that, when enabled, prints notes after a release of information
        /// document.
        /// </summary>
        public const string RoiPrintNotesAfterDocument = "ROI Print Notes After Document"; //If you want to print any notes after a release of information document is printed. 
        public const string SD4ECsnPrefix = "SD4ECsnPrefix";
        public const string HealthcareWebViewerURL = "Healthcare Web Viewer URL";
        public const string DeficiencyPopURL = "DeficiencyPop URL";
        //Signature Deficiency API Variables
        public const string ScanSignatureDeficienciesApiUrl = "Sig Def API URL";
        public const string ScanSignatureDeficienciesApiPatientIDType = "Sig Def Patient ID Type";
        public const string ScanSignatureDeficienciesApiUserIDType = "Sig Def User ID Type";
        public const string ScanSignatureDeficienciesApiPhysicianIDType = "Sig Def Physician ID Type";
    }
}
