/*
 * Counts web service publishing calls for one data source, stores the counts in batches, and
 * reports them to a remote usage service that decides whether further calls are approved. GetMeter
 * returns one cached meter per data source. Building the meter may first register the customer
 * with the service and store the returned shutoff time. Tick adds to an in-memory counter, a timer
 * moves that counter into the database once it reaches the block size, and phoneHome sends the
 * unprocessed database count to the service, denying further ticks when the service does not
 * approve. A single interlocked flag keeps the database write and the report from running at the
 * same time on one meter.
 */
using System;
using System.Configuration;
using System.Threading;
using System.Timers;
using System.Xml;
using Meldanix.Impersonation;
using Meldanix.Logging;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Types;

namespace Meldanix.Core.License
{
    public class WebServicePublishingLicenseMeter : LicenseMeterBase
    {
        /// <summary>
        /// Timer interval in milliseconds (two minutes), used when the logtimerInterval setting is
        /// absent.
        /// </summary>
        private static readonly double LOGUSAGE_INTERVAL = 120000.0;
        private const int INITIAL_SEMAPHORE_VALUE = 0;
        private const int ACQUIRED_SEMAPHORE_VALUE = 1;
        /// <summary>
        /// Minimum number of pending ticks before the timer writes them. The blocksize setting
        /// overrides it.
        /// </summary>
        private const int DEFAULT_BLOCKSIZE = 20;
        /// <summary>
        /// Ticks counted since the last successful write. It is only touched through Interlocked,
        /// so concurrent Tick calls are not lost.
        /// </summary>
        private long _tickCount;
        private long _blocksize;
        /// <summary>
        /// 0 while free and 1 while held. See acquireSemaphore.
        /// </summary>
        private long _semaphore;
        /// <summary>
        /// Format for the timestamp sent to the service and compared with the one echoed back. hh
        /// and tt give a 12-hour clock with the culture's AM/PM designator, so a time part of
        /// 14:05:09.123 becomes 02:05:09.123 PM.
        /// </summary>
        private const string DATETIME_FORMAT = "yyyy-MM-dd hh:mm:ss.fff tt";
        private bool _isDisposed;
        /// <summary>
        /// Read once at construction and passed with every batch written, so a later license change
        /// does not reach this field.
        /// </summary>
        private readonly bool _licensedForEnterprise;
        private System.Timers.Timer _logTimer;

        private const string GCS_SERVICEPROVIDER = "GCS";
        private const string GCS_SERVICECLASS = "OBAdapter_GCS_V1";
        private const string GCS_INITIALIZE_METHOD = "InitializeCustomerInfo";
        private const string GCS_REPORT_TICKS_METHOD = "RecordTicks";
        private const string WEBSERVICE_PUBLISHING_MODULE_CODE = "WSPIPI1"; 

        /// <summary>
        /// Private: instances come only from IntializeLicenseMeterConfig. The timer starts inside
        /// this constructor, so the meter begins writing as soon as it exists.
        /// </summary>
        private WebServicePublishingLicenseMeter(string datasourceName, string customerNumber, SystemType installId, Int64 blocksize)
            : base(datasourceName, customerNumber, installId, LicenseEntryType.WebServicePublishing)
        {
            _blocksize = blocksize;
            LicenseManager license_manager = LicenseManager.GetLicenseManager(DataSourceName);
            _licensedForEnterprise = license_manager.IsProductLicensed(ProductType.OnBaseEnterprise);
            initializeLogTimer();
        }

        private void initializeLogTimer()
        {
            double interval = LOGUSAGE_INTERVAL;
            if (ConfigurationManager.AppSettings["logtimerInterval"] != null)
            {
                // The setting is in milliseconds and is parsed with the current culture. Text that
                // is not a number throws, and the meter is not created.
                interval = Convert.ToDouble(ConfigurationManager.AppSettings["logtimerInterval"]);
            }
            _logTimer = new System.Timers.Timer(interval);
            _logTimer.Enabled = true;
            _logTimer.Elapsed += new ElapsedEventHandler(logLicenseUsage);
        }
        void logLicenseUsage(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopping first prevents a second Elapsed run from this timer while a slow write is
            // still going. Restarting in finally keeps logging alive after an exception, and the
            // next interval counts from the end of this run.
            _logTimer.Stop();
            try
            {
                writeToLMLogCore();
            }
            finally
            {
                _logTimer.Start();
            }
        }
        /// <summary>
        /// Returns the meter cached for the data source, creating it through loader on first use. A
        /// null result is passed to ThrowOptionalInvalidOperationException with LogException.
        /// </summary>
        public static WebServicePublishingLicenseMeter GetMeter(string dataSourceName)
        {
            WebServicePublishingLicenseMeter webservicePublishingLicenseMeter = PersistentDataSourceObjects.GetObject(dataSourceName, (string dsn) =>
            {
                return loader(dsn);
            });

            if (webservicePublishingLicenseMeter == null)
            {
                CommonCoreGuard.ThrowOptionalInvalidOperationException("Datasource not properly registered for onbase webservice publishing licensing.", FailureOptions.LogException);
            }
            return webservicePublishingLicenseMeter;
        }
        private static WebServicePublishingLicenseMeter loader(string datasource)
        {
            // The install type and customer number are read first because both decide whether the
            // service is contacted during configuration.
            SystemProperties systemProperties = SystemProperties.GetSystemProperties(datasource);
            SystemType installType = systemProperties.SystemType;
            string customerId = systemProperties.CustomerNumber.ToString();

            WebServicePublishingLicenseMeter meter = IntializeLicenseMeterConfig(installType, customerId, datasource);

            meter.IsTicking = true;
            return meter;
        }
        private static WebServicePublishingLicenseMeter IntializeLicenseMeterConfig(SystemType installtype, string customerid, string dataSource)
        {
            // Example: with no blocksize setting, a meter writes once 20 or more ticks are
            // pending, and a setting of 50 raises that to 50. Non-numeric text throws
            // FormatException.
            int blocksize = DEFAULT_BLOCKSIZE;
            if (ConfigurationManager.AppSettings["blocksize"] != null)
            {
                blocksize = Convert.ToInt32(ConfigurationManager.AppSettings["blocksize"]);
            }

            bool isenterprise = LicenseManager.GetLicenseManager(dataSource).IsProductLicensed(ProductType.OnBaseEnterprise);

            /*
                Licensing is tracked if the product is live and Enterprise license is not present.
            */
            if (installtype == SystemType.Production && !isenterprise)
            {
                var dataAccess = EISGatewayDataAccessRegistry.Instance.GetService().Create(dataSource);
                FenteLor.lminfo2 lminfo2 = dataAccess.GetShutoffTimeInfo(LicenseEntryType.WebServicePublishing);
                // The service is contacted only when no shutoff row exists yet or the stored
                // shutoff time is earlier than the data source clock. A future shutoff time skips
                // the call.
                if (lminfo2 == null || lminfo2.shutofftime < DataSource.GetDataSourceTime(dataSource))
                {
                    Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, $"Web service publishing license meter for datasource {dataSource} is being initialized.");
                    try
                    {
                        DateTime shutoffTime;
                        InitializeCallToGCS(dataSource, customerid, installtype.ToString(), out shutoffTime);
                        // With no prior row the shutoff time is inserted; otherwise the existing
                        // row is updated.
                        bool IsInsert = lminfo2 == null;
                        dataAccess.UpdateShutoffTime(LicenseEntryType.WebServicePublishing, shutoffTime, IsInsert);
                    }
                    catch
                    {
                        // Any failure is logged and rethrown, including an invalid signature or
                        // timestamp, so the meter below is not constructed.
                        ErrorViewerWriter.Write(0, "An error occurred while initializing the connection to GCS server.", Microsoft.Extensions.Logging.LogLevel.Error);
                        throw;
                    }
                    Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, $"Web service publishing license meter for datasource {dataSource} is initialized successfully.");
                }
            }
            else
            {
                Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, $"Web Service Publishing for datasource '{dataSource}'  is not a production system or has an enterprise license. \nHence this will not be connecting to GCS.");
            }

            // Built for every install type. Only the registration call above depends on the
            // production and enterprise checks.
            return new WebServicePublishingLicenseMeter(dataSource, customerid, installtype, blocksize)
            {
                IsTicking = true
            };
        }

        private void tickCore(Session session)
        {
            // The session is not used, and each call adds exactly one tick.
            System.Threading.Interlocked.Increment(ref _tickCount);
        }

        /// <summary>
        /// This function tracks # entry/exit point is called from web service publishing based on tick from session 
        /// </summary>
        /// <param name="session"></param>
        public void Tick(Session session)
        {
            // Approved ticks are counted. Denied raises the optional exception naming the user and
            // session ID. Any other status returns without counting.
            if (_currentStatus == ApprovalStatus.Approved)
            {
                tickCore(session);
                return;
            }

            if (_currentStatus == ApprovalStatus.Denied)
            {
                CommonCoreGuard.ThrowOptionalInvalidOperationException(
                    string.Format("User '{0}' with session ID '{1}' has exceeded the allowed number of messages.",
                        session.User.DisplayName, session.SessionID), FailureOptions.LogException);
            }
        }

        protected void writeToLMLogCore()
        {
            // Snapshot of the counter. Ticks that arrive after this read stay in the counter
            // because only this amount is subtracted below.
            long currentTickCount = System.Threading.Interlocked.Read(ref _tickCount);
            // Returns without waiting when fewer than _blocksize ticks are pending or when
            // phoneHome or another write holds the flag. Because of this order, the flag is only
            // taken when there is something to write.
            if (currentTickCount >= _blocksize && acquireSemaphore())
            {
                try
                {
                    Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, $"Web service publishing is attempting to log {currentTickCount} ticks to the datasource {DataSourceName}.");

                    EISGatewayDataAccessRegistry.Instance.GetService().Create(DataSourceName).WriteToLmlogWSP(currentTickCount, _licensedForEnterprise, WorkStationID);

                    // Example: 23 ticks are read and 4 more arrive during the write, so the
                    // counter becomes 27 - 23 = 4. If the write throws, nothing is subtracted and
                    // the same ticks are tried on the next run.
                    System.Threading.Interlocked.Add(ref _tickCount, currentTickCount * -1);

                    Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, $"Web service publishing logged {currentTickCount} ticks to the datasource {DataSourceName}.");
                }
                finally
                {
                    releaseSemaphore();
                }
            }
        }

        /// <summary>
        /// Same rule as during configuration: only production systems without an enterprise license
        /// report usage. The license is checked anew on each call.
        /// </summary>
        protected sealed override bool isPhoneHomeRequired()
        {
            bool retVal = false;

            LicenseManager license_manager = LicenseManager.GetLicenseManager(DataSourceName);

            bool bIsEnterprise = license_manager.IsProductLicensed(ProductType.OnBaseEnterprise);

            if (Installtype == SystemType.Production && !bIsEnterprise)
            {
                retVal = true;
            }
            return retVal;
        }

        protected sealed override void phoneHome()
        {
            IEISGatewayDataAccess dataAccess = EISGatewayDataAccessRegistry.Instance.GetService().Create(DataSourceName);
            //get count of existing ticks
            long count = dataAccess.GetUnprocessedCountForLicenseType(LicenseEntry);
            // Nothing is reported when there are no unprocessed entries or when writeToLMLogCore
            // holds the flag.
            if ((count > 0) && acquireSemaphore())
            {
                try
                {
                   Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, $"Web service publishing is attempting to report {count} ticks for datasource {DataSourceName} to GCS server.");

                    // The report and the database update run inside this locking transaction. It
                    // is committed whether or not the service approved, but an exception from the
                    // service leaves before Commit.
                    using (ITransaction dbLockTransaction = dataAccess.CreateTransactionWithDbLock())
                    {
                        //connect to gcs
                        DateTime lastPhonehomeTime;
                        // If approved, the unprocessed entries are updated with the time the
                        // service returned. Otherwise further Tick calls are rejected, and this
                        // class never sets the status back to Approved.
                        if (ReportTickstoGCS(DataSourceName, CustomerID, InstallID, count, out lastPhonehomeTime))
                        {
                            dataAccess.UpdateAfterPhoneHome(LicenseEntry, lastPhonehomeTime);
                        }
                        else
                        {
                            _currentStatus = ApprovalStatus.Denied;
                        }

                        dbLockTransaction.Commit();
                    }

                    Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, $"Web service publishing reported {count} ticks for datasource {DataSourceName} to GCS server.");
                }
                finally
                {
                    releaseSemaphore();
                }
            }
        }


        /// <summary>
        /// Asks the service to register this customer and install for web service publishing, and
        /// returns the shutoff time from the signed reply. The reply must pass two checks: a valid
        /// signature over the result text, and an echo of the exact timestamp sent. A reply with
        /// any other timestamp is refused. A valid reply without a Shutofftime node leaves
        /// shutoffTime at DateTime.MinValue.
        /// </summary>
        private static void InitializeCallToGCS(string datasource, string customerid, string installid, out DateTime shutoffTime)
        {
            shutoffTime = DateTime.MinValue;

            // Taken from the data source clock, not the local machine clock, and echoed back by
            // the service.
            string timestamp = DataSource.GetDataSourceTime(datasource).ToString(DATETIME_FORMAT);

            Element input = new Element();
            input["customernumber"] = customerid;
            input["databaseinstallid"] = installid;
            input["licensetypes"] = LicenseEntryType.WebServicePublishing;
            input["dateTimeStamp"] = timestamp;
            input["modulecode"] = WEBSERVICE_PUBLISHING_MODULE_CODE;

            Request request = new Request();
            request.AddParameter("input", input as Meldanix.Public.ServiceObject);
            request.ServiceProvider = GCS_SERVICEPROVIDER;
            // Produces OBAdapter_GCS_V1\InitializeCustomerInfo.
            request.Name = string.Format("{0}\\{1}", GCS_SERVICECLASS, GCS_INITIALIZE_METHOD);

            UbbExternalAuthenticator ubb_external_authenticator = UbbExternalAuthenticator.GetExternalEisAuthenticator(datasource);
            Response response = LicenseMeterUtility.ExecuteRequest(request, ubb_external_authenticator.GcsUserName, ubb_external_authenticator.GcsPassword);

            //Validate the result by computing the hash
            string base64EncodedResult = response.Parameters.Values["result"].ToString();
            // The signature covers the result string itself, which is then parsed as XML below.
            string base64EncodedSignature = response.Parameters.Values["hash"].ToString();
            bool isValidMessage = UbbSignatureHelper.VerifySignature(base64EncodedResult, base64EncodedSignature);
            
            string timestampInResponse = string.Empty;
            XmlDocument xmlDoc = new XmlDocument();
            // The node paths below start at the root element spelled IntializeResponse.
            xmlDoc.SecureLoadXml(base64EncodedResult);
            string tsEntryToSelect = "IntializeResponse/Timestamp";
            XmlNode tsnode = xmlDoc.SelectSingleNode(tsEntryToSelect);
            if (tsnode != null)
            {
                timestampInResponse = tsnode.InnerText;
            }

            // Ordinal comparison, so the echoed value must match character for character,
            // including the AM/PM designator.
            bool isValidTimestamp = string.Equals(timestamp, timestampInResponse, StringComparison.Ordinal);
            if (isValidMessage && isValidTimestamp)
            {
                //Read the response
                string shutOffEntryToSelect = "IntializeResponse/Shutofftime";
                XmlNode shutoffnode = xmlDoc.SelectSingleNode(shutOffEntryToSelect);
                if (shutoffnode != null)
                {
                    // Convert.ToDateTime parses with the current culture.
                    shutoffTime = Convert.ToDateTime(shutoffnode.InnerText);
                }
            }
            else
            {
                throw new System.InvalidOperationException("The message received from GCS server is not valid.");
            }
        }

        /// <summary>
        /// Sends the tick count and returns the service's approval, with the shutoff time as an out
        /// value. Validation is the same as in InitializeCallToGCS. A missing Approved node means
        /// not approved, and a missing Shutofftime node leaves DateTime.MinValue.
        /// </summary>
        private static bool ReportTickstoGCS(string datasource, string customerid, string installid, long ticks, out DateTime shutoffTime)
        {
            bool approved = false;
            shutoffTime = DateTime.MinValue;

            string timestamp = DataSource.GetDataSourceTime(datasource).ToString(DATETIME_FORMAT);

            Element input = new Element();
            input["customernumber"] = customerid;
            input["databaseinstallid"] = installid;
            input["licensetypes"] = LicenseEntryType.WebServicePublishing;
            // The count comes from the database's unprocessed entries, not from the in-memory
            // counter.
            input["ticks"] = ticks;
            input["dateTimeStamp"] = timestamp;
            input["modulecode"] = WEBSERVICE_PUBLISHING_MODULE_CODE;


            Request request = new Request();
            request.AddParameter("input", input as Meldanix.Public.ServiceObject);
            request.ServiceProvider = GCS_SERVICEPROVIDER;
            request.Name = string.Format("{0}\\{1}", GCS_SERVICECLASS, GCS_REPORT_TICKS_METHOD);

            UbbExternalAuthenticator ubb_external_authenticator = UbbExternalAuthenticator.GetExternalEisAuthenticator(datasource);
            Response response = LicenseMeterUtility.ExecuteRequest(request, ubb_external_authenticator.GcsUserName, ubb_external_authenticator.GcsPassword);

            //Validate the result by computing the hash
            string base64EncodedResult = response.Parameters.Values["result"].ToString();
            string base64EncodedSignature = response.Parameters.Values["hash"].ToString();
            bool isValidMessage = UbbSignatureHelper.VerifySignature(base64EncodedResult, base64EncodedSignature);


            string timestampInResponse = string.Empty;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.SecureLoadXml(base64EncodedResult);
            string tsEntryToSelect = "RecordTicksResponse/Timestamp";
            XmlNode tsnode = xmlDoc.SelectSingleNode(tsEntryToSelect);
            if (tsnode != null)
            {
                timestampInResponse = tsnode.InnerText;
            }

            bool isValidTimestamp = string.Equals(timestamp, timestampInResponse, StringComparison.Ordinal);
            if (isValidMessage && isValidTimestamp)
            {
                //Read the response
                string approvalEntryToSelect = "RecordTicksResponse/Approved";
                XmlNode approvalnode = xmlDoc.SelectSingleNode(approvalEntryToSelect);
                if (approvalnode != null)
                {
                    // Accepts only "true" or "false" in any letter case. Any other text throws
                    // FormatException, which propagates out of phoneHome.
                    approved = Convert.ToBoolean(approvalnode.InnerText);
                }
                string shutOffEntryToSelect = "RecordTicksResponse/Shutofftime";
                XmlNode shutoffnode = xmlDoc.SelectSingleNode(shutOffEntryToSelect);
                if (shutoffnode != null)
                {
                    shutoffTime = Convert.ToDateTime(shutoffnode.InnerText);
                }
            }
            else
            {
                throw new System.InvalidOperationException("The message received from GCS server is not valid.");
            }
            return approved;
        }

        private bool acquireSemaphore()
        {
            // Exchange always stores 1 and returns the previous value, so only the caller that saw
            // 0 gets true. The others see 1 and skip their work instead of waiting.
            return System.Threading.Interlocked.Exchange(ref _semaphore, ACQUIRED_SEMAPHORE_VALUE) == INITIAL_SEMAPHORE_VALUE;
        }
        private void releaseSemaphore()
        {
            // Frees the flag without checking who holds it. Both callers reach it only from a
            // finally block after a successful acquire.
            System.Threading.Interlocked.Exchange(ref _semaphore, INITIAL_SEMAPHORE_VALUE);
        }

        /// <summary>
        /// The timer is released only on an explicit Dispose, the flag makes a second Dispose a
        /// no-op here, and base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    _logTimer.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(isDisposing);
        }
    }
}
