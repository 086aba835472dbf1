using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Core.Notifications;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess
{
    /// <summary>
    /// Provides methods for retrieving gets and sets for Cloud Notifications from the Data Source / datagroups cache table.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CloudServerDataAccess : DataAccessBase, ICloudServerDataAccess
    {
        public CloudServerDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        #region DataObjects
        /// <summary>
        /// Gets all data for a cloud server by passing the cloud server PK value.
        /// </summary>
        /// <param name="cloudServerNum">Cloud server number</param>
        /// <returns>CloudServerList</returns>
        public CloudServerList GetCloudServer(long cloudServerNum)
        {
            // A PK lookup, so the list holds at most one server, and it is empty when the number
            // does not exist.
            return _getCloudServer.ExecuteListAs<CloudServerList>(NewDataOperation(), cloudServerNum);
        }

        private static readonly Meldanix.Data.StaticQuery.IQuery _getCloudServers = Select
            .From<cloudserver>()
            .EndQuery;
                
        /// <summary>
        /// Gets a list of all cloud servers
        /// </summary>
        /// <returns>CloudServerList</returns>
        public CloudServerList GetAllCloudServers()
        {
            return _getCloudServers.ExecuteListAs<CloudServerList>(NewDataOperation());
        }
               
        /// <summary>
        /// The single Value placeholder is bound to cloudServerNum.
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _getCloudServer = Select
            .From<cloudserver>()
            .Where.Column(FenteLor.cloudserver.Columns.CLOUDSERVERNUM).Equals.Value
            .EndQuery;     
        
        private static readonly Meldanix.Data.StaticQuery.IQuery _getDGCopyXCloudServers = Select
            .From<dgcopyxcloudserver>()
            .EndQuery;

        /// <summary>
        /// Gets a list of all cloud servers in the dgcopyxcloudserver table
        /// </summary>
        /// <returns>DGCopyXCloudServerList</returns>
        public DGCopyXCloudServerList GetAllDGCopyXCloudServers()
        {
            return _getDGCopyXCloudServers.ExecuteListAs<DGCopyXCloudServerList>(NewDataOperation());
        }

        private static readonly Meldanix.Data.StaticQuery.IQuery _queryReplicationCopies = Select
            .From<dgreplicationcopy>()
            .EndQuery;
        /// <summary>
        /// Gets a list of all dgreplicationcopy in the dgreplicationcopy table
        /// </summary>
        /// <returns>DGReplicationCopyList</returns>
        public DGReplicationCopyList GetAllDGReplicationCopies()
        {
            return _queryReplicationCopies.ExecuteListAs<DGReplicationCopyList>(NewDataOperation());
        }



        /// <summary>
        /// Joins the server to its disk group copy links and then to the physical platters of that
        /// copy. It is filtered by disk group and logical platter, and excludes servers of type
        /// ReplicationFake. Rows come back in DISKSEARCHORDER so callers see servers in search
        /// order.
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _getServersForVolume = Select
            .Columns(physicalplatter.Columns.DISKGROUPNUM, physicalplatter.Columns.PHYSICALPLATTERNUM,
                dgcopyxcloudserver.Columns.CLOUDSERVERNUM, cloudserver.Columns.All)
            .From<cloudserver>()
            .InnerJoin<dgcopyxcloudserver>().On.Column(FenteLor.dgcopyxcloudserver.Columns.CLOUDSERVERNUM)
            .Equals
            .Column(FenteLor.cloudserver.Columns.CLOUDSERVERNUM)
            .InnerJoin<physicalplatter>().On.Column(FenteLor.physicalplatter.Columns.DISKGROUPNUM).Equals
            .Column(dgcopyxcloudserver.Columns.DISKGROUPNUM)
            .And.Column(FenteLor.physicalplatter.Columns.PHYSICALPLATTERNUM).Equals
            .Column(dgcopyxcloudserver.Columns.PHYSICALPLATTERNUM)
            .Where.Column(FenteLor.physicalplatter.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(FenteLor.physicalplatter.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(FenteLor.cloudserver.Columns.CLOUDSERVERTYPE).NotEquals
            .ConstantValue(StorageSystem.ReplicationFake)

            .OrderAscendingBy.Column(FenteLor.physicalplatter.Columns.DISKSEARCHORDER)
            .EndQuery;
        
        /// <summary>
        /// Gets a list of all cloud servers for a volume
        /// </summary>
        /// <returns>CloudServerList</returns>
        public CloudServerList GetServersForVolume(long diskGroupNum, long logicalPlatterNum)
        {
            // Placeholder order is diskGroupNum, then logicalPlatterNum, matching the two Where
            // values.
            IEnumerable<AggregateDataObject> rows =
                _getServersForVolume.ExecuteList(NewDataOperation(), diskGroupNum, logicalPlatterNum);

            CloudServerList servers = new CloudServerList();
            // Only the cloudserver part of each joined row is kept. A server linked through
            // several physical platters of the volume therefore shows up once per platter.
            servers.AddRange(EnumerableUtils.Convert(
                rows,
                ado => new CloudServer(ado.GetDataObject<cloudserver>())));
            return servers;
        }
        
        private static readonly Meldanix.Data.StaticQuery.IQuery _getCloudServerForDiskGroupCopy = Select
            .Columns(
                dgcopyxcloudserver.Columns.CLOUDSERVERNUM,
                cloudserver.Columns.All)
            .From<cloudserver>()
            .InnerJoin<dgcopyxcloudserver>().On.Column(FenteLor.dgcopyxcloudserver.Columns.CLOUDSERVERNUM)
            .Equals.Column(FenteLor.cloudserver.Columns.CLOUDSERVERNUM)
            .Where.Column(dgcopyxcloudserver.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(dgcopyxcloudserver.Columns.PHYSICALPLATTERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets the cloud server for a disk group copy
        /// </summary>
        /// <returns>CloudServer, or null if none is found</returns>
        public CloudServer GetCloudServerForDiskGroupCopy(long diskGroupNum, long physicalPlatterNum)
        {
            AggregateDataObject dataObject = 
                _getCloudServerForDiskGroupCopy.Execute(NewDataOperation(), diskGroupNum, physicalPlatterNum);
            
            // A null result means no dgcopyxcloudserver link exists for this disk group and
            // platter pair.
            if (dataObject is null)
            {
                return null;
            }
            
            // If several servers are linked to the same copy, Execute returns a single row and the
            // others are not returned.
            return new CloudServer(
                dataObject.GetDataObject<cloudserver>());
        }
        
        /// <summary>
        /// Shared by IsReplicationSource and GetReplDestPlatterNums. Both pass the disk group and
        /// the source physical platter in that order.
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _queryReplDestPlatterNums = Select
            .From<dgreplicationcopy>()
            .Where.Column(dgreplicationcopy.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(dgreplicationcopy.Columns.SOURCEPHYSPLATTERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Determines if a platter is a replication source
        /// </summary>
        /// <param name="diskGroupNum">The platter's disk group</param>
        /// <param name="physicalPlatterNum">The physical platter</param>
        /// <returns>true if the platter is a replication source, else false</returns>
        public bool IsReplicationSource(long diskGroupNum, long physicalPlatterNum)
        {
            // Any matching dgreplicationcopy row makes the platter a replication source.
            // No matching rows gives false.
            foreach (dgreplicationcopy item in
                _queryReplDestPlatterNums.ExecuteList<dgreplicationcopy>(NewDataOperation(), diskGroupNum,
                    physicalPlatterNum))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Gets a list of all replication destination PK's
        /// </summary>
        /// <param name="diskGroupNum">Filter: diskgroup PK</param>
        /// <param name="sourcePhysicalPlatterNum">Source platter PK</param>
        /// <returns>List of the PK's of replication destinations.</returns>
        public List<long> GetReplDestPlatterNums(long diskGroupNum, long sourcePhysicalPlatterNum)
        {
            List<long> result = new List<long>();
            // Each dgreplicationcopy row for the source contributes its destination platter
            // number. No rows gives an empty list, never null.
            foreach (dgreplicationcopy item in
                _queryReplDestPlatterNums.ExecuteList<dgreplicationcopy>(NewDataOperation(), diskGroupNum,
                    sourcePhysicalPlatterNum))
            {
                result.Add(item.destphysplatternum);
            }

            return result;
        }

        private static readonly IModifierQuery<cloudserver> _updateCloudServerPassword = Meldanix.Data.Update<cloudserver>.Set
            .Column(FenteLor.cloudserver.Columns.CLOUDPASSWORD).Equals.Value
            .Where.Column(FenteLor.cloudserver.Columns.CLOUDSERVERNUM).Equals.Value
            .EndQuery;
        
        /// <summary>
        /// Updates the rf_cloudserver with a new password.
        /// </summary>
        /// <param name="cloudServerNum">The PK of the server to update.</param>
        /// <param name="password">The encrypted cloud password.</param>
        public void UpdateCloudServerPassword(long cloudServerNum, string password)
        {
            // Arguments go in placeholder order, so the password comes first for the SET value and
            // the server number second for the WHERE value; swapping them would look up the wrong
            // row.
            _updateCloudServerPassword.Execute(NewDataOperation(), password, cloudServerNum);
        }

        #endregion
        
        #region CloudNotifications
        /// <summary>
        /// Sets the cloud notification time for a particular server.
        /// </summary>
        /// <param name="newLastNotificationTime">New server notification time.</param>
        /// <param name="notilistnum">The notification to associate.</param>
        /// <param name="cloudServerNum">The cloud server to set.</param>
        /// <param name="oldLastNotificationTime">The old notification time we expect to we before we change it.</param>
        /// <param name="exists">True if the record exists, false if we have to insert it.</param>
        /// <returns>True if the value was set, false if it is outdated.</returns>
        public bool SetLastCloudNotificationTime(DateTime newLastNotificationTime, long notilistnum,
            long cloudServerNum,
            DateTime oldLastNotificationTime, bool exists)
        {

            // This is an optimistic update. The row changes only if its stored lastnotification
            // still equals oldLastNotificationTime, so if another writer moved it first, nothing
            // is updated and false is returned.
            if (exists)
            {

                var result = _updateLastCloudNotificationTime.Execute(NewDataOperation(),
                    newLastNotificationTime, notilistnum, cloudServerNum, oldLastNotificationTime);

                // Zero rows affected means the row was missing or its time no longer matched the
                // expected old value. Either way the caller gets false and nothing is written.
                return result > 0;

            }
            else
            {
                // When no row exists yet, an insert is attempted. If a concurrent writer inserted
                // the same notification and server pair first, the unique key violation is
                // reported as false, not as an error.
                try
                {
                    cloudnotifxcloudserver noti = new cloudnotifxcloudserver
                    {
                        notilistnum = notilistnum, cloudservernum = cloudServerNum,
                        lastnotification = newLastNotificationTime
                    };

                    return Insert(noti);
                }
                catch (DatabaseException ex)
                {
                    if (ex.ContainsNativeErrorCode(DatabaseExceptionCode.UniqueKeyConstraintViolation))
                    {
                        return false;
                    }

                    // Any database error other than a unique key violation is rethrown with its
                    // original stack.
                    throw;
                }
            }
            
        }

        /// <summary>
        /// Value placeholders are bound in this order: new time, notilistnum, cloudservernum, old
        /// time. SetLastCloudNotificationTime passes its arguments in exactly this order.
        /// </summary>
        private static readonly Meldanix.Data.IModifierQuery<FenteLor.cloudnotifxcloudserver>
            _updateLastCloudNotificationTime =
                Meldanix.Data.Update<cloudnotifxcloudserver>
                    .Set.Column(cloudnotifxcloudserver.Columns.LASTNOTIFICATION).Equals.Value
                    .Where.Column(cloudnotifxcloudserver.Columns.NOTILISTNUM).Equals.Value
                    .And.Column(cloudnotifxcloudserver.Columns.CLOUDSERVERNUM).Equals.Value
                    .And.Column(cloudnotifxcloudserver.Columns.LASTNOTIFICATION).Equals.Value
                    .EndQuery;

        private static readonly Meldanix.Data.StaticQuery.IQuery _getCloudNotifications = Select
            .From<cloudnotification>()
            .EndQuery;
        
        /// <summary>
        /// Gets a list of all cloud notifications
        /// </summary>
        /// <returns>CloudNotificationList</returns>
        public CloudNotificationList GetAllCloudNotifications()
        {
            return _getCloudNotifications.ExecuteListAs<CloudNotificationList>(NewDataOperation());
        }

        private static readonly Meldanix.Data.StaticQuery.IQuery _getNotificationsByProcessScope = Select
            .From<notificationlist>()
            .Where.Column(notificationlist.Columns.PROCESSSCOPE).Equals.Value
            .EndQuery;
        
        /// <summary>
        /// Gets the DG cloud notifications from the notification list.
        /// </summary>
        /// <returns>List of DG notifications</returns>
        public IEnumerable<notificationlist> GetCloudDGNotifications()
        {
            // Returns only the notifications whose process scope is the cloud scope.
            return _getNotificationsByProcessScope
                .ExecuteListAs<DataObjectList<notificationlist>>(NewDataOperation(),
                    NotificationProcessScope.nfProcessScopeCloud);
        }
        
        private static readonly Meldanix.Data.StaticQuery.IQuery _getNotifXServer = Select
            .From<cloudnotifxcloudserver>()
            .Where.Column(cloudnotifxcloudserver.Columns.NOTILISTNUM).Equals.Value
            .And.Column(cloudnotifxcloudserver.Columns.CLOUDSERVERNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Gets a specific notification x cloud server
        /// </summary>
        /// <param name="notilistnum">Filter: notification list num</param>
        /// <param name="cloudServerNum">Filter: cloud server num</param>
        /// <returns>cloudnotifxcloudserver object</returns>
        public cloudnotifxcloudserver GetNotifXServer(long notilistnum, long cloudServerNum)
        {
            // Both keys are matched, so this returns at most one link row.
            return _getNotifXServer.Execute<cloudnotifxcloudserver>(NewDataOperation(), notilistnum, cloudServerNum);
            
        }

#endregion
    }
}
