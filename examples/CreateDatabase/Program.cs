/*
 * Creates a database from an in-memory configuration and reports what it created. Three fixed keys
 * name the data source and its Oracle connection, and each later Key=Value argument adds a key or
 * overwrites one. The creation is built from the migration factory's schema info, mapped from that
 * configuration and executed. Only when Execute returns true are the users' objects counted and
 * the UserAccount: keys turned into accounts. The exit code is 0 when the database is created, 1
 * when it is not, and 2 without arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using FenteLor.Common;
using Meldanix;
using Meldanix.ADCU;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Root;
using Meldanix.Data.Database;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Oracle.ManagedDataAccess.Client;

namespace CreateDatabase
{
    /// <summary>
    /// Creates a new database: CreateDatabase "connection string" [Key=Value ...]. The connection
    /// string is the Oracle data source's (Data Source=host:port/database;User Id=...;Password=...);
    /// each Key=Value is a creation setting, such as UserInfo:dranerelpassword=... or
    /// TablespaceOption=None. UserAccount:NAME=PASSWORD makes a user account of that name and
    /// password in the created database, for signing in. It prints what it created.
    /// </summary>
    internal static class Program
    {
        private const string UserAccountKey = "UserAccount:";

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: CreateDatabase \"connection string\" [Key=Value ...]");
                return 2;
            }
            var settings = new Dictionary<string, string>
            {
                ["datasource"] = "OnBase",
                ["ConnectionStrings:OnBase:ConnectionString"] = args[0],
                ["ConnectionStrings:OnBase:providername"] = "Oracle.ManagedDataAccess.Client",
            };
            // Split with a limit of 2 keeps any further '=' inside the value, so Key=a=b gives the
            // key Key and the value a=b. Pairs are written after the fixed keys, so a repeated key
            // keeps its last value.
            foreach (string[] pair in args.Skip(1).Select(a => a.Split(new[] { '=' }, 2)))
            {
                settings[pair[0]] = pair[1];
            }
            IConfiguration configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();

            Meldanix.Data.Oracle.OracleDatabaseProviderFactory.Initialize();
            var log = new LoggingAdapter(new ConsoleLogger());
            var watch = Stopwatch.StartNew();
            CreationConfiguration creation = CreationConfiguration.Create(new FenteLorMigrationFactory().GetSchemaInfo(), log);
            creation.Map(configuration);
            bool created = DatabaseCreation.Create(creation, log).Execute();
            // The elapsed seconds fill {0} in both messages and are rounded to no decimals, so
            // 42.6 s prints as 43.
            Console.WriteLine(created ? "Database created in {0:0} s" : "Database not created ({0:0} s)", watch.Elapsed.TotalSeconds);
            if (created)
            {
                string[] users = creation.GetUserNames().ToArray();
                Console.WriteLine("Users: {0}; tablespaces: {1}", string.Join(", ", users), creation.GetTablespaceNames().Count());
                // PrintObjects and each CreateUserAccount call open their own work on args[0], and
                // they run only after a successful creation.
                PrintObjects(args[0], users);
                // The prefix test ignores case, and the account name is the rest of the key after
                // the prefix. For example, UserAccount:clerk=pw gives the name clerk and the
                // password pw.
                foreach (KeyValuePair<string, string> account in settings.Where(s => s.Key.StartsWith(UserAccountKey, StringComparison.OrdinalIgnoreCase)))
                {
                    Console.WriteLine("User account: {0}", CreateUserAccount(args[0], account.Key.Substring(UserAccountKey.Length), account.Value));
                }
            }
            return created ? 0 : 1;
        }

        /// <summary>
        /// Makes a user account through the core's own user creation (the next user number, the
        /// account's defaults) and sets its password as a password change does; gives its name.
        /// </summary>
        private static string CreateUserAccount(string connectionString, string name, string password)
        {
            // This runs again for every UserAccount: key. The core calls below name the data
            // source only through dataSource, so the connection string is registered under that
            // name first.
            const string dataSource = "OnBase";
            CoreCompositionRoot.Initialize();
            DatabasePropertiesCache.AddConnectionString(new System.Configuration.ConnectionStringSettings(dataSource, connectionString, "Oracle.ManagedDataAccess.Client"));
            User user = User.CreateUser(dataSource, name, UserType.OnBase, SignedPropertyUtility.CreateSignedProperty(name, dataSource));
            // Save comes after SetPassword, so the user it writes already carries the password set
            // here.
            user.OemUser.SetPassword(user, password);
            new UserDataAccess(dataSource).Save(user);
            return user.Name;
        }

        /// <summary>The tables, indexes and rows of the users' schemas, as the data dictionary gives them.</summary>
        private static void PrintObjects(string connectionString, string[] users)
        {
            using (var connection = new OracleConnection(connectionString))
            {
                connection.Open();
                // Unquoted names are held in upper case in the data dictionary, so each owner is
                // upper-cased and quoted. For example, users a and b give 'A', 'B' in the IN list.
                string owners = string.Join(", ", users.Select(u => "'" + u.ToUpperInvariant() + "'"));
                var tables = new List<string>();
                using (OracleCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT owner, table_name FROM all_tables WHERE owner IN (" + owners + ")";
                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            tables.Add(reader.GetString(0) + "." + reader.GetString(1));
                        }
                    }
                    // The same command object is reused: each new CommandText replaces the
                    // previous query, and the reader above has already been closed by its using
                    // block.
                    command.CommandText = "SELECT COUNT(*) FROM all_indexes WHERE owner IN (" + owners + ")";
                    long indexes = Convert.ToInt64(command.ExecuteScalar());
                    long rows = 0;
                    foreach (string table in tables)
                    {
                        // Rows are counted one table at a time, so rows is the sum of COUNT(*)
                        // over every listed table, and it stays 0 when there are none.
                        command.CommandText = "SELECT COUNT(*) FROM " + table;
                        rows += Convert.ToInt64(command.ExecuteScalar());
                    }
                    Console.WriteLine("Tables: {0}; indexes: {1}; rows: {2}", tables.Count, indexes, rows);
                }
            }
        }

        /// <summary>Writes the creation's messages, information and above, to the console.</summary>
        private sealed class ConsoleLogger : ILogger
        {
            public IDisposable BeginScope<TState>(TState state) => null;

            /// <summary>
            /// Trace and Debug are below Information, so they are dropped.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Information;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (IsEnabled(logLevel))
                {
                    // When the state is a dictionary with a Message entry, that entry is printed.
                    // Otherwise the formatter's text is used, or the state itself when there is no
                    // formatter or the formatter returns null.
                    object message = state is IDictionary<string, object> entry && entry.TryGetValue("Message", out object m) ? m : formatter?.Invoke(state, exception) ?? (object)state;
                    // An exception, when present, follows the message on a new line; otherwise
                    // nothing is appended.
                    Console.WriteLine("{0:HH:mm:ss} {1}: {2}{3}", DateTime.Now, logLevel, message, exception == null ? string.Empty : Environment.NewLine + exception);
                }
            }
        }
    }
}
