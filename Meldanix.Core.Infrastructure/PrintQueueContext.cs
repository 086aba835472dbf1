using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Database context for print queue dependent operations.
    /// </summary>
    public class PrintQueueContext : IPrintQueueContext
    {
        private static Meldanix.Data.StaticQuery.IQuery _getPrintQueue
            // SELECT *
            // FROM printqueue
            = Meldanix.Data.StaticQuery.Select.From<printqueue>()
          .EndQuery;

        /// <summary>
        /// DISTINCT stops a queue from appearing once per group when the user reaches it through
        /// several groups.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getPrintQueuesForUserQuery
            // SELECT DISTINCT *
            // FROM printqueue
            //  INNER JOIN userGPrintQueue
            //     ON printqueue.pqueuenum = userGPrintQueue.pqueuenum
            //  INNER JOIN userXUserGroup
            //     ON userXUserGroup.userGroupNum = usergPrintQueue.userGroupNum
            // WHERE userXUserGroup.userNum = @p1
            = Meldanix.Data.StaticQuery.Select.Distinct.From<printqueue>()
            .InnerJoin<usergprintqueue>()
                .On.Column(usergprintqueue.Columns.PQUEUENUM).Equals.Column(printqueue.Columns.PQUEUENUM)
            .InnerJoin<userxusergroup>()
                .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergprintqueue.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
          .EndQuery;


        /// <summary>
        /// Held for the life of this object and shared with the creator.
        /// </summary>
        private DatabaseContext _context;

        internal PrintQueueContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create a new PrintQueueContext with the specified data source name
        /// </summary>
        /// <param name="dataSourceName">The data source name to use to connect to the database</param>
        /// <returns>The database context</returns>
        public static IPrintQueueContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Create a new PrintQueueContext context using an existing database context.
        /// </summary>
        /// <param name="context">The existing database context.</param>
        /// <returns>The PrintQueueContext.</returns>
        public static IPrintQueueContext Create(DatabaseContext context)
        {
            return new PrintQueueContext(context);
        }

        /// <summary>
        /// Gets all print queues.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<printqueue> GetPrintQueues()
        {
            // Lists every queue regardless of user rights; use GetPrintQueuesForUser for an
            // access-filtered list.
            return _context.Execute(_getPrintQueue).Select(x => x.GetDataObject<printqueue>());
        }

        /// <summary>
        /// Gets a collection of Print Queue ACL Rights for the specified user ID.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        public IEnumerable<AggregateDataObject> GetPrintQueuesForUser(long userID)
        {
            // The single parameter is the user number; a user in no group with queue rights gets
            // an empty result.
            return _context.Execute(_getPrintQueuesForUserQuery, userID);
        }
    }
}
