/*
 * Sets the static Logger.AuditLogger to one that saves into a list, writes an audit event from a
 * dictionary of strings, and resets the logger in finally. The saved message keeps user unchanged
 * and gives logdate back in round-trip form.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Logging.Wrapper;
using Xunit;

namespace Meldanix.Tests.Logging
{
    [Collection("Logging")]
    public class WrappedLoggerTests
    {
        [Fact]
        public void AuditEventKeepsItsFieldsWithTheLogDateInIsoFormat()
        {
            var saved = new List<AuditMessage>();
            Logger.AuditLogger = new AuditLogger(new CapturingLogger<WrappedLoggerTests>()) { SaveMessage = saved.Add };
            try
            {
                WrappedLogger.WriteAuditEvent(new Dictionary<string, string> { ["logdate"] = "2020-01-02T03:04:05+00:00", ["user"] = "jo" });
            }
            finally
            {
                Logger.AuditLogger = null;
            }

            var message = saved.Single();
            // The input has no fraction of a second; the saved value adds .0000000, the seven
            // digits of the round-trip O format.
            Assert.Equal("2020-01-02T03:04:05.0000000+00:00", message["logdate"]);
            Assert.Equal("jo", message["user"]);
        }
    }
}
