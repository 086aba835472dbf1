namespace Meldanix.Workflow {
  /// <summary>
  /// Where a value is taken from.
  /// </summary>
  public enum KeyValueSource : long {
    /// <summary>
    /// Unknown is 0, the default value of the enum.
    /// </summary>
    Unknown = 0,
    ConstantValue = 1,
    Property = 2,
    Keyword = 3,
    /// <summary>
    /// Constant and BaseKeyType are ConstantValue and Keyword under the names the keyword record
    /// task settings use (BaseKeyType takes the value of the mapped keyword type).
    /// </summary>
    Constant = ConstantValue,
    BaseKeyType = Keyword,
    // The value entered with the task (the message broker's save-as-document keywords).
    Input = ConstantValue,
    /// <summary>
    /// KeepValue (the keyword of the mapped type already on the item) and WorkflowProperty (a
    /// workflow property) are Keyword and Property under the names the ShareBase folder task uses.
    /// </summary>
    KeepValue = Keyword,
    WorkflowProperty = Property,
    KeywordMapping = 4,
    KwdFromProp = 5,
    SetValue = 6,
    WorkflowItemKeyword = 7,
    WorkflowItemProperty = 8,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    PropertyValue = 9,
  }
}
