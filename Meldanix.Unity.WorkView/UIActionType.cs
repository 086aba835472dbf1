namespace Meldanix.Unity.WorkView
{
  /// <summary>Specifies the behavior of the action.  For internal use.</summary>
  public enum UIActionType : long
  {
    /// <summary>Open an action type.</summary>
    OpenObject = 1,

    /// <summary>Open a message box action type.</summary>
    MessageBox = 2,

    /// <summary>Close an action type.</summary>
    CloseObject = 6,

    /// <summary>Open a document filter action type.</summary>
    DisplayDocument = 7,
  }
}
