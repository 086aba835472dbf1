/*
 * Reads and writes three tables through one wrapped DatabaseContext: a userxsqxitmtyp link row
 * keyed by user, queue, item type and context type, and the userxsqxitmtypkwpos and
 * userxsqxitmtypeuf rows that hang off it by USERXSQXITMTYPNUM. Each public method either runs one
 * of the static prebuilt queries or builds an update query on the spot. The method's arguments
 * fill that query's Value placeholders in the order the placeholders appear. The child-row methods
 * take the link's USERXSQXITMTYPNUM as positionLinkID, so the link must be found or saved before
 * its children can be reached.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Holds no state beyond the database context, so all results come straight from the database
    /// on each call.
    /// </summary>
    public class KeywordScanPositionContext : IKeywordScanPositionContext
    {
        /// <summary>
        /// Internal, so code outside the assembly gets instances only through the Create overloads.
        /// </summary>
        internal KeywordScanPositionContext(DatabaseContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// Each call opens a new DatabaseContext for the named data source, so two instances built
        /// this way do not share a context.
        /// </summary>
        public static IKeywordScanPositionContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IKeywordScanPositionContext Create(DatabaseContext context)
        {
            return new KeywordScanPositionContext(context);
        }

        /// <summary>
        /// Returns the joined rows as AggregateDataObject so callers can read columns from both the
        /// position table and the link table. An empty sequence means no link matches all four
        /// keys.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetKeywordScanPositions(long userNum, long queueNum, long itemTypeNum, long contextType)
        {
            return _context.Execute(_getKeywordPositionsQuery, userNum, queueNum, itemTypeNum, contextType);
        }

        public userxsqxitmtyp GetKeywordScanPositionLink(long userNum, long queueNum, long itemTypeNum, long contextType)
        {
            // Converts each matching row to userxsqxitmtyp and keeps the first one, or null when
            // no link matches.
            return _context.Execute(_getKeywordScanPositionLink, userNum, queueNum, itemTypeNum, contextType).Select(x => x.GetDataObject<userxsqxitmtyp>()).FirstOrDefault();
        }

        public void SaveKeywordScanPositionLink(userxsqxitmtyp positionLink)
        {
            _context.Insert(positionLink, false);
        }

        /// <summary>
        /// The count query yields a single row, and the count is read back from the column it was
        /// computed over. For example, a result of 0 means no position row exists yet for this link
        /// and key type.
        /// </summary>
        public long GetKeywordScanPositionCount(long positionLinkID, long keyTypeNum)
        {
            return _context.Execute(_getKeywordScanPositionCount, positionLinkID, keyTypeNum).FirstOrDefault().GetSqlCount(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM).Value;
        }

        public long UpdateKeywordScanPosition(userxsqxitmtypkwpos userXsqxitmTypkwpos)
        {
            // Built per call rather than stored, because Set.DataObject binds this particular
            // object's values.
            IModifierQuery query = Update<userxsqxitmtypkwpos>
                .Set.DataObject(userXsqxitmTypkwpos).Where.Column(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM).Equals.Value
                .And.Column(userxsqxitmtypkwpos.Columns.KEYTYPENUM).Equals.Value
                .EndQuery;

            // Arguments follow the order of the Where placeholders: link number first, then key
            // type.
            return _context.Execute(query, userXsqxitmTypkwpos.userxsqxitmtypnum, userXsqxitmTypkwpos.keytypenum);
        }

        public bool InsertKeywordScanPosition(userxsqxitmtypkwpos userXsqxitmTypkwpos)
        {
            return _context.Insert(userXsqxitmTypkwpos, false);            
        }

        /// <summary>
        /// Deletes only the rows for one key type and leaves the link's other positions in place.
        /// </summary>
        public long RemoveKeywordScanPosition(long positionLinkID, long keyTypeNum)
        {
            return _context.Execute(_removeKeywordScanPosition, positionLinkID, keyTypeNum);
        }

        public long RemovePositionLink(long positionLinkID)
        {
            return _context.Execute(_removePositionLink, positionLinkID);
        }

        /// <summary>
        /// Counts every position row for the link, whatever its key type. This tells whether the
        /// link still has any userxsqxitmtypkwpos children.
        /// </summary>
        public long CheckPositionLinkCount(long positionLinkID)
        {
            return _context.Execute(_checkPositionLinkCount, positionLinkID).FirstOrDefault().GetSqlCount(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM).Value;
        }

		/// <summary>
		/// Returns the first joined row, or null when no link matches the four keys.
		/// </summary>
		public AggregateDataObject GetUFKeywordPosition(long userNum, long queueNum, long itemTypeNum, long contextType)
		{			
			return _context.Execute(_getUFKeywordPositionQuery, userNum, queueNum, itemTypeNum, contextType).FirstOrDefault();
		}
        public bool InsertUFKeywordPosition(userxsqxitmtypeuf userXsqxitmTypeuf)
        {
            return _context.Insert(userXsqxitmTypeuf, false);
        }

        public long UpdateUFKeywordPosition(userxsqxitmtypeuf userXsqxitmTypeuf)
        {
            IModifierQuery query = Update<userxsqxitmtypeuf>
                .Set.DataObject(userXsqxitmTypeuf).Where.Column(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM).Equals.Value
                .EndQuery;

            // The only Where placeholder is the link number, so every userxsqxitmtypeuf row under
            // that link receives the object's values.
            return _context.Execute(query, userXsqxitmTypeuf.userxsqxitmtypnum);
        }

        public long CheckUFKeywordPositionCount(long positionLink)
        {
            // Counts userxsqxitmtypeuf rows for one link and reads the value the same way as the
            // position-count methods.
            return _context.Execute(_checkUFKeywordPositionCount, positionLink).FirstOrDefault().GetSqlCount(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM).Value;
        }

        public long DeleteUFKeywordPosition(long positionLinkID, long formNum)
        {
            // Narrows the delete to one UFFORMNUM under the link.
            return _context.Execute(_deleteUFKeywordPosition, positionLinkID, formNum);
        }

        /// <summary>
        /// Runs _removeUFKeywordPosition, which deletes from userxsqxitmtyp itself. It matches both
        /// the link number and the context type.
        /// </summary>
        public long RemoveUFKeywordPosition(long positionLinkID, long contextType)
        {
            return _context.Execute(_removeUFKeywordPosition, positionLinkID, contextType);
        }

        /// <summary>
        /// The static queries are built once, when the class is first used. Each unfilled Value is
        /// a placeholder that is filled per call, in textual order, from the arguments passed to
        /// Execute.
        /// </summary>
        private static IQuery _getKeywordPositionsQuery =
            Select.From<userxsqxitmtypkwpos>()
            .InnerJoin<userxsqxitmtyp>().On.Column(userxsqxitmtyp.Columns.USERXSQXITMTYPNUM).Equals.Column(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM)
            .Where.Column(userxsqxitmtyp.Columns.USERNUM).Equals.Value
            .And.Column(userxsqxitmtyp.Columns.QUEUENUM).Equals.Value
            .And.Column(userxsqxitmtyp.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(userxsqxitmtyp.Columns.CONTEXTTYPE).Equals.Value
            .EndQuery;

		/// <summary>
		/// Same four link keys as _getKeywordPositionsQuery, but joins the userxsqxitmtypeuf table.
		/// </summary>
		private static IQuery _getUFKeywordPositionQuery =
			Select.From<userxsqxitmtypeuf>()
			.InnerJoin<userxsqxitmtyp>().On.Column(userxsqxitmtyp.Columns.USERXSQXITMTYPNUM).Equals.Column(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM)
			.Where.Column(userxsqxitmtyp.Columns.USERNUM).Equals.Value
			.And.Column(userxsqxitmtyp.Columns.QUEUENUM).Equals.Value
			.And.Column(userxsqxitmtyp.Columns.ITEMTYPENUM).Equals.Value
			.And.Column(userxsqxitmtyp.Columns.CONTEXTTYPE).Equals.Value			
			.EndQuery;

		private static IQuery _getKeywordScanPositionLink =
            Select.From<userxsqxitmtyp>()
            .Where.Column(userxsqxitmtyp.Columns.USERNUM).Equals.Value
            .And.Column(userxsqxitmtyp.Columns.QUEUENUM).Equals.Value
            .And.Column(userxsqxitmtyp.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(userxsqxitmtyp.Columns.CONTEXTTYPE).Equals.Value
            .EndQuery;

        private static IQuery _getKeywordScanPositionCount = 
            Select.Columns(FunctionExtensions.SQLCountOf(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM)).From<userxsqxitmtypkwpos>()
            .Where.Column(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM).Equals.Value
            .And.Column(userxsqxitmtypkwpos.Columns.KEYTYPENUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _removeKeywordScanPosition =
            Delete<userxsqxitmtypkwpos>.Where
            .Column(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM).Equals.Value
            .And.Column(userxsqxitmtypkwpos.Columns.KEYTYPENUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _removePositionLink =
            Delete<userxsqxitmtyp>.Where
            .Column(userxsqxitmtyp.Columns.USERXSQXITMTYPNUM).Equals.Value
            .EndQuery;

        private static IQuery _checkPositionLinkCount =
            Select.Columns(FunctionExtensions.SQLCountOf(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM)).From<userxsqxitmtypkwpos>()
            .Where.Column(userxsqxitmtypkwpos.Columns.USERXSQXITMTYPNUM).Equals.Value
            .EndQuery;

        private static IQuery _checkUFKeywordPositionCount =
            Select.Columns(FunctionExtensions.SQLCountOf(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM)).From<userxsqxitmtypeuf>()
            .Where.Column(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteUFKeywordPosition =
            Delete<userxsqxitmtypeuf>.Where
            .Column(userxsqxitmtypeuf.Columns.USERXSQXITMTYPNUM).Equals.Value
            .And.Column(userxsqxitmtypeuf.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _removeUFKeywordPosition =
            Delete<userxsqxitmtyp>.Where
            .Column(userxsqxitmtyp.Columns.USERXSQXITMTYPNUM).Equals.Value
            .And.Column(userxsqxitmtyp.Columns.CONTEXTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Shared by every method. It is set only in the constructor and never replaced afterward.
        /// </summary>
        private DatabaseContext _context;
    }
}
