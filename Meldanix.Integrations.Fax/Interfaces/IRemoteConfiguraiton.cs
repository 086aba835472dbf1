/*
 * Declares the WCF operations a remote configuration client calls on the fax connector service.
 * The results are plain data classes. OnBaseServer's DocumentType, ScanQueue and KeywordRecord
 * carry only an ID and a Name. ServiceStatus reports the DMS server, the fax server and the
 * Windows service separately. RulesEngineStatus holds the engine's current action and its user and
 * fax counters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;

namespace Meldanix.Integrations.Fax.Interfaces
{
    /// <summary>
    /// The fax connector service's remote configuration (WCF, net.tcp): its configuration, its
    /// servers' lists, processing control, fax resets and its event log. Results of fax resets
    /// and the engine's activity come back through <see cref="IClientCallback"/>.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IClientCallback))]
    public interface IRemoteConfiguraiton
    {
        [OperationContract]
        FaxConnectorServiceConfiguration GetConfiguration();

        /// <summary>
        /// Each ServiceStatus field starts as DBServiceNotRunning or Stopped, so any field the
        /// implementation leaves unset reads as down.
        /// </summary>
        [OperationContract]
        ServiceStatus TestConnections(string dmsURI, string dmsUserName, string dmsPassword, string rightFaxServerName, string rightFaxUserName, string rightFaxPassword, bool useNTAuthentication);

        [OperationContract]
        bool SaveConfiguration(FaxConnectorServiceConfiguration config);

        [OperationContract]
        string ExportConfiguration(FaxConnectorServiceConfiguration configToExport);

        [OperationContract]
        FaxConnectorServiceConfiguration ImportConfiguration(string configXML);

        [OperationContract]
        List<OnBaseServer.DocumentType> GetDocumentTypes();

        [OperationContract]
        List<OnBaseServer.DocumentType> GetDocumentTypesForScanQueue(long scanQueueID);

        /// <summary>
        /// PermissionObject does not override equality, so the set compares entries by reference,
        /// not by ID.
        /// </summary>
        [OperationContract]
        HashSet<PermissionObject> GetPermissionObjects();

        [OperationContract]
        List<OnBaseServer.ScanQueue> GetScanQueues();

        /// <summary>
        /// Keyed by keyword record type ID; each value repeats that ID beside the name.
        /// </summary>
        [OperationContract]
        Dictionary<long, OnBaseServer.KeywordRecord> GetKeywordRecordMapForDocumentType(long docTypeID);

        [OperationContract]
        List<string> GetFaxProperties();

        [OperationContract]
        FaxServerType GetFaxServerType();

        [OperationContract]
        void StartProcessing();

        [OperationContract]
        void StopProcessing();

        [OperationContract]
        RulesEngineStatus GetRulesEngineStatus();

        [OperationContract]
        long GetUptime();

        [OperationContract]
        bool PauseService();

        [OperationContract]
        bool RunService();

        [OperationContract]
        void MarkFaxes(bool markFax, PermissionObject permissionObject, DateTime startTime, DateTime endTime);

        [OperationContract]
        void MarkFaxesByHandles(bool markFax, List<object> faxesToMark);

        /// <summary>
        /// ServerStatus.Running has the same value as Valid, so a fax server reported as Running
        /// compares equal to Valid.
        /// </summary>
        [OperationContract]
        ServiceStatus GetServiceStatus();

        [OperationContract]
        List<string> GetFaxUsers();

        [OperationContract]
        string GetFaxXML(object faxHandle);

        [OperationContract]
        void Ping();

        [OperationContract]
        IEnumerable<EventLogEntry> GetEventLog();
    }
}
