/*
 * Reads statement recipients, recipient distribution links, statement types, process classes,
 * their link rows and statement formats from one DatabaseContext, and writes back a single
 * recipient. Each read pairs a query built once in a static field with the argument that fills its
 * Value slot, then maps every returned row to its data object through GetDataObject. Lookups by
 * key collapse the rows to the first one, while list reads hand back the projected sequence.
 * Instances come only from the two Create methods: the string overload builds a fresh
 * DatabaseContext and passes it to the other.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using FenteLor;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    public class StatementContext: IStatementContext
    {   

        #region Shared Queries
        /// <summary>
        /// Each shared query is built once for the type and used by every instance; a query ending
        /// in Equals.Value leaves one slot, and the argument passed to Execute fills it, so each of
        /// these takes exactly one value.
        /// </summary>
        private static IQuery _getStmtRecipientByIDQuery = Select.From<stmtrecipient>()
            .Where.Column(stmtrecipient.Columns.RECIPIENTNUM).Equals.Value
            .EndQuery;

        private static IQuery _getRecipientxDistByIDQuery = Select.From<recipientxdist>()
            .Where.Column(recipientxdist.Columns.RECIPIENTNUM).Equals.Value
            .EndQuery;

        private static IQuery _getStatementByIDQuery = Select.From<statementtype>()
            .Where.Column(statementtype.Columns.STATEMENTNUM).Equals.Value
            .EndQuery;

        private static IQuery _getProcessClassByIDQuery = Select.From<processclass>()
            .Where.Column(processclass.Columns.PROCESSCLASSNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters by institution and returns the highest process class number first; the
        /// unfiltered query below uses the same ordering.
        /// </summary>
        private static IQuery _getAllProccessClassesByInstitutionQuery = Select.From<processclass>()
            .Where.Column(processclass.Columns.INSTITUTION).Equals.Value
            .OrderDescendingBy.Column(processclass.Columns.PROCESSCLASSNUM)
            .EndQuery;

        private static IQuery _getAllProccessClassesQuery = Select.From<processclass>()
                                                            .OrderDescendingBy.Column(processclass.Columns.PROCESSCLASSNUM)
                                                            .EndQuery;
        private static IQuery _getAllProccessClassxItsQuery = Select.From<processclassxit>()
                                                            .OrderDescendingBy.Column(processclassxit.Columns.PROCESSCLASSNUM)
                                                            .EndQuery;
        private static IQuery _getAllStmtFormatsQuery = Select.From<stmtformat>()
                                                       .OrderDescendingBy.Column(stmtformat.Columns.STMTFORMATNUM)
                                                       .EndQuery;

        private static IQuery _getAllStmtRecipientByInstitutionQuery = Select.From<stmtrecipient>()
            .Where.Column(stmtrecipient.Columns.INSTITUTION).Equals.Value
            .OrderDescendingBy.Column(stmtrecipient.Columns.RECIPIENTNUM)
            .EndQuery;

        private static IQuery _getAllStmtRecipientQuery = Select.From<stmtrecipient>()
                                                       .OrderDescendingBy.Column(stmtrecipient.Columns.RECIPIENTNUM)
                                                       .EndQuery;

        /// <summary>
        /// Unlike the other list queries, this one sorts ascending, so rows for the lowest
        /// recipient number come first.
        /// </summary>
        private static IQuery _getAllRecipientxDistQuery = Select.From<recipientxdist>()
                                                       .OrderAscendingBy.Column(recipientxdist.Columns.RECIPIENTNUM)
                                                       .EndQuery;
        #endregion

        /// <summary>
        /// Set once at construction and never replaced, so every query of this instance runs
        /// against the same data source.
        /// </summary>
        private DatabaseContext _context;

        internal StatementContext(DatabaseContext context)
        {
            _context = context;
        }  
        
        public static IStatementContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IStatementContext Create(DatabaseContext context)
        {
            return new StatementContext(context);
        }
        /// <summary>
        /// Takes the first mapped row, or the default of stmtrecipient when no row has this
        /// recipient number; the statement type and process class lookups below follow the same
        /// pattern.
        /// </summary>
        public stmtrecipient GetStmtRecipientByIDQuery(long id)
        {
            return _context.Execute(_getStmtRecipientByIDQuery, id).Select(x=>x.GetDataObject<stmtrecipient>()).FirstOrDefault();
        }

        /// <summary>
        /// Returns every link row for the recipient number rather than just one, and maps each row
        /// as the sequence is enumerated.
        /// </summary>
        public IEnumerable<recipientxdist> GetRecipientxDistByIDQuery(long id)
        {
            return _context.Execute(_getRecipientxDistByIDQuery, id)
                           .Select(x => x.GetDataObject<recipientxdist>());
        }
        public statementtype GetStatementByIDQuery(long id)
        {
            return _context.Execute(_getStatementByIDQuery, id).Select(x => x.GetDataObject<statementtype>()).FirstOrDefault();
        }
        public processclass GetProcessClassByIDQuery(long id)
        {
            return _context.Execute(_getProcessClassByIDQuery, id).Select(x => x.GetDataObject<processclass>()).FirstOrDefault();
        }
        /// <summary>
        /// The nullable institution value is passed straight through as the Where value.
        /// </summary>
        public IEnumerable<processclass> GetAllProccessClassesByInstitutionQuery(long? institutionID)
        {
            return _context.Execute(_getAllProccessClassesByInstitutionQuery, institutionID)
                .Select(x => x.GetDataObject<processclass>());
        }
        public IEnumerable<processclass> GetAllProccessClassesQuery()
        {
            return _context.Execute(_getAllProccessClassesQuery)
                .Select(x => x.GetDataObject<processclass>());
        }
        public IEnumerable<processclassxit> GetAllProccessClassxItsQuery()
        {
            return _context.Execute(_getAllProccessClassxItsQuery)
                .Select(x => x.GetDataObject<processclassxit>());
        }

        public IEnumerable<stmtformat> GetAllStmtFormatsQuery()
        {
            return _context.Execute(_getAllStmtFormatsQuery)
                .Select(x => x.GetDataObject<stmtformat>());
        }
        public IEnumerable<stmtrecipient> GetAllStmtRecipientByInstitutionQuery(long? institutionID)
        {
            return _context.Execute(_getAllStmtRecipientByInstitutionQuery, institutionID)
                .Select(x => x.GetDataObject<stmtrecipient>());
        }

        public IEnumerable<stmtrecipient> GetAllStmtRecipientQuery()
        {
            return _context.Execute(_getAllStmtRecipientQuery)
                .Select(x => x.GetDataObject<stmtrecipient>());
        }

        public IEnumerable<recipientxdist> GetAllRecipientxDistQuery()
        {
            return _context.Execute(_getAllRecipientxDistQuery)
                .Select(x => x.GetDataObject<recipientxdist>());
        }

        /// <summary>
        /// Builds the update on each call because the Set clause takes its values from this
        /// particular object; the recipientnum of that same object fills the Where slot, so the row
        /// changed is the one whose recipient number matches the object's own.
        /// </summary>
        public long UpdateStatementRecipientQuery(stmtrecipient statementRecipient)
        {
            var update = Update<stmtrecipient>.Set.DataObject(statementRecipient)
                                              .Where.Column(stmtrecipient.Columns.RECIPIENTNUM)
                                              .Equals.Value
                                              .EndQuery;
            return _context.Execute(update, statementRecipient.recipientnum);

        }
    }
}
