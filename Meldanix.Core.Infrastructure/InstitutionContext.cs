/*
 * Reads and rewrites a user's institution assignments, which are stored as userxinstitution link
 * rows. Listing goes through those links with an IN subquery, and counting reads the links
 * directly. Replacing them means deleting all of the user's links and then inserting new ones, and
 * a transaction can be started on the same context for that.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using StaticQuery = Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Data access for Institution Agency Objects
    /// </summary>
    public class InstitutionContext : IInstitutionContext
    {
        #region Fields

        private DatabaseContext _context;
        /// <summary>
        /// The inner select gives the institution numbers linked to the user; the outer select
        /// returns institutions rows whose INSTITUTION is among them, so a user with no links gets
        /// an empty sequence.
        /// </summary>
        private static IQuery _getInstitutionsForUserQuery = StaticQuery.Select
           .From<institutions>()
           .Where.Column(institutions.Columns.INSTITUTION).InQuery(StaticQuery.Select
               .Columns(
                   userxinstitution.Columns.INSTITUTIONNUM)
               .From<userxinstitution>()
               .Where.Column(userxinstitution.Columns.USERNUM).Equals.Value.EndQuery)
           .EndQuery;

        /// <summary>
        /// Counts link rows, not distinct institutions: a user with two links to the same
        /// institution gets a count of 2, while GetInstitutionsForUser lists that institution once.
        /// </summary>
        private static IQuery _getInstitutionsForUserQueryCount = StaticQuery.Select
                .Columns(
                    userxinstitution.Columns.USERNUM.SQLCountOf())
                .From<userxinstitution>()
                .Where.Column(userxinstitution.Columns.USERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes every link row for the given user in one statement.
        /// </summary>
        private static IModifierQuery<userxinstitution> _deleteUserXInstitution = Delete<userxinstitution>
           .Where.Column(userxinstitution.Columns.USERNUM).Equals.Value
           .EndQuery;

        #endregion Fields

        #region Contructors

        internal InstitutionContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IInstitutionContext Create(
            string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Create an empty instance of the Institution Context
        /// </summary>
        /// <param name="context">database context to associate with</param>
        /// <returns>empty context</returns>
        public static IInstitutionContext Create(
            DatabaseContext context)
        {
            return new InstitutionContext(context);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get a collection of Institutions
        /// </summary>
        /// <returns>Enumerable Institution Collection</returns>
        public IEnumerable<institutions> GetInstitutionsForUser(long userID)
        {
            return _context.Execute(_getInstitutionsForUserQuery, userID).Select(x => x.GetDataObject<institutions>());
        }

        /// <summary>
        /// Get count of Institutions
        /// </summary>
        /// <returns>count of institutions assigned to the user</returns>
        public long GetInstitutionsForUserCount(long userID)
        {
            return _context.Execute(_getInstitutionsForUserQueryCount, userID).FirstOrDefault()
              .GetSqlCount(userxinstitution.Columns.USERNUM).Value;
        }

        /// <summary>
        /// Begins a transaction on the same DatabaseContext that the delete and insert methods
        /// below use.
        /// </summary>
        public DatabaseTransaction ObtainDatabaseTransaction()
        {
            return _context.BeginTransaction();
        }

        public void DeleteUserxInstitution(long userID)
        {
            _context.Execute(_deleteUserXInstitution, userID);
        }

        /// <summary>
        /// Adds one link row; the bool that Insert returns is discarded.
        /// </summary>
        public void InsertUserxInstitution(userxinstitution userxInstitution)
        {
            _context.Insert(userxInstitution);
        }
        #endregion

    }
}
