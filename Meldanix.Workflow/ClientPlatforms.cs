namespace Meldanix.Workflow {
  /// <summary>
  /// The client a workflow runs for; tasks that show something or run client script check it.
  /// </summary>
  public enum ClientPlatforms {
    /// <summary>
    /// None is 0, the value until a client sets it.
    /// </summary>
    None = 0,
    Desktop = 1,
    Web = 2,
    RestApi = 3,
    Rich = 4,
    ThinClient = 5,
    VB6Client = 6,
    WorkView = 7,
  }
}
