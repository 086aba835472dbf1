using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using FenteLor.Common;
using Meldanix.ADCU;
using Meldanix.Core;
using Meldanix.Core.Root;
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
    /// provider Oracle.ManagedDataAccess.Client, with one user account (<see cref="UserName"/>,
    /// a password made for the run) to sign in with, made as examples/CreateDatabase makes it.
    /// </summary>
    public sealed class CreatedDatabase
    {
        public const string DataSourceName = "OnBaseTests";

        public const string UserName = "TESTUSER";

        /// <summary>The user account's password, made anew for each run.</summary>
        public static readonly string UserPassword = Guid.NewGuid().ToString("N");

        // Made once for the test run: preparing the database anew ends the connections that an
        // earlier fixture's pool still holds.
        private static readonly Lazy<(string ConnectionString, bool Created, TimeSpan CreationTime)> _once =
            new Lazy<(string, bool, TimeSpan)>(Create);

        public CreatedDatabase()
        {
            (ConnectionString, Created, CreationTime) = _once.Value;
        }

        private static (string, bool, TimeSpan) Create()
        {
            string Setting(string name, string fallback) => Environment.GetEnvironmentVariable("MELDANIX_DB_" + name) ?? fallback;
            string connectionString = "Data Source=" + Setting("HOST", "127.0.0.1") + ":" + Setting("PORT", "5432") + "/" + Setting("NAME", "meldanix")
                + ";User Id=" + Setting("USER", "meldanix") + ";Password=" + Setting("PASSWORD", "meldanix");
            Prepare();

            OracleDatabaseProviderFactory.Initialize();
            var log = new LoggingAdapter(NullLogger.Instance);
            CreationConfiguration creation = CreationConfiguration.Create(new FenteLorMigrationFactory().GetSchemaInfo(), log);
            creation.Map(new Microsoft.Extensions.Configuration.ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["datasource"] = DataSourceName,
                ["ConnectionStrings:" + DataSourceName + ":ConnectionString"] = connectionString,
                ["ConnectionStrings:" + DataSourceName + ":providername"] = "Oracle.ManagedDataAccess.Client",
                ["UserInfo:dranerelpassword"] = "dranerel",
                ["UserInfo:viewerpassword"] = "viewer",
            }).Build());
            var watch = Stopwatch.StartNew();
            bool created = DatabaseCreation.Create(creation, log).Execute();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(DataSourceName, connectionString, "Oracle.ManagedDataAccess.Client"));
            if (created)
            {
                AddUserAccount(UserName, UserPassword);
            }
            return (connectionString, created, watch.Elapsed);
        }

        /// <summary>
        /// Makes a user account through the core's own user creation and password setting, as
        /// examples/CreateDatabase makes it; gives its user number.
        /// </summary>
        internal static long AddUserAccount(string name, string password)
        {
            CoreCompositionRoot.Initialize();
            Meldanix.Core.User user = Meldanix.Core.User.CreateUser(DataSourceName, name, UserType.OnBase, SignedPropertyUtility.CreateSignedProperty(name, DataSourceName));
            user.OemUser.SetPassword(user, password);
            new Meldanix.Core.Data.UserDataAccess(DataSourceName).Save(user);
            return user.ID;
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
            // The pooled connections of a database made earlier in this process were ended with it.
            Npgsql.NpgsqlConnection.ClearAllPools();
        }
    }
}
