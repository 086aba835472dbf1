/*
 * Names where a conversion came from and where it runs, and defines a factory that builds an
 * IF3Context for ad hoc or scheduled runs. Only the scheduler form takes a task id.
 */
using Meldanix.Common.Core.Scheduler;
using Meldanix.PlatterManagement.F3;

namespace Meldanix.PlatterManagement.F3
{
    public enum ConversionSource
    {
        /// <summary>
        /// The aliases below reuse values 0 and 2, so AdHoc equals Adhoc and Crawler equals
        /// CrawlerTask.
        /// </summary>
        Adhoc,
        Scheduler,
        CrawlerTask,
        // The names PlatterManagement's conversion disk groups give Adhoc and CrawlerTask.
        AdHoc = Adhoc,
        Crawler = CrawlerTask,
    }

    public enum CurrentConversionExecutor
    {
        Local,
        ServiceMethod,
        ConversionServer,
        DocumentArchiveServer,
    }

    public interface IF3ContextFactory
    {
        IF3Context GetAdhocContext(
            ConversionOptionalInfo optionalInfo,
            CurrentConversionExecutor currentConversionExecutor);

        IF3Context GetSchedulerContext(ConversionOptionalInfo optionalInfo, long taskId, CurrentConversionExecutor currentConversionExecutor);
    }
 
}
