namespace Meldanix.Workflow {
  /// <summary>
  /// Client platforms.
  /// </summary>
  public enum Platforms {
    /// <summary>
    /// ClassicClient is 0, the default.
    /// </summary>
    ClassicClient = 0,
    CoreBasedClient = 1,
    RestAPI = 2,
    Client = 3,
    Core = 4,
    Server = 5,
    Utility = 6,
    // Named by a caller; no caller or data gives its number.
    CaptureHost = 7,
    // The web interfaces (the report's "Foundation API" choice); no caller or data gives its number.
    Web = 8,
  }
}
