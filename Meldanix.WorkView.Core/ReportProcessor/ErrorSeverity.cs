namespace Meldanix.WorkView.Core.ReportProcessor
{
    /// <summary>
    /// Severity the report processor passes as the error code of the messages it writes to the error viewer.
    /// </summary>
    internal enum ErrorSeverity
    {
        Warning = 1,
    }
}
