/*
 * Sends Trace output to a CapturingLogger between EnableTracing and DisableTracing. It then finds
 * the traced line among the captured messages and checks its profile.
 */
using System.Diagnostics;
using System.Linq;
using Meldanix.Logging;
using Xunit;

namespace Meldanix.Tests.Logging
{
    [Collection("Logging")]
    public class TraceListenerTests
    {
        [Fact]
        public void TraceOutputReachesTheLoggerUnderTheSystemTraceProfile()
        {
            var logger = new CapturingLogger<TraceListenerTests>();
            MeldanixTrace.EnableTracing(logger);
            try
            {
                Trace.WriteLine("traced line");
            }
            finally
            {
                MeldanixTrace.DisableTracing();
            }

            // Single takes a predicate because other trace output may be captured in the same
            // window.
            var message = logger.Messages.Single(m => m.Message == "traced line");
            Assert.Equal(LoggingProfiles.SYSTEM_TRACE, message.Profile);
        }
    }
}
