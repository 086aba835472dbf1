using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using FenteLor.Common;
using Meldanix.ADCU;
using Meldanix.Data.Database;
using Meldanix.Data.Oracle;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Meldanix.Tests.Data
{
    /// <summary>
    /// The PostgreSQL database that the Oracle client stand-in reaches, found by the environment
    /// variables of stubs/Oracle.ManagedDataAccess/prepare-database.sh (with its defaults), made
    /// anew by that script and created by the library's database creation, as a data source of
    /// provider Oracle.ManagedDataAccess.Client.
    /// </summary>
    public sealed class CreatedDatabase
    {
        public const string DataSourceName = "OnBaseTests";

        /// <summary>The tests that share one created database, one after another.</summary>
        public const string Collection = "Created database";

        public CreatedDatabase()
        {
            string Setting(string name, string fallback) => Environment.GetEnvironmentVariable("MELDANIX_DB_" + name) ?? fallback;
            ConnectionString = "Data Source=" + Setting("HOST", "127.0.0.1") + ":" + Setting("PORT", "5432") + "/" + Setting("NAME", "meldanix")
                + ";User Id=" + Setting("USER", "meldanix") + ";Password=" + Setting("PASSWORD", "meldanix");
            Prepare();

            OracleDatabaseProviderFactory.Initialize();
            var log = new LoggingAdapter(NullLogger.Instance);
            CreationConfiguration creation = CreationConfiguration.Create(new FenteLorMigrationFactory().GetSchemaInfo(), log);
            creation.Map(new Microsoft.Extensions.Configuration.ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["datasource"] = DataSourceName,
                ["ConnectionStrings:" + DataSourceName + ":ConnectionString"] = ConnectionString,
                ["ConnectionStrings:" + DataSourceName + ":providername"] = "Oracle.ManagedDataAccess.Client",
                ["UserInfo:dranerelpassword"] = "dranerel",
                ["UserInfo:viewerpassword"] = "viewer",
            }).Build());
            var watch = Stopwatch.StartNew();
            Created = DatabaseCreation.Create(creation, log).Execute();
            CreationTime = watch.Elapsed;
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(DataSourceName, ConnectionString, "Oracle.ManagedDataAccess.Client"));
        }

        public string ConnectionString { get; }

        public bool Created { get; }

        public TimeSpan CreationTime { get; }

        // The script drops the database and prepares it anew (starting the cluster if need be).
        private static void Prepare()
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "stubs", "Oracle.ManagedDataAccess", "prepare-database.sh")))
            {
                directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
            }
            var start = new ProcessStartInfo("bash", "stubs/Oracle.ManagedDataAccess/prepare-database.sh --fresh")
            {
                WorkingDirectory = directory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process script = Process.Start(start))
            {
                string output = script.StandardOutput.ReadToEnd() + script.StandardError.ReadToEnd();
                script.WaitForExit();
                if (script.ExitCode != 0)
                {
                    throw new InvalidOperationException("prepare-database.sh failed: " + output);
                }
            }
        }
    }

    [CollectionDefinition(CreatedDatabase.Collection)]
    public sealed class CreatedDatabaseCollection : ICollectionFixture<CreatedDatabase>
    {
    }
}
