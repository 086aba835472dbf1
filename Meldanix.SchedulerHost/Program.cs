/*
 * Reads appSettings, builds the scheduler execution manager through Start and runs it until
 * Ctrl-C. Start initializes the composition root and registers the connection strings before
 * anything else. It then builds the credentials and the manager from the settings, and keeps the
 * manager only if its service record is created or updated. Otherwise it disposes the manager and
 * returns null, which Main turns into exit code 1.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Text;
using Meldanix.Core;
using Meldanix.Core.AdvancedAdmin;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Core.Root;
using Meldanix.Core.Scheduler;
using Meldanix.Services.Client;
using Microsoft.Extensions.Logging;

namespace Meldanix.SchedulerHost
{
    /// <summary>
    /// Runs the scheduler service for one data source: registers the service (claiming its task
    /// group), then runs due jobs until Ctrl-C. The settings are the appSettings of App.config.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            NameValueCollection settings = ConfigurationManager.AppSettings;
            using (SchedulerServiceExecutionManager manager = Start(settings))
            {
                if (manager == null)
                {
                    return 1;
                }
                Console.CancelKeyPress += (sender, e) =>
                {
                    // Cancelling the event keeps the process alive, so the using block still
                    // disposes the manager and the stop is logged.
                    e.Cancel = true;
                    manager.AbortProcessing = true;
                };
                Console.WriteLine("{0} running; Ctrl-C stops it", manager);
                manager.Execute();
            }
            Utilities.Log(LogLevel.Information, "Scheduler service stopped");
            return 0;
        }

        /// <summary>
        /// Creates the execution manager from the settings and creates or updates the service's
        /// record; null when the record cannot be had.
        /// </summary>
        public static SchedulerServiceExecutionManager Start(NameValueCollection settings)
        {
            CoreCompositionRoot.Initialize();
            DataSource.AddConnectionStrings(ConfigurationManager.ConnectionStrings);

            string serviceName = settings["serviceName"];
            string dataSource = settings["dataSource"];
            // Parsing happens outside the try, so a missing or non-numeric institution, or a
            // missing password, throws out of Start instead of returning null.
            long institution = long.Parse(settings["institution"]);
            var credentials = new SecuredCredentials(serviceName, ComponentType.UnityScheduler, dataSource, null,
                settings["userName"], Encoding.Unicode.GetBytes(settings["password"]),
                ServiceLoginInformation.AuthType.UserNameAndPassword, institution, true);
            // The props constructor parses its own settings here, also outside the try.
            var manager = new SchedulerServiceExecutionManager(serviceName, dataSource, settings["taskGroup"], institution,
                credentials, new SchedulerExecutionProps(settings), new SchedulerExceptionHandler());
            try
            {
                if (manager.CreateOrUpdateSchedulerServiceRecord(true, false))
                {
                    Utilities.Log(LogLevel.Information, "{0}: task group '{1}'", manager, manager.GetTaskGroupName());
                    return manager;
                }
                Utilities.Log(LogLevel.Error, "{0}: no service record", manager);
            }
            catch (Exception ex)
            {
                // The exception is reported and not rethrown, so control falls through to dispose
                // the manager and return null.
                Utilities.ReportServiceException(serviceName, dataSource, ex);
            }
            // This point is reached both when the record call returns false and when it throws.
            manager.Dispose();
            return null;
        }
    }
}
