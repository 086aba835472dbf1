/*
 * Reads object history rows from a named data source and wraps each one in an ObjectHistory. Each
 * public method checks the data source name and runs one of the prebuilt queries, all of which
 * sort by highest TRANSACTIONID first. Every resulting row goes through createObjectHistory, which
 * attaches the data source name, the data object helper and the localized strings. Lists come back
 * through the inherited command data access. The single-item lookup opens its own database context
 * and returns null when no row matches.
 */
using System.Linq;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.DataAccess
{
	internal class ObjectHistoryDataAccess : DataAccessBase<rmobjecthistory>, IObjectHistoryDataAccess
	{
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly ICoreAbsStrings _coreAbsStrings;
		#region Query Declarations
		/// <summary>
		/// Has no filter and is used when objectId is zero, so it returns every history row,
		/// highest TRANSACTIONID first.
		/// </summary>
		private IQuery _querywithObjectIdIsZero = Select.From<rmobjecthistory>()
			.OrderDescendingBy.Column(rmobjecthistory.Columns.TRANSACTIONID)
			.EndQuery;
		/// <summary>
		/// Has one Value slot, which is bound to objectId.
		/// </summary>
		private IQuery _querywithObjectIdIsNotZero = Select.From<rmobjecthistory>()
			.Where.Column(rmobjecthistory.Columns.OBJECTID)
				.Equals.Value
			.OrderDescendingBy.Column(rmobjecthistory.Columns.TRANSACTIONID)
			.EndQuery;
		/// <summary>
		/// Has two Value slots, filled in order with objectId and then classId.
		/// </summary>
		private IQuery _queryGetHistoryFor = Select.From<rmobjecthistory>()
			.Where.Column(rmobjecthistory.Columns.OBJECTID)
				.Equals.Value
			.And.Column(rmobjecthistory.Columns.CLASSID)
				.Equals.Value
			.OrderDescendingBy.Column(rmobjecthistory.Columns.TRANSACTIONID)
			.EndQuery;
		/// <summary>
		/// Its slots take the transaction id and then the attribute id, and the caller keeps only
		/// the first row.
		/// </summary>
		private IQuery _queryGetHistoryItemFor = Select.From<rmobjecthistory>()
			.Where.Column(rmobjecthistory.Columns.TRANSACTIONID)
				.Equals.Value
			.And.Column(rmobjecthistory.Columns.ATTRIBUTEID)
				.Equals.Value
			.OrderDescendingBy.Column(rmobjecthistory.Columns.TRANSACTIONID)
			.EndQuery;
		/// <summary>
		/// Has the same shape as _querywithObjectIdIsZero but is a separate instance used only by
		/// GetAllHistoryItems.
		/// </summary>
		private IQuery _queryGetAllHistoryItems = Select.From<rmobjecthistory>()
			.OrderDescendingBy.Column(rmobjecthistory.Columns.TRANSACTIONID)
			.EndQuery;
		#endregion

		#region CTOR
		/// <summary>
		/// Both the helper and the strings must be non-null, because every history object built
		/// here receives them.
		/// </summary>
		public ObjectHistoryDataAccess(IDataObjectHelper dataObjectHelper, IDBCommandDataAccess dbCommandDataAccess, ICoreAbsStrings strings)
			: base(dbCommandDataAccess)
		{
			Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			Common.Guard.VerifyArgumentNotNull(strings, nameof(strings));
			_dataObjectHelper = dataObjectHelper;
			_coreAbsStrings = strings;
		}
		#endregion

		#region ObjectHistoryDataAccess Functions
		public ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId)
		{
			Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			// Zero means "no object filter". For example, GetHistoryFor("ds", 0) returns all rows,
			// while GetHistoryFor("ds", 42) returns only rows whose OBJECTID is 42.
			if (objectId == 0)
			{
				return DBCommandDataAccess.GetDataObjects(
					dataSourceName,
					_querywithObjectIdIsZero,
					(aggObj) => createObjectHistory(dataSourceName, aggObj));
			}

			return DBCommandDataAccess.GetDataObjects(
					dataSourceName,
					_querywithObjectIdIsNotZero,
					(aggObj) => createObjectHistory(dataSourceName, aggObj),
					objectId);
		}

		/// <summary>
		/// Unlike the two-argument overload, this one has no special case for an objectId of zero.
		/// Zero is matched literally against OBJECTID, together with classId.
		/// </summary>
		public ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId, long classId)
		{
			Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return DBCommandDataAccess.GetDataObjects(
					dataSourceName,
					_queryGetHistoryFor,
					(aggObj) => createObjectHistory(dataSourceName, aggObj),
					objectId, classId);
		}

		public IObjectHistory GetHistoryItemFor(string dataSourceName, long transactionId, long attributeId) {
			Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			// Opens a fresh context for each call instead of going through GetDataObjects, because
			// only one row is wanted.
			var dbContext = GetNewDatabaseContext(dataSourceName);
			// FirstOrDefault gives null when no row matches. If several rows match, the first one
			// in query order is used.
			AggregateDataObject aggObj = dbContext
				.Execute(_queryGetHistoryItemFor, transactionId, attributeId)
				.FirstOrDefault();
			if(aggObj != null) {
				return createObjectHistory(dataSourceName, aggObj);
			}
			else {
				return null;
			}
		}

		public ICoreObjectList<IObjectHistory> GetAllHistoryItems(string dataSourceName)
		{
			Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return DBCommandDataAccess.GetDataObjects(
					dataSourceName,
					_queryGetAllHistoryItems,
					(aggObj) => createObjectHistory(dataSourceName, aggObj));
		}
		#endregion ObjectHistoryDataAccess Functions

		#region Private Funcs
		/// <summary>
		/// Shared factory for all the lookups; it pulls the rmobjecthistory data object out of the
		/// aggregate row.
		/// </summary>
		private IObjectHistory createObjectHistory(string dataSourceName, AggregateDataObject aggObj)
		{
			return new ObjectHistory(dataSourceName, aggObj.GetDataObject<rmobjecthistory>(), _dataObjectHelper, _coreAbsStrings);
		}
		#endregion
	}
}
