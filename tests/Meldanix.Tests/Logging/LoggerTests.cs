/*
 * Points the static EventLogWriter at a file-based writer in a new temp directory. It configures
 * the static Logger with one route named Main that sends Trace and above to an event log source,
 * and sets an OnBaseContext for user jo. After one warning is logged, the finally block resets the
 * context, tracing, loggers and configuration source. The single written file is read only after
 * that, once the loggers are closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using Meldanix.Logging;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.EventLog;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Meldanix.Tests.Logging
{
    [Collection("Logging")]
    public class LoggerTests
    {
        [Fact]
        public void EventLogRouteFromTheConfigurationWritesTheMessageWithItsContext()
        {
            var directory = Path.Combine(Path.GetTempPath(), "meldanix-log-" + Guid.NewGuid().ToString("N"));
            EventLogWriter.EventLog = new FileBasedEventLogWriter(directory, 20, 10, 10);
            var routes = new Dictionary<string, Dictionary<string, string>>
            {
                ["Main"] = new Dictionary<string, string> { ["EventLog"] = "MeldanixTests", ["minimum-level"] = "Trace" }
            };

            // Closing first drops any loggers built from an earlier configuration, so the next use
            // reads the routes set below.
            Logger.CloseLoggers();
            OnBaseContext.Current = new OnBaseContext(new GenericPrincipal(new GenericIdentity("jo"), null), "Main DS", string.Empty, 7);
            Logger.ConfigurationSource = new ClientConfigurationSettings { Routes = routes, AuditRoutes = routes, TruncateLogValues = 2048 };
            try
            {
                Logger.ILogger.LogWithProfile(LogLevel.Warning, "tests", "Hello {0}", "world");
            }
            finally
            {
                OnBaseContext.Clear();
                MeldanixTrace.DisableTracing();
                Logger.CloseLoggers();
                Logger.ConfigurationSource = null;
            }

            // FileShare.ReadWrite lets the file open even if the writer still holds it open.
            using (var stream = new FileStream(Directory.GetFiles(directory).Single(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var text = new StreamReader(stream).ReadToEnd();
                Assert.Contains("Hello world", text);
                Assert.Contains("<![CDATA[Warning]]>", text);
                Assert.Contains("Username: jo", text);
            }
        }
    }
}
