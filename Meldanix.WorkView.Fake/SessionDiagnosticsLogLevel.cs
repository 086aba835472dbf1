using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.WorkView.Fake
{
  /// <summary>
  /// Groups the log-level enums for each session diagnostics area, one nested enum per area.
  /// </summary>
  public static class SessionDiagnosticsLogLevel
  {
    /// <summary>
    /// Only Default is defined, so client logging has a single level.
    /// </summary>
    public enum Client : int
    {
      Default = 0,
    }

    /// <summary>
    /// Only Default is defined, so server logging has a single level.
    /// </summary>
    public enum Server : int
    {
      Default = 0,
    }

    /// <summary>
    /// Levels rise in detail from None (0) to Verbose (4); each carries a localization key for
    /// display.
    /// </summary>
    public enum WorkView : int
    {
      [Localization("STR_ODD_NONE")]
      None = 0,
      [Localization("STR_ODD_MINIMAL")]
      Minimal = 1,
      [Localization("STR_ODD_DETAILED")]
      Detailed = 2,
      [Localization("STR_ODD_VERYDETAILED")]
      VeryDetailed = 3,
      [Localization("STR_ODD_VERBOSE")]
      Verbose = 4,

      // Names the callers use; no caller or data shows their numbers, so they take unused ones.
      LogDebug = 5,
      LogError = 6,
      LogTrace = 7,

      // The on-demand diagnostics console's names: Brief is the minimal level (its string reads
      // "Brief"), Standard the normal one (SessionLoggingLevel.Normal).
      Brief = Minimal,
      Standard = Detailed,
    }
  }
}
