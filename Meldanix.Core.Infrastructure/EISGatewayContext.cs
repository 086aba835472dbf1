using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;


namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// EISGatewayContext implementation.
    /// </summary>
    public class EISGatewayContext : IEISGatewayContext
    {
        private DatabaseContext _context;
        /// <summary>
        /// Read when the static query fields are built, so changing this field afterwards does not
        /// change _lockUpdateQuery.
        /// </summary>
        private static long licenceType = -1;

        // Queries
        private static IQuery _getServiceIDListQuery = Meldanix.Data.StaticQuery.Select
            .Columns(eisgwwebservice.Columns.EISWEBSERVICENUM)
            .From<eisgwwebservice>()
            .Where.Column(eisgwwebservice.Columns.WEBSERVICEPROJNUM)
            .Equals.Value
            .EndQuery;

        private static IQuery _getOperationIDListFromServiceQuery = Meldanix.Data.StaticQuery.Select
            .Columns(eisgwwebsvcxoperation.Columns.EISGWOPERATIONNUM)
            .From<eisgwwebsvcxoperation>()
            .Where.Column(eisgwwebsvcxoperation.Columns.EISWEBSERVICENUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Values bind as work item type then event source.
        /// </summary>
        private static IQuery _getWfEventQuery = Meldanix.Data.StaticQuery.Select
            .Columns(workitemtypexwfevent.Columns.WFEVENTNUM)
            .From<workitemtypexwfevent>()
            .Where.Column(workitemtypexwfevent.Columns.WORKITEMTYPENUM)
            .Equals.Value
            .And.Column(workitemtypexwfevent.Columns.WFEVENTSOURCE)
            .Equals.Value
            .EndQuery;

        private static IQuery _getEisExternalAuthByEisExternalAuthType = Meldanix.Data.StaticQuery.Select
            .Columns(eisexternalauth.Columns.All)
            .From<eisexternalauth>()
            .Where.Column(eisexternalauth.Columns.EISEXTERNALAUTHTYPE)
            .Equals.Value
            .EndQuery;

        private static IQuery _getEisExternalCredentialsByEisExtrnalAuthNum = Meldanix.Data.StaticQuery.Select
            .Columns(eisexternalauth.Columns.All)
            .From<eisexternalauth>()
            .Where.Column(eisexternalauth.Columns.EISEXTRNALAUTHNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Rows match only when both the sub-object ID and the operation number agree; values bind
        /// as new object ID, sub-object ID, operation number.
        /// </summary>
        private static IModifierQuery _updateEisgwOperationObjectID = Meldanix.Data.Update<eisgwoperation>
            .Set.Column(eisgwoperation.Columns.OBJECTID)
            .Equals.Value
            .Where.Column(eisgwoperation.Columns.SUBOBJECTID)
            .Equals.Value.And.Column(eisgwoperation.Columns.EISGWOPERATIONNUM)
            .Equals.Value
            .EndQuery;

        private static IModifierQuery _updateEISWebProjectFlags = Meldanix.Data.Update<eisgwwebproject>
            .Set.Column(eisgwwebproject.Columns.FLAGS)
            .Equals.Value
            .Where.Column(eisgwwebproject.Columns.WEBSERVICEPROJNUM)
            .Equals.Value
            .EndQuery;

        private static IQuery _getTasklistIDFromName = Meldanix.Data.StaticQuery.Select
            .Columns(tasklist.Columns.TASKLISTNUM)
            .From<tasklist>()
            .Where.Column(tasklist.Columns.TASKLISTNAME)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Adds USAGECOUNT over the log rows of one recorder and licence type that carry the given
        /// process flag; parameters bind in the order recorder, licence type, flag.
        /// </summary>
        private static IQuery _getSumOfUnprocessedevents = Meldanix.Data.StaticQuery.Select
            .Columns(FunctionExtensions.SQLSumOf(lmlog.Columns.USAGECOUNT))
            .From<lmlog>()
            .Where.Column(lmlog.Columns.LMEVRECORDERNUM)
            .Equals.Value
            .And.Column(lmlog.Columns.LICENSETYPE)
            .Equals.Value
            .And.Column(lmlog.Columns.PROCESSFLAG)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects whole lminfo rows and is run through ExecuteCount, so the result is the number
        /// of rows for the licence type and recorder, not a usage sum.
        /// </summary>
        private static IQuery
        _getLmInfoCount = Meldanix.Data.StaticQuery.Select.Columns(lminfo.Columns.All)
            .From<lminfo>()
            .Where.Column(lminfo.Columns.LICENSETYPE)
            .Equals.Value
            .And.Column(lminfo.Columns.LMEVRECORDERNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Sets four columns in one statement; values bind in SET order (usage count, hash, crypto
        /// type, last log number), then recorder, then licence type.
        /// </summary>
        private static IModifierQuery 
        _lminfoUpdateQuery = Meldanix.Data.Update<lminfo>.Set.Column(lminfo.Columns.USAGECOUNT)
            .Equals.Value.Column(lminfo.Columns.HASHCODE)
            .Equals.Value.Column(lminfo.Columns.CRYPTOTYPE)
            .Equals.Value.Column(lminfo.Columns.LASTADDLOGNUM)
            .Equals.Value.Where.Column(lminfo.Columns.LMEVRECORDERNUM)
            .Equals.Value.And.Column(lminfo.Columns.LICENSETYPE)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// The licence type here is the static -1 read once at type load, and the SET writes the
        /// same value the WHERE matches, so the statement changes no data; its effect is only to
        /// touch and lock the matching lminfo2 rows inside the caller's transaction.
        /// </summary>
        private static IModifierQuery _lockUpdateQuery = Meldanix.Data.Update<lminfo2>.Set
            .Column(lminfo2.Columns.LICENSETYPE)
            .Equals.ConstantValue(licenceType).Where
            .Column(lminfo2.Columns.LICENSETYPE)
            .Equals.ConstantValue(licenceType)
            .EndQuery;

        /// <summary>
        /// One shared lminfo2 instance for every call and every context, marked IsNew so Insert
        /// treats it as a new row; each insert writes the same licence type 45 row with an empty
        /// hash and zero flags.
        /// </summary>
        private static lminfo2 _insertLockTable = new lminfo2()
        {
            IsNew = true,
            licensetype = 45,
            hashcode = string.Empty,
            flags = 0
        };

        private static IQuery
        _getUsageCountForLicenseType = Meldanix.Data.StaticQuery.Select
            .Columns(FunctionExtensions.SQLSumOf(lminfo.Columns.USAGECOUNT))
            .From<lminfo>()
            .Where.Column(lminfo.Columns.LICENSETYPE)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters by licence type only, so every log row of that type gets the new flag, whatever
        /// its recorder or current flag.
        /// </summary>
        private static IModifierQuery
        _updateProcessedStateInLMLOG = Meldanix.Data.Update<lmlog>.Set.Column(lmlog.Columns.PROCESSFLAG)
            .Equals.Value
            .Where.Column(lmlog.Columns.LICENSETYPE)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters by licence type only, so every recorder's lminfo row of that type is overwritten
        /// with the same usage count.
        /// </summary>
        private static IModifierQuery
        _updateUsageCountInLMINFO = Meldanix.Data.Update<lminfo>.Set.Column(lminfo.Columns.USAGECOUNT)
            .Equals.Value
            .Where.Column(lminfo.Columns.LICENSETYPE)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Shared by UpdateShutoffTimeInLmInfo2, UpdateLmInfo2ShutOffTime and
        /// UpdateShutoffTimeInLMINFO2, which all issue this same statement.
        /// </summary>
        private static IModifierQuery
        _updateShutoffTimeInLMINFO2 = Meldanix.Data.Update<lminfo2>.Set.Column(lminfo2.Columns.SHUTOFFTIME)
            .Equals.Value
            .Where.Column(lminfo2.Columns.LICENSETYPE)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// No column list, so the whole lminfo2 row is read; only the first match is used by
        /// GetInfoForLicenseType.
        /// </summary>
        private static IQuery
        _getinfoForLicenseType = Meldanix.Data.StaticQuery.Select
            .From<lminfo2>()
            .Where.Column(lminfo2.Columns.LICENSETYPE)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// A workstation recorder is identified by both machine name and application domain name;
        /// the same machine with another app domain is a different recorder.
        /// </summary>
        private static IQuery
        _getinfoForWorkstation = Meldanix.Data.StaticQuery.Select
            .From<lmevrecorder>()
            .Where.Column(lmevrecorder.Columns.WKSTMACHINENAME)
            .Equals.Value
            .And.Column(lmevrecorder.Columns.APPDOMAINNAME)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// No WHERE clause: every external client row, including its secret column, is returned.
        /// </summary>
        private static IQuery 
        _getExternalclient = Meldanix.Data.StaticQuery.Select
            .Columns(externalclient.Columns.All)
            .From<externalclient>()
            .EndQuery;

        /// <summary>
        /// Despite the name, the second filter is LMLOGNUM, so the caller's workstation argument is
        /// matched against the log number column.
        /// </summary>
        private static IQuery
        _getLmlogByLicenceTypeAndWkStationID = Meldanix.Data.StaticQuery.Select
            .Columns(lmlog.Columns.All)
            .From<lmlog>()
            .Where.Column(lmlog.Columns.LICENSETYPE)
            .Equals.Value
            .And.Column(lmlog.Columns.LMLOGNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Targets a single log row by its number, unlike _updateProcessedStateInLMLOG, which
        /// touches all rows of a licence type.
        /// </summary>
        private static IModifierQuery
        _updateProcessedStateInLMLOGinEAC = Meldanix.Data.Update<lmlog>.Set.Column(lmlog.Columns.PROCESSFLAG)
            .Equals.Value
            .Where.Column(lmlog.Columns.LMLOGNUM)
            .Equals.Value
            .EndQuery;

        private static IModifierQuery
        _updateFlagInLMINFO2 = Meldanix.Data.Update<lminfo2>.Set.Column(lminfo2.Columns.FLAGS)
            .Equals.Value.Where.Column(lminfo2.Columns.LICENSETYPE)
            .Equals.Value
            .EndQuery;

        private static IModifierQuery
        _UpdateExternalClientPortalStatus = Meldanix.Data.Update<externalclient>.Set.Column(externalclient.Columns.FLAGS)
            .Equals.Value
            .Where.Column(externalclient.Columns.EXTERNALCLIENTNUM)
            .Equals.Value
            .EndQuery;

        private static IQuery
        _getExternalclientName = Meldanix.Data.StaticQuery.Select
            .Columns(externalclient.Columns.EXTERNALCLIENTNAME)
            .From<externalclient>()
            .Where.Column(externalclient.Columns.EXTERNALCLIENTNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads the entire lmlog table unfiltered.
        /// </summary>
        private static IQuery
        _getLmLog = Meldanix.Data.StaticQuery.Select.Columns(lmlog.Columns.All)
            .From<lmlog>()
            .EndQuery;

        private static IQuery
        _getLmlogByLicenceTypeAndProcessflag = Meldanix.Data.StaticQuery.Select
            .Columns(lmlog.Columns.All)
            .From<lmlog>()
            .Where.Column(lmlog.Columns.LICENSETYPE)
            .Equals.Value
            .And.Column(lmlog.Columns.PROCESSFLAG)
            .Equals.Value
            .EndQuery;


        /// <summary>
        /// Instantiate new context object.
        /// </summary>
        ///
        /// <param name="context">
        /// Database Context
        /// </param>
        internal EISGatewayContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create the context.
        /// </summary>
        /// <param name="dataSourceName">
        /// The data source name.
        /// </param>
        /// <returns>
        /// Return the reference to the newly create context object.
        /// </returns>
        public static IEISGatewayContext Create(string dataSourceName)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            return Create(context);
        }

        /// <summary>
        /// Create the context.
        /// </summary>
        /// <param name="context">
        /// The database context.
        /// </param>
        /// <returns>
        /// Return the reference to the newly create context object.
        /// </returns>
        public static IEISGatewayContext Create(DatabaseContext context)
        {
            return new EISGatewayContext(context);
        }

        /// <summary>
        /// Get the values Of EISGW-WEBSERVICE-NUM
        /// </summary>
        /// <param name="projectID">ProjectID <see cref="long"/>.</param>
        public IEnumerable<eisgwwebservice> GetEisGwwebServiceNum(long projectID)
        {
            // The query selects only EISWEBSERVICENUM, so the returned objects carry just that
            // column populated.
            IEnumerable<AggregateDataObject> ListOfObjects = _context.Execute(_getServiceIDListQuery, projectID);

            // Deferred LINQ projection: mapping happens when the caller enumerates, and each
            // enumeration repeats the mapping over the result.
            return ListOfObjects.Select(x => x.GetDataObject<eisgwwebservice>());
        }

        /// <summary>
        /// Get the values EISGW-OPERATIONNUM from EISGW-WEBSERVICE-NUM list.
        /// <param name="serviceID">ServiceID <see cref="long"/>.</param>
        /// </summary>
        public IEnumerable<eisgwwebsvcxoperation> GetEisWwebSvcxOperationNum(long serviceID)
        {
            // Only EISGWOPERATIONNUM is selected, so other fields of the returned objects are not
            // loaded.
            IEnumerable<AggregateDataObject> ListOfObjects = _context.Execute(_getOperationIDListFromServiceQuery, serviceID);

            return ListOfObjects.Select(x => x.GetDataObject<eisgwwebsvcxoperation>());
        }

        /// <summary>
        /// Get the values of WFEVENT-NUM.
        /// <param name="onRampID">OnRamp <see cref="long"/>.</param>,
        /// <param name="eisMessageItem">EisMessageItem <see cref="long"/>.</param>
        /// </summary>
        public IEnumerable<workitemtypexwfevent> GetWorkItemTypeXwfEventNum(long onRampID, long eisMessageItem)
        {
            IEnumerable<AggregateDataObject> ListOfObjects = _context.Execute(_getWfEventQuery, onRampID, eisMessageItem);

            return ListOfObjects.Select(x => x.GetDataObject<workitemtypexwfevent>());
        }

        /// <summary>
        /// Update the EisgwOperation Object ID.
        /// <param name="newObjectID">newObjectID <see cref="long"/>.</param>,
        /// <param name="subObjectID">subObjectID <see cref="long"/>.</param>,
        /// <param name="operationNum">operationNum <see cref="long"/>.</param>
        /// </summary>
        public long UpdateEisgwOperationObjectID(long newObjectID, long subObjectID, long operationNum)
        {
            // Returns the number of rows the update affected; zero means no operation matched both
            // keys.
            return _context.Execute(_updateEisgwOperationObjectID, newObjectID, subObjectID, operationNum);
        }

        /// <summary>
        /// Update the EISWeb Project Flags.
        /// <param name="flags">flags <see cref="long"/>.</param>,
        /// <param name="projectID">projectID <see cref="long"/>.</param>
        /// </summary>
        public long UpdateEISWebProjectFlags(long flags, long projectID)
        {
            return _context.Execute(_updateEISWebProjectFlags, flags, projectID);
        }

        /// <summary>
        /// Get the DateTime from Database.
        /// </summary>
        /// <returns>DateTime of the database of type DateTimeOffset.</returns>
        public DateTimeOffset GetDatabaseDateTime()
        {
            return _context.GetDatabaseDateTimeOffset();
        }

        /// <summary>
        /// Get the list values for Type of EIS External Authentication.
        /// <param name="authenticatorType">authenticatorType <see cref="long"/>.</param>
        /// </summary>
        public IEnumerable<eisexternalauth> GetEisExternalAuthByEisExternalAuthType(long authenticatorType)
        {
            IEnumerable<AggregateDataObject> ListOfObjects = _context.Execute(_getEisExternalAuthByEisExternalAuthType, authenticatorType);

            return ListOfObjects.Select(x => x.GetDataObject<eisexternalauth>());
        }

        /// <summary>
        /// Get the list of values for eisexternalauth.
        /// <param name="ID">ID <see cref="long"/>.</param>
        /// </summary>
        public eisexternalauth GetEisExternalCredentialsByID(long ID)
        {
            // Returns null when no credential row has this number; if several match, only the
            // first is used.
            AggregateDataObject info = _context.Execute(_getEisExternalCredentialsByEisExtrnalAuthNum, ID).FirstOrDefault();

            return info?.GetDataObject<eisexternalauth>();
        }

        /// <summary>
        /// Pull up the list of tasks based on task list name.
        /// <param name="taskListName">taskListName <see cref="string"/>.</param>
        /// </summary>
        public tasklist GetTasklistIDFromName(string taskListName)
        {
            // Task list names are not assumed unique here; the first matching row wins and null
            // means no match.
            AggregateDataObject ListOfObjects = _context.Execute(_getTasklistIDFromName, taskListName).FirstOrDefault();

            return ListOfObjects?.GetDataObject<tasklist>();
        }

        /// <summary>
        /// Begin database transcation.
        /// </summary>
        public DatabaseTransaction ObtainDatabaseTransaction()
        {
            return _context.BeginTransaction();
        }

        /// <summary>
        /// Get the sum of unprocessed events in table LMLOG.
        /// </summary>
        public long GetSumOfUnprocessedEventsCount(long lmevRecorderNum, long licenseType, long unProcessed)
        {
            // Arguments must follow the query's WHERE order: recorder, licence type, then the
            // process flag value.
            return _context.ExecuteCount(_getSumOfUnprocessedevents, lmevRecorderNum, licenseType, unProcessed);
        }

        /// <summary>
        /// Get the EIS license count for the licenstype from LINFO Table.
        /// </summary>
        public long GetLmInfoCount(long licenseType, long lmevRecorderNum)
        {
            // The parameter order is licence type then recorder, the reverse of
            // GetSumOfUnprocessedEventsCount.
            return _context.ExecuteCount(_getLmInfoCount, licenseType, lmevRecorderNum);
        }

        /// <summary>
        /// Update the UsageCount and Hashcode in LMINFO Table based on Cryptotype.
        /// </summary>
        public long UpdateLmInfo(long unProcessedCount, string hash, long cryptoType, long lastAddLogNum, long lmevRecorderNum, long licenseType)
        {
            return _context.Execute(_lminfoUpdateQuery, unProcessedCount, hash, cryptoType, lastAddLogNum, lmevRecorderNum, licenseType);
        }

        /// <summary>
        /// Inserts the default value to LMINFO Table.
        /// </summary>
        public bool InsertLmInfo(lminfo lmInfo)
        {
            // The false argument is passed unchanged to every Insert in this class, so all inserts
            // behave the same way.
            return _context.Insert(lmInfo, false);
        }

        /// <summary>
        /// Update LMINFO2 for LockingObjectValue.
        /// </summary>
        public long UpdateLmInfo2()
        {
            // Meant to run inside a transaction from ObtainDatabaseTransaction; outside one, any
            // row lock it takes ends with the statement.
            return _context.Execute(_lockUpdateQuery);
        }

        /// <summary>
        /// InsertDefault value into LMINFO2.
        /// </summary>
        public bool InsertLmInfo2()
        {
            // Inserting twice adds a second row for licence type 45 unless the table's keys reject
            // it; the shared instance is reused each time.
            return _context.Insert(_insertLockTable, false);
        }

        /// <summary>
        /// Get the usage count for a particular licencetype.
        /// </summary>
        public long GetUnprocessedCountForLicenseType(long licenseType)
        {
            // FirstOrDefault is dereferenced without a null check, and .Value throws when SUM
            // finds no rows and yields null, so callers must ensure at least one lminfo row exists
            // for the licence type.
            return (long)_context.Execute(_getUsageCountForLicenseType, licenseType).FirstOrDefault().GetSqlSum(lminfo.Columns.USAGECOUNT).Value;
        }

        /// <summary>
        /// Update the processedflag state of Lmlog Based on LicenseType.
        /// </summary>
        public long UpdateProcessedStateInLmlog(long completed, long licenseType)
        {
            return _context.Execute(_updateProcessedStateInLMLOG, completed, licenseType);
        }

        /// <summary>
        /// Update the Usage count in Lminfo based on Licencetype.
        /// </summary>
        public long UpdateUsageCountInInLmInfo(long completed, long licenseType)
        {
            return _context.Execute(_updateUsageCountInLMINFO, completed, licenseType);
        }

        /// <summary>
        /// Update the shutofftime in Lminfo2 based on Licencetype.
        /// </summary>
        public long UpdateShutoffTimeInLmInfo2(DateTime newShutoffTime, long licenseType)
        {
            return _context.Execute(_updateShutoffTimeInLMINFO2, newShutoffTime, licenseType);
        }

        /// <summary>
        /// Get the Info for lineType from Lminfo2 Table.
        /// </summary>
        public lminfo2 GetInfoForLicenseType(long licenseType)
        {
            // Null when no lminfo2 row exists for the licence type, which lets callers decide
            // whether to insert one.
            AggregateDataObject info = _context.Execute(_getinfoForLicenseType, licenseType).FirstOrDefault();

            return info?.GetDataObject<lminfo2>();
        }

        /// <summary>
        /// Get the info for the workstaion in the lmevrecorder table.
        /// </summary>
        public lmevrecorder GetInfoForWorkstation(string machineName, string appDomainName)
        {
            // Null when the recorder is not registered yet; InsertLmevRecorder can then add it.
            AggregateDataObject Workstation = _context.Execute(_getinfoForWorkstation, machineName, appDomainName).FirstOrDefault();

            return Workstation?.GetDataObject<lmevrecorder>();
        }

        /// <summary>
        /// Insert the details for the workstation into lmevrecorder table.
        /// </summary>
        public bool InsertLmevRecorder(lmevrecorder lmevRecorder)
        {
            return _context.Insert(lmevRecorder, false);
        }

        /// <summary>
        /// Insert the value into Lminfo2 table.
        /// </summary>
        public bool InsertLmInfo2LicensetypeAndShutOffTime(lminfo2 lmInfo2)
        {
            return _context.Insert(lmInfo2, false);
        }

        /// <summary>
        /// Update the shutofftime in Lminfo2 based on Licencetype.
        /// </summary>
        public long UpdateLmInfo2ShutOffTime(DateTime shutOffTime, long licenseType)
        {
            return _context.Execute(_updateShutoffTimeInLMINFO2, shutOffTime, licenseType);
        }

        /// <summary>
        /// Get the list values from Externalclient table which contains the values of
        /// ExternalClientNum, ExternalclientName, ClientSecret.
        /// </summary>
        public IEnumerable<externalclient> GetExternalClient()
        {
            IEnumerable<AggregateDataObject> ListOfObjects = _context.Execute(_getExternalclient);

            return ListOfObjects.Select(x => x.GetDataObject<externalclient>());
        }

        /// <summary>
        /// Get the list of values for LicenceType and WorkstationID from lmlog table.
        /// </summary>
        public IEnumerable<lmlog> GetLmlogByLicenceTypeAndWkStationID(long licType, long wkStationID)
        {
            IEnumerable<AggregateDataObject> ListOfObjects = _context.Execute(_getLmlogByLicenceTypeAndWkStationID, licType, wkStationID);

            return ListOfObjects.Select(x => x.GetDataObject<lmlog>());
        }

        /// <summary>
        /// Update the Processflag fot EAC in lmlog table.
        /// </summary>
        public long UpdateProcessedStateInLMLOGinEAC(long completed, long lmlogNum)
        {
            return _context.Execute(_updateProcessedStateInLMLOGinEAC, completed, lmlogNum);
        }

        /// <summary>
        /// Update the ShutOffTime for the licencetype in LMINFO2 Table.
        /// </summary>
        public long UpdateShutoffTimeInLMINFO2(DateTime newShutoffTime, long licType)
        {
            return _context.Execute(_updateShutoffTimeInLMINFO2, newShutoffTime, licType);
        }

        /// <summary>
        /// Update the FLAG's value in LMINFO2 table.
        /// </summary>
        public long UpdateFlagInLMINFO2(long isSetValue, long licType)
        {
            return _context.Execute(_updateFlagInLMINFO2, isSetValue, licType);
        }

        /// <summary>
        /// Update the ExternalclientPortal Status in Externalclient table.
        /// </summary>
        public long UpdateExternalClientPortalStatus(long portalStatus, long portalID)
        {
            return _context.Execute(_UpdateExternalClientPortalStatus, portalStatus, portalID);
        }

        /// <summary>
        /// Get the externalclient name from Externalclient table.
        /// </summary>
        public string GetExternalclientName(long portalID)
        {
            AggregateDataObject info = _context.Execute(_getExternalclientName, portalID).FirstOrDefault();

            // Null when no client has this number; the query loads only the name column, so other
            // fields of the object are not filled.
            return info?.GetDataObject<externalclient>().externalclientname;
        }

        /// <summary>
        /// Get data for LMLOG.
        /// </summary>
        public IEnumerable<lmlog> GetLmLog()
        {
            IEnumerable<AggregateDataObject> ListOfObjects = _context.Execute(_getLmLog);

            return ListOfObjects.Select(x => x.GetDataObject<lmlog>());
        }

        /// <summary>
        /// Get the list of values for LicenceType and processflag from lmlog table.
        /// </summary>
        public IEnumerable<lmlog> GetLmlogByLicenceTypeAndProcessflag(long licType, long processflag)
        {
            IEnumerable<AggregateDataObject> ListOfObjects = _context.Execute(_getLmlogByLicenceTypeAndProcessflag, licType, processflag);

            return ListOfObjects.Select(x => x.GetDataObject<lmlog>());
        }

        /// <summary>
        /// Insert the object of type eisexternalauth.
        /// <param name="eisExternalAuth">Eisexternalauth Object.</param>.
        /// </summary>
        public bool InsertEisexternalAuth(eisexternalauth eisExternalAuth)
        {
            return _context.Insert(eisExternalAuth, false);
        }

        /// <summary>
        /// Update existing object of the type eisexternalauth.
        /// <param name="eisExternalAuth">Eisexternalauth Object.</param>
        /// </summary>
        public long UpdateExistingAuth(eisexternalauth eisExternalAuth)
        {
            // Returns the number of rows updated; the object must already exist in the table.
            return _context.Update(eisExternalAuth);
        }

        /// <summary>
        /// Generic method for Data Object Insertion in database Table.
        /// </summary>
        /// <typeparam name="T">T the Data Object Class.</typeparam>
        /// <param name="dataObject">dataObject refering to the DataObject per class.</param>
        /// <returns>Return true on insertion.</returns>
        public bool InsertObject<T>(T dataObject) where T : DataObject, new()
        {
            return this._context.Insert(dataObject, false);
        }
    }
}
