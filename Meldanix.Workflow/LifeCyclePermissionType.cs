namespace Meldanix.Workflow {
  /// <summary>
  /// Kind of permission granted on a life cycle.
  /// </summary>
  public enum LifeCyclePermissionType {
    /// <summary>
    /// Execution is 0, so an unset value means execution permission.
    /// </summary>
    Execution = 0,
    Configuration = 1,
    UseLifeCycle = Execution,
    ConfigLifeCycle = Configuration,
  }
}
