/*
 * Receives reports of a lost connection or a service exception; its arguments are untyped objects
 * and flags.
 */
using System;

namespace Meldanix.Common.Core.Scheduler {
    public interface ISchedulerExecutionManagerExceptionHandler {
        void ReportLostConnectionException(object arg1, object arg2, bool arg3, bool arg4, object arg5);
        void ReportServiceException(object arg1, object arg2, bool arg3, bool arg4);
        void ReportServiceException(object arg1, object arg2, object arg3, bool arg4, bool arg5);
    }
}
