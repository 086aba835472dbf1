#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Type of action to perform on a WorkView object
    /// </summary>
    public enum ActionType : long
    {
        /// <summary>
        /// Values are likely persisted as numbers, so existing members keep their values and new
        /// ones take unused numbers; 100 sits apart from the 0-14 run.
        /// </summary>
        ExpandKeyset = 0,
        ExecuteScript = 1,
        ModifyObjectAttribute = 2,
        ExecuteActionList = 3,
        DisplayEForm = 4,
        AutoSaveEForm = 5,
        ModifyObjectClass = 6,
        ExecuteURL = 7,
        SendNotification = 8,
        SelectModifyObjectClass = 9,
        DisplayFilteredTemplate = 10,
        ExecuteUnityScript = 11,
        AddToWFLifecycle = 12,
        ExecuteWFSystemTask = 13,
        DisplayObjectInstanceReport = 14,

        WorkflowTask = 100,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AddToWorkflow = 101,
        AdhocWorkflow = 102,
        AutoSave = 103,
        Compound = 104,
        DisplayDataReport = 105,
        DisplayForm = 223, // the number of Meldanix.Workflow.ActionType.DisplayForm
        ExecuteWorkViewExecuteActionButtonScript = 106,
        ExecuteWorkflowTask = 107,
        LegacyVbFileScript = 108,
        ModifyExternalObjectType = 109,
        ModifyObjectAttributes = 110,
        ModifyObjectType = 111,
        // The names the configuration repository's action handler (017) gives the script action types
        // whose command text it rewrites; its comments give their numbers.
        RuleQueryAction = 2,
        RuleViewAction = 3,
        ReportAction = 4,
        LaunchScriptAction = 6,
    }
}
