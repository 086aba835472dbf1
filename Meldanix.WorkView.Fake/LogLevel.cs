namespace Meldanix.WorkView.Fake
{
  /// <summary>
  /// Session diagnostics levels under the names the WorkView providers log at, as the numbers of
  /// <see cref="SessionDiagnosticsLogLevel.WorkView"/>: a message is written when the session's
  /// logging level is at least its level.
  /// </summary>
  public static class LogLevel
  {
    public const long Warning = (long)SessionDiagnosticsLogLevel.WorkView.Minimal;
    public const long Detailed = (long)SessionDiagnosticsLogLevel.WorkView.Detailed;
    public const long MoreDetailed = (long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed;
    public const long Debug = MoreDetailed;
    public const long Verbose = (long)SessionDiagnosticsLogLevel.WorkView.Verbose;
  }
}
