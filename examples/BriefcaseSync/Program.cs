using System;
using System.Configuration;
using Meldanix.Core;
using Meldanix.Core.Briefcase;
using Meldanix.Core.Briefcase.Modules;
using Meldanix.Data.Database;

namespace BriefcaseSync
{
    /// <summary>
    /// Does the synchronization service's part for a briefcase that asks to synchronize a field
    /// application: connects a session for the user and checks the field application's licence:
    /// BriefcaseSync "connection string" &lt;user&gt; &lt;password&gt; &lt;field application id&gt;
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: BriefcaseSync \"connection string\" <user> <password> <field application id>");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Core.Root.CoreCompositionRoot.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));
            long fieldApplicationId = long.Parse(args[3]);
            try
            {
                using (Session session = Session.Connect(dataSource, args[1], args[2], true))
                {
                    bool licensed = new SyncModule(session, fieldApplicationId).IsLicensedForSynchronization;
                    Console.WriteLine("Field application " + FieldApplication.FromId(session, fieldApplicationId)?.Name + " may synchronize: " + licensed);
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
