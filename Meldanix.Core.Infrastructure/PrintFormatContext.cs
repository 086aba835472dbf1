using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Database context for print format dependent operations.
    /// </summary>
    public class PrintFormatContext : IPrintFormatContext
    {
        /// <summary>
        /// Built once per type and shared by every instance; the single value placeholder takes the
        /// user number, so one row comes back for each group membership that grants a format right.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getPrintFormatAccessForUserQuery
                    // SELECT *
                    // FROM userGrxPrtFormat
                    //      INNER JOIN userXUserGroup
                    //          ON userXUserGroup.userGroupNum = userGrxPrtFormat.userGroupNum
                    // WHERE userXUserGroup.userNum = @p1
                    = Meldanix.Data.StaticQuery.Select.From<usergrxprtformat>()
                    .InnerJoin<userxusergroup>()
                        .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergrxprtformat.Columns.USERGROUPNUM)
                    .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Unfiltered read of the whole print format table; callers get every row whatever the
        /// user's rights.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getPrintFormatsQuery
            // SELECT *
            // FROM printformat
            = Meldanix.Data.StaticQuery.Select.From<printformat>()
          .EndQuery;


        /// <summary>
        /// Shared with whoever passed it to Create, so this class does not own or dispose the
        /// connection.
        /// </summary>
        private DatabaseContext _context;

        internal PrintFormatContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create a new PrintFormatContext with the specified data source name
        /// </summary>
        /// <param name="dataSourceName">The data source name to use to connect to the database</param>
        /// <returns>The database context</returns>
        public static IPrintFormatContext Create(string dataSourceName)
        {
            // Each call opens a fresh database context for the named source; use the other
            // overload to share one.
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Create a new PrintFormatContext context using an existing database context.
        /// </summary>
        /// <param name="context">The existing database context.</param>
        /// <returns>The PrintFormatContext.</returns>
        public static IPrintFormatContext Create(DatabaseContext context)
        {
            return new PrintFormatContext(context);
        }

        /// <summary>
        /// Gets all print formats.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<printformat> GetPrintFormats()
        {
            // The projection is lazy, so the rows are mapped only as the caller enumerates them.
            return _context.Execute(_getPrintFormatsQuery).Select(x => x.GetDataObject<printformat>());
        }

        /// <summary>
        /// Gets a collection of User Group ACL Rights for the specified user ID.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        public IEnumerable<AggregateDataObject> GetPrintFormatAccessForUser(long userID)
        {
            // Rows are returned as joined aggregates rather than typed objects, since they carry
            // columns from both tables.
            return _context.Execute(_getPrintFormatAccessForUserQuery, userID);
        }
    }
}
