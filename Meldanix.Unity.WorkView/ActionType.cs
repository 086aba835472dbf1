namespace Meldanix.Unity.WorkView
{
  /// <summary>The type of actions that can be executed.</summary>
  public enum ActionType : long
  {
    /// <summary>Unknown action type.</summary>
    UnDefined = 0,

    /// <summary>Execute a script action type.</summary>
    ExecuteScript = 1,

    /// <summary>Modify an object's attribute.</summary>
    ModifyObjectAttribute = 2,

    /// <summary>Execute an action list.</summary>
    ExecuteActionList = 3,

    /// <summary>Display an eform.</summary>
    DisplayEForm = 4,

    /// <summary>Auto save an eform.</summary>
    AutoSaveEForm = 5,

    /// <summary>Modify an object's class.</summary>
    ModifyObjectClass = 6,

    /// <summary>Send a notification.</summary>
    SendNotification = 8,

    /// <summary>Select a new class for an object.</summary>
    SelectModifyObjectClass = 9,

    /// <summary>Display a filtered template.</summary>
    DisplayFilteredTemplate = 10,

    /// <summary>Execute a Unity Script.</summary>
    ExecuteUnityScript = 11,

    /// <summary>Adds to workflow life cycle.</summary>
    AddToWorkflowLifeCycle = 12,

    /// <summary>Executes a Unity Script System Task</summary>
    ExecuteWorkflowSystemTask = 13,
  }
}
