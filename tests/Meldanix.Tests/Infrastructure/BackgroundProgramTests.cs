using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Meldanix.Core.ERS;
using Meldanix.Core.Timers;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    /// <summary>
    /// The background programs (scheduler 112, timer server 048, full-text server 046, event relay
    /// service 125) as their starts run them: each program's build with its App.config, against the
    /// created database (the MELDANIX_DB_* settings pass on to the Oracle client stand-in), given
    /// the service account that the configs name. The database holds no product licence, so each
    /// start signs in and stops at the licence manager's refusal; nothing is written before that.
    /// </summary>
    public class BackgroundProgramTests : IClassFixture<CreatedDatabase>
    {
        private readonly CreatedDatabase _database;

        // The account of the programs' App.config files, made once.
        private static readonly Lazy<long> _serviceAccount = new Lazy<long>(() => CreatedDatabase.AddUserAccount("MANAGER", "password"));

        public BackgroundProgramTests(CreatedDatabase database)
        {
            _database = database;
            Assert.True(_serviceAccount.Value > 0);
        }

        /// <summary>Runs a program under mono; gives its exit code, console output and log file.</summary>
        private static (int ExitCode, string Console, string Log) Run(string program, string log)
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            string configuration = new DirectoryInfo(directory).Parent.Name;
            while (!Directory.Exists(Path.Combine(directory, program)))
            {
                directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
            }
            if (File.Exists(log))
            {
                File.Delete(log);
            }
            var start = new ProcessStartInfo("mono", program + ".exe")
            {
                WorkingDirectory = Path.Combine(directory, program, "bin", configuration, "net48"),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(120000), program + " did not end");
                return (process.ExitCode, output, File.Exists(log) ? File.ReadAllText(log) : string.Empty);
            }
        }

        private long Count(string table)
        {
            using (var connection = new Oracle.ManagedDataAccess.Client.OracleConnection(_database.ConnectionString))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = "SELECT COUNT(*) FROM dranerel." + table;
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        [Fact]
        public void TheSchedulerStopsAtItsFirstSessionWithoutALicence()
        {
            var run = Run("Meldanix.SchedulerHost", "/tmp/meldanix-scheduler/Scheduler.log");

            Assert.Equal(1, run.ExitCode);
            Assert.Contains("Code=\"SessionCreationFailed\"", run.Console);
            Assert.Contains("Type=\"Meldanix.Core.InvalidLicensingException\"", run.Console);
            Assert.Contains("Meldanix.Core.License.LicenseManager.load", run.Log);
            Assert.Equal(0, Count("schedulerservice"));
        }

        [Fact]
        public void TheTimerServerHasNoValidRegistrationWithoutALicence()
        {
            var run = Run("Meldanix.TimerServer", "/tmp/meldanix-timers/Timers.log");

            Assert.Equal(1, run.ExitCode);
            Assert.Contains("Registration: OnBase", run.Console);
            Assert.Contains("No valid registrations/connections found", run.Console);
            Assert.Contains("Meldanix.Core.InvalidLicensingException", run.Log);
            Assert.Contains("Meldanix.Core.Timers.Registration.Connect", run.Log);
        }

        [Fact]
        public void TheFullTextServerIsRefusedByTheLicenceManagerBeforeItRegisters()
        {
            var run = Run("Meldanix.FullTextServer", "/tmp/meldanix-fulltext/FullText.log");

            Assert.Equal(1, run.ExitCode);
            Assert.Contains("Full-Text server is starting.", run.Log);
            Assert.Contains("Meldanix.Core.InvalidLicensingException", run.Log);
            Assert.Contains("Meldanix.Core.License.LicenseManager.load", run.Log);
            Assert.Equal(0, Count("hsftserver"));
        }

        [Fact]
        public void TheEventRelayServiceStopsAtItsSessionPoolWithoutALicence()
        {
            var run = Run("Meldanix.EventRelayServer", "/tmp/meldanix-eventrelay/EventRelay.log");

            Assert.Equal(1, run.ExitCode);
            Assert.Contains("Failed to start due to an unrecoverable error.", run.Log);
            Assert.Contains("Meldanix.Core.InvalidLicensingException", run.Log);
            Assert.Contains("Meldanix.Core.ERS.EventRelayService.Start", run.Log);
        }

        /// <summary>
        /// The timer section: registrations, port and verbosity; the built-in handlers come first
        /// and a configured handler of the same name is ignored; the Script handler loads from the
        /// assembly beside the server.
        /// </summary>
        [Fact]
        public void TheTimerSectionKeepsTheBuiltInHandlersAndTheirTypesLoad()
        {
            var section = new XmlDocument();
            section.LoadXml("<Meldanix.Core.Timers><Datasources><Datasource Name=\"DS\" UserName=\"u\" Password=\"p\" /></Datasources>"
                + "<TimerHandlers><TimerHandler Name=\"Script\" Assembly=\"Other.dll\" Class=\"Other.Handler\" /></TimerHandlers></Meldanix.Core.Timers>");
            var settings = (Hashtable)new ConfigurationHandler().Create(null, null, section.DocumentElement);

            Assert.Equal(6031, settings["port"]);
            var registration = (RegistrationInfo)Assert.Single((ArrayList)settings["registrations"]);
            Assert.Equal(new[] { "DS", "u", "p" }, new[] { registration.DataSource, registration.UserName, registration.Password });
            var config = new Meldanix.Core.Timers.Configuration();
            foreach (TimerHandlerInfo handler in (ArrayList)settings["handlers"])
            {
                config.AddHandler(handler);
            }
            Assert.Equal(2, config.timerHandlers.Count);
            Assert.Equal("Meldanix.Core.Timers.ScriptTimerHandler", config.GetTimerHandlerByName("Script").FullName);
            Assert.Null(config.GetTimerHandlerByName("Other"));
        }

        /// <summary>
        /// The event relay's mode chooses its plug-in factory (each built into this assembly, found
        /// among the types that load); a mode that is not supported stops the start.
        /// </summary>
        [Fact]
        public void TheEventRelayModeChoosesItsFactoryAndAnUnknownModeIsRefused()
        {
            var settings = new NameValueCollection
            {
                ["mode"] = "Default", ["dataSource"] = "DS", ["pollingInterval"] = "5", ["cleanupSchedule"] = "60",
                ["concurrency"] = "2", ["useCDataBlocks"] = "true",
            };
            ERSFactoryBase factory = ERSFactoryBase.GetFactory(settings);

            Assert.Equal("Meldanix.Core.ERS.MessageGenerator.DefaultFactory", factory.GetType().FullName);
            Assert.Equal(5, factory.Config.PollingInterval);
            settings["mode"] = "ThirdPartyEcm";
            Assert.Equal("Meldanix.Integrations.TPE.Factory", ERSFactoryBase.GetFactory(settings).GetType().FullName);
            settings["mode"] = "Fax";
            Assert.Throws<ConfigurationErrorsException>(() => ERSFactoryBase.GetFactory(settings));
        }
    }
}
