using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;

namespace Meldanix.AppServerHost
{
    /// <summary>
    /// Lives in the site's application domain: listens and hands each request to HttpRuntime.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Listen(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            ActivateServices(prefix);
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => Process((HttpListenerContext)state), context);
            }
        }

        /// <summary>
        /// Activates the site's .svc files as IIS does: Mono's ASP.NET handler for them never
        /// answers, so each one's service host listens below the same prefix, configured by the
        /// site's Web.config. A first request starts the application (Global) before them.
        /// </summary>
        private static void ActivateServices(string prefix)
        {
            string[] files = Directory.GetFiles(HttpRuntime.AppDomainAppPath, "*.svc", SearchOption.AllDirectories);
            if (files.Length == 0)
            {
                return;
            }
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(string.Empty, string.Empty, TextWriter.Null));
            foreach (string file in files)
            {
                string directive = File.ReadAllText(file);
                string service = Regex.Match(directive, "Service=\"([^\"]+)\"").Groups[1].Value;
                string factory = Regex.Match(directive, "Factory=\"([^\"]+)\"").Groups[1].Value;
                var address = new Uri(prefix + file.Substring(HttpRuntime.AppDomainAppPath.Length).Replace('\\', '/'));
                ServiceHostBase host = factory.Length > 0
                    ? ((ServiceHostFactory)Activator.CreateInstance(BuildManager.GetType(factory, true))).CreateServiceHost(service, new[] { address })
                    : new ServiceHost(BuildManager.GetType(service, true), address);
                host.Open();
                Console.WriteLine("Service " + service + " at " + address);
            }
        }

        private static void Process(HttpListenerContext context)
        {
            try
            {
                HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The response is gone already.
                }
            }
        }
    }
}
