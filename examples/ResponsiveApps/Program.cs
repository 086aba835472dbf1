using System;
using System.Configuration;
using System.IO;
using System.Web;
using Meldanix.Core;
using Meldanix.Data.Database;
using Meldanix.ResponsiveApps.Services.Core;
using Meldanix.ResponsiveApps.Services.Models;
using Meldanix.ResponsiveApps.Services.Services;
using Meldanix.Services;
using Meldanix.Services.Attributes;
using SimpleInjector;
using SimpleInjector.Lifestyles;

namespace ResponsiveApps
{
    /// <summary>
    /// Does the responsive apps host's part: signs the user in through the application server's
    /// sessions (AppServices.Connect), hands the session cookie in as a request would, registers
    /// the services with AddResponsiveAppsCore, then lists the user's apps and beats the session's
    /// heartbeat through them, and signs out.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: ResponsiveApps \"connection string\" <user> <password>");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Core.Root.CoreCompositionRoot.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));
            Container container = new Container().AddResponsiveAppsCore();
            var appServices = new AppServices();
            try
            {
                string sessionId = appServices.Connect(dataSource, args[1], args[2]);
                Console.WriteLine("Signed in: session " + sessionId);
                // Made before the request: outside a web application Mono reads a cookie's settings
                // from the program's configuration only while no HttpContext is current.
                var cookie = new HttpCookie(SessionCookie.KEY, new SessionCookie(dataSource, sessionId).Value);
                HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, "http://127.0.0.1/", string.Empty), new HttpResponse(TextWriter.Null));
                HttpContext.Current.Request.Cookies.Add(cookie);
                using (AsyncScopedLifestyle.BeginScope(container))
                {
                    Session session = container.GetInstance<Session>();
                    Console.WriteLine("Session of the cookie: user " + session.User.Name);
                    foreach (AppModel app in container.GetInstance<IAppsService>().GetMyApps().Result)
                    {
                        Console.WriteLine("App " + app.Name + ": " + app.Url);
                    }
                    Console.WriteLine("Heartbeat: " + container.GetInstance<IAuthenticationService>().Heartbeat().Result);
                }
                appServices.Disconnect(sessionId);
                Console.WriteLine("Signed out.");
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
