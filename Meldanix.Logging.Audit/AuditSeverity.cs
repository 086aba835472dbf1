/*
 * Lists audit outcome severities, each with an explicit long value.
 */
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.Audit
{
    public enum AuditSeverity : long
    {
        /// <summary>
        /// Zero default, so SeverityFlag returns this when parsing fails.
        /// </summary>
        Success = 0L,
        Failure = 1L,
        Warning = 2L
    }
}
