/*
 * Reads and writes gateway and licensing tables: small lookups return service, operation, workflow
 * event and tasklist IDs, while the licensing methods record usage in lmlog, keep per-recorder
 * totals in lminfo and keep per-type shutoff time and flags in lminfo2. Each logging path first
 * calls CreateTransactionWithDbLock, which opens a transaction and then writes the licensetype -1
 * row of lminfo2 as a lock. It then saves the log item, refreshes lminfo for some license types,
 * and commits. After a report, the UpdateAfterPhoneHome methods mark log rows Processed, reset
 * totals where needed, and store the new shutoff time and flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.License;
using Meldanix.Core.Security;
using CryptoFactory = Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Built either on a datasource name or on an existing TransactionScope. The static queries
    /// below are shared by every instance and take their parameters positionally, in the order
    /// their Value placeholders appear.
    /// </summary>
    public class EISGatewayDataAccess : DataAccessBase, IEISGatewayDataAccess
    {
        #region Static Queries

        // List the service IDs of all services belonging to a project
        private static IQuery _getServiceIDListQuery = (from _s in Select.Columns(eisgwwebservice.Columns.EISWEBSERVICENUM).From<eisgwwebservice>()
                                                        where _s.Column(eisgwwebservice.Columns.WEBSERVICEPROJNUM).Equals.Value
                                                        select _s).EndQuery;

        // List the operation IDs of all operations in a service
        private static IQuery _getOperationIDListFromServiceQuery = (from _s in Select.Columns(eisgwwebsvcxoperation.Columns.EISGWOPERATIONNUM).From<eisgwwebsvcxoperation>()
                                                                     where _s.Column(eisgwwebsvcxoperation.Columns.EISWEBSERVICENUM).Equals.Value
                                                                     select _s).EndQuery;

        // Obtain a tasklist ID by its name
        private static IQuery _getTasklistIDFromName = (from _s in  Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                                                        where _s.Column(tasklist.Columns.TASKLISTNAME).Equals.Value
                                                        select _s).EndQuery;

        // Query a wf event ID based on its name & event source (used to query the ID of the OnRampWFEvent TypeID)
        private static IQuery _getWfEventQuery = (from _s in Select.Columns(workitemtypexwfevent.Columns.WFEVENTNUM).From<workitemtypexwfevent>()
                                                  where _s.Column(workitemtypexwfevent.Columns.WORKITEMTYPENUM).Equals.Value &&
                                                        _s.Column(workitemtypexwfevent.Columns.WFEVENTSOURCE).Equals.Value
                                                  select _s).EndQuery;

        /// <summary>
        /// Single shared row that CreateDbLock inserts when the lock row is missing. Its
        /// licensetype of -1 is the value the lock queries match on.
        /// </summary>
        private static lminfo2 _insertLockTable = new lminfo2
        {
            IsNew               = true,
            licensetype         = -1,
            hashcode            = string.Empty,
            flags               = 0
        };

        // We just want to update a row in LMINFO2 that will never be used for actual licensing,
        // so that we can then just insert that row if the table is empty.
        // NOTE: LicenseType == -1 is a lock for license *SERVER*, since none of the Enterprise product licenses have a LMLOG license type of -1,
        // so the Solution and Add-On web sites won't have to fight for the lock.
        private static IModifierQuery<lminfo2> _lockUpdateQuery = (from _u in Meldanix.Data.Update<lminfo2>.Set.Column(lminfo2.Columns.LICENSETYPE).Equals.ConstantValue(-1)
                                                                   where _u.Column(lminfo2.Columns.LICENSETYPE).Equals.ConstantValue(-1)
                                                                    select _u).EndQuery;

        /// <summary>
        /// Parameters run in placeholder order: usagecount, hashcode, cryptotype and lastaddlognum
        /// for the SET part, then lmevrecordernum and licensetype for the filter. writeToLminfo
        /// passes them in exactly that order.
        /// </summary>
        private static IModifierQuery<lminfo> _lminfoUpdateQuery = (from _u in Meldanix.Data.Update<lminfo>.Set.Column(lminfo.Columns.USAGECOUNT).Equals.Value
                                        .Column(lminfo.Columns.HASHCODE).Equals.Value
                                        .Column(lminfo.Columns.CRYPTOTYPE).Equals.Value
                                        .Column(lminfo.Columns.LASTADDLOGNUM).Equals.Value
                                        where _u.Column(lminfo.Columns.LMEVRECORDERNUM).Equals.Value
                                        .And.Column(lminfo.Columns.LICENSETYPE).Equals.Value
                                        select _u).EndQuery;

        /// <summary>
        /// Sums lmlog usage for one recorder, one license type and one process flag. writeToLminfo
        /// reads the result through GetSqlSum on the USAGECOUNT column.
        /// </summary>
        private static IQuery _getSumOfUnprocessedevents = (from _s in Select.Columns(Meldanix.Data.FunctionExtensions.SQLSumOf(lmlog.Columns.USAGECOUNT)).From<lmlog>()
                                                            where _s.Column(lmlog.Columns.LMEVRECORDERNUM).Equals.Value &&
                                                            _s.Column(lmlog.Columns.LICENSETYPE).Equals.Value &&
                                                            _s.Column(lmlog.Columns.PROCESSFLAG).Equals.Value
                                                            select _s).EndQuery;


        /// <summary>
        /// Sums lminfo usage over every recorder of one license type. No recorder filter is
        /// applied, so the total covers all workstations.
        /// </summary>
        private static IQuery _getUsageCountForLicenseType = (from _s in Select.Columns(Meldanix.Data.FunctionExtensions.SQLSumOf(lminfo.Columns.USAGECOUNT)).From<lminfo>()
                                                            where _s.Column(lminfo.Columns.LICENSETYPE).Equals.Value
                                                            select _s).EndQuery;

        private static IModifierQuery<lminfo> _updateUsageCountInLMINFO = (from _u in Meldanix.Data.Update<lminfo>.Set.Column(lminfo.Columns.USAGECOUNT).Equals.Value
                                                                           where _u.Column(lminfo.Columns.LICENSETYPE).Equals.Value
                                                                           select _u).EndQuery;

        /// <summary>
        /// Marks every lmlog row of a license type, whatever its recorder, with the given process
        /// flag.
        /// </summary>
        private static IModifierQuery<lmlog> _updateProcessedStateInLMLOG = (from _u in Meldanix.Data.Update<lmlog>.Set.Column(lmlog.Columns.PROCESSFLAG).Equals.Value
                                                                             where _u.Column(lmlog.Columns.LICENSETYPE).Equals.Value
                                                                             select _u).EndQuery;

        private static IModifierQuery<lminfo2> _updateShutoffTimeInLMINFO2 = (from _u in Meldanix.Data.Update<lminfo2>.Set.Column(lminfo2.Columns.SHUTOFFTIME).Equals.Value
                                       where _u.Column(lminfo2.Columns.LICENSETYPE).Equals.Value
                                       select _u).EndQuery;

        /// <summary>
        /// Writes the flags column of the lminfo2 row for a license type. UpdateAfterPhoneHomeEAC
        /// and UpdateKillDate pass 0 or 1 here.
        /// </summary>
        private static IModifierQuery<lminfo2> _updateFlagInLMINFO2 = (from _u in Meldanix.Data.Update<lminfo2>.Set.Column(lminfo2.Columns.FLAGS).Equals.Value
                                                                       where _u.Column(lminfo2.Columns.LICENSETYPE).Equals.Value
                                                                       select _u).EndQuery;

        /// <summary>
        /// Matches a single log row by lmlognum, unlike the license-type-wide update above. The EAC
        /// path marks entries one at a time with it.
        /// </summary>
        private static IModifierQuery<lmlog> _updateProcessedStateInLMLOGinEAC = (from _u in Meldanix.Data.Update<lmlog>.Set.Column(lmlog.Columns.PROCESSFLAG).Equals.Value
                                                                                  where _u.Column(lmlog.Columns.LMLOGNUM).Equals.Value
                                                                                  select _u).EndQuery;

        /// <summary>
        /// Returns the whole lminfo2 row for a license type, including shutofftime.
        /// </summary>
        private static IQuery _getinfoForLicenseType = (from _s in Select.From<lminfo2>()
                                                       where _s.Column(lminfo2.Columns.LICENSETYPE).Equals.Value
                                                       select _s).EndQuery;

        /// <summary>
        /// A workstation record is identified by the pair of machine name and application domain
        /// name, so one machine can hold several records.
        /// </summary>
        private static IQuery _getinfoForWorkstation = (from _s in Select.From<lmevrecorder>()
                                                       where _s.Column(lmevrecorder.Columns.WKSTMACHINENAME).Equals.Value
                                                       .And.Column(lmevrecorder.Columns.APPDOMAINNAME).Equals.Value
                                                        select _s).EndQuery;
        private static IModifierQuery<externalclient> _UpdateExternalClientPortalStatus = (from _u in Meldanix.Data.Update<externalclient>.Set.Column(externalclient.Columns.FLAGS).Equals.Value
                                                                                            where _u.Column(externalclient.Columns.EXTERNALCLIENTNUM).Equals.Value
                                                                                           select _u).EndQuery;
        #endregion

        #region Constructors
        /// <summary>
        /// Instantiate an EISGatewayDataAccess using a specific datasourcename
        /// </summary>
        /// <param name="datasourcename">storagesource to use</param>
        public EISGatewayDataAccess(String datasourcename)
            : base(datasourcename)
        { }

        /// <summary>
        /// Instantiate an EISGatewayDataAccess using a specific transaction
        /// </summary>
        /// <param name="transaction">Transaction to use</param>
        public EISGatewayDataAccess(TransactionScope transaction)
            : base(transaction)
        { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Duplicates are dropped by the HashSet. The returned array follows HashSet enumeration,
        /// which need not match the query's row order.
        /// </summary>
        public long[] GetServiceIDs(long projectID)
        {
            HashSet<long> _resultList = new HashSet<long>();
            foreach (eisgwwebservice webService in StaticQueryExt.ExecuteList<eisgwwebservice>(_getServiceIDListQuery, NewDataOperation(), projectID))
            {
                _resultList.Add(webService.eiswebservicenum);
            }
            return _resultList.ToArray();
        }

        /// <summary>
        /// Same pattern as GetServiceIDs, applied to the service-to-operation link table.
        /// </summary>
        public long[] GetOperationIDs(long serviceID)
        {
            HashSet<long> _resultList = new HashSet<long>();
            foreach (eisgwwebsvcxoperation webSvcOperation in StaticQueryExt.ExecuteList<eisgwwebsvcxoperation>(_getOperationIDListFromServiceQuery, NewDataOperation(), serviceID))
            {
                _resultList.Add(webSvcOperation.eisgwoperationnum);
            }
            return _resultList.ToArray();
        }
        /// <summary>
        /// Filters the link table on the given work item type and on the Extensibility event
        /// source, so events from other sources are left out.
        /// </summary>
        public long[] GetWfEventIDs(long onrampID)
        {
            HashSet<long> _resultList = new HashSet<long>();
            foreach (workitemtypexwfevent eventXtype in StaticQueryExt.ExecuteList<workitemtypexwfevent>(_getWfEventQuery, NewDataOperation(), onrampID, WorkflowEventSource.Extensibility))
            {
                _resultList.Add(eventXtype.wfeventnum);
            }
            return _resultList.ToArray();
        }

        /// <summary>
        /// Used to update EISOperation objecttype and objectid
        /// </summary>
        public void updateEISOperationObjectID(long newobjectid, long subobjectid, long operationnum)
        {
            // The row is matched on both the operation number and the sub-object ID. The same
            // clause is reused for the Update, so only that row is written.
            var whereClause = new WhereClause();
            whereClause.Add(FenteLor.eisgwoperation.Columns.EISGWOPERATIONNUM, operationnum);
            whereClause.Add(FenteLor.eisgwoperation.Columns.SUBOBJECTID, subobjectid);
            // Reads the current row first so that only objectid changes and its other columns are
            // written back as read.
            eisgwoperation _result = NewDataOperation().Select<eisgwoperation>(whereClause);
            _result.objectid = newobjectid;
            NewDataOperation().Update<eisgwoperation>(_result, whereClause);
        }

        /// <summary>
        /// Update eisgwwebproject flags
        /// </summary>
        public void updateEISWebProjectFlags(long projectId, long flags)
        {
            var whereClause = new WhereClause();
            whereClause.Add(FenteLor.eisgwwebproject.Columns.WEBSERVICEPROJNUM, projectId);
            // Same read-modify-write pattern as updateEISOperationObjectID, except that no where
            // clause is passed to Update here.
            eisgwwebproject _result = NewDataOperation().Select<eisgwwebproject>(whereClause);
            _result.flags = flags;
            NewDataOperation().Update<eisgwwebproject>(_result);

        }

        /// <summary>
        /// Obtain the current database-formatted time from the database.
        /// Calling this method incurs a database round-trip, while
        /// DataSource.GetDataSourceTime(this.DataSourceName)
        /// often obtains the answer from a cached value in process memory.
        /// </summary>
        public DateTime GetDatabaseDateTime()
        {
            return GetDatabaseTime();
        }
        #endregion

        #region New methods

        public DataObjectList<eisexternalauth> GetEisExternalCredentials(long authenticatorType)
        {
            WhereClause _where = new WhereClause();
            _where.Add(eisexternalauth.Columns.EISEXTERNALAUTHTYPE, authenticatorType);
            // Returns every credential row of the given authenticator type, possibly none.
            return NewDataOperation().SelectList<DataObjectList<eisexternalauth>>(_where);
            

        }
        public eisexternalauth GetEisExternalCredentialsByID(long id)
        {
            
            WhereClause _where = new WhereClause();
            _where.Add(eisexternalauth.Columns.EISEXTRNALAUTHNUM, id);
            return NewDataOperation().Select<eisexternalauth>(_where);
        }
        public long GetTasklistnum(string tasklistName)
        {
            // The tasklist number is read from the single row the query returns for that name.
            return StaticQueryExt.Execute<tasklist>(_getTasklistIDFromName, NewDataOperation(), tasklistName).tasklistnum;
        }

        #region Write To LMINFO

        /// <summary>
        /// This method writes to the LMINFO table based on license type
        /// </summary>
        /// <param name="licensetype">ISISLogItem.LicenseType</param>
        /// <param name="lmevrecordernum">Event recorder</param>
        /// <param name="lastaddlognum">last added lognum</param>
        private void writeToLminfo(LicenseEntryType licensetype, 
            long lmevrecordernum, long objecttype, long transactionkey, 
            long lastaddlognum)
        {
            // This operation is used for the existence check and the insert. The sum and the
            // update each open a fresh operation.
            DataOperation _operation = NewDataOperation();

            WhereClause _where = getWhereClause(licensetype, lmevrecordernum);

            // Get the Objects that have not been processed
            long _ObjectCountSumFromLog = Convert.ToInt64(StaticQueryExt.Execute(_getSumOfUnprocessedevents, NewDataOperation(), lmevrecordernum, (long)licensetype, (long)LicenseLogEntryStatusCode.NotProcessed).GetSqlSum(lmlog.Columns.USAGECOUNT).Value);
            // The six numbers are joined with no separator. For example, recorder 12, type 5, 0,
            // 0, sum 40 and log 901 give "12500040901".
            string _sourceString =
                        lmevrecordernum.ToString() +
                        ((long)licensetype).ToString() +
                        objecttype.ToString() +
                        transactionkey.ToString() +
                        _ObjectCountSumFromLog.ToString() +
                        lastaddlognum.ToString();

            // The encrypted value and the ID of the algorithm used are stored next to each other,
            // in hashcode and cryptotype.
            CryptoFactory.CryptoProperties _encryptedMessageProperties = CryptoFactory.CryptoHelper.CreateCryptoHelper(_operation.DataSourceName, CryptoContext.LicenseMgr).Encrypt(_sourceString);

            string _encryptedMessage = _encryptedMessageProperties.EncryptedValue;
            long _algIdSerialization = _encryptedMessageProperties.AlgorithmID.Value;

            // A row exists per recorder and license type, so the row is updated when found and
            // inserted otherwise. Either way it ends up holding the current unprocessed sum and
            // the last log number.
            if (_operation.SelectCount<lminfo>(_where) > 0)
            {
                StaticQueryExt.Execute(_lminfoUpdateQuery, NewDataOperation(),
                    _ObjectCountSumFromLog,                    
                    _encryptedMessage,
                    _algIdSerialization,
                    lastaddlognum,
                    lmevrecordernum,
                    (long)licensetype
                );
            }
            else
            {
                lminfo newinfo = new lminfo()
                {
                    lmevrecordernum = lmevrecordernum,
                    IsNew = true,
                    licensetype = (long)licensetype,
                    lastaddlognum = lastaddlognum,
                    usagecount = _ObjectCountSumFromLog,
                    hashcode = _encryptedMessage,
                    cryptotype = _algIdSerialization
                };               

                _operation.Insert(newinfo);
            }
                        
        }

        public Meldanix.Data.TransactionScope CreateTransactionWithDbLock()
        {
            // The scope is obtained before the lock write so that the write happens inside it.
            // Callers then save and commit within a using block.
            TransactionScope result = ObtainTransactionScope();
            CreateDbLock();
            return result;
        }

        private void CreateDbLock()
        {
            DataOperation dataOperation = NewDataOperation();

            // Update the license table to do the locking
            if (StaticQueryExt.Execute(_lockUpdateQuery, dataOperation) < 1)
            {
                // if the lock is not updated, this must be the first attempt at creating this row, insert the table
                dataOperation.Insert(_insertLockTable);
            }
            // This update runs a second time after an insert, so the freshly inserted lock row is
            // also written within this transaction.
            StaticQueryExt.Execute(_lockUpdateQuery, dataOperation);
        }

        public void WriteToLmlogWSP(long usagecount, bool licensedForEnterprise, long wkstationId)
        {
            // Enterprise licensing creates a WspEnterpriseLogItem, and any other licensing creates
            // a plain WebServicesPublishingLogItem. Both are used through the base type.
            WebServicesPublishingLogItem _licMgrData = licensedForEnterprise ? LicenseManagerEntry.CreateNewEntry<WspEnterpriseLogItem>(DataSourceName) : LicenseManagerEntry.CreateNewEntry<WebServicesPublishingLogItem>(DataSourceName); //Create a new lmlog item
            _licMgrData.Usage = usagecount;
            _licMgrData.WorkStation = wkstationId;

            using (TransactionScope _licMgrTransaction = CreateTransactionWithDbLock())
            {
                // The log item must be saved before writeToLminfo, because its unprocessed sum
                // includes this entry and its ID becomes lastaddlognum.
                _licMgrData.Save();
                // Enterprise-licensed usage is logged in lmlog only. Only the non-enterprise path
                // keeps the lminfo total and hash.
                if (!licensedForEnterprise)
                {
                    writeToLminfo(
                        LicenseEntryType.WebServicePublishing, wkstationId,
                        0, 0, _licMgrData.ID);
                }
                _licMgrTransaction.Commit();
            }
        }

        private WhereClause getWhereClause(LicenseEntryType licType, long wkstationID)
        {
            WhereClause _where = new WhereClause();
            // The recorder number and the license type are joined with And, so the clause picks
            // the single lminfo row per recorder and type.
            _where.Add(lminfo.Columns.LMEVRECORDERNUM, wkstationID, Connector.And);
            _where.Add(lminfo.Columns.LICENSETYPE, (long)licType);
            return _where;
        }

        public long GetUnprocessedCountForLicenseType(LicenseEntryType licType)
        {
            // The total comes from lminfo rather than lmlog. Because UpdateAfterPhoneHome resets
            // lminfo usage to 0, the sum reflects usage recorded since the last report.
            return Convert.ToInt64(StaticQueryExt.Execute(_getUsageCountForLicenseType, NewDataOperation(), (long)licType).GetSqlSum(lminfo.Columns.USAGECOUNT).Value);
        }

        public void UpdateAfterPhoneHome(LicenseEntryType licType, DateTime newshutofftime)
        {
            // All three steps filter on license type only. Every recorder's log rows are marked
            // Processed and every recorder's lminfo total is set to 0 before the new shutoff time
            // is stored.
            StaticQueryExt.Execute(_updateProcessedStateInLMLOG, NewDataOperation(), (long)LicenseLogEntryStatusCode.Processed, (long)licType);
            StaticQueryExt.Execute(_updateUsageCountInLMINFO, NewDataOperation(), 0, (long)licType);
            StaticQueryExt.Execute(_updateShutoffTimeInLMINFO2, NewDataOperation(), newshutofftime, (long)licType);
        }

        public FenteLor.lminfo2 GetShutoffTimeInfo(LicenseEntryType licType)
        {
            return StaticQueryExt.Execute<lminfo2>(_getinfoForLicenseType, NewDataOperation(), (long)licType);
        }

        public long GetWorkstationIDWithFriendlyName(string machinename)
        {
            string _appdomainname = string.Empty;
            // A missing or empty domain name is rejected here rather than being stored as a
            // workstation key.
            if (AppDomain.CurrentDomain != null && !String.IsNullOrEmpty(AppDomain.CurrentDomain.FriendlyName))
            {
                _appdomainname = AppDomain.CurrentDomain.FriendlyName;
            }
            else
            {                
                throw new Exception("Appdomain name is not valid");
            }
            return getWorkstationID(machinename, _appdomainname);
        }

        public long GetWorkstationIDWithHttpContext(string machinename)
        {
            string _appdomainname = string.Empty;
            try
            {
                // A web request's application path is preferred, and the domain's friendly name is
                // used when there is no current request.
                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Request != null)
                {
                    _appdomainname = System.Web.HttpContext.Current.Request.ApplicationPath;
                }
                else
                {
                    _appdomainname = AppDomain.CurrentDomain.FriendlyName;
                }
            }
            catch (System.Web.HttpException)
            {
                _appdomainname = AppDomain.CurrentDomain.FriendlyName;
            }

            return getWorkstationID(machinename, _appdomainname);
        }
        private long getWorkstationID(string machinename, string appdomainName)
        {
            long _workstationID = 0;
            lmevrecorder _result = StaticQueryExt.Execute<lmevrecorder>(_getinfoForWorkstation, NewDataOperation(), machinename, appdomainName);
            
            // An existing record is reused. Otherwise a new one is inserted and the recorder
            // number is read from that object after Insert.
            if(_result != null)
            {
                _workstationID = _result.lmevrecordernum;
            }
            else
            {
                lmevrecorder wkstation = new lmevrecorder()
                {
                    wkstmachinename = machinename,
                    appdomainname = appdomainName
                };

                Insert(wkstation);
                _workstationID = wkstation.lmevrecordernum;
            }

            return _workstationID;
        }

        public void UpdateShutoffTime(LicenseEntryType licType, DateTime shutoffTime, bool isNew)
        {
            // The caller decides between insert and update. Passing isNew for a type whose lminfo2
            // row already exists would add a second row for the same type.
            if (isNew)
            {
                lminfo2 newinfo = new lminfo2()
                {
                    licensetype = (long)licType,
                    shutofftime = shutoffTime
                };
                Insert(newinfo);
            }
            else
            {
                StaticQueryExt.Execute(_updateShutoffTimeInLMINFO2, NewDataOperation(), shutoffTime, (long)licType);
            }
        }
        public void WriteToLmlogEAC(LicenseEntryType licType,
            long wkstationId, BillingType billingType, long portalId, long userId)
        {
            // EAC usage is logged in lmlog only. No lminfo row is written, and the unprocessed
            // entries are later read directly from lmlog by type and process flag.
            ExternalAccessClientLogItem logItem = LicenseManagerEntry.CreateNewEntry<ExternalAccessClientLogItem>(DataSourceName); //Create a new lmlog item
            logItem.Usage = Convert.ToInt64(LicenseLogEntryStatusCode.NotProcessed);
            logItem.BillingType = Convert.ToInt64(billingType);
            logItem.PortalId = portalId;
            logItem.UserId = userId;
            using (TransactionScope _licMgrTransaction = CreateTransactionWithDbLock())
            {
                logItem.Save();
                _licMgrTransaction.Commit();
            }
        }

        public externalclientList GetExternalClientPortalsList()
        {
            return NewDataOperation().SelectList<externalclientList>();
        }
        public lmloglist GetUnprocessedCountForLicenseTypeEAC(LicenseEntryType licType, long wkstationId)
        {
            // Returns the NotProcessed lmlog rows of the type across all workstations.
            return NewDataOperation().SelectList<lmloglist>(WhereClauseEAC((int)licType, (int)LicenseLogEntryStatusCode.NotProcessed));
        }

        public void UpdateAfterPhoneHomeEAC(LicenseEntryType licType, long lmlognum,
            DateTime newshutofftime, long wkstationId)
        {
            // Only the one reported log row is marked Processed, and the shutoff time is then
            // stored for the whole license type.
            StaticQueryExt.Execute(_updateProcessedStateInLMLOGinEAC, NewDataOperation(), (long)LicenseLogEntryStatusCode.Processed, lmlognum);
            StaticQueryExt.Execute(_updateShutoffTimeInLMINFO2, NewDataOperation(), newshutofftime, (long)licType);
            // The flag is 0 while the new shutoff time is later than the database time and 1
            // otherwise. A shutoff time of tomorrow gives 0, and one of yesterday gives 1.
            if (newshutofftime > DataSource.GetDataSourceTime(this.DataSourceName))
            {
                StaticQueryExt.Execute(_updateFlagInLMINFO2, NewDataOperation(), 0, (long)licType);
            }
            else
            {
                StaticQueryExt.Execute(_updateFlagInLMINFO2, NewDataOperation(), 1, (long)licType);
            }
        }

        public void UpdateExternalClientPortalStatus(long portalStatus, long portalId)
        {
            // Both values are converted to strings before being passed as query parameters.
            StaticQueryExt.Execute(_UpdateExternalClientPortalStatus, NewDataOperation(),
                Convert.ToString(portalStatus), Convert.ToString(portalId));
        }
        

        /// <summary>
        /// Sets the shutoff time and flag exactly as UpdateAfterPhoneHomeEAC does, but leaves every
        /// lmlog row unchanged.
        /// </summary>
        public void UpdateKillDate(LicenseEntryType licType, DateTime newshutofftime, long wkstationId)
        {

            StaticQueryExt.Execute(_updateShutoffTimeInLMINFO2, NewDataOperation(), newshutofftime, (long)licType);
            if (newshutofftime > DataSource.GetDataSourceTime(this.DataSourceName))
            {
                StaticQueryExt.Execute(_updateFlagInLMINFO2, NewDataOperation(), 0, (long)licType);
            }
            else
            {
                StaticQueryExt.Execute(_updateFlagInLMINFO2, NewDataOperation(), 1, (long)licType);
            }
        }

        /// <summary>
        /// Filters lmlog on license type And process flag. WhereClauseICAP builds the same clause.
        /// </summary>
        private WhereClause WhereClauseEAC(long licType, int processflag)
        {
            WhereClause _where = new WhereClause();
            _where.Add(lmlog.Columns.LICENSETYPE, licType, Connector.And);
            _where.Add(lmlog.Columns.PROCESSFLAG, processflag);
            return _where;
        }

        public string getEACFriendlyName(long portalId)
        {
            WhereClause _where = new WhereClause();
            _where.Add(externalclient.Columns.EXTERNALCLIENTNUM, portalId, Connector.And);
            // Returns the name of the external client whose number matches the portal ID.
            return NewDataOperation().Select<externalclient>(_where).externalclientname;
        }
        public bool DoesEntryExistInLmlog(BillingType billingType, long portalId, long userId)
        {
            bool returnValue = false;
            // Every lmlog row is loaded and scanned in memory, and the loop stops at the first
            // match.
            lmloglist _logList = NewDataOperation().SelectList<lmloglist>();
            if (_logList != null)
            {
                foreach (lmlog _lmlog in _logList)
                {
                    // Dates are compared as short date strings, so any entry logged on the same
                    // calendar day as the database clock counts. A match also needs the same
                    // portal as objectkey, billing type as objecttype and user as transactionkey.
                    if ((_lmlog.logdate.ToShortDateString().Equals(DataSource.GetDataSourceTime(this.DataSourceName).ToShortDateString()))
                        && (_lmlog.objectkey == portalId)
                        && (_lmlog.objecttype == (int)billingType)
                        && (_lmlog.transactionkey == userId))
                    {
                        returnValue = true;
                        break;
                    }
                }
            }

            return returnValue;
        }
        /***Methods for ICAP********/

        /// <summary>
        /// Write License Enterprise Manager log entry and update count with license type Integration for Content of Affiliates and Partners
        /// </summary>
        /// <param name="usagecount">Total usage count</param>
        public void WriteToLmlogICAP(long usagecount, LicenseEntryType licType, long wkstationId)
        {
            ICAPLogItem logItem = LicenseManagerEntry.CreateNewEntry<ICAPLogItem>(DataSourceName); //Create a new lmlog item
            logItem.Usage = usagecount;
            logItem.WorkStation = wkstationId;
            long objecttype = 0; //No longer used
            long objectkey = 0;  //No longer used

            // Same order as the WSP path: the item is saved first so that writeToLminfo can sum it
            // and record its ID as lastaddlognum.
            using (TransactionScope _licMgrTransaction = CreateTransactionWithDbLock())
            {
                logItem.Save();
                writeToLminfo(licType, wkstationId, objecttype, objectkey, logItem.ID);
                _licMgrTransaction.Commit();
            }
        }

        /// <summary>
        /// Get the unprocessed objects count for the license type
        /// </summary>
        /// <param name="licType">License type</param>
        /// <returns>list of unprocessed license data</returns>
        public lmloglist GetUnprocessedCountForLicenseTypeICAP(LicenseEntryType licType)
        {
            // Returns the NotProcessed lmlog rows of the type across all workstations, as
            // GetUnprocessedCountForLicenseTypeEAC does.
            return NewDataOperation().SelectList<lmloglist>(WhereClauseICAP((int)licType, (int)LicenseLogEntryStatusCode.NotProcessed));
        }

        private WhereClause WhereClauseICAP(long licType, int processflag)
        {
            WhereClause _where = new WhereClause();
            _where.Add(lmlog.Columns.LICENSETYPE, licType, Connector.And);
            _where.Add(lmlog.Columns.PROCESSFLAG, processflag);
            return _where;
        }

        /// <summary>
        /// The interface's Legacy.ITransaction version simply forwards to the public method, so
        /// both take the same lock.
        /// </summary>
        Meldanix.Data.Legacy.ITransaction IEISGatewayDataAccess.CreateTransactionWithDbLock()
        {
            return this.CreateTransactionWithDbLock();
        }

        public bool InsertEisexternalAuth(eisexternalauth eisExternalAuth)
        {
            return NewDataOperation().Insert(eisExternalAuth);
        }

        public long UpdateExistingAuth(eisexternalauth eisExternalAuth)
        {
            // Returns the value the data layer's Update gives back for the object.
            return NewDataOperation().Update(eisExternalAuth);
        }

        /// <summary>
        /// Generic insert for any DataObject type with a parameterless constructor, returning the
        /// Insert result.
        /// </summary>
        public bool InsertObject<T>(T dataObject)
            where T : DataObject, new()
        {
            return NewDataOperation().Insert(dataObject);
        }
        #endregion //Write To LMINFO
        #endregion //New methods


    }
}
