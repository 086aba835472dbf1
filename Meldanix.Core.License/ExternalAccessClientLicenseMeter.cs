/*
 * Meters external access client usage and reports it to the GCS service. Construction records a
 * log row for the billing type, portal and user unless the portal flag is "1". On manual meters of
 * live systems without the usage-count product license, construction also reports unprocessed rows
 * at once. The base class timer calls phoneHome later to repeat that report. Each unprocessed row
 * is sent as one tick inside its own locked transaction: approved rows are updated with the
 * returned shutoff time and portal status, and denials set the meter status to Denied. With no
 * unprocessed rows, a zero-tick report refreshes the kill date and each portal's active status is
 * fetched; one interlocked flag keeps log writes and row reports from overlapping, and a caller
 * that finds it taken skips its work instead of waiting.
 */
using System;
using System.Threading;
using System.Xml;
using System.IO;
using System.Web;

using Meldanix.Core.Data;
using Meldanix.Types;
using Meldanix.Core.License;
using Meldanix.Core.Security.CryptoFactory;
using FenteLor;

namespace Meldanix.Core.License
{
    public class ExternalAccessClientLicenseMeter : LicenseMeterBase
    {
        /// <summary>
        /// 0 means the flag is free and 1 means it is taken; acquireSemaphore swaps in 1 and
        /// succeeds only when the previous value was 0.
        /// </summary>
        private const int INITIAL_SEMAPHORE_VALUE = 0;
        private const int ACQUIRED_SEMAPHORE_VALUE = 1;
        private const string GCS_SERVICEPROVIDER = "GCS";
        private const string GCS_SERVICECLASS = "OBAdapter_GCS_V1";
        private const string GCS_REPORT_TICKS_FOR_EAC_METHOD = "RecordTicksForEAC";
        private const string GET_ACTIVESTATUS_EAC_METHOD = "GetActiveStatusOnDailyPhoneHomeForEAC";
        /// <summary>
        /// hh is a 12-hour hour, so only the tt designator tells morning from afternoon.
        /// </summary>
        private const string DATETIME_FORMAT = "yyyy-MM-dd hh:mm:ss.fff tt";

        /// <summary>
        /// Per instance, so it only keeps work on this meter object from overlapping, not work on
        /// other meters for the same data source.
        /// </summary>
        long _semaphore = INITIAL_SEMAPHORE_VALUE;
        #region Constructors

        public ExternalAccessClientLicenseMeter(string datasourceName, string customerNumber, SystemType installId, BillingType billingType, 
                       long portalId, long userId, string portalFlag, bool manual)
            : base(datasourceName, customerNumber, installId, LicenseEntryType.ExternalAccessClient)
		{
            IEISGatewayDataAccess dataAccess = EISGatewayDataAccessRegistry.Instance.GetService().Create(DataSourceName);

            // Any value other than "1", including null, records a log row.
            if (portalFlag != "1")
            {
                writeToLMLogCore(billingType, portalId, userId, manual);
            }

            // Manual meters on live systems report immediately instead of waiting for the first
            // timer callback, which comes five seconds after construction.
            if (manual && Installtype == SystemType.Live)
            {
                // When the usage-count product is licensed, nothing is sent to GCS here.
                if (!LicenseManager.GetLicenseManager(DataSourceName).IsProductLicensed(ProductType.ExternalAccessClientUsageCount))
                {
                    var lmloglist = dataAccess.GetUnprocessedCountForLicenseTypeEAC(LicenseEntryType.ExternalAccessClient, WorkStationID);

                    RunPhoneHomeService(dataAccess, lmloglist);
                }
            }
		}

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Casts the raw billing type to BillingType and builds a fresh meter through loader on
        /// every call; on a live system each new meter may start its own phone-home timer in the
        /// base constructor.
        /// </summary>
        public static ExternalAccessClientLicenseMeter GetMeter(string dataSourceName, long billingType, long portalId, long userId, string portalFlag, bool manual)
        {
            ExternalAccessClientLicenseMeter meter = loader(dataSourceName, (BillingType) billingType, portalId, userId, portalFlag, manual);
            if (meter == null)
            {
                Meldanix.Common.Core.CommonCoreGuard.ThrowOptionalInvalidOperationException("Datasource not properly registered for External Access Client licensing.", FailureOptions.LogWarning);
            }

            return meter;
        }


        #endregion

        #region Private Static Methods

        /// <summary>
        /// IsTicking is set by the object initializer, which runs after the constructor, so it is
        /// still false while the constructor logs and reports.
        /// </summary>
        private static ExternalAccessClientLicenseMeter loader(string dataSource, BillingType billingType, long portalId, long userId,
                                                   string portalFlag, bool manual)
        {
            var sysProps = SystemProperties.GetSystemProperties(dataSource);
            SystemType installID = sysProps.SystemType;

            IEISGatewayDataAccess dataAccess = EISGatewayDataAccessRegistry.Instance.GetService().Create(dataSource);
            string customerID = sysProps.CustomerNumber.ToString();

            ExternalAccessClientLicenseMeter meter = new ExternalAccessClientLicenseMeter(dataSource, customerID, installID, billingType, portalId, userId,
                portalFlag,  manual)
                {
                    IsTicking = true
                };

            return meter;
        }

        #endregion

        #region Local Methods

        /// <summary>
        /// Writes at most one row per billing type, portal and user, leaving existing entries
        /// alone; if the flag is already held, the call returns without writing.
        /// </summary>
        protected void writeToLMLogCore(BillingType billingType, long portalId, long userId, bool manual)
        {
            if (acquireSemaphore())
            {
                try
                {
                    IEISGatewayDataAccess da = EISGatewayDataAccessRegistry.Instance.GetService().Create(DataSourceName);

                    if (!da.DoesEntryExistInLmlog(billingType, portalId, userId))
                    {
                        da.WriteToLmlogEAC(LicenseEntryType.ExternalAccessClient, WorkStationID, billingType, portalId, userId);
                    }
                }
                finally
                {
                    releaseSemaphore();
                }
            }
        }

        /// <summary>
        /// Runs on the base class timer; the unprocessed rows are fetched before the license check,
        /// so the query runs even when nothing will be reported.
        /// </summary>
        protected override void phoneHome()
        {
            IEISGatewayDataAccess da = EISGatewayDataAccessRegistry.Instance.GetService().Create(DataSourceName);

            var lmloglist = da.GetUnprocessedCountForLicenseTypeEAC(LicenseEntryType.ExternalAccessClient, WorkStationID);

            if (!LicenseManager.GetLicenseManager(DataSourceName).IsProductLicensed(ProductType.ExternalAccessClientUsageCount))
            {
                RunPhoneHomeService(da, lmloglist);
            }
        }

        private void RunPhoneHomeService(IEISGatewayDataAccess da, lmloglist loglist)
        {
            if (loglist.Count > 0)
            {
                // loop on transactions if not processed, send ticks to GCS server along the way.
                foreach (var eacLog in loglist)
                {
                    // A row is skipped for this pass when the flag is taken; nothing is updated
                    // for it until a later report.
                    if (acquireSemaphore())
                    {
                        try
                        {
                            // Each row gets its own transaction, so when a report throws, rows
                            // committed earlier in the loop stay committed and the exception ends
                            // the loop.
                            using (var trans = da.CreateTransactionWithDbLock())
                            {
                                DateTime shutOffTime;
                                long portalStatus = 0;

                                long ticks = 1; //only option for now.
                                var friendlyname = da.getEACFriendlyName(eacLog.objectkey);
                                // The row's object type, object key and transaction key are sent
                                // as billing type, portal id and user id.
                                bool approved = ReportTickstoGCS(CustomerID, InstallID, ticks, eacLog.lmlognum, (BillingType)eacLog.objecttype, eacLog.objectkey,
                                                                 eacLog.transactionkey, eacLog.logdate, friendlyname, out shutOffTime, out portalStatus);
                                if (approved)
                                {
                                    da.UpdateAfterPhoneHomeEAC(LicenseEntryType.ExternalAccessClient, eacLog.lmlognum, shutOffTime, WorkStationID);
                                    //below line is here as we recieve the portal status only upon success of ReportTicks.
                                    da.UpdateExternalClientPortalStatus(portalStatus, eacLog.objectkey);
                                }
                                else
                                {
                                    // A denial only changes the meter status; the row is left as
                                    // it was, and the transaction is still committed.
                                    _currentStatus = ApprovalStatus.Denied;
                                }

                                trans.Commit();
                            }
                        }
                        finally
                        {
                            releaseSemaphore();
                        }
                    }
                }
            }
            else
            {
                //Update killdate too.
                DateTime shutOffTime;
                long portalStatus = 0;
                // With nothing to report, a zero-tick read-only call is still made for its shutoff
                // time, which becomes the new kill date; the approval result is ignored.
                ReportTickstoGCS(CustomerID, InstallID, 0, 0, BillingType.ReadOnly, 0, 0, DataSource.GetDataSourceTime(DataSourceName), string.Empty, out shutOffTime, out portalStatus);
                da.UpdateKillDate(LicenseEntryType.ExternalAccessClient, shutOffTime, WorkStationID);

                //Need to check if a portal is active or not, regardless of user activity.
                var portals = da.GetExternalClientPortalsList();
                foreach (var portal in portals)
                {
                    // One GCS request per portal; an exception stops the loop and leaves the
                    // remaining portals unchanged.
                    portalStatus = GetPortalstatusToUpdate(portal.externalclientnum, DataSourceName);
                    da.UpdateExternalClientPortalStatus(portalStatus, portal.externalclientnum);
                }
                
            }
        }

        /// <summary>
        /// Asks GCS for one portal's active status and returns the portalstatus value from the
        /// response converted to long.
        /// </summary>
        private static long GetPortalstatusToUpdate(long portalId, string datasource)
        {
            var portal = new Element();
            portal["portalId"] = portalId;

            var gcsRequest = new Request();
            gcsRequest.AddParameter("input", portal);
            gcsRequest.ServiceProvider = GCS_SERVICEPROVIDER;
            // The name joins the service class and method with a backslash, for example
            // OBAdapter_GCS_V1\GetActiveStatusOnDailyPhoneHomeForEAC.
            gcsRequest.Name = String.Format("{0}\\{1}", GCS_SERVICECLASS, GET_ACTIVESTATUS_EAC_METHOD);

            var ubbExternalAuth = UbbExternalAuthenticator.GetExternalEisAuthenticator(datasource);
            // Credentials come from the per-data-source authenticator, which loads them when it is
            // first created.
            Response response = LicenseMeterUtility.ExecuteRequest(gcsRequest, ubbExternalAuth.GcsUserName, ubbExternalAuth.GcsPassword);
            return Convert.ToInt64(response.Parameters.Values["portalstatus"]);
        }

        /// <summary>
        /// Calls GCS web service to send ticks over to GCS server.
        /// </summary>
        private bool ReportTickstoGCS(string customerid, string installid, long ticks, long lognumber, BillingType billingType,long portalId, long userId,  System.DateTime dateTimeLoggedIn, string eacFriendlyName,
            out DateTime shutoffTime, out long portalStatus)
        {
            bool passed = false;
            // shutoffTime stays DateTime.MinValue when the response has no Shutofftime element,
            // and passed stays false without an Approved element.
            shutoffTime = DateTime.MinValue;

            string dateTimeLoggedInString = dateTimeLoggedIn.ToString(DATETIME_FORMAT);

            var parameters = new Element();
            parameters["customernumber"] = customerid;
            parameters["databaseinstallid"] = installid;
            parameters["licensetypes"] = LicenseEntryType.ExternalAccessClient;
            parameters["ticks"] = ticks;
            parameters["dateTimeStamp"] = dateTimeLoggedIn;
            parameters["objecttype"] = (long) billingType;
            parameters["objectkey"] = portalId;
            parameters["transactionkey"] = userId;
            parameters["eacFriendlyName"] = eacFriendlyName;
            parameters["modulecode"] = "EACIPI1";

            var gcsRequest = new Request();
            gcsRequest.AddParameter("input", parameters);
            gcsRequest.ServiceProvider = GCS_SERVICEPROVIDER;
            gcsRequest.Name = String.Format("{0}\\{1}", GCS_SERVICECLASS, GCS_REPORT_TICKS_FOR_EAC_METHOD);

            var ubbExternalAuth = UbbExternalAuthenticator.GetExternalEisAuthenticator(DataSourceName);
            Response response = LicenseMeterUtility.ExecuteRequest(gcsRequest, ubbExternalAuth.GcsUserName, ubbExternalAuth.GcsPassword);

            string xmlResponse = response.Parameters.Values["result"].ToString();
            string signature = response.Parameters.Values["hash"].ToString();

            // A true portalstatus maps to 0 and false maps to 1; callers store this value as the
            // portal status only after an approval.
            if (Convert.ToBoolean(response.Parameters.Values["portalstatus"]))
            {
                portalStatus = 0;
            }
            else
            {
                portalStatus = 1;
            }

            // The result XML is checked against the returned hash before any field in it is read.
            UbbSignatureHelper.VerifySignature(xmlResponse, signature);

            //Create an xml document to retrieve the approved status.
            string timestamp = string.Empty;

            // A null XmlResolver means external entities and DTD references in the response are
            // not fetched while loading.
            XmlDocument xmlDoc = new XmlDocument
            {
                XmlResolver = null
            };
            SecureXmlDocument.SecureLoadXml(xmlDoc, xmlResponse);

            string timestampPath = "RecordTicksResponse/Timestamp";
            XmlNode timestampNode = xmlDoc.SelectSingleNode(timestampPath);

            if (timestampNode != null) timestamp = timestampNode.InnerText;

            // A missing or empty Timestamp makes the whole response invalid even if Approved is
            // present; the exception reaches the phone-home caller.
            if (!string.IsNullOrEmpty(timestamp))
            {
                string approvedPath = "RecordTicksResponse/Approved";
                XmlNode approvedNode = xmlDoc.SelectSingleNode(approvedPath);

                // Convert.ToBoolean accepts "true" or "false" in any case and throws
                // FormatException on other text.
                if (approvedNode != null) passed = Convert.ToBoolean(approvedNode.InnerText);

                string shutoffTimePath = "RecordTicksResponse/Shutofftime";
                XmlNode shutoffTimeNode = xmlDoc.SelectSingleNode(shutoffTimePath);

                // The shutoff text is parsed with the current culture's date format.
                if (shutoffTimeNode != null) shutoffTime = Convert.ToDateTime(shutoffTimeNode.InnerText);
                
            }
            else throw new InvalidOperationException("The message received from GCS server is not valid.");
            
            return passed;
        }

        /// <summary>
        /// Non-blocking: the flag is set to 1 unconditionally, and only the caller that saw 0 wins
        /// until releaseSemaphore resets it.
        /// </summary>
        private bool acquireSemaphore()
        {
            return Interlocked.Exchange(ref _semaphore, ACQUIRED_SEMAPHORE_VALUE) == INITIAL_SEMAPHORE_VALUE;
        }

        /// <summary>
        /// Resets unconditionally, so it must run only after a successful acquireSemaphore, as the
        /// finally blocks here ensure.
        /// </summary>
        private void releaseSemaphore()
        {
            Interlocked.Exchange(ref _semaphore, INITIAL_SEMAPHORE_VALUE);
        }

        #endregion
    }
}
