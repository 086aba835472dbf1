using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using Meldanix.Core;
using Meldanix.Core.Root;
using Meldanix.Core.Timers;

namespace Meldanix.TimerServer
{
    /// <summary>
    /// Runs the timer server: its registrations (the data sources of the Meldanix.Core.Timers
    /// section) are connected, the server is published over remoting and their timers run until
    /// Ctrl-C.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            CoreCompositionRoot.Initialize();
            DataSource.AddConnectionStrings(ConfigurationManager.ConnectionStrings);

            var server = new Core.Timers.Server();
            if (!server.Initialize())
            {
                server.Shutdown();
                return 1;
            }
            server.Start();
            Trace.WriteLine("Timer server running on port " + Core.Timers.Server.ServiceConfiguration["port"] + "; Ctrl-C stops it");

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            server.Stop();
            server.Shutdown();
            Trace.WriteLine("Timer server stopped");
            return 0;
        }
    }
}
