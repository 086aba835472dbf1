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
        AppBuilder = 34,
        AddUsers = 35,
        AdministererOfUserGroups = 36,
        CONFIGRIGHT_USERACCOUNTADMIN = 37,
        CONFIGRIGHT_USERACCOUNTADMIN_UPDATE = 38,
        CONFIGRIGHT_USERACCOUNTVIEW = 39,
        CONFIGRIGHT_USERGROUPADMIN = 40,
        CapturedDocumentProcessing = 41,
        Configure = 42,
        EditConfiguration = 43,
        EditSystemFolders = 44,
        EditUsers = 45,
        EltRgsSREIS = 46,
        EltRgsViewEISItems = 47,
        ExportUsers = 48,
        Healthcare_HIM_Processor_Admin = 49,
        ManageAllUsers = 50,
        ManageDatabaseElements = 51,
        ManageMedicalUsers = 52,
        ManageSystemConfigFiles = 53,
        MayAdministerSystemSecurity = 54,
        MayAdministerUserGroups = 55,
        MayAdministerUsers = 56,
        SecurityRightsAdministrator = 57,
        SystemConfiguration = 58,
        UnityFormsDesigner = 59,
        UserAccountPrivileges = 60,
        UserConfiguration = 61,
        UserGroupConfig = 62,
        UserGroupConfiguration = 63,
        Users = 64,
        crChangeLicenseFileSettings = 65,
        // The full-text configuration controller's name for the system configuration right.
        SystemGroup = System,
        // The right to configure document types (the briefcase's form list reads all of them with it).
        CreateDocTypes = Document,
        // The rights the configuration repository (017) checks for its workflow and scan team items;
        // the workflow architect's modelling right has no code or data that gives its number, so it
        // takes an unused one.
        ManageWorkflow = Workflow,
        ManageBatchScanning = Scanning,
        ArchitectModel = 99,
        // The workflow permission service's rights: configuring workflow (the workflow right), and
        // administering it, whose number no code or data gives, so it takes an unused one.
        WorkflowConfiguration = Workflow,
        WorkflowAdministration = 98,
        // The rights the configuration repository's server methods (017) check: OnBase Apps (the
        // App Builder right), system configuration, and workflow configuration.
        AllowAccessToOnBaseApps = AppBuilder,
        Repository = System,
        AccessToWorkflowConfiguration = Workflow,
        // The Canvas lock administration's rights to administer system security and users, under
        // their names above; administering applications and locks have no code or data that
        // gives their numbers, so they take unused ones.
        SA_ADMINISTRATE_SYSTEM = MayAdministerSystemSecurity,
        UA_ADMINISTRATE_USERS = MayAdministerUsers,
        AC_ADMINISTRATE_APPLICATIONS = 97,
        LA_ADMINISTRATE_LOCKS = 96,
    }
}
