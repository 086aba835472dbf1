using System;
using System.Configuration;
using Meldanix.Core.Mobile;
using Meldanix.Core.Mobile.Connect;
using Meldanix.Data.Database;

namespace MobileDevices
{
    /// <summary>
    /// Does the mobile service's part of its connect call for the signed-in user: registers the
    /// device with the window size it asks for, then reads the registration back:
    /// MobileDevices "connection string" &lt;user id&gt; &lt;device guid&gt; &lt;width&gt; &lt;height&gt;
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: MobileDevices \"connection string\" <user id> <device guid> <width> <height>");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Data.Oracle.OracleDatabaseProviderFactory.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));
            long userId = long.Parse(args[1]);
            var connect = new ConnectDataAccess(dataSource);
            connect.PersistDevice(args[2], long.Parse(args[3]), long.Parse(args[4]), userId, 0);
            Device device = connect.GetDeviceRegistration(connect.GetDeviceId(args[2], userId));
            Console.WriteLine("Device " + device.ID + " (" + device.Guid + ") of user " + device.UserId + ": "
                + device.DesiredWidth + "x" + device.DesiredHeight);
            return 0;
        }
    }
}
