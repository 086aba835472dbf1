namespace Meldanix.WorkView
{
    /// <summary>
    /// Categorizes the event hooks for COM script classes
    /// </summary>
    /// 
    /// <remarks> 
    /// These constants are referenced in a number of files, 
    /// and should only be changed in conjunction with the 
    /// ObjectServer materialization code in 
    /// Meldanix.WorkView.Server.ScriptEvaluator. 
    /// </remarks>
    public enum EventType
    {
        /// <summary>
        /// Values run from 1 to 0x11 without 2; these numbers are referenced elsewhere, so keep
        /// them unchanged. The type is not marked Flags, so they are plain values.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Execute when a new object is created, before anything is saved
        /// </summary>
        IWorkViewOnCreateObject = 0x1,

        /// <summary>
        /// Execute before a save occurs, before anything is submitted to the database
        /// </summary>
        IWorkViewOnBeforeSaveObject = 0x3,

        /// <summary>
        /// Execute as the last event after a save is submitted to the DB
        /// </summary>
        IWorkViewOnAfterSaveObject = 0x4,

        /// <summary>
        /// Execute prior to deleting object
        /// </summary>
        IWorkViewOnBeforeDeleteObject = 0x5,

        /// <summary>
        /// Execute prior toopening an object
        /// </summary>
        IWorkViewOnBeforeOpenObject = 0x6,

        /// <summary>
        /// Execute after a document is attached
        /// </summary>
        IWorkViewOnAfterDocumentAttached = 0x7,

        /// <summary>
        /// Execute after a document is detached
        /// </summary>
        IWorkViewOnAfterDocumentDetached = 0x8,

        /// <summary>
        /// Execute before a filter query is performed
        /// </summary>
        IWorkViewOnBeforeExecuteFilter = 0x9,

        /// <summary>
        /// Execute before client initializes (attribute may or may not be in session)
        /// </summary>
        IWorkViewOnLoadApplicationGlobal = 0xA,

        /// <summary>
        /// Execute after client initializes (attribute there is never a chance to be in session)
        /// </summary>
        IWorkViewOnLoadApplicationSession = 0xB,

        /// <summary>
        /// Execute after a filter query is performed
        /// </summary>
        IWorkViewOnAfterExecuteFilter = 0xC,

        /// <summary>
        /// Execute before a document folder is populated
        /// </summary>
        IWorkViewOnPopulateDocumentFolder = 0xD,

        /// <summary>
        /// A button has been executed
        /// </summary>
        IWorkViewExecuteActionButton = 0xE,

        /// <summary>
        /// Get Data from an external class based on parameters
        /// </summary>
        IWorkViewGetExternalClassData = 0xF,

        /// <summary>
        /// Return a list of of extend on create class ids
        /// </summary>
        IWorkViewGetExtendOnCreateClasses = 0x10,

        /// <summary>
        /// Return a list of class IDs that are valid transform targets
        /// </summary>
        IWorkViewGetTransformClasses = 0x11,

        // The names the configuration repository (017, 120) stores a WorkView script's event under.
        CreateObject = IWorkViewOnCreateObject,
        BeforeSaveObject = IWorkViewOnBeforeSaveObject,
        AfterSaveObject = IWorkViewOnAfterSaveObject,
        BeforeDeleteObject = IWorkViewOnBeforeDeleteObject,
        BeforeOpenObject = IWorkViewOnBeforeOpenObject,
        AfterDocumentAttached = IWorkViewOnAfterDocumentAttached,
        AfterDocumentDetached = IWorkViewOnAfterDocumentDetached,
        BeforeExecuteFilter = IWorkViewOnBeforeExecuteFilter,
        LoadApplicationGlobal = IWorkViewOnLoadApplicationGlobal,
        LoadApplicationSession = IWorkViewOnLoadApplicationSession,
        AfterExecuteFilter = IWorkViewOnAfterExecuteFilter,
        PopulateDocumentFolder = IWorkViewOnPopulateDocumentFolder,
        ExecuteActionButton = IWorkViewExecuteActionButton,
        GetExternalClassData = IWorkViewGetExternalClassData,
        GetExtendOnCreateClasses = IWorkViewGetExtendOnCreateClasses,
        GetTransformClasses = IWorkViewGetTransformClasses,
        // Other names callers use for the same events.
        AfterAttach = IWorkViewOnAfterDocumentAttached,
        // The object events the configuration repository (120) offers on an application.
        Create = IWorkViewOnCreateObject,
        Delete = IWorkViewOnBeforeDeleteObject,
        AfterDetach = IWorkViewOnAfterDocumentDetached,
        BeforeExecuteFilterQuery = IWorkViewOnBeforeExecuteFilter,
        WORKVIEWON_AFTERSAVE = IWorkViewOnAfterSaveObject,
        WORKVIEWON_BEFORESAVE = IWorkViewOnBeforeSaveObject,
        WORKVIEWON_CREATE = IWorkViewOnCreateObject,
        WORKVIEWON_DELETE = IWorkViewOnBeforeDeleteObject,
        // The workflow events a WorkView class offers (the configuration repository's WVClass);
        // no caller or data shows their numbers, so they take unused ones.
        AutoAttach = 0x12,
        AutoSave = 0x13,
        CreateNew = 0x14,
        Validate = 0x15,
        ConversionBefore = 0x16,
        ConversionAfter = 0x17,
        ConversionRetrieve = 0x18,
        OnLoad = 0x19,
        OnValidSave = 0x1A,
        OnClose = 0x1B,
        // The workflow inbox events of a filter shown in a queue (120); no caller or data shows their numbers, so they take the next unused ones.
        InboxOpening = 0x1C,
        InboxClosing = 0x1D,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AfterSaved = 30,
        BeforeSaved = 31,
        OnBeforeCreateObject = 32,
        OnBeforeSave = 33,
    }
}
