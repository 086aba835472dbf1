using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Core.License;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix;
using Meldanix.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for creating a IEISGatewayDataAccess instance.
    /// </summary>
    public class EISGatewayDataAccessAdapterFactory : IEISGatewayDataAccessFactory
    {
        #region Factory Methods
        /// <summary>
        /// Create method for creating an instance of IEISGatewayDataAccess.
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <returns>An instance of IEISGatewayDataAccess</returns>
        public IEISGatewayDataAccess Create(string dataSourceName)
        {
            // The default cache and save wrapper are plain instances; the second overload lets
            // other instances be passed in their place.
            return Create(dataSourceName, EISGatewayContext.Create(dataSourceName), new EISGatewayDataCache(), new WebServicesPublishingLogItemWrapper() );
        }

        /// <summary>
        /// Create method for creating an instance of IEISGatewayDataAccess.
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <param name="context">InMemory database.</param>
        /// <returns>An instance of IEISGatewayDataAccess</returns>
        public IEISGatewayDataAccess Create(string dataSourceName, IEISGatewayContext context, EISGatewayDataCache eISGatewayDataCache, WebServicesPublishingLogItemWrapper webServicesPublishingLogItemWrapper)
        {
            return new EISGatewayDataAccessAdapter(dataSourceName, context, eISGatewayDataCache, webServicesPublishingLogItemWrapper);
        }
        #endregion
    }

    /// <summary>
    /// An adapter to communicate with the InMemory database.
    /// Contains unit tested queries against IEISGatewayDataAccess implementation for the EISGateway assembly.
    /// </summary>
    public class EISGatewayDataAccessAdapter : IEISGatewayDataAccess
    {
        #region Fields
        private readonly string _dataSourceName;
        private readonly IEISGatewayContext _context;
        private readonly EISGatewayDataCache _eISGatewayDataCache;
        private readonly WebServicesPublishingLogItemWrapper _webServicesPublishingLogItemWrapper;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an EISGatewayAdapter.
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <param name="context">InMemory database.</param>
        internal EISGatewayDataAccessAdapter(string dataSourceName, IEISGatewayContext context, EISGatewayDataCache eISGatewayDataCache, WebServicesPublishingLogItemWrapper webServicesPublishingLogItemWrapper)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _eISGatewayDataCache = eISGatewayDataCache;
            _webServicesPublishingLogItemWrapper = webServicesPublishingLogItemWrapper;
        }
        #endregion

        #region IEISGatewayDataAccess implementation

        /// <summary>
        /// Gets a list of distinct webservice ids to the project with the given ID
        /// </summary>
        /// <param name="projectID">project id the services relationship</param>
        /// <returns>the ids to the found services or an empty array if none exist</returns>
        public long[] GetServiceIDs(long projectID)
        {
            // A set removes duplicate service numbers from the rows; the returned array's order is
            // not defined, and no rows gives an empty array.
            var foundIDs = new HashSet<long>();
            foreach (var eventID in _context.GetEisGwwebServiceNum(projectID))
            {
                foundIDs.Add(eventID.eiswebservicenum);
            }

            return foundIDs.ToArray();
        }

        /// <summary>
        /// Gets a list of distinct operations ids for the service with the given ID
        /// </summary>
        /// <param name="serviceID">id of the service the operations are for</param>
        /// <returns>the ids to the found operations or an empty array if none exist</returns>
        public long[] GetOperationIDs(long serviceID)
        {
            var foundIDs = new HashSet<long>();
            foreach (var operationID in _context.GetEisWwebSvcxOperationNum(serviceID))
            {
                foundIDs.Add(operationID.eisgwoperationnum);
            }

            return foundIDs.ToArray();
        }

        /// <summary>
        /// Method that gets workflow event ids for the OnRamp with the specified ID
        /// </summary>
        /// <param name="onrampID">Id of the EISGWOP onRamp</param>
        public long[] GetWfEventIDs(long onrampID)
        {
            var foundIDs = new HashSet<long>();
            // Only events of the on-ramp event type are matched, and duplicates are dropped
            // through the set.
            foreach (var id in _context.GetWorkItemTypeXwfEventNum(onrampID, (long)Meldanix.Workflow.WorkflowEventSource.Extensibility))
            {
                foundIDs.Add(id.wfeventnum);
            }

            return foundIDs.ToArray();
        }

        /// <summary>
        /// Method that updates the EIS operation object id for the specified ID
        /// </summary>
        /// <param name="newObjectID">The new object ID</param>
        /// <param name="subObjectID">The new Sub Object ID </param>
        /// <param name="operationNum">Id of the EISGWOperation to update</param>
        public void updateEISOperationObjectID(long newObjectID, long subObjectID, long operationNum)
        {
            _context.UpdateEisgwOperationObjectID(newObjectID, subObjectID, operationNum);          
        }

        /// <summary>
        /// Method that updates the flags field of the project
        /// </summary>
        /// <param name="projectID">The id of the project</param>
        /// <param name="flags">The new flag value</param>
        public void updateEISWebProjectFlags(long projectID, long flags)
        {
            // The context takes flags before the project id, the reverse of this method's
            // parameters.
            _context.UpdateEISWebProjectFlags(flags, projectID);
        }

        /// <summary>
        /// get dbdatetime
        /// </summary>
        public DateTime GetDatabaseDateTime()
        {
            return _context.GetDatabaseDateTime().DateTime;
        }

        /// <summary>
        /// This call will return a collection of DataObjects, one for each row of the query.
        /// It is useful for when you have slightly more complicated sql statement.
        /// </summary>
        /// <returns>Collection of EISEXTERNALAUTH objects.</returns>
        public DataObjectList<eisexternalauth> GetEisExternalCredentials(long authenticatorType)
        {
            return _context.GetEisExternalAuthByEisExternalAuthType(authenticatorType).ConvertTo<eisexternalauth, DataObjectList<eisexternalauth>>(_dataSourceName);
        }

        public eisexternalauth GetEisExternalCredentialsByID(long ID)
        {
            return _context.GetEisExternalCredentialsByID(ID);
        }

        public long GetTasklistnum(string taskListName)
        {
            // This reads tasklistnum straight from the lookup result, so a name with no match
            // fails here instead of returning zero.
            return _context.GetTasklistIDFromName(taskListName).tasklistnum;
        }

        public void WriteToLmlogWSP(long usageCount, bool licensedForEnterprise, long wkStationID)
        {
            // Enterprise usage uses a different log item type, and only non-enterprise usage is
            // tracked in lminfo below.
            WebServicesPublishingLogItem newLogItem = licensedForEnterprise ? _eISGatewayDataCache.WspEnterpriseLogItemCache(_dataSourceName) : _eISGatewayDataCache.WebServicesPublishingLogItemCache(_dataSourceName);
            newLogItem.Usage = usageCount;
            newLogItem.WorkStation = wkStationID;

            // Create and obtain the database lock
            using (ITransaction transaction = CreateTransactionWithDbLock())
            {
                //Save the log item to the lmLog
                _webServicesPublishingLogItemWrapper.Save(newLogItem);

                if (!licensedForEnterprise)
                {
                    // enter info in lminfo to track unprocessed counts
                    writeToLminfo(LicenseEntryType.WebServicesPublishing, wkStationID, 0, 0,
                        newLogItem.ID);
                }

                // Release the database lock
                transaction.Commit();
            }
        }

        public ITransaction CreateTransactionWithDbLock()
        {
            // The transaction is opened before the lock row is updated, so the lock is held until
            // commit or dispose ends the transaction.
            var transaction = new DatabaseTransactionWrapper(_context.ObtainDatabaseTransaction());
            // Obtain the database lock
            CreateDbLock();
            return transaction;
        }

        private void writeToLminfo(LicenseEntryType licensetype, long lmevrecordernum, long objecttype, long transactionkey, long lastaddlognum)
        {
            // The count of new, unprocessed log entries for this workstation and licence type is
            // read inside the caller's locked transaction.
            long numOfUnprocessedeventsforthiswsp = Convert.ToInt64(_context.GetSumOfUnprocessedEventsCount(lmevrecordernum, (long)licensetype, (long)LicenseLogEntryStatusCode.NotProcessed));
            // The fields are joined as text with no separator, e.g. workstation 5, type 3, 0, 0,
            // count 2 and log 17 give "5300217"; this exact text is what gets encrypted and
            // stored.
            string stringToSave = lmevrecordernum.ToString() + (long)licensetype +
                objecttype + transactionkey +
                numOfUnprocessedeventsforthiswsp +
                lastaddlognum;
            var hash = _eISGatewayDataCache.EncryptHash(_dataSourceName, stringToSave);
            var hashcode = hash.Item1;
            var crypto = hash.Item2;
            //upd rcd on lminfo if its already there for this wkstation
            //number of unprocessed add requests will always be zero, as we would do a add request immediately.
            if (_context.GetLmInfoCount((long)licensetype, lmevrecordernum) > 0)
            {
                _context.UpdateLmInfo(numOfUnprocessedeventsforthiswsp, hashcode, crypto, lastaddlognum, lmevrecordernum, (long)licensetype);
            }
            else
            {
                // write to lminfo for a new workstation
                lminfo lmInfoItem = new lminfo();
                lmInfoItem.lmevrecordernum = lmevrecordernum;
                lmInfoItem.IsNew = true;
                lmInfoItem.licensetype = (long)licensetype;
                lmInfoItem.lastaddlognum = lastaddlognum;
                lmInfoItem.usagecount = numOfUnprocessedeventsforthiswsp;
                lmInfoItem.hashcode = hashcode;
                lmInfoItem.cryptotype = crypto;
                _context.InsertLmInfo(lmInfoItem);
            }
        }

        private void CreateDbLock()
        {
            // Wait for and obtain the database lock
            if (_context.UpdateLmInfo2() < 1)
            {
                _context.InsertLmInfo2();
            }
            _context.UpdateLmInfo2();
        }

        public long GetUnprocessedCountForLicenseType(LicenseEntryType licenseType)
        {
            // The licence type argument is not passed on; the context is always asked with 1.
            return _context.GetUnprocessedCountForLicenseType(1);
        }

        /// <summary>
        ///Updates the database after a Phone Home
        /// </summary>
        /// <param name="licenseType"> LicenseEntryType; the License Entry Type</param>
        /// <param name="newshutofftime">New datetime value</param>
        public void UpdateAfterPhoneHome(LicenseEntryType licenseType, DateTime newshutofftime)
        {
            // Log entries are marked processed before the usage count is reset and the new shutoff
            // time is written.
            _context.UpdateProcessedStateInLmlog((long)LicenseLogEntryStatusCode.Processed, (long)licenseType);
            _context.UpdateUsageCountInInLmInfo(0, (long)licenseType);
            _context.UpdateShutoffTimeInLmInfo2(newshutofftime, (long)licenseType);
        }

        public lminfo2 GetShutoffTimeInfo(LicenseEntryType licenseType)
        {
            return _context.GetInfoForLicenseType((long)licenseType);
        }

        public long GetWorkstationIDWithFriendlyName(string machineName)
        {
            string appDomainName = string.Empty;
            // A missing or empty app domain name throws, so no workstation row is ever made with
            // an empty domain name.
            if (AppDomain.CurrentDomain != null && !string.IsNullOrEmpty(AppDomain.CurrentDomain.FriendlyName))
            {
                appDomainName = AppDomain.CurrentDomain.FriendlyName;
            }
            else
            {
                throw new Exception("Appdomain name is not valid");
            }
        
            return getWorkstationID(machineName, appDomainName);
        }

        public long GetWorkstationIDWithHttpContext(string machineName)
        {
            string appDomainName = string.Empty;
            try
            {
                // Under a live request the application path names the workstation; without one, or
                // on an HttpException, the app domain's friendly name is used.
                if (HttpContext.Current != null && HttpContext.Current.Request != null)
                {
                    appDomainName = HttpContext.Current.Request.ApplicationPath;
                }
                else
                {
                    appDomainName = AppDomain.CurrentDomain.FriendlyName;
                }
            }
            catch (HttpException)
            {
                appDomainName = AppDomain.CurrentDomain.FriendlyName;
            }
            return getWorkstationID(machineName, appDomainName);
        }

        /// <summary>
        /// Updates the LMINFO2 table
        /// </summary>
        /// <param name="licenseType">the license type of this workstation</param>
        /// <param name="shutoffTime">the new shut off time</param>
        /// <param name="isNew">whether a new row is inserted</param>
        public void UpdateShutoffTime(LicenseEntryType licenseType, DateTime shutoffTime, bool isNew)
        {
            if (isNew)
            {
                lminfo2 LmInfo2Item = new lminfo2();
                LmInfo2Item.licensetype = (long)licenseType;
                LmInfo2Item.shutofftime = shutoffTime;
                _context.InsertLmInfo2LicensetypeAndShutOffTime(LmInfo2Item);
            }
            else
            {
                _context.UpdateLmInfo2ShutOffTime(shutoffTime, (long)licenseType);
            }
        }

        /// <summary>
        /// Gets the workstation id from the LMEVRECORDER table based on the machine name and appdomain name,
        /// creates a new if no workstation is found that matches the machine name and appdomain name
        /// </summary>
        /// <param name="machineName">the name of the machine where the event is generated</param>
        /// <param name="appDomainName">the appdomain where the event is generated</param>
        /// <returns>the workstation id</returns>
        private long getWorkstationID(string machineName, string appDomainName)
        {
            long workstationID = 0;
            lmevrecorder recorder = _context.GetInfoForWorkstation(machineName, appDomainName);
            // Machine name and domain name together find one recorder row; when none exists one is
            // inserted and its number read after the insert.
            if (recorder != null)
            {
                workstationID = recorder.lmevrecordernum;
            }
            else
            {
                //LMEVRecorder for this machine and appDomain are not found
                //create a new one
                lmevrecorder lmevRecorder = new lmevrecorder();
                lmevRecorder.wkstmachinename = machineName;
                lmevRecorder.appdomainname = appDomainName;
                _context.InsertLmevRecorder(lmevRecorder);
                workstationID = lmevRecorder.lmevrecordernum;
            }
            return workstationID;
        }

        /// <summary>
        /// Writes a lmlog entry for external access client event
        /// </summary>
        /// <param name="licType">License Type EAC</param>
        /// <param name="wkstationID">The worksation ID generated when registering the EAC portal</param>
        public void WriteToLmlogEAC(LicenseEntryType licType, long wkstationID, BillingType billingType, long portalID, long userID)
        {
            ExternalAccessClientLogItem newLogItem = _eISGatewayDataCache.ExternalAccessClientLogItemCache(_dataSourceName);
            // Each external access client entry counts one use, and no lminfo update is made for
            // it.
            newLogItem.Usage = 1;
            newLogItem.BillingType = Convert.ToInt64(billingType);
            newLogItem.PortalId = portalID;
            newLogItem.UserId = userID;

            using (ITransaction transaction = CreateTransactionWithDbLock())
            {
                //Save the log item to the lmLog
                _webServicesPublishingLogItemWrapper.Save(newLogItem);

                // Release the database lock
                transaction.Commit();
            }
        }

        /// <summary>
        /// Get the list of EAC portals
        /// </summary>
        /// <returns>Returns the EAC portals configured for the system</returns>
        public externalclientList GetExternalClientPortalsList()
        {
            var externalclientlist = new externalclientList();
            var externalclientObjects = _context.GetExternalClient();
            if (externalclientObjects == null)
            {
                return null;
            }
            return externalclientObjects.ConvertTo<externalclient, externalclientList>(_dataSourceName);
        }

        /// <summary>
        /// Method to fetch unprocessed lmlogs from lmlog
        /// </summary>
        /// <param name="licType">The license type for which you need the unprocessed records count</param>
        /// <param name="wkstationID">The workstation ID / LMEVRECORDER #</param>
        /// <returns>Returns the unprocessed records count from LM Log (non-billable)</returns>
        public lmloglist GetUnprocessedCountForLicenseTypeEAC(LicenseEntryType licType, long wkstationID)
        {
            var lmlogObjects = _context.GetLmlogByLicenceTypeAndWkStationID((long)licType, wkstationID);
            lmloglist lmloglist = new lmloglist();
            if (null == lmlogObjects)
            {
                return null;
            }
            return lmlogObjects.ConvertTo<lmlog, lmloglist>(_dataSourceName);
        }

        /// <summary>
        ///Updates the database after a Phone Home
        /// </summary>
        /// <param name="licType"> LicenseEntryType; the License Entry Type</param>
        /// <param name="newShutOffTime">New datetime value</param>
        public void UpdateAfterPhoneHomeEAC(LicenseEntryType licType, long lmLogNum, DateTime newShutOffTime, long wkStationID)
        {
            _context.UpdateProcessedStateInLMLOGinEAC((long)LicenseLogEntryStatusCode.Processed, lmLogNum);
            _context.UpdateShutoffTimeInLMINFO2(newShutOffTime, (long)licType);

            // The flag is 0 while the shutoff time is later than database time and 1 once it has
            // been reached, judged by the database clock, not the local one.
            if (newShutOffTime > GetDatabaseDateTime())
            {
                _context.UpdateFlagInLMINFO2(0, (long)licType);
            }
            else
            {
                _context.UpdateFlagInLMINFO2(1, (long)licType);
            }            
        }

        /// <summary>
        /// Updates the PORTALSTATUS in database for external client event
        /// </summary>
        /// <param name="portalStatus"> Portal status type </param>
        /// <param name="portalID"> External Portal ID </param>
        public void UpdateExternalClientPortalStatus(long portalStatus, long portalID)
        {
            _context.UpdateExternalClientPortalStatus(portalStatus, portalID);
        }

        public String getEACFriendlyName(long portalID)
        {
            return _context.GetExternalclientName(portalID);
        }

        /// <summary>
        ///Updates the database after setting kill date
        /// </summary>
        /// <param name="licType"> LicenseEntryType; the License Entry Type</param>
        /// <param name="newShutOffTime">New datetime value</param>
        public void UpdateKillDate(LicenseEntryType licType, DateTime newShutOffTime, long wkStationID)
        {
            _context.UpdateShutoffTimeInLMINFO2(newShutOffTime, (long)licType);
            if (newShutOffTime > GetDatabaseDateTime())
            {
                _context.UpdateFlagInLMINFO2(0, (long)licType);
            }
            else
            {
                _context.UpdateFlagInLMINFO2(1, (long)licType);
            }
        }

        /// <summary>
        ///Checks if an entry already exists in the LMLOG table
        /// </summary>
        /// <param name="billingType">The billing type</param>
        /// <param name="portalID">External Portal ID</param>
        /// <param name="userID">The user ID</param>
        public bool DoesEntryExistInLmlog(BillingType billingType, long portalID, long userID)
        {
            var lmlogObjects = _context.GetLmLog();
            lmloglist lmloglist = lmlogObjects == null ? null : lmlogObjects.ConvertTo<lmlog, lmloglist>(_dataSourceName);
            if (null != lmloglist)
            {
                // Dates are compared as short date strings, so "today" follows the database clock
                // and the current culture's date format.
                string queryString = GetDatabaseDateTime().ToShortDateString();
                foreach (lmlog lmlogRecord in lmloglist)
                {
                    //checking if hte todays entry exists for this portalID, userID and billingtype combination
                    if (lmlogRecord.logdate.ToShortDateString().Equals(queryString) && lmlogRecord.objectkey == portalID && lmlogRecord.objecttype == (long)billingType && lmlogRecord.transactionkey == userID)
                    {
                        //record exists today
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes to LmlogICAP
        /// </summary>
        /// <param name="licType">License Type</param>
        /// <param name="wkStationID">The worksation ID</param>
        public void WriteToLmlogICAP(long usageCount, LicenseEntryType licType, long wkStationID)
        {
            ICAPLogItem newLogItem = _eISGatewayDataCache.ICAPLogItemCache(_dataSourceName);
            newLogItem.Usage = usageCount;
            newLogItem.WorkStation = wkStationID;

            // Object type and transaction key are fixed at zero, so the lminfo hash for this
            // licence type carries zeros in those places.
            long objectType = 0;
            long transactionKey = 0;

            using (ITransaction transaction = CreateTransactionWithDbLock())
            {
                //Save the log item to the lmLog
                _webServicesPublishingLogItemWrapper.Save(newLogItem);

                // enter info in lminfo to track unprocessed counts
                writeToLminfo(licType, wkStationID, objectType, transactionKey, newLogItem.ID);

                // Release the database lock
                transaction.Commit();
            }
        }

        /// <summary>
        /// Method to fetch unprocessed lmlogs from lmlog
        /// </summary>
        /// <param name="licType">The license type for which you need the unprocessed records count</param>
        /// <returns>Returns the unprocessed records count from LM Log (non-billable)</returns>
        public lmloglist GetUnprocessedCountForLicenseTypeICAP(LicenseEntryType licType)
        {
            //Unprocessed Count 
            int Unprocessedcount = 1;

            var lmlogObjects = _context.GetLmlogByLicenceTypeAndProcessflag((long)licType, Unprocessedcount);

            if (null == lmlogObjects)
            {
                return null;
            }
            return lmlogObjects.ConvertTo<lmlog, lmloglist>(_dataSourceName);
        }

        public bool InsertEisexternalAuth(eisexternalauth eisExternalAuth)
        {
            return _context.InsertEisexternalAuth(eisExternalAuth);
        }

        public long UpdateExistingAuth(eisexternalauth eisExternalAuth)
        {
            return _context.UpdateExistingAuth(eisExternalAuth);
        }

        public bool InsertObject<T>(T dataObject) where T: DataObject, new()
        {
            return _context.InsertObject<T>(dataObject);
        }
        #endregion
    }

    /// <summary>
    /// In memory cache for EIS Gateway Data Access Adapter
    /// </summary>
    public class EISGatewayDataCache
    {
        /// <summary>
        /// Cache and create new WspEnterpriseLogItem
        /// </summary>
        /// <param name="dataSourceName">DataSource</param>
        ///returns WspEnterpriseLogItem
	    public virtual WspEnterpriseLogItem WspEnterpriseLogItemCache(string dataSourceName)
	    {
		    return LicenseManagerEntry.CreateNewEntry<WspEnterpriseLogItem>(dataSourceName);
	    }
	
	    /// <summary>
        /// Cache and create new WebServicesPublishingLogItem
        /// </summary>
        /// <param name="dataSourceName">DataSource</param>
        ///returns WebServicesPublishingLogItem
	    public virtual WebServicesPublishingLogItem WebServicesPublishingLogItemCache(string dataSourceName)
	    {
		    return LicenseManagerEntry.CreateNewEntry<WebServicesPublishingLogItem>(dataSourceName);
	    } 

        /// <summary>
        /// Encrypts a string
        /// </summary>
        public virtual (string encryptedValue, long cryptID) EncryptHash(string dataSourceName, string hasInput)
        {
            // The hash input is encrypted with the licensing crypto context, and the algorithm id
            // is returned beside the value so the row records which one was used.
            var cryptProps = Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.Licensing).Encrypt(hasInput);
            return (cryptProps.EncryptedValue, cryptProps.AlgorithmID.Value);
        }
	    
	    /// <summary>
        /// Cache and create new ExternalAccessClientLogItem
        /// </summary>
        /// <param name="dataSourceName">DataSource</param>
        ///returns ExternalAccessClientLogItem
	    public virtual ExternalAccessClientLogItem ExternalAccessClientLogItemCache(string dataSourceName)
	    {
		    return LicenseManagerEntry.CreateNewEntry<ExternalAccessClientLogItem>(dataSourceName);
	    }

        /// <summary>
        /// Cache and create new ICAPLogItem
        /// </summary>
        public virtual ICAPLogItem ICAPLogItemCache(string dataSourceName)
        {
            return LicenseManagerEntry.CreateNewEntry<ICAPLogItem>(dataSourceName);
        }

    }

    /// <summary>
    /// Wrapper class for WebServicesPublishingLogItem, created for unit test only.
    /// </summary>
    public class WebServicesPublishingLogItemWrapper
    {
        /// <summary>
        /// Save method of WebServicesPublishingLogItem, calling license entry base class save method.
        /// Create method for unit test only, so that it could be virtual. :(
        /// </summary>
        /// <param name="wspLogitem">WebServicesPublishingLogItem</param>
        public virtual void Save(WebServicesPublishingLogItem wspLogitem)
        {
            // These virtual overloads just call each item's own Save, so the save can be replaced
            // by another implementation.
            wspLogitem.Save();
        }

        /// <summary>
        /// Save method of ExternalAccessClientLogItem, calling license entry base class save method.
        /// Create method for unit test only, so that it could be virtual. :(
        /// </summary>
        /// <param name="wspLogitem">ExternalAccessClientLogItem</param>
        public virtual void Save(ExternalAccessClientLogItem wspLogitem)
        {
            wspLogitem.Save();
        }

        /// <summary>
        /// Save method of ICAPLogItem, calling license entry base class save method.
        /// Create method for unit test only, so that it could be virtual. :(
        /// </summary>
        /// <param name="icapLogItem">ICAPLogItem</param>
        public virtual void Save(ICAPLogItem icapLogItem)
        {
            icapLogItem.Save();
        }
    }
}
