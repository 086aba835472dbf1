using Meldanix.Server;
using Meldanix.Logging;
using Meldanix.Types;

using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Security;
using System.Web.SessionState;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using PIM;

using Meldanix.Core.Root;
using FenteLor;
using Meldanix.Server.Diagnostics;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Core;
using Newtonsoft.Json;
using Meldanix.Core.PDF.Datalogics;

namespace Meldanix.Services
{
    using Common.Services.Http;
    using RemotingSerialization = System.Runtime.Serialization.Formatters;
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;

    /// <summary>
    /// Global application container
    /// </summary>
    public class Global : HttpApplication
    {
        internal static AppPoolLock _appPoolLock;
        private static object _applicationInitializationLock = new object();
        private static bool _applicationInitialized = false;
        private IContainer components;

        public Global()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This method does all the application initialization depending on the current value of the variable
        /// _applicationInitialized. This variable is a static member of the class Global.
        ///<BR>In small traffic scenario there should not be any contention at all. In this method
        ///we check the value of the global static variable _applicationInitialized most of the time.
        ///We make sure that we initialize application only once by using a double checked lock over
        ///the _applicationInitializationLock. </BR>
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            AppDomain.CurrentDomain.AssemblyResolve += ResolvePartAssembly;
            lock (_applicationInitializationLock)
            {
                if (!_applicationInitialized)
                {
                    lock (_applicationInitializationLock)
                    {
                        InitializeApplication();
                        _applicationInitialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Every part of the program is built into this one assembly, so a type named with the
        /// assembly of its part ("Type, Meldanix.Canvas.Services") is found here.
        /// </summary>
        private static Assembly ResolvePartAssembly(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            bool isPart = name.StartsWith("Meldanix.", StringComparison.Ordinal)
                && !name.EndsWith(".resources", StringComparison.Ordinal) && !name.EndsWith(".XmlSerializers", StringComparison.Ordinal);
            return isPart ? typeof(Global).Assembly : null;
        }

        /// <summary>
        /// Common code to perform the application initialization.
        /// </summary>
        private void InitializeApplication()
        {
            try
            {
                // Configure JSON.NET with custom settings
                JsonConvert.DefaultSettings = () => new JsonSerializerSettings
                {
                    // Increase the max deserialization depth to support larger Workview objects.
                    MaxDepth = 128
                };

                Logger.ILogger.LogWithServerInfo(LogLevel.Information, "trace", "Application Server is starting.");

                // Only run on begin first request.
                string lastAppPoolSetting = ServerInfo.CheckAppPoolSettingValues();

                if (ServerInfo.MaxProcesses > 1)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "Maximum Worker Processes: found {0}, expected 1", ServerInfo.MaxProcesses);
                    // Ensure this message gets recorded before killing the process.
                    ErrorViewerWriter.WriteMessage(message);
                    WriteToEventLog(message, EventLogEntryType.Error);
                    // Forces log files to flush
                    Logger.CloseLoggers();
                    Process.GetCurrentProcess().Kill();
                }

                if (!string.IsNullOrEmpty(lastAppPoolSetting))
                {
                    TraceLogWriter.Write(lastAppPoolSetting);
                    WriteToEventLog(lastAppPoolSetting, EventLogEntryType.Information);
                }

                _appPoolLock = new AppPoolLock(
                    Logger.ILogger,
                    WriteToEventLog,
                    ConfigurationManager.AppSettings.Get,
                    InitializeAppServer);

                _appPoolLock.StartAppPoolThread(
                    ServerInfo.AppPoolName,
                    ServerInfo.SiteName,
                    ServerInfo.VirtualPath);
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogWithServerInfo(ex, LogLevel.Error, "error", "Exception on application start: \n" + ex.Message);
                throw;
            }
        }

        private void InitializeAppServer()
        {
            try
            {
                Logger.ILogger.LogWithServerInfo(LogLevel.Information, "trace", "Application Server is initializing.");

                // Data.Utils resides in a different assembly and needs its logger set.
                Meldanix.Data.Utils.Logger.SetILoggerInstance(Logger.ILogger);

                // Configuration is now set, so we can configure all the Meldanix.Core
                // dependencies.
                CoreCompositionRoot.Initialize();

                // Bring connection strings forward from Web.Config
                DataSource.AddConnectionStrings(ConfigurationManager.ConnectionStrings);

                // Configure WebAPI.
                GlobalConfiguration.Configure(WebApiConfig.Register);

                LocalServiceMonitorHeartbeatFactory.Initialize();
                ServiceItemCache.GetFullPath("ONBASE\\DESKTOP", "DESKTOP", "CONNECT");

                PDFUtility.InitializeMainPDFLibraryInstance();

                PIMManager.Start();

                WriteToEventLog(ServerInfo.FormattedString("Application Start", "Application Server"), EventLogEntryType.Information);

                // Configure Remoting
                if (Configuration.Config.EnableRemotingEndpoint)
                {
                    Hashtable httpProperties = new Hashtable();
                    httpProperties["Name"] = "OnBaseHttpChannel";
                    IServerChannelSinkProvider provider = createServerProviderChain();

                    ChannelServices.RegisterChannel(new HttpServerChannel(httpProperties, provider), false);
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemotingServiceClientEndpoint), "Service.rem", WellKnownObjectMode.SingleCall);
                }
                RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, false);

                // Configure setting from Weg.Config
                if (Configuration.Config.Security.FilterExceptions)
                {
                    InformationDisclosureUtility.FilterExceptions = Configuration.Config.Security.FilterExceptions;
                }

                RoutedLoggerProvider loggerProvider = RoutedLoggerFactory.FromConfiguration(new LoggerOptions
                {
                    Routes = Logger.ConfigurationSource?.Routes ?? ClientConfigurationSettings.Settings.Routes,
                    EventLogSource = Logger.ConfigurationSource?.EventLogSource ?? ClientConfigurationSettings.Settings.EventLogSource,
                    TruncateLogValues = Logger.ConfigurationSource?.TruncateLogValues ?? ClientConfigurationSettings.Settings.TruncateLogValues
                }, "PlatformRuntimeServices");

                Meldanix.PlatformRuntimeServices.PlatformRuntimeServicesFactory.Instance = new Meldanix.PlatformRuntimeServices.PlatformRuntimeServicesFactory(
                    new Microsoft.Extensions.Logging.LoggerFactory(new System.Collections.Generic.List<Microsoft.Extensions.Logging.ILoggerProvider>()
                    {
                        loggerProvider
                    }),
                    new WebConfigConfigurationFactory());

                Logger.ILogger.LogWithServerInfo(LogLevel.Information, "trace", "Application Server initialization is complete.");
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogWithServerInfo(ex, LogLevel.Error, "error", "Exception on application initialization: \n" + ex.Message);
                throw;
            }
        }

        private static IServerChannelSinkProvider createServerProviderChain()
        {
            SecurityServerChannelSinkProvider securityProvider = new SecurityServerChannelSinkProvider();
            BinaryServerFormatterSinkProvider binaryProvider = new BinaryServerFormatterSinkProvider();

            binaryProvider.TypeFilterLevel = RemotingSerialization.TypeFilterLevel.Low;

            securityProvider.Next = binaryProvider;

            return securityProvider;
        }

        /// <summary>
        /// Do the begin request processing here.
        /// Prevents requests from being processed before the current application pool value is
        /// determined and this instance successfully acquires the app pool lock.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            if (_appPoolLock != null)
            {
                if (!_appPoolLock.AppPoolIsOurs)
                {
                    // ... the app pool lock is set and we don't own it.  Fail the request.
                    Response.StatusCode = (int)HttpStatusCode.ServiceUnavailable; // Status code 503
                    Response.End();
                    return;
                }
            }

            SSLCheckUtility.SetAppropriateResponse(Request, Response);

            // Set Culture to the Accept-Language header value.  This can
            // be send to us by clients such as IIS, SOAP, and WSE, but not
            // by Remoting of .net client.
            string acceptLanguage = Request.Headers["Accept-Language"];
            if (!string.IsNullOrEmpty(acceptLanguage))
            {
                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(acceptLanguage);
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(acceptLanguage);
                }
                catch (Exception ex)
                {
                    TraceLogWriter.Write("Error setting locale to {0}.  Message: {1}.  Setting to default.", acceptLanguage, ex.Message);
                }
            }
        }

        /// <summary>
        /// Essentially duplicate of app-wide custom module. But we can only add web.config custom modules if managed mode integrated is enabled.
        /// If we are running in classic mode we need an .aspx extension and we can't add that to the .asmx.
        /// So rather than having everything in a specility WCF http request to the modules... just do it for all requests.
        /// </summary>
        protected void Application_EndRequest(object sender, EventArgs e)
        {
            SSLCheckUtility.SetSecureCookies(Request, Response);
        }

        /// <summary>
        /// Scramble the server header and other items often associated with platform compromise
        /// </summary>
        protected void Application_PreSendRequestHeaders()
        {
            Response.Headers.Remove("Server");
            Response.Headers.Remove("X-AspNet-Version");
        }

        protected void Application_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError().GetBaseException();
            ErrorViewerWriter.Write(ex, true);
            HttpContext.Current.Server.ClearError();
        }

        /// <summary>
        /// Writes a message to a file indicating when the app server stopped.
        /// Calling HttpRuntimeMethod("_shutDownMessage") does not always work, and we don't know why.
        /// The general theory is that if someone calls Application.Exit() instead of
        /// HttpRuntime.Close(), we lose the shutdown stack and shutdown message.
        /// </summary>
        protected void Application_End(object sender, EventArgs e)
        {
            try
            {
                Logger.ILogger.LogWithServerInfo(LogLevel.Information, "trace", "Application Server is exiting.");

                // For critsections and other stuff
                AppServices.End();

                string details = ServerInfo.FormattedString("Application End", "Application Server");
                string extraDetails = string.Empty;
                // use reflection to get at the HTTP proc runtime object so we can determine why
                // app server is shutting down
                HttpRuntime httpRuntime = (HttpRuntime)typeof(HttpRuntime).InvokeMember(
                    "_theRuntime",
                    BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField,
                    null,
                    null,
                    null);
                // check for null
                if (httpRuntime == null)
                {
                    ErrorViewerWriter.Write(-1, "Unable to obtain HttpRuntime via reflection.");
                }
                else
                {
                    string shutDownMessage = (string)httpRuntime.GetType().InvokeMember("_shutDownMessage",
                        BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField,
                        null,
                        httpRuntime,
                        null);

                    string shutDownStack = (string)httpRuntime.GetType().InvokeMember("_shutDownStack",
                        BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField,
                        null,
                        httpRuntime,
                        null);

                    extraDetails = string.Format(
                        "\r\n\r\nShut Down Message: {0}\r\n\r\nShut Down Stack: {1}",
                        shutDownMessage,
                        shutDownStack);
                }
                WriteToEventLog(details + extraDetails, EventLogEntryType.Information);

                if (_appPoolLock != null)
                {
                    Logger.ILogger.LogWithServerInfo(LogLevel.Information, "trace", "Stopping PIM.");

                    // only shutdown PIM if this app instance is the application pool owner
                    if (_appPoolLock.AppPoolIsOurs)
                    {
                        PIMManager.Stop();
                    }

                    Logger.ILogger.LogWithServerInfo(LogLevel.Information, "trace", "Application Server has finished shutting down.");
                    _appPoolLock.Dispose();
                }

                // Workaround for Large Ingest not recycling: Send request for a low-memory web service to see if IIS will recycle the app pool
                try
                {
                    // The server may not respond if the app pool does get recycled
                    WebClient webClient = new WebClient();
                    webClient.UseDefaultCredentials = true;

                    string url = "http://" + Environment.MachineName + GlobalConfiguration.Configuration.VirtualPathRoot + "/service.asmx";
                    UriBuilder uriBuilder = new UriBuilder(url);
                    WriteToEventLog("Sending restart request to: " + uriBuilder.ToString(), EventLogEntryType.Information);
                    webClient.DownloadString(url);
                }
                catch (WebException)
                {
                    // Discarded -- no need to do a response
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
            Logger.CloseLoggers();
        }

        /// <summary>
        /// Writes a message to the event log if the configured event log source exists.
        /// </summary>
        /// <param name="message">The message to write to the event log</param>
        /// <param name="eventType">The event type of the message (information, warning, error, etc)</param>
        private static void WriteToEventLog(string message, EventLogEntryType eventType)
        {
            try
            {
                string eventLogSource = ClientConfigurationSettings.Settings.EventLogSource;
                if (EventLog.SourceExists(eventLogSource))
                {
                    EventLog.WriteEntry(eventLogSource, message, eventType);
                }
                else
                {
                    ErrorViewerWriter.Write(-1, "Could not find source '" + eventLogSource + "'. Unable to write to Event Log.");
                }
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogTraceProfile(LogLevel.Warning, $"Failed to write message '{message}'. Cause: {ex.Message}");
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
