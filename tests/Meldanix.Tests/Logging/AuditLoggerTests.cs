/*
 * Runs an AuditLogger over a CapturingLogger, with SaveMessage pointed at a list, and writes one
 * failure message. It then checks that the message was both saved with the Failure severity and
 * logged once at Error level. The using block disposes the audit logger before the assertions run.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Logging.Audit;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Meldanix.Tests.Logging
{
    [Collection("Logging")]
    public class AuditLoggerTests
    {
        [Fact]
        public void FailureIsLoggedAsErrorAndSaved()
        {
            var logger = new CapturingLogger<AuditLoggerTests>();
            var saved = new List<AuditMessage>();
            using (var auditLogger = new AuditLogger(logger) { SaveMessage = saved.Add })
            {
                auditLogger.WriteFailure(auditLogger.CreateAuditMessage());
            }

            Assert.Equal(AuditSeverity.Failure, saved.Single().SeverityFlag);
            Assert.Equal(LogLevel.Error, logger.Messages.Single().LogLevel);
        }
    }
}
