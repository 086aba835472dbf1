/*
 * Reads scan queues, either all of them, one by number, or those a user can reach through user
 * groups, and writes scan queue settings back. Reads use static queries shared by every instance.
 * Each update builds its query at call time, sets columns from the given scanqueue object and
 * matches rows on that object's queuenum.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class BatchQueueContext : IBatchQueueContext
    {
        private DatabaseContext _context;

        internal BatchQueueContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IBatchQueueContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IBatchQueueContext Create(DatabaseContext context)
        {
            return new BatchQueueContext(context);
        }
        #region Queries
        private static IQuery _getScanQueueByIDQuery = Select.From<scanqueue>()
           .Where.Column(scanqueue.Columns.QUEUENUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Returns every queue whose number is above the given one, sorted by name; for example,
        /// passing 0 returns all queues numbered 1 and up.
        /// </summary>
        private static IQuery _getAllScanQueuesQuery = Select.From<scanqueue>()
           .Where.Column(scanqueue.Columns.QUEUENUM).GreaterThan.Value
           .OrderAscendingBy.Column(scanqueue.Columns.QUEUENAME)
           .EndQuery;

        /// <summary>
        /// Goes from the user to groups through userxusergroup, then from groups to queues through
        /// usergscanqueue. Distinct turns a queue reachable through several groups into one row,
        /// and only QUEUENUM and QUEUENAME are selected.
        /// </summary>
        private static IQuery _getUserScanQueuesQuery = Select
                 .Distinct.Columns(scanqueue.Columns.QUEUENUM, scanqueue.Columns.QUEUENAME)
                 .From<scanqueue>()
                 .InnerJoin<usergscanqueue>()
                 .On.Column(usergscanqueue.Columns.QUEUENUM)
                 .Equals.Column(scanqueue.Columns.QUEUENUM)
                 .InnerJoin<userxusergroup>()
                 .On.Column(userxusergroup.Columns.USERGROUPNUM)
                 .Equals.Column(usergscanqueue.Columns.USERGROUPNUM)
                 .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                 .OrderAscendingBy.Column(scanqueue.Columns.QUEUENAME)
                 .EndQuery;

        #endregion
        public IEnumerable<scanqueue> GetScanQueues(long queueId)
        {
            return _context.Execute(_getAllScanQueuesQuery, queueId).Select(x => x.GetDataObject<scanqueue>());
        }

        public scanqueue GetScanQueueByID(long scanQueueID)
        {
            // Returns the first row matching the number, or the default when none matches.
            return _context.Execute(_getScanQueueByIDQuery, scanQueueID).Select(x => x.GetDataObject<scanqueue>()).FirstOrDefault();
        }

        public IEnumerable<scanqueue> GetScanQueuesForUser(long id)
        {
            return _context.Execute(_getUserScanQueuesQuery, id).Select(x => x.GetDataObject<scanqueue>());
        }

        public long UpdateSaveAIScanQueueSettings(scanqueue updateSaveAIScanQueueSettings) 
        {
            // Built on each call because the Set clause is bound to this object; the one Value
            // placeholder takes its queuenum, so only that queue's row is targeted.
            IModifierQuery query = Update<scanqueue>.Set.DataObject(updateSaveAIScanQueueSettings).Where.Column(scanqueue.Columns.QUEUENUM).Equals.Value.EndQuery;
            return _context.Execute(query, updateSaveAIScanQueueSettings.queuenum);
        }
        public long UpdateSaveICAPScanQueueSettings(scanqueue updateSaveICAPScanQueueSettings)
        {
            // Same body as the AI settings update; the passed object supplies both the new values
            // and the queue number matched.
            IModifierQuery query = Update<scanqueue>.Set.DataObject(updateSaveICAPScanQueueSettings).Where.Column(scanqueue.Columns.QUEUENUM).Equals.Value.EndQuery;
            return _context.Execute(query, updateSaveICAPScanQueueSettings.queuenum);
        }
        public long UpdateSaveBatchOCRScanQueueSettings(scanqueue updateSaveBatchOCRScanQueueSettings) 
        {
            IModifierQuery query = Update<scanqueue>.Set.DataObject(updateSaveBatchOCRScanQueueSettings).Where.Column(scanqueue.Columns.QUEUENUM).Equals.Value.EndQuery;
            return _context.Execute(query, updateSaveBatchOCRScanQueueSettings.queuenum);
        }
    }
}
