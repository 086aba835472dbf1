using System;
using System.Configuration;
using System.IO;
using Meldanix.Core;
using Meldanix.Data.Database;

namespace InfoPathArchive
{
    /// <summary>
    /// Does the InfoPath web service's part: connects a session for the user and hands one XML form
    /// to the XML module, which archives it through the named XML data port:
    /// InfoPathArchive "connection string" &lt;user&gt; &lt;password&gt; &lt;xml file&gt; [port].
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: InfoPathArchive \"connection string\" <user> <password> <xml file> [port]");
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
                    new Meldanix.Core.XML.Module(session).IndexArchive(File.ReadAllText(args[3]), args.Length > 4 ? args[4] : null);
                    Console.WriteLine("Archived " + args[3]);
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
