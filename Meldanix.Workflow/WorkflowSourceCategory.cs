namespace Meldanix.Workflow {
  /// <summary>
  /// Categories of workflow system events raised for a source's configured item (the EIS
  /// on-ramp raises its events under OnRamp, with the on-ramp options' ID).
  /// </summary>
  public enum WorkflowSourceCategory {
    /// <summary>1, as the first category of the other sources; no caller or data gives it.</summary>
    OnRamp = 1,
  }
}
