namespace Meldanix.Workflow {
  /// <summary>
  /// Type of an API task mapping.
  /// </summary>
  public enum WFApiTaskMappingType {
    /// <summary>
    /// ExecutionMapping is 0, the default mapping type.
    /// </summary>
    ExecutionMapping = 0,
    CreateItemMapping = 1,
  }
}
