namespace Meldanix.WorkView.Fake
{
    /// <summary>
    /// Options for a session diagnostics log entry, as ISessionDiagnosticsHelper.WriteToLog takes them.
    /// </summary>
    public class SessionDiagnosticsLogOptions
    {
    }
}
