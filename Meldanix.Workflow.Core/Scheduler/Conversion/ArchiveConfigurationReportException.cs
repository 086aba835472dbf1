using System;

namespace Meldanix.Workflow.Core.Scheduler.Conversion
{
    /// <summary>
    /// The timer conversion report could not be stored as a document; the cause is the inner
    /// exception.
    /// </summary>
    public class ArchiveConfigurationReportException : ApplicationException
    {
        public ArchiveConfigurationReportException(Exception innerException)
            : base("The conversion report could not be archived.", innerException)
        {
        }
    }
}
