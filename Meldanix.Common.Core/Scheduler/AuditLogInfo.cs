/*
 * A class whose only member is a constructor taking six object arguments.
 */
using System;

namespace Meldanix.Common.Core.Scheduler {
    public class AuditLogInfo {
        public AuditLogInfo(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6) { }
    }
}
