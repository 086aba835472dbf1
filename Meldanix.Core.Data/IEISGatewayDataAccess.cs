/*
 * Declares EIS data access. ID lookups lead from a project to its service IDs and from a service
 * to its operation IDs. It also updates operation and project records, and reads, inserts and
 * updates eisexternalauth credential rows. A set of license members writes to lmlog, counts
 * unprocessed entries, records shutoff and kill times, and tracks external client portals. Several
 * of these come in plain, EAC and ICAP variants with different key parameters.
 * CreateTransactionWithDbLock returns an ITransaction for grouping work.
 */
using System;
using Meldanix.Core.License;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data {
    public interface IEISGatewayDataAccess {
        long[] GetServiceIDs(long projectID);

        long[] GetOperationIDs(long serviceID);

        long[] GetWfEventIDs(long onrampID);

        void updateEISOperationObjectID(long newobjectID, long subobjectID, long operationNum);

        void updateEISWebProjectFlags(long projectID, long flags);

        DataObjectList<eisexternalauth> GetEisExternalCredentials(long authenticatorType);

        DateTime GetDatabaseDateTime();

        eisexternalauth GetEisExternalCredentialsByID(long ID);

        long GetTasklistnum(string taskListName);

        void WriteToLmlogWSP(long usageCount, bool licensedForEnterprise, long wkStationID);

        ITransaction CreateTransactionWithDbLock();

        long GetUnprocessedCountForLicenseType(LicenseEntryType licType);

        void UpdateAfterPhoneHome(LicenseEntryType licType, DateTime newshutofftime);

        lminfo2 GetShutoffTimeInfo(LicenseEntryType licType);

        long GetWorkstationIDWithFriendlyName(string machineName);

        /// <summary>
        /// Has the same signature as GetWorkstationIDWithFriendlyName; both map a machine name
        /// string to a long workstation ID.
        /// </summary>
        long GetWorkstationIDWithHttpContext(string machineName);

        void UpdateShutoffTime(LicenseEntryType licType, DateTime shutoffTime, bool isNew);

        void WriteToLmlogEAC(LicenseEntryType licType, long wkstationId, BillingType billingType, long portalId, long userId);

        externalclientList GetExternalClientPortalsList();

        lmloglist GetUnprocessedCountForLicenseTypeEAC(LicenseEntryType licType, long wkStationID);

        void UpdateAfterPhoneHomeEAC(LicenseEntryType licType, long lmlogNum, DateTime newShutOffTime, long wkStationId);

        void UpdateExternalClientPortalStatus(long portalStatus, long portalID);

        string getEACFriendlyName(long portalID);

        void UpdateKillDate(LicenseEntryType licType, DateTime newShutOffTime, long wkStationID);

        bool DoesEntryExistInLmlog(BillingType billingType, long portalID, long userID);

        void WriteToLmlogICAP(long usageCount, LicenseEntryType licType, long wkStationID);

        lmloglist GetUnprocessedCountForLicenseTypeICAP(LicenseEntryType licType);

        bool InsertEisexternalAuth(eisexternalauth eisExternalAuth);

        long UpdateExistingAuth(eisexternalauth eisExternalAuth);

        /// <summary>
        /// Generic insert for any Meldanix.Data.DataObject subtype that has a parameterless
        /// constructor, as the new() constraint requires.
        /// </summary>
        bool InsertObject<T>(T dataObject) where T : Meldanix.Data.DataObject, new();
    }
}
