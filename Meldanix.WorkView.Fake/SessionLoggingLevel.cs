namespace Meldanix.WorkView.Fake
{
  /// <summary>
  /// The minimum session logging level a diagnostics message is written at, as the numbers of
  /// <see cref="SessionDiagnosticsLogLevel.WorkView"/> (1 Minimal to 4 Verbose): errors and
  /// warnings show at the lowest setting, debugging detail only at the higher ones.
  /// </summary>
  public static class SessionLoggingLevel
  {
    public const long ERROR = (long)SessionDiagnosticsLogLevel.WorkView.Minimal;
    public const long Exception = ERROR;
    public const long Warning = ERROR;
    public const long Normal = (long)SessionDiagnosticsLogLevel.WorkView.Detailed;
    public const long Info = Normal;
    public const long Information = Normal;
    public const long DEBUG = (long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed;
    public const long Debug = DEBUG;
    public const long Verbose = (long)SessionDiagnosticsLogLevel.WorkView.Verbose;
  }
}
