using System;
using System.Configuration;
using System.Threading;
using Meldanix.Core;
using Meldanix.Core.ERS;
using Meldanix.Core.Root;
using Meldanix.Logging;

namespace Meldanix.EventRelayServer
{
    /// <summary>
    /// Runs the event relay service with the appSettings of App.config (the arguments are handed
    /// to its Start) until Ctrl-C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            CoreCompositionRoot.Initialize();
            DataSource.AddConnectionStrings(ConfigurationManager.ConnectionStrings);

            EventRelayService service;
            try
            {
                service = new EventRelayService(ConfigurationManager.AppSettings);
                service.Start(args);
            }
            catch (Exception)
            {
                // The service has logged why it could not start.
                return 1;
            }
            ErrorViewerWriter.Write(0, EventRelayService.Config.ServiceName + " is running; Ctrl-C stops it", Microsoft.Extensions.Logging.LogLevel.Information);

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            service.Stop();
            return 0;
        }
    }
}
