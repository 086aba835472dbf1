/*
 * Drives session diagnostics from the console for one connected session. Main registers the
 * connection string under the fixed data source name, connects, and sets the named logging type's
 * level. It then writes one message to that type, prints every source of every group the logging
 * UI lists and each of the session's log entries, and clears the session's logging. The log name
 * is used twice, once as text and once parsed into SessionLoggingType, so it must be a member name
 * of that enum. Failures print the innermost exception and return 1.
 */
using System;
using System.Configuration;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics.UI;
using Meldanix.Data.Database;
using Meldanix.Types;

namespace DiagnosticsConsole
{
    /// <summary>
    /// Does the diagnostics console's part: connects a session for the user, turns one log of it on
    /// at a level, writes a message to it, then prints the logging screen's groups and the session's
    /// log: DiagnosticsConsole "connection string" &lt;user&gt; &lt;password&gt; &lt;log name&gt; &lt;level&gt; &lt;message&gt;.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.Error.WriteLine("usage: DiagnosticsConsole \"connection string\" <user> <password> <log name> <level> <message>");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Core.Root.CoreCompositionRoot.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));
            try
            {
                using (Session session = Session.Connect(dataSource, args[1], args[2], true))
                {
                    Console.WriteLine("Session " + session.ID + " for user " + session.User.Name);
                    // The level is parsed as a long, so a non-numeric level throws FormatException
                    // here, which the catch reports.
                    SessionDiagnostics.SetSessionLoggingType(session, args[3], long.Parse(args[4]));
                    SessionDiagnostics.LogSimple(session, (SessionLoggingType)Enum.Parse(typeof(SessionLoggingType), args[3]), args[5]);
                    foreach (Element group in UIManager.Instance.GetElementList(session))
                    {
                        // Each group's Sources entry is cast to ElementList, and each source
                        // element in it supplies a Key and a Value.
                        foreach (Element source in (ElementList)group["Sources"])
                        {
                            Console.WriteLine(group["Name"] + "/" + source["Key"] + ": " + source["Value"]);
                        }
                    }
                    foreach (SessionDiagnosticsLogEntry entry in SessionDiagnostics.GetSessionDiagnostics(session).LogEntries)
                    {
                        Element logged = entry.ToElement(false);
                        Console.WriteLine("Log " + logged["source"] + " level " + logged["level"] + ": " + logged["message"]);
                    }
                    // Clearing happens only when every step before it succeeded. An exception
                    // skips it, although the session is still disposed.
                    SessionDiagnostics.ClearSessionLogging(session);
                }
                return 0;
            }
            catch (Exception exception)
            {
                Exception inner = exception.GetBaseException();
                Console.Error.WriteLine(inner.GetType().FullName + ": " + inner.Message + " (at " + inner.TargetSite?.DeclaringType?.Name + "." + inner.TargetSite?.Name + ")");
                return 1;
            }
        }
    }
}
