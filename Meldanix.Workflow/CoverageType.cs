namespace Meldanix.Workflow {
  /// <summary>
  /// How a load balanced queue covers the work of absent users. None, WorkDay and Shift carry
  /// the numbers the configuration repository stores for them.
  /// </summary>
  public enum CoverageType {
    None = 0,
    WorkDay = 1,
    Shift = 2,
    Calendar = 3,
    Assist = 4,
    Peer = 5,
  }
}
