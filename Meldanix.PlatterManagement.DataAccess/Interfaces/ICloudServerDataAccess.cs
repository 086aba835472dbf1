/*
 * Declares reads of cloud servers, their links to disk group copies and replication copies, and
 * replication destination platters. It also covers cloud notification bookkeeping and a password
 * update for a single server.
 */
using System;
using System.Collections.Generic;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface ICloudServerDataAccess
    {
        CloudServerList GetCloudServer(long cloudServerNum);
        CloudServerList GetAllCloudServers();
        DGCopyXCloudServerList GetAllDGCopyXCloudServers();
        DGReplicationCopyList GetAllDGReplicationCopies();
        CloudServerList GetServersForVolume(long diskGroupNum, long logicalPlatterNum);
        CloudServer GetCloudServerForDiskGroupCopy(long diskGroupNum, long physicalPlatterNum);
        /// <summary>
        /// Both checks take a disk group and physical platter number. GetReplDestPlatterNums then
        /// lists the destination platter numbers for a given source.
        /// </summary>
        bool IsReplicationSource(long diskGroupNum, long physicalPlatterNum);
        List<long> GetReplDestPlatterNums(long diskGroupNum, long sourcePhysicalPlatterNum);
        void UpdateCloudServerPassword(long cloudServerNum, string password);
        /// <summary>
        /// The caller passes the previously read time and an exists flag along with the new time.
        /// This gives the implementation what it needs to insert or update one notification/server
        /// record, and the bool reports the outcome.
        /// </summary>
        bool SetLastCloudNotificationTime(DateTime newLastNotificationTime, long notilistnum, long cloudServerNum, DateTime oldLastNotificationTime, bool exists);
        CloudNotificationList GetAllCloudNotifications();
        IEnumerable<notificationlist> GetCloudDGNotifications();
        cloudnotifxcloudserver GetNotifXServer(long notilistnum, long cloudServerNum);
    }
}
