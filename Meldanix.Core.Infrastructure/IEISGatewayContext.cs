/*
 * Declares gateway project data access for web services, operations, work item events and external
 * authentication. It also covers task lists and license metering records: lminfo, lminfo2, lmlog,
 * lmevrecorder and external clients. ObtainDatabaseTransaction hands the caller a
 * DatabaseTransaction for grouping these writes. GetDatabaseDateTime supplies the database clock
 * as a DateTimeOffset. Inserts return a bool and updates return a long. The generic InsertObject
 * covers record types that have no dedicated insert method.
 */
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IEISGatewayContext
    {
        IEnumerable<eisgwwebservice> GetEisGwwebServiceNum(long projectID);
        IEnumerable<eisgwwebsvcxoperation> GetEisWwebSvcxOperationNum(long serviceID);
        IEnumerable<workitemtypexwfevent> GetWorkItemTypeXwfEventNum(long onRampID, long eisMessageItem);
        /// <summary>
        /// Takes two object IDs as well as the operation number the write applies to.
        /// </summary>
        long UpdateEisgwOperationObjectID(long newObjectID, long subObjectID, long operationNum);
        long UpdateEISWebProjectFlags(long flags, long projectID);
        DateTimeOffset GetDatabaseDateTime();
        IEnumerable<eisexternalauth> GetEisExternalAuthByEisExternalAuthType(long authenticatorType);
        eisexternalauth GetEisExternalCredentialsByID(long ID);
        tasklist GetTasklistIDFromName(string taskListName);
        DatabaseTransaction ObtainDatabaseTransaction();
        long GetSumOfUnprocessedEventsCount(long lmevRecorderNum, long licenseType, long unProcessed);
        long GetLmInfoCount(long licenseType, long lmevRecorderNum);
        /// <summary>
        /// Takes the full set of lminfo values as separate arguments, ending with the workstation
        /// recorder number and license type.
        /// </summary>
        long UpdateLmInfo(long unProcessedCount, string hash, long cryptoType, long lastAddLogNum, long lmevRecorderNum, long licenseType);
        bool InsertLmInfo(lminfo lmInfo);
        /// <summary>
        /// Both take no arguments, unlike the lminfo2 methods below, which take a license type.
        /// </summary>
        long UpdateLmInfo2();
        bool InsertLmInfo2();
        long GetUnprocessedCountForLicenseType(long licenseType);
        long UpdateProcessedStateInLmlog(long completed, long licenseType);
        long UpdateUsageCountInInLmInfo(long usageCount, long licenseType);
        /// <summary>
        /// Two pairs of lminfo2 shutoff-time updates take the same DateTime and license type: this
        /// one and UpdateLmInfo2ShutOffTime, and UpdateShutoffTimeInLMINFO2 further down.
        /// </summary>
        long UpdateShutoffTimeInLmInfo2(DateTime newShutoffTime, long licenseType);
        lminfo2 GetInfoForLicenseType(long licenseType);
        /// <summary>
        /// Finds a workstation recorder by machine name and app domain name. InsertLmevRecorder
        /// follows for adding one.
        /// </summary>
        lmevrecorder GetInfoForWorkstation(string machineName, string appDomainName);
        bool InsertLmevRecorder(lmevrecorder lmevRecorder);
        bool InsertLmInfo2LicensetypeAndShutOffTime(lminfo2 lmInfo2);
        long UpdateLmInfo2ShutOffTime(DateTime shutOffTime, long licenseType);
        IEnumerable<externalclient> GetExternalClient();
        IEnumerable<lmlog> GetLmlogByLicenceTypeAndWkStationID(long licType, long wkStationID);
        /// <summary>
        /// Targets a single lmlog row by its number, unlike UpdateProcessedStateInLmlog, which
        /// takes a license type.
        /// </summary>
        long UpdateProcessedStateInLMLOGinEAC(long completed, long lmlogNum);
        long UpdateShutoffTimeInLMINFO2(DateTime newShutoffTime, long licType);
        long UpdateFlagInLMINFO2(long isSetValue, long licType);
        long UpdateExternalClientPortalStatus(long portalStatus, long portalID);
        string GetExternalclientName(long portalId);
        IEnumerable<lmlog> GetLmLog();
        IEnumerable<lmlog> GetLmlogByLicenceTypeAndProcessflag(long licType, long flag);
        bool InsertEisexternalAuth(eisexternalauth eisExternalAuth);
        long UpdateExistingAuth(eisexternalauth eisExternalAuth);
        /// <summary>
        /// T must derive from DataObject and have a public parameterless constructor, as the where
        /// clause requires.
        /// </summary>
        bool InsertObject<T>(T dataObject) where T : DataObject, new();
    }
}
