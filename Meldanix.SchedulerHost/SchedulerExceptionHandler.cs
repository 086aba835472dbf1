/*
 * Adapts the execution manager's exception callbacks, which receive every argument as object, to
 * the typed reporting methods of Utilities by casting each argument.
 */
using System;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.AdvancedAdmin.Common;

namespace Meldanix.SchedulerHost
{
    /// <summary>Hands the execution manager's exceptions on to the service's exception reports.</summary>
    public class SchedulerExceptionHandler : ISchedulerExecutionManagerExceptionHandler
    {
        public void ReportLostConnectionException(object servicename, object ex, bool doinnerexception, bool dostacktrace, object message)
        {
            // The casts throw InvalidCastException if an argument is not a string or an Exception;
            // null values pass through the casts unchanged.
            Utilities.ReportConnectionException((string)servicename, (Exception)ex, doinnerexception, dostacktrace, (string)message);
        }

        public void ReportServiceException(object servicename, object ex, bool doinnerexception, bool dostacktrace)
        {
            Utilities.ReportServiceException((string)servicename, (Exception)ex, doinnerexception, dostacktrace);
        }

        public void ReportServiceException(object servicename, object datasourcename, object ex, bool doinnerexception, bool dostacktrace)
        {
            Utilities.ReportServiceException((string)servicename, (string)datasourcename, (Exception)ex, doinnerexception, dostacktrace);
        }
    }
}
