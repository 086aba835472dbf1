/*
 * Loads the reverse keyset lookup setup (configurations, exclusions, keyset columns and context
 * exclusions) and reads, inserts or deletes a user's saved screen entry in userenvscreen. The
 * three queue-filtered reads leave out queues 1 and 2, the two named constants. They sort rows so
 * that entries of one queue and keyset arrive together in sequence order. All queries are static
 * fields built once, and each method runs one through the wrapped DatabaseContext and maps rows to
 * data objects.
 */
using System.Linq;
using System.Collections.Generic;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using static Meldanix.Data.StaticQuery.Select;
using static Meldanix.Data.Update<FenteLor.userenvscreen>;
using static Meldanix.Data.Delete<FenteLor.userenvscreen>;

namespace Meldanix.Core.Infrastructure
{
	public class ReverseKeysetLookupContext : IReverseKeysetLookupContext
	{
		private const int CENTRICITY_INTEGRATION_QUEUE = 1;
		private const int CENTRICITY_INDEXING_FIELD_QUEUE = 2;

		/// <summary>
		/// Both placeholders are NotEquals joined by And, so a row is kept only if its queue is
		/// neither value. The order in which callers pass the two constants does not matter.
		/// </summary>
		private static IQuery _getConfigurationsQuery = From<sqlookupconfig>()
				.Where.Column(sqlookupconfig.Columns.QUEUENUM).NotEquals.Value.And
						.Column(sqlookupconfig.Columns.QUEUENUM).NotEquals.Value
				.OrderAscendingBy.Column(sqlookupconfig.Columns.QUEUENUM)
				.OrderAscendingBy.Column(sqlookupconfig.Columns.KEYSETNUM1)
				.OrderAscendingBy.Column(sqlookupconfig.Columns.SEQNUM)
				.EndQuery;
			
		private static IQuery _getExclusionQuery = From<sqlookupexclude>()
				.Where.Column(sqlookupexclude.Columns.QUEUENUM).NotEquals.Value.And
						.Column(sqlookupexclude.Columns.QUEUENUM).NotEquals.Value
				.OrderAscendingBy.Column(sqlookupexclude.Columns.QUEUENUM)
				.OrderAscendingBy.Column(sqlookupexclude.Columns.KEYSETNUM)
				.OrderAscendingBy.Column(sqlookupexclude.Columns.PARENTSEQNUM)
				.EndQuery;

		private static IQuery _getKeysetColumnsQuery = From<sqlookupcolumns>()
				.Where.Column(sqlookupcolumns.Columns.QUEUENUM).NotEquals.Value.And
						.Column(sqlookupcolumns.Columns.QUEUENUM).NotEquals.Value
				.OrderAscendingBy.Column(sqlookupcolumns.Columns.QUEUENUM)
				.OrderAscendingBy.Column(sqlookupcolumns.Columns.KEYSETNUM)
				.OrderAscendingBy.Column(sqlookupcolumns.Columns.PARENTSEQNUM)
				.OrderAscendingBy.Column(sqlookupcolumns.Columns.SEQNUM)
				.EndQuery;
			
		/// <summary>
		/// Unlike the three queries above, this one is not filtered by queue: every row is
		/// returned, ordered by keyset then parent sequence.
		/// </summary>
		private static IQuery _getContextExclusionQuery = From<sqlookupctxexclude>()
				.OrderAscendingBy.Column(sqlookupctxexclude.Columns.KEYSETNUM1)
				.OrderAscendingBy.Column(sqlookupctxexclude.Columns.PARENTSEQNUM)
				.EndQuery;
			
		/// <summary>
		/// One row is identified by screen name, ITEMNUM and USERNUM. The delete below uses the
		/// same three filters, so it removes what this query finds.
		/// </summary>
		private static IQuery _getScreenInfoQuery = From<userenvscreen>()
				.Where.Column(userenvscreen.Columns.ENVSCRNAME).Equals.Value.And
						.Column(userenvscreen.Columns.ITEMNUM).Equals.Value.And
						.Column(userenvscreen.Columns.USERNUM).Equals.Value
				.EndQuery;
			
		public static IModifierQuery _deleteReverseKeysetLookupInfoQuery = Delete<userenvscreen>.Where
				.Column(userenvscreen.Columns.ENVSCRNAME).Equals.Value.And
				.Column(userenvscreen.Columns.ITEMNUM).Equals.Value.And
				.Column(userenvscreen.Columns.USERNUM).Equals.Value
				.EndQuery;

		private DatabaseContext _context;

		/// <summary>
		/// The constructor is internal, so outside this assembly instances come from Create.
		/// </summary>
		internal ReverseKeysetLookupContext(DatabaseContext context)
		{
			_context = context;
		}

		public static IReverseKeysetLookupContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static IReverseKeysetLookupContext Create(DatabaseContext context)
		{
			return new ReverseKeysetLookupContext(context);
		}

		public IEnumerable<sqlookupconfig> GetConfigurationsQuery()
		{
			return _context
					.Execute(_getConfigurationsQuery, CENTRICITY_INDEXING_FIELD_QUEUE, CENTRICITY_INTEGRATION_QUEUE)
					.Select(x => x.GetDataObject<sqlookupconfig>());
		}

		public IEnumerable<sqlookupexclude> GetExclusionQuery()
		{
			return _context
					.Execute(_getExclusionQuery, CENTRICITY_INDEXING_FIELD_QUEUE, CENTRICITY_INTEGRATION_QUEUE)
					.Select(x => x.GetDataObject<sqlookupexclude>());
		}

		public IEnumerable<sqlookupcolumns> GetKeysetColumnsQuery()
		{
			return _context
					.Execute(_getKeysetColumnsQuery, CENTRICITY_INDEXING_FIELD_QUEUE, CENTRICITY_INTEGRATION_QUEUE)
					.Select(x => x.GetDataObject<sqlookupcolumns>());
		}

		public IEnumerable<sqlookupctxexclude> GetContextExclusionQuery()
		{
			return _context
					.Execute(_getContextExclusionQuery)
					.Select(x => x.GetDataObject<sqlookupctxexclude>());
		}

		/// <summary>
		/// WorkstationID is bound to the ITEMNUM column and UserId to USERNUM. Returns the type's
		/// default when no row matches.
		/// </summary>
		public userenvscreen GetScreenInfoQuery(string evrscrname, long WorkstationID, long UserId)
		{
			return _context
					.Execute(_getScreenInfoQuery, evrscrname, WorkstationID, UserId)
					.Select(x => x.GetDataObject<userenvscreen>())
					.FirstOrDefault();
		}

		public long DeleteReverseKeysetLookupInfoQuery(string evrscrname, long WorkstationID, long UserId)
		{
			return _context.Execute(_deleteReverseKeysetLookupInfoQuery, evrscrname, WorkstationID, UserId);
		}

		/// <summary>
		/// Inserts without looking up an existing row for the same screen, item and user.
		/// </summary>
		public bool InsertReverseKeysetLookupInfoQuery(userenvscreen userEnvScreen)
		{
			return _context.Insert<userenvscreen>(userEnvScreen);
		}
	}
}
