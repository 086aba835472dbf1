// Stands in for xsp4 (Debian's mono-xsp4 4.2), the web server GUIDE names for the application
// server's site: under Mono 6.8 xsp4 fails at load (its Mono.WebServer.XSP.Server refers to
// Mono.Security.Protocol.Tls.PrivateKeySelectionCallback, which Mono 6.8's Mono.Security no longer
// holds), and no configuration brings that type back. This host does only what xsp4 did for the
// site: it creates the ASP.NET application domain for the site folder
// (System.Web.Hosting.ApplicationHost) and hands every request an HttpListener receives to
// HttpRuntime through a SimpleWorkerRequest. No TLS, no authentication, no virtual directories.
//
// Usage: mono bin/Meldanix.AppServerHost.exe [--root <site folder>] [--address <ip>] [--port <n>]
using System;
using System.IO;
using System.Web.Hosting;

namespace Meldanix.AppServerHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string root = ".";
            string address = "127.0.0.1";
            int port = 8080;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--root": root = args[i + 1]; break;
                    case "--address": address = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("Unknown option " + args[i]);
                        return 1;
                }
            }

            string physicalPath = Path.GetFullPath(root);
            if (!physicalPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                physicalPath += Path.DirectorySeparatorChar;
            }

            // The host type is loaded in the new application domain from the site's bin folder.
            var host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", physicalPath);
            string prefix = "http://" + address + ":" + port + "/";
            Console.WriteLine("Serving " + physicalPath + " at " + prefix);
            host.Listen(prefix);
            return 0;
        }
    }
}
