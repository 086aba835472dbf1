namespace Meldanix
{
    public enum ConfigurationRight : long
    {
        /// <summary>
        /// None is zero so that an unset field defaults to having no configuration right.
        /// </summary>
        None = 0,
        Diskgroup = 1,
        Keyword = 2,
        Document = 3,
        Scanning = 4,
        CustomQuery = 5,
        Printing = 6,
        ExceptionReports = 7,
        Output = 8,
        Terminal = 9,
        System = 10,
        UserGroup = 11,
        Workflow = 12,
        Process = 13,
        UserAccountAdmin = 14,
        UserPasswordAdmin = 15,
        ConfigRightsSecurity = 16,
        PhysicalRecords = 17,
        DocumentKnowledgeTransfer = 18,
        RecordsInformationMgmt = 19,
        MedicalRecords = 20,
        UserUpdateAdmin = 21,
        Med2Web = 22,
        WorkflowAssignedLifeCycles = 23,
        FieldApplications = 24,
        Folios = 25,
        ReportServices = 26,
        ECommerce = 27,
        PatientPortal = 28,
        UnityForms = 29,
        FullTextSearch = 30,
        /// <summary>
        /// F3 is used as it stands; values are explicit, so new rights go after AppBuilder with
        /// value 35.
        /// </summary>
        F3 = 31,
        CryptoKeyCustodian = 32,
        CryptoKeyOperator = 33,
        AppBuilder = 34
    }
}
