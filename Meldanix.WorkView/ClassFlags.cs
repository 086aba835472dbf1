#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Option flags for Class Definitions
    /// </summary>
    [Flags()]
    public enum ClassFlags : long
    {
        /// <summary>
        /// Zero is StandardClass, so a class with no bits set is standard; test it by equality,
        /// since a bitwise AND with zero always matches.
        /// </summary>
        StandardClass = 0,

        Association = 0x1,

        /// <summary>
        /// Indicates that this class inherits EForm associations from its 
        /// ancestors.
        /// </summary>
        InheritsEFormAssociations = 0x1 << 1,

        /// <summary>
        /// Indicates that this class inherits document folder associations 
        /// from its ancestors.
        /// </summary>
        InheritsFolderAssociations = 0x1 << 2,

        /// <summary>
        /// Indicates that this class is an ODBC external.
        /// </summary>
        ODBCExternal = 0x1 << 3,

        /// <summary>
        /// Indicates that this class stores its data in a 'linked' external.
        /// </summary>
        LinkedExternal = 0x1 << 4,

        /// <summary>
        /// Tells WorkView not to take time into account for date searching.
        /// </summary>
        SuppressTimeInQueries = 0x1 << 5,

        /// <summary>
        /// Indicates that this class should suppress WorkView's default created 
        /// by name / created by date behavior.
        /// </summary>
        NoShowCreatedNameDate = 0x1 << 6,

        /// <summary>
        /// Indicates that this class should not allow direct creations and 
        /// should be treated as an abstract base class.
        /// </summary>
        AbstractBaseClass = 0x1 << 7,

        ExtendableOnCreate = 0x1 << 8,

        ValidBaseClassCreateExtension = 0x1 << 9,

        ValidSiblingTransformTarget = 0x1 << 10,

        AddToWFLifecyclesOnTransform = 0x1 << 11,

        /// <summary>
        /// An application class, its template, an attribute group or a case part: the kinds the
        /// WorkView core tests only together (no stock view attributes are indexed for them, and a
        /// related attribute of theirs may not constrain or sort a filter). Named with no number
        /// anywhere, so they share the one unused low bit.
        /// </summary>
        Application = 0x1 << 12,
        ApplicationTemplate = Application,
        AttributeGroup = Application,
        CasePartsAttributeGroup = Application,
        CasePart = Application,

        InternalUseOnly = 0x1 << 13,

        /// <summary>
        /// Disables the ability to 'Copy' a business object and its related attributes.
        /// </summary>
        RestrictCopyObject = 0x1 << 14,

        /// <summary>
        /// Indicates that this class stores its attributes in an external EIS.
        /// </summary>
        EISSourced = 0x1 << 15,

        /// <summary>
        /// Indicates that the attributes of this class are constructed via a 
        /// unity script
        /// </summary>
        UnityScriptSourced = 0x1 << 16,

        ExternalTableIsUnicode = 0x1 << 17,

        ShowSystemTasks = 0x1 << 18,

        ShowClientScripts = 0x1 << 19,

        AutoExtendExternalOnOpen = 0x1 << 20,

        AllowUpdateForExternalClass = 0x1 << 21,

        InheritsClassTriggers = 0x1 << 22,

        /// <summary>
        /// Enables the class to contain institutionalized solution objects.
        /// Institutionalized objects are objects that contain some level of
        /// self-awareness of the application hierarchy in which they exist.
        /// e.g. An institutionalized user object can be context specific so that the correct
        /// user object is presented with the correct user name, email address, etc.
        /// depending on which application solution stack the user is viewing.
        /// </summary>
        SupportsInstitutions = 0x1 << 23,

        WCFExternal = 0x1 << 24,

        LOBBrokerExternal = 0x1 << 25,

        AllowInMemoryFiltering = 0x1 << 26,

        ForceCaseInsensitiveExternalConstraints = 0x1 << 27,

        CacheObjectsAsFetched = 0x1 << 28,

        CompositeKeyIDIncludedInView = 0x1 << 29,

        /// <summary>
        /// Named by the code with no number anywhere; each takes an unused bit above the
        /// ones in use.
        /// </summary>
        ConfigurablePermissions = 0x1L << 30,

        AllowTransform = 0x1L << 31,

        Collection = 0x1L << 32,

        FileCabinetEntity = 0x1L << 33,

        WvStockExtListData = 0x1L << 34,

        FlatExternalDataset = 0x1L << 35,

        FlatExternalDatasetList = 0x1L << 36,

        ExternalBaseClassTableIDOnOID = 0x1L << 37,

        AnyClassObjectCaching = 0x1L << 38,

        CompositeKeyGenerationMap = 0x1L << 39,


        Query_CompositeKeyNotSupported = 0x1L << 41,

        ViewIsCorrect = 0x1L << 42,

        ExtendedClass = 0x1L << 43,

        CsvImport = 0x1L << 44,

        JsonApi = 0x1L << 45,

        OdbcMultiTable = 0x1L << 46,

        ExternalODBCCompositeKey = 0x1L << 47,

        ExternalODBCFlatTable = 0x1L << 48,

        ExternalODBCOverride = 0x1L << 49,

        IsFileShareClass = 0x1L << 50,

        IsLaserfiche = 0x1L << 51,

        IsRIOClass = 0x1L << 52,

        HostNamedLogin = 0x1L << 53,

        TableWithForm = 0x1L << 54,

        WindowsSSOTable = 0x1L << 55,

        Attribute = 0x1L << 56,

        Log = 0x1L << 57,

        Reference = 0x1L << 58,

        InsertHasCompositeKey = 0x1L << 59,

        SearchKey = 0x1L << 60,

        /// <summary>
        /// The names callers give flags above: a class kept in the internal tables (no storage
        /// source bit), one that takes its parent's class triggers, folders or forms, and a class
        /// of any external storage source.
        /// </summary>
        NON_EXTERN = StandardClass,

        /// <summary>
        /// No bits set: the name the configuration repository gives a standard class when it creates one.
        /// </summary>
        NoFlags = StandardClass,

        ExtendTriggers = InheritsClassTriggers,

        ExtendsFolders = InheritsFolderAssociations,

        ExtendsForms = InheritsEFormAssociations,

        /// <summary>
        /// The name callers give a class whose rows live in an external ODBC table.
        /// </summary>
        ExternalTable = ODBCExternal,

        /// <summary>
        /// Mask of the storage-source bits, 8 | 16 | 32768 | 65536 | 16777216 | 33554432. Use
        /// (flags &amp; ClassTypeFlags) to find the source kind, and add any new source bit here.
        /// </summary>
        ClassTypeFlags = ODBCExternal | EISSourced | UnityScriptSourced
                     | LinkedExternal | WCFExternal | LOBBrokerExternal,

        External = ClassTypeFlags,

        /// <summary>
        /// The names the configuration repository's WVClass gives the flags above (its property
        /// or create method of the same meaning reads them).
        /// </summary>
        IsRelationship = Association,

        AbstractBase = AbstractBaseClass,

        AddToWorkflowOnTransform = AddToWFLifecyclesOnTransform,

        CopyObject = RestrictCopyObject,

        EISFilled = EISSourced,

        EISDefined = EISSourced,

        ExternalEISClass = EISSourced,

        UnityScriptFilled = UnityScriptSourced,

        ClassIsUnityScript = UnityScriptSourced,

        ClassContentsFromDEF = UnityScriptSourced,

        ClassIsOdbc = ODBCExternal,

        ODBC = ODBCExternal,

        ExternalODBCClass = ODBCExternal,

        ClassIsLocalOdbc = LinkedExternal,

        LocalOrLinkedExternal = LinkedExternal,

        ExternalSQLClass = LinkedExternal,

        WSDL = WCFExternal,

        LOB = LOBBrokerExternal,

        Unicode = ExternalTableIsUnicode,

        ODBCUnicodeCompatible = ExternalTableIsUnicode,

        ForceCaseInsensitivity = ForceCaseInsensitiveExternalConstraints,

        ODBCForceInsensitivity = ForceCaseInsensitiveExternalConstraints,

        AllowInMemoryFilterExternalSearches = AllowInMemoryFiltering,

        AllowMagInsert = AllowUpdateForExternalClass,

        WriteableExternalClass = AllowUpdateForExternalClass,

        IsClassExtensionRequired = AutoExtendExternalOnOpen,

        InheritsAggregates = InheritsClassTriggers,

        InstitutionsIsActive = SupportsInstitutions,

        ShortTermCaching = CacheObjectsAsFetched,

        ExternalClass = External,

        /// <summary>
        /// Named by WVClass with no number anywhere: each takes an unused bit. The timestamp of
        /// an external class's documents is truncated (TruncateTimestamp).
        /// </summary>
        TruncateODBCTimestamp = 0x1L << 40,

        TimeStampTruncate = TruncateODBCTimestamp,

        IsClassTimestampMaskRequired = TruncateODBCTimestamp,

        /// <summary>
        /// The external class's database records may be written; cleared with the other
        /// external-class flags.
        /// </summary>
        WriteableExternalDatabaseRecords = 0x1L << 61,

        /// <summary>
        /// The class is in maintenance mode; a class that extends it is created in that mode too.
        /// </summary>
        PartitionRefCountMisMatch = 0x1L << 62,

        /// <summary>
        /// The names the dynamic WorkView tables of FenteLor read these bits under.
        /// </summary>
        FLAGS_EXTERNALLY_LINKED = ODBCExternal,
        FLAGS_USE_EXTERNAL_SERVER_TABLE = LinkedExternal,

        /// <summary>
        /// The names 024's WorkView core reads these bits under: the N prefix of a Unicode
        /// external table, the LOB broker filter query, the own table of an external class, and
        /// the composite key ID an external extension adds to the view.
        /// </summary>
        IsUnicode = ExternalTableIsUnicode,
        LOBableClass = LOBBrokerExternal,
        ISEXTERNAL = External,
        CompositeKeyID = CompositeKeyIDIncludedInView,
        ExtendedClassesInheritConfiguration = InheritsClassTriggers,

        /// <summary>
        /// The names the object service reads the external data sources under when it loads an
        /// external object's view data (Unity script, WCF endpoint, LOB broker), and the name the
        /// calendar gives an external class.
        /// </summary>
        UnityOperation = UnityScriptSourced,
        WCFEndpointActive = WCFExternal,
        GenericDataActive = LOBBrokerExternal,
        ExtClass = External,

        /// <summary>
        /// The names 024's WorkView core reads the storage-source bits under. An external object
        /// (negative ID) is read through the object provider when the class's data comes from a
        /// provider rather than a table (EIS, Unity script, WCF, LOB broker); a Unity script
        /// sourced class gives the archive and new-data methods. The report, full text and model
        /// builder tests of an ODBC or external class, and the calendar's refusal of external
        /// class filters, name the source kinds below.
        /// </summary>
        UseExternalDataProvider = EISSourced | UnityScriptSourced | WCFExternal | LOBBrokerExternal,
        HasArchiveMethod = UnityScriptSourced,
        HasNewDataMethod = UnityScriptSourced,
        FdKeyExternalTable = ODBCExternal,
        FdKeyExternalView = ODBCExternal,
        FdKeyExternalLink = LinkedExternal,
        FdKeyExternalIssueOrImportSource = EISSourced,
        ExternalSharePoint = WCFExternal,
        ExternalDOTNETAssembly = UnityScriptSourced,
        ISTABLE = ODBCExternal,
        ISTABFIELD = LinkedExternal,
        ECAPI = WCFExternal,
        DefaultAddressIsExternal = External,
        UsesExternalImportSystemForUpdation = External,
        UsesExternalImportSystemForDeletion = External,
        SyncFileContentsFieldsOnVersion = External,
        ExtLogin = External,
        ExtLoginDefault = External,
        ExtSurveyInvite = External,
        ExtStoredProcedure = External,

        /// <summary>
        /// The table layouts the object service and the sequence data access build alike: a marker
        /// (workflow external) class keeps its rows in its own named external table, an
        /// always-create (Unity hierarchy) class in rmobjectinstance plus its ID; either adds the
        /// compositekeyid column when the composite key ID is in the view. The always-create class
        /// is named with no number anywhere and takes the one unused high bit.
        /// </summary>
        MarkerTable = LinkedExternal,
        WorkflowExternal = MarkerTable,
        AlwaysCreateTable = long.MinValue,
        UnityHierarchyClass = AlwaysCreateTable,
        CompositeKeyMainTable = CompositeKeyIDIncludedInView,
        GeneratesCompositeKeyBasedOnSiblingCompositeKeys = CompositeKeyIDIncludedInView,
        UseAsExternalSystemCompositeKeyColumn = CompositeKeyIDIncludedInView,

        /// <summary>
        /// An object of a class cached as fetched may stand stale in the object cache; an external
        /// class whose database records are writeable is updated elsewhere than the standard
        /// object data access.
        /// </summary>
        GetObjectCacheable = CacheObjectsAsFetched,
        MVW = WriteableExternalDatabaseRecords,

        /// <summary>
        /// An extension class that may be created through its abstract base class: the model
        /// builder and the JSON query writer let a user create objects of an abstract class when
        /// one of its extension classes carries it.
        /// </summary>
        UsableClass = ValidBaseClassCreateExtension,
        MemberOfInterfaceGroup = ValidBaseClassCreateExtension,

        /// <summary>
        /// Named by 024's WorkView core with no number anywhere, so each stands on the bit of
        /// nearest meaning: a base class kept in WorkView's own extension tables, a class whose
        /// objects are documents or attachments (the report opens them as URLs), a class whose
        /// default filter hides its ID and name columns, and a class whose ad hoc tasks with no
        /// queue are offered as workflow actions.
        /// </summary>
        WorkView = ExtendedClass,
        DocumentType = FileCabinetEntity,
        AttachmentList = FileCabinetEntity,
        BlobList = FileCabinetEntity,
        ExternalAttachmentList = IsFileShareClass,
        NotEnablingName = NoShowCreatedNameDate,
        HideClass = InternalUseOnly,
        HideClassName = InternalUseOnly,
        Security = ConfigurablePermissions,
        HideCloneReView = RestrictCopyObject,
        SupportsWorkflow = AddToWFLifecyclesOnTransform,
        // The names the class table builder (110) uses: a class whose rows stand in its external
        // table, a document (file cabinet) class, and a composite key kept as its own id column.
        Set = ExternalTable,
        Document = DocumentType,
        StandardIndexes = CompositeKeyIDIncludedInView,
        // The names the configuration repository (017) reads the external class kinds under.
        ExternalLinkedServer = LinkedExternal,
        ODBCSource = ODBCExternal,
        ViaCustomProgram = WCFExternal,
        LOBBrokerSource = LOBBrokerExternal,
        AlwaysIncludeExternalLinkedServerCompositeKeyName = CompositeKeyIDIncludedInView,
        // The class handler (017) tests an external class for this to build its linked server view.
        ExternalObjectStoreInternalExtension = LinkedExternal,
        // An external class whose objects are read without being extended automatically (017
        // WorkView server methods); no code or data gives its bit, and bits 0 to 62 are taken, so
        // it takes the top one.
        SuppressAuthoExtension = long.MinValue,
        // The Canvas query result writer's (127) external kinds: classes backed by documents or
        // folders (file cabinets) and by SharePoint; and the extension class a user may create
        // through its abstract base class.
        OnBaseDocument = DocumentType,
        OnBaseFolder = FileCabinetEntity,
        SharePointDocument = ExternalSharePoint,
        SharePointFolder = ExternalSharePoint,
        UserDirectiveToCreateObject = UsableClass,
        // The Canvas filter service's (127) out-of-box note and email classes, whose results are
        // not paged: WorkView's stock extension lists, which the query does not walk as tables.
        OutOfBoxNote = WvStockExtListData,
        OutOfBoxEmail = WvStockExtListData,
    }
}
