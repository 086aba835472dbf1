/*
 * Starts the ArchiveLink web application. It initializes shared services, requires an ArchiveLink
 * server license and optionally registers with a solution manager. When the server is configured
 * and licensed for barcodes, it also starts a timer that runs BapiWorker and
 * InternalBarcodeHandler processing. Application_Error logs unhandled errors and then either shows
 * an error page or clears them. Session_End releases the core session and per-session caches when
 * a web session expires. The dmsDataSource setting feeds every license check, so a missing value
 * stops startup.
 */
using Meldanix;
using Meldanix.Common.Core.ProcessMonitor;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Services.Client;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Timers;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Request = Meldanix.Types.Request;
using Meldanix.Core.Root;

namespace ArchiveLink;

public class Global : Meldanix.Applications.Web.ClientBase.Global
{
    /// <summary>
    /// Timer interval in milliseconds (15 seconds), used when BapiPoolingPeriod is not configured.
    /// </summary>
    private const int DEFAULT_BARCODE_POOLING_PERIOD = 15000;

    /// <summary>
    /// Static, so the heartbeat created once at startup stays referenced by the class rather than
    /// by a single Global instance.
    /// </summary>
    private static ServerHeartbeat heartbeat;

    /// <summary>
    /// Created only when IsBarCodeServer is true at startup; otherwise it stays null and no
    /// processing is scheduled.
    /// </summary>
    private System.Timers.Timer barcodeTimer;

    protected void Application_Start(Object sender, EventArgs e)
    {
        // Each step below runs in sequence, and an exception from any of them ends
        // Application_Start before the later steps.
        CoreCompositionRoot.Initialize();
        Meldanix.Applications.Web.ClientBase.Global.EventLogRecord.ApplicationStart("ArchiveLink");
        var role = new ArchiveLinkRole();
        role.FriendlyName = System.Web.Configuration.WebConfigurationManager.AppSettings["dmsVirtualRoot"];
        role.DataSourceName = System.Web.Configuration.WebConfigurationManager.AppSettings["dmsDataSource"];
        // The role carries the configured virtual root and data source names, and the heartbeat is
        // created against the service client URL.
        heartbeat = ProcessMonitor.CreateHeartbeat(role, ServiceClientFactory.Url);
        // The controller scan passes over the types Mono cannot load, as the application server's does.
        Meldanix.Applications.Web.WebApi.MeldanixWebApiBaseConfig.Register(config => config.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerTypeResolver), new System.Web.Http.Dispatcher.DefaultHttpControllerTypeResolver(Meldanix.Services.WebApiConfig.IsLoadableControllerType)));
        // register the connection string with the database factory
        foreach (ConnectionStringSettings connection in ConfigurationManager.ConnectionStrings)
        {
            // Every connection string from the configuration file is made available to
            // DatabaseFactory.
            Meldanix.Data.Database.DatabaseFactory.AddConnectionString(connection);
        }
        Meldanix.Core.PDF.Datalogics.PDFUtility.InitializeMainPDFLibraryInstance();

        // An unlicensed system throws here, so it never registers with the solution manager or
        // starts the barcode timer.
        checkLicenseStatus();

        // Failures inside this call are logged there and do not stop startup.
        RegisterWithSolutionManager();

        if (IsBarCodeServer)
        {

            // Despite the name, this value is in milliseconds: the default is 15000, and a
            // configured BapiPoolingPeriod is read as seconds and multiplied by 1000, so "30"
            // gives 30000.
            int intBarcodePoolingPeriodInSeconds = DEFAULT_BARCODE_POOLING_PERIOD;
            if (DataAccess.ConfigInfo["BapiPoolingPeriod"] != null)
            {
                // int.Parse throws on a non-numeric value, which ends Application_Start at this
                // point.
                intBarcodePoolingPeriodInSeconds = int.Parse(DataAccess.ConfigInfo["BapiPoolingPeriod"]) * 1000;
            }

            barcodeTimer = new System.Timers.Timer(intBarcodePoolingPeriodInSeconds);
            barcodeTimer.Elapsed += new ElapsedEventHandler(barcodeTimer_Elapsed);
            // Elapsed runs on a thread-pool thread outside any request; the handler stops and
            // restarts the timer around each run.
            barcodeTimer.Start();
        }

        // Setup our Logging libraries
        var x = Logger.ILogger;

        // Hands the application's logger to the data layer so both write through the same
        // instance.
        Meldanix.Data.Utils.Logger.SetILoggerInstance(Logger.ILogger);

    }

    protected override void Application_Error(Object sender, EventArgs e)
    {
        Exception exc = Server.GetLastError();

        DataAccess.ClearCacheOnTerminalException(exc);

        // The innermost exception is logged, since ASP.NET wraps page errors in
        // HttpUnhandledException.
        Meldanix.Logging.ErrorViewerWriter.Write(exc.GetBaseException());

        // Handle any http exception
        if (exc is HttpUnhandledException || exc is HttpRequestValidationException)
        {
            // Only these two kinds go to ErrorPage.aspx, with preserveForm true so form and query
            // string values carry over; Server.Transfer ends the current request.
            Server.Transfer("ErrorPage.aspx", true);
        }
        else
        {
            // Any other error is cleared after logging, so ASP.NET shows no error page for it.
            HttpContext.Current.Server.ClearError();
        }
    }

    protected void Session_End(Object sender, EventArgs e)
    {
        // A failure while ending a session is logged here and never escapes; the final trace line
        // runs in all cases.
        try
        {
            //Get core session from the session object
            string sessionId = Session["sessionID"] as string;
            string internalSessionId = Convert.ToString(Session["sessionid"]);
            // Cleanup runs only when the session holds a non-empty sessionID and a non-blank
            // sessionid; Convert.ToString turns a missing sessionid into an empty string, which
            // fails this test.
            if (!string.IsNullOrEmpty(sessionId) && !string.IsNullOrWhiteSpace(internalSessionId))
            {
                // A session marked UnmanagedSession (present and true) keeps its core session
                // connected in both branches below.
                try
                {
                    //Determine if the session has been abandoned (cancelled)
                    bool unmanagedSession = Session["UnmanagedSession"] != null && Convert.ToBoolean(Session["UnmanagedSession"]);

                    var sessionMgr = Session["SessionManager"] as Meldanix.Applications.Web.Utilities.SessionManager;

                    // With a loaded session manager, this session's web application instances are
                    // removed first, one call per counted instance, and the core session is
                    // disconnected only if none remain.
                    if (sessionMgr != null && sessionMgr.IsLoaded)
                    {
                        sessionMgr.CurrentHttpApplication = this;
                        var count = sessionMgr.CurrentSessionAppCount;
                        for (long i = 0; i < count; ++i)
                        {
                            sessionMgr.RemoveApplicationInstance(Meldanix.Applications.Web.Utilities.SessionManager.ApplicationType.Web);
                        }

                        // Counted after the removals, so a count above zero means other web
                        // applications still use the core session and it is left connected.
                        var otherApps = sessionMgr.GetApplicationCount("sessionid", Meldanix.Applications.Web.Utilities.SessionManager.ApplicationType.Web);

                        Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Information, string.Format("Session End::Session id: {0} Other Applications Count: {1}", sessionMgr.SessionId(internalSessionId), otherApps));

                        if (otherApps <= 0 && !unmanagedSession && sessionId != null)
                        {
                            DisconnectCoreSessionOnSessionEnd(sessionId);
                            Session.Abandon();
                        }
                    }
                    else
                    {
                        // Without a loaded session manager there is nothing to count, so the core
                        // session is disconnected unless the session is unmanaged.
                        if (!unmanagedSession && sessionId != null)
                        {
                            DisconnectCoreSessionOnSessionEnd(sessionId);
                            Session.Abandon();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed disconnect is only traced; the cache and temp-file cleanup below
                    // still run.
                    Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Close OnBase Session failed" + ex.Message);
                }


                try
                {
                    // Failures clearing the session's thumbnail cache are ignored so the temp-file
                    // step still runs.
                    Meldanix.Controls.Web.ImageCacher.ThumbnailCacher.Clear(Session);
                }
                catch (Exception)
                {
                }


                Meldanix.Applications.Web.Utilities.TempFileStorageSessionWrapper tmpWrapper = null;
                try
                {
                    try
                    {
                        // The wrapper is created over the ending session only to be disposed at
                        // once; if the constructor throws, tmpWrapper stays null and nothing is
                        // disposed.
                        tmpWrapper = new Meldanix.Applications.Web.Utilities.TempFileStorageSessionWrapper(Session);
                    }
                    catch
                    {
                        // ignored
                    }
                }
                finally
                {
                    if (tmpWrapper != null)
                    {
                        tmpWrapper.Dispose();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Logs failures not caught by the inner handlers, such as an exception while reading
            // session values.
            Meldanix.Logging.ErrorViewerWriter.Write(ex);
        }
        finally
        {
            // Runs whether or not cleanup succeeded, logging the ASP.NET session id.
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Session # " + Session.SessionID + " ended");
        }
    }

    /// <summary>
    /// registers IMS XML with the solution manager if configured.
    /// </summary>
    private void RegisterWithSolutionManager()
    {
        try
        {
            // An absent or empty SolutionManagerSenderID skips registration and startup continues.
            var senderId = ConfigurationManager.AppSettings["SolutionManagerSenderID"];
            if (senderId == null || senderId.Length == 0) //configuration doesn't support solution manager...return.
            {
                Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Solution manager not configured for ArchiveLink. Continuing with application startup");
                return;
            }
            var destinations = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]).GetDestinations();
            // The sender id selects which configured SAP destination describes the solution
            // manager.
            SAPDestination destinationFound = destinations.FindBySenderID(senderId);

            if (destinationFound == null)
            {
                Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Error, "Solution manager not configured for ArchiveLink. Continuing with application startup");
                return;
            }

            string HTTP = "http://";
            if (destinationFound.HTTPS)
            {
                HTTP = "https://";
            }
            // if were configured, make a request to the solution manager to register ims xml.
            HttpWebRequest url = (HttpWebRequest) WebRequest.Create(string.Format("{0}{1}:{2}/sld/ds", HTTP, destinationFound.Name, destinationFound.Client));

            url.Method = "POST";
            url.Headers.Add("dsxmlversion", "2.0");
            url.Headers.Add("UserAgent", "SLD Data Supplier sldreg");
            CredentialCache auth = new CredentialCache();
            // Basic credentials from the destination are registered for this exact URL.
            auth.Add(url.Address, "Basic", new NetworkCredential(destinationFound.User, destinationFound.DecryptedPassword));
            url.Credentials = auth;

            // solman.xml is read from the folder that holds Global.asax, as cut by StripPath.
            string file = StripPath(Server.MapPath("Global.asax")) + "solman.xml";

            // read in our digital supplier xml file
            Byte[] postData = null;
            using (StreamReader sr = new StreamReader(file))
            {
                // The file is read as text and posted as UTF-8 bytes.
                postData = new UTF8Encoding().GetBytes(sr.ReadToEnd());
            }
            // post our digital supplier xml file to the solution manager
            using (Stream reqStream = url.GetRequestStream())
            {
                reqStream.Write(postData, 0, postData.Length);
                reqStream.Close();
            }
            ((HttpWebResponse)url.GetResponse()).Close();
        }
        catch (Exception ex)
        {
            // Any failure is logged and startup continues; this includes a missing file and a
            // non-success status, which GetResponse raises as WebException. The response body is
            // never read.
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Error, "Unable to register with solution manager. Continuing with application startup");
        }
    }

    /// <summary>
    /// Cuts a file path back to its folder and keeps the trailing backslash, so C:\site\Global.asax
    /// becomes C:\site\. A path already ending in a backslash is returned unchanged. A path with no
    /// backslash becomes an empty string, because LastIndexOf gives -1 and Remove(0) drops
    /// everything.
    /// </summary>
    private string StripPath(string path)
    {
        if (!path.EndsWith("\\"))
        {
            path = path.Remove(path.LastIndexOf("\\") + 1);
        }
        return path;
    }


    /// <summary>
    /// Read on each access; throws when dmsDataSource is missing or empty, which makes every
    /// license check in this class fail.
    /// </summary>
    private string DataSourceName
    {
        get
        {
            //get the data source name. Want to know for the current configuration.
            string dataSourceName = ConfigurationManager.AppSettings["dmsDataSource"];

            if (dataSourceName == null || dataSourceName.Length == 0)
            {
                throw new Exception("Required property 'dataSourceName' is not configured in application configuration file.");
            }

            return dataSourceName;
        }
    }

    private void barcodeTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
        try
        {
            // Stopping first keeps runs from overlapping when processing takes longer than the
            // interval. The finally restarts the timer even after a failure, so the interval
            // counts from the end of one run.
            barcodeTimer.Stop();
            // BAPI requests are processed before internal barcodes, and an exception in the first
            // skips the second for this run.
            BapiWorker.ProcessBapiRequests();
            InternalBarcodeHandler.ProcessInternalBarcodes();
        }
        catch (Exception x)
        {
            Meldanix.Logging.ErrorViewerWriter.Write(x);
        }
        finally
        {
            // need to do this to verify that the timer's
            // going to go off every x minutes.
            barcodeTimer.Start();
        }
    }

    /// <summary>
    /// BIC server has the option of running as a barcode server (no licensing required)
    /// For ArchiveLink we need to check to see if the license is available
    /// </summary>
    private bool IsBarCodeServer
    {
        // True only when barcodeProcessServer is set to true and an ArchiveLink server license is
        // acquired. The license is requested even when the setting is false. A value that
        // Convert.ToBoolean cannot read throws FormatException.
        get
        {
            //Is this a barcode server?
            bool isBarCodeServer = false;

            //Check web setting first to see if we configured the code to *want* to run as a bar code server
            if (ConfigurationManager.AppSettings["barcodeProcessServer"] != null)
            {
                isBarCodeServer = Convert.ToBoolean(ConfigurationManager.AppSettings["barcodeProcessServer"]);
            }

            LicenseManager lm = LicenseManager.GetLicenseManager(DataSourceName);
            LicenseBase lic = null;

            bool foundLicense = lm.TryAcquireServerLicense(ServerProductCode.ArchiveLink, out lic); // is the license available for ArchiveLink?

            return isBarCodeServer & foundLicense;
        }
    }

    // this was deemed basically useless but is here or any architectural purpose later
    private bool IsBicServer
    {
        // Needs the indexProcessServer setting true and both the BarCodes and ArchiveLink server
        // licenses; both license requests are made whatever the setting says.
        get
        {
            //Is this a index server?
            bool isIndexServer = false;

            //Check web setting first to see if we configured the code to *want* to run as a bar code server
            if (ConfigurationManager.AppSettings["indexProcessServer"] != null)
            {
                isIndexServer = Convert.ToBoolean(ConfigurationManager.AppSettings["indexProcessServer"]);
            }
            LicenseManager lm = LicenseManager.GetLicenseManager(DataSourceName);
            LicenseBase lic = null;

            bool foundBarcodeLicense = lm.TryAcquireServerLicense(ServerProductCode.BarCodes, out lic); // is the License in SmartStor
            bool foundArchiveLinkLicense = lm.TryAcquireServerLicense(ServerProductCode.ArchiveLink, out lic); // is the license available for ArchiveLink?

            return isIndexServer && (foundArchiveLinkLicense && foundBarcodeLicense);
        }
    }

    /// <summary>
    /// Throws a plain Exception when TryAcquireServerLicense reports no ArchiveLink license; the
    /// acquired license object itself is not kept.
    /// </summary>
    private void checkLicenseStatus()
    {
        LicenseManager lm = LicenseManager.GetLicenseManager(DataSourceName);
        LicenseBase lic = null;

        if (!lm.TryAcquireServerLicense(ServerProductCode.ArchiveLink, out lic)) // is the license available for ArchiveLink?
            throw new Exception("System is not licensed for ArchiveLink integration.");
    }
}
