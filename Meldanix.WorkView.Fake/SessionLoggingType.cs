/*
 * Defines the logging categories a session can log under as a ulong enum. None is 0, and
 * categories 1 to 32 each carry a Localization key. The aliases below reuse those same numbers, so
 * callers can use their own names and still land on a localized category.
 */
using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.WorkView.Fake
{
  /// <summary>
  /// Values count up by one rather than by powers of two, so OR-ing members gives another member's
  /// number, not a set; for example Server | Client is 3, the same as CalculatedAttributes.
  /// </summary>
  public enum SessionLoggingType : ulong
  {
    /// <summary>
    /// None is the only member from 0 to 32 whose own field carries no key.
    /// </summary>
    None = 0,
    [Localization("STR_RC_ODD_SERVER")]
    Server = 1,
    [Localization("STR_RC_ODD_CLIENT")]
    Client = 2,
    [Localization("STR_RC_ODD_WV_CALCATTRS")]
    CalculatedAttributes = 3,
    [Localization("STR_RC_ODD_WV_CLASSTRIGGERS")]
    ClassTriggers = 4,
    [Localization("STR_RC_DOCUMENT_TYPE_ASSOCIATIONS")]
    DocTypeAssociations = 5,
    [Localization("STR_RC_ODD_WV_DOCFOLDERS")]
    DocFolder = 6,
    [Localization("STR_RC_ODD_WV_EQPROC")]
    EquationProcessor = 7,
    [Localization("STR_RC_ODD_WV_EXTDS")]
    ExternalDataSets = 8,
    [Localization("STR_RC_ODD_WV_FILTERQUERY")]
    FilterQuery = 9,
    [Localization("STR_OS_MACROS")]
    Macros = 10,
    [Localization("STR_RC_ODD_MASKING")]
    Masking = 11,
    [Localization("STR_RC_ODD_OBJECTS")]
    Objects = 12,
    [Localization("STR_RC_ODD_WV_REPORTPROC")]
    ReportProcessor = 13,
    [Localization("STR_OS_SECURITY_ATTRIBUTES")]
    SecurityAttributes = 14,
    [Localization("STR_RC_UNITY_SCRIPTS")]
    UnityScripts = 15,
    [Localization("STR_RC_VIEWER")]
    Viewer = 16,
    [Localization("STR_RC_ODD_WV_WFFORWV")]
    WorkflowForWorkview = 17,
    [Localization("STR_RC_ODD_WV_WFPORTFOLIOS")]
    WorkflowPortfolios = 18,
    [Localization("STR_RC_ODD_WV_RESTAPI")]
    RESTAPI = 19,
    [Localization("STR_RC_WEB_SERVICE")]
    WebService = 20,
    [Localization("STR_RC_LOB_Broker")]
    LOBBroker = 21,
    [Localization("STR_WV_COMPONENT")]
    Component = 22,
    [Localization("STR_OS_ACTION")]
    Action = 23,
    [Localization("STR_RC_CLASS")]
    Class = 24,
    [Localization("STR_RC_FILTER_BAR")]
    FilterBar = 25,
    [Localization("STR_ONT_WV_OUTLOOK_SECTION")]
    OutlookTaskPaneSection = 26,
    [Localization("STR_WV_MAM_MODULE_ASSOCIATIONS")]
    ModuleAssociation = 27,
    [Localization("STR_OS_WVM_MOBILE_APPLICATION")]
    MobileApp = 28,
    [Localization("STR_RC_FILTER_BAR_ITEM")]
    FilterBarItem = 29,
    [Localization("STR_RC_CALENDARVIEW")]
    CalendarView = 30,
    [Localization("STR_RC_APPLICATION")]
    Application = 31,
    [Localization("STR_RC_WORKFLOW")]
    Workflow = 32,
    // the names callers use for the categories above
    WorkFlow = Workflow,
    /// <summary>
    /// Each alias has the same value as its target, so == and switch treat them alike. Because
    /// several names share one number, Enum.ToString on such a value may return any of them, and
    /// the Localization key sits on the target field only.
    /// </summary>
    Filters = FilterQuery,
    LOB = LOBBroker,
    Attributes = Masking,
    /// <summary>
    /// All is just 3, CalculatedAttributes, not a union of every category.
    /// </summary>
    All = CalculatedAttributes,
    External = ExternalDataSets,
    EXTERNALDATASET = ExternalDataSets,
    DocumentBrowser = DocFolder,
    UniversalDocument = DocFolder,
    BusinessLogic = DocFolder,
    Constraints = DocFolder,
    EForms = DocTypeAssociations,
    Query = FilterQuery,
    WorkView = Macros,
    PublicAPI = Objects,
    Database = Objects,
    ObjectCacheService = Objects,
    CREATE_OBJECT = Objects,
    DATA_ACCESS_QUERIES = Objects,
    SET_TRANSIENT = Objects,
    FakeProfiler = Objects,
    EXECUTE_EVENTS = ClassTriggers,
    UPDATE_AGGREGATE_TARGET = ClassTriggers,
    LoadActionById = Action,
    Metadata = MobileApp,
    UITreePopulationDiagnostics = SecurityAttributes,
    Security = SecurityAttributes,
    ClassQuerying = Class,
    ScriptSessionDiagnostics = UnityScripts,
    UnityScriptServices = UnityScripts,
    TemplatingServices = Component,
    WorkviewSessionLogging_CallWCF = WebService,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    DataAccess = 33,
    /// <summary>
    /// Internal, at 34, like DataAccess at 33, lies past every localized category and has no key.
    /// </summary>
    Internal = 34,
  }
}
