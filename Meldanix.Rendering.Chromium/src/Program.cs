/*
 * Hosts the command manager as a named-pipe server. Main reads the pipe name from the first
 * argument, creates the server with ClientMessage as its message handler and starts it. Each
 * incoming BrowserProperties is run through the single shared BrowserCommandManager. The same
 * object, now holding results or error details, is then pushed back to the client.
 */
using System;
using System.Threading.Tasks;
using Meldanix.Rendering.Common;
using NamedPipeCore;

namespace Meldanix.Rendering.Chromium
{
    internal class Program
    {
        static string _pipeName = string.Empty;
        static BrowserCommandManager _commandManager = new BrowserCommandManager();
        static NamedPipeServer<BrowserProperties, BrowserProperties> _server = null;

        static void Main(string[] args)
        {
            WebBrowserServiceLogging.LogDebugMessage($"Meldanix Chromium Rendering Service [{_pipeName}] started.");
            _pipeName = getPipeName(args);
            _server = new NamedPipeServer<BrowserProperties, BrowserProperties>(_pipeName, ClientMessage);
            WebBrowserServiceLogging.LogInformationMessage($"Meldanix Chromium Rendering Service [{_pipeName}] online.");
            PIM.PIMManager.EndWithHost();
            _server.Start();
        }

        /// <summary>
        /// DoBrowserCommand already records command failures in props; this catch logs and rethrows
        /// whatever else fails, such as pushing the reply.
        /// </summary>
        private static async Task ClientMessage(NamedPipeConnection<BrowserProperties, BrowserProperties> connection, BrowserProperties props)
        {
            try
            {
                await _commandManager.DoBrowserCommand(props);
                await connection.PushMessage(props).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                WebBrowserServiceLogging.LogErrorMessage(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// With no arguments Main throws here, before any server exists.
        /// </summary>
        private static string getPipeName(string[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("Unable to launch Meldanix.Rendering.Chromium, no parameters provided");
            }
            return args[0];
        }
    }
}
