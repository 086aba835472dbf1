namespace Meldanix.Workflow.Cca
{
  /// <summary>
  /// The item types used in Workflow.
  /// </summary>
  public enum WorkItemKind
  {
    /// <summary>
    /// Values start at 1 and are set explicitly, so stored numbers stay stable if members are
    /// reordered.
    /// </summary>
    Document = 1,
    ManagedFolder = 2,
    WorkViewObject = 3,
    MedicalChart = 4,
    EntityItem = 5,
    EISMessageItem = 6,
    File = 7,
    Folder = 8,
    Form = 9,
    MultiTypeWorkItem = 10,
  }
}
