using System;
using System.Text;
using Meldanix.Core.AdvancedAdmin;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Core.AdvancedAdmin.Factories;
using Meldanix.Services.Client;

namespace AdvancedAdminExample
{
    /// <summary>
    /// Does an advanced admin host's part: the credentials it is given are secured for a component
    /// instance (machine-scoped data protection), stored as Base64, read back by that instance and by
    /// another one, and handed to the connection factory. The connection is not opened.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 4 || args.Length > 5)
            {
                Console.Error.WriteLine("usage: AdvancedAdmin <component instance> <data source> <user> <password> [application server url]");
                return 2;
            }
            var credentials = new SecuredCredentials(args[0], ComponentType.ApplicationServer, args[1], args.Length == 5 ? args[4] : null,
                args[2], Encoding.UTF8.GetBytes(args[3]), ServiceLoginInformation.AuthType.OnBase, 0, false);
            string stored = credentials.Base64EncodedSecuredData;
            Console.WriteLine("Stored: " + stored.Length + " Base64 characters");

            var sameInstance = new SecuredCredentials(args[0], ComponentType.ApplicationServer, stored);
            Console.WriteLine(args[0] + " reads: user " + sameInstance.UserName + ", data source " + sameInstance.DataSourceName
                + ", password " + Encoding.UTF8.GetString(sameInstance.Password).Length + " characters");
            var otherInstance = new SecuredCredentials(args[0] + "-other", ComponentType.ApplicationServer, stored);
            Console.WriteLine(args[0] + "-other reads: credentials available " + otherInstance.CredentialsAvailable);

            Console.WriteLine("Connection: " + ConnectionFactory.CreateConnection(sameInstance).GetType().Name);
            return 0;
        }
    }
}
