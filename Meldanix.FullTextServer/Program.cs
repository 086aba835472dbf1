using System;
using System.Configuration;
using System.Threading;
using Meldanix.Core;
using Meldanix.Core.Root;
using Meldanix.FullText;

namespace Meldanix.FullTextServer
{
    /// <summary>
    /// Runs the full-text server under the name given as the first argument (its host application
    /// name; "FullTextServer" when none is given) until Ctrl-C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            CoreCompositionRoot.Initialize();
            DataSource.AddConnectionStrings(ConfigurationManager.ConnectionStrings);

            try
            {
                FullText.Models.Server server = ServerManager.Start(args.Length > 0 ? args[0] : "FullTextServer");
                Log.WriteInfo("Full-Text server {0} is running; Ctrl-C stops it", server.Name);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return 1;
            }

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            ServerManager.Stop(TimeSpan.FromSeconds(30));
            return 0;
        }
    }
}
