/*
 * Provides IF3Context objects that tell conversion code where a conversion came from.
 * OnDemandContext reports the Adhoc source and no task id, while SchedulerContext reports the
 * Scheduler source and carries the task id it was given. F3ContextFactory only constructs these
 * two. Its extension methods first build a ConversionOptionalInfo whose LoggingInfo holds a newly
 * generated GUID as correlation id, then delegate to the factory.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.F3;
using System;

namespace Meldanix.PlatterManagement.Core.F3
{
    internal class OnDemandContext : IF3Context
    {
        internal OnDemandContext(ConversionOptionalInfo optionalInfo, CurrentConversionExecutor currentConversionExecutor)
        {
            OptionalInfo = optionalInfo;
            CurrentConversionExecutor = currentConversionExecutor;
        }

        /// <summary>
        /// Ad hoc conversions have no scheduler task, so this id is always null.
        /// </summary>
        public long? TaskId => null;
        public ConversionSource ConversionSource => ConversionSource.Adhoc;

        public ConversionOptionalInfo OptionalInfo { get; private set; }

        public CurrentConversionExecutor CurrentConversionExecutor { get; private set; }
    }

    /// <summary>
    /// TaskId, OptionalInfo and CurrentConversionExecutor are fixed at construction; their private
    /// setters are assigned only in the constructor.
    /// </summary>
    internal class SchedulerContext : IF3Context
    {
        internal SchedulerContext(ConversionOptionalInfo optionalInfo, long taskId, CurrentConversionExecutor currentConversionExecutor)
        {
            TaskId = taskId;
            OptionalInfo = optionalInfo;
            CurrentConversionExecutor = currentConversionExecutor;
        }

        /// <summary>Defined when ConversionSource is Scheduler</summary>
        public long? TaskId { get; private set; }
        public ConversionSource ConversionSource => ConversionSource.Scheduler;

        public ConversionOptionalInfo OptionalInfo { get; private set; }

        public CurrentConversionExecutor CurrentConversionExecutor { get; private set; }
    }

    public class F3ContextFactory : IF3ContextFactory
    {
        public IF3Context GetAdhocContext(ConversionOptionalInfo extraInfo, CurrentConversionExecutor currentConversionExecutor)
        {
            return new OnDemandContext(extraInfo, currentConversionExecutor);
        }

        public IF3Context GetSchedulerContext(ConversionOptionalInfo extraInfo, long taskId, CurrentConversionExecutor currentConversionExecutor)
        {
            return new SchedulerContext(extraInfo, taskId, currentConversionExecutor);
        }
    }

    public static class F3ContextFactoryExtensions
    {
        /// <summary>
        /// Each call builds a separate ConversionOptionalInfo with its own newly generated GUID, so
        /// contexts made this way do not share a correlation id object.
        /// </summary>
        public static IF3Context GetAdhocContextWithDefaultLoggingInfo(this IF3ContextFactory @this, CurrentConversionExecutor currentConversionExecutor)
        {
            var optionalInfo = CreateExtraInfo();

            return @this.GetAdhocContext(optionalInfo, currentConversionExecutor);
        }

        public static IF3Context GetSchedulerContextWithDefaultLoggingInfo(this IF3ContextFactory @this, long taskId, CurrentConversionExecutor currentConversionExecutor)
        {
            var optionalInfo = CreateExtraInfo();

            return @this.GetSchedulerContext(optionalInfo, taskId, currentConversionExecutor);
        }

        /// <summary>
        /// Guid.ToString with no format gives the 36-character hyphenated form, which is the text
        /// GetElementListFromConversionOptionalInfo writes out as the CorrelationId string.
        /// </summary>
        internal static ConversionOptionalInfo CreateExtraInfo()
        {
            var loggingInfo = new LoggingInfo
            {
                CorrelationId = Guid.NewGuid().ToString()
            };
            var optionalInfo = new ConversionOptionalInfo
            {
                LoggingInfo = loggingInfo
            };

            return optionalInfo;
        }
    }
}
