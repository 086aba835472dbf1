/*
 * Runs the scan-process reads and writes against a DatabaseContext. The tables involved are
 * scanprocessxsq, which links processes to scan queues, and scanprocess, plus a batch count taken
 * from archivedqueuexsp. Most queries are built once as static fields with Value placeholders, and
 * each public method passes its arguments to Execute or ExecuteCount in placeholder order.
 * Single-row reads take the first result or return null. List reads map each result row to a data
 * object. Activation takes two calls: clear ACTIVE for a whole queue first, then set it on one
 * row.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using static Meldanix.Data.FunctionExtensions;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// Context for scan process related queries 
	/// </summary>
	public class ScanProcessContext : IScanProcessContext
	{
		/// <summary>
		/// Database wrapper that every method runs through, set once by the constructor and shared
		/// by all calls.
		/// </summary>
		private DatabaseContext _context;

		/// <summary>
		/// The placeholder takes a scan queue number, and rows come back with the highest
		/// REVISIONNUM first.
		/// </summary>
		private static IQuery _getScanQueueProcessByScanQueueQuery =
			Select.From<scanprocessxsq>()
				.Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value.OrderDescendingBy.Column(scanprocessxsq.Columns.REVISIONNUM).EndQuery;

		/// <summary>
		/// Shared by the count and fetch overloads that take two numbers; arguments bind in order,
		/// the scan queue number and then the scan process row ID.
		/// </summary>
		private static IQuery _getSaveCustomeScanProcessForSelect =
			Select.From<scanprocessxsq>()
				.Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value
				.And.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;


		/// <summary>
		/// Same pattern as the query above, but matching on process name instead of row ID, so the
		/// second argument is a string.
		/// </summary>
		private static IQuery _getSaveCustomeScanProcessForProcessName =
			Select.From<scanprocessxsq>()
				.Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value
				.And.Column(scanprocessxsq.Columns.PROCESSNAME).Equals.Value.EndQuery;
		/// <summary>
		/// Yields one row holding the count of BATCHNUM values for a single scan process row, which
		/// GetBatchesBySpxsqnum reads back.
		/// </summary>
		private static IQuery _getBatchesBySpxsqnumQuery =
			 Select.Columns(archivedqueuexsp.Columns.BATCHNUM.SQLCountOf())
			 .From<archivedqueuexsp>()
			 .Where.Column(archivedqueuexsp.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Sets ACTIVE to 0 on every row of the given queue; UpdateActivateScanProcessActive then
		/// sets one row back to 1.
		/// </summary>
		private static IModifierQuery _updateScanProcessActiveStatusByScanQueueNum =
			Update<scanprocessxsq>.Set
				.Column(scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue(0)
			.Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value.EndQuery;

		/// <summary>
		/// Only the row matching both the queue and the row ID is set active. If the clear above
		/// runs first, at most this one row stays active in the queue.
		/// </summary>
		private static IModifierQuery _updateActivateScanProcessActive =
			Update<scanprocessxsq>.Set
				.Column(scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue(1)
			.Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value
				.And.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Matches on process name alone, so rows with that name are removed from every queue.
		/// </summary>
		private static IModifierQuery _deleteScanQueueProcess =
			Delete<scanprocessxsq>.Where.Column(scanprocessxsq.Columns.PROCESSNAME).Equals.Value.EndQuery;

		/// <summary>
		/// ExecuteCount runs this to count rows with the given process name across all queues.
		/// </summary>
		private static IQuery _selectCountOfCustomScanProcessByName =
			Select.From<scanprocessxsq>()
				.Where.Column(scanprocessxsq.Columns.PROCESSNAME).Equals.Value.EndQuery;

		/// <summary>
		/// The ACTIVE filter leaves a row whose ACTIVE is 1 in place, so only inactive rows are
		/// removed.
		/// </summary>
		private static IModifierQuery _deleteCustomScanProcess =
			Delete<scanprocessxsq>.Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value
				.And.Column(scanprocessxsq.Columns.ACTIVE).NotEquals.ConstantValue(1).EndQuery;

		/// <summary>
		/// Uses the same filter as the delete above, so a lookup here finds exactly the row that
		/// the delete would remove.
		/// </summary>
		private static IQuery _getDeleteCustomScanProcess =
			Select.From<scanprocessxsq>()
				.Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value
				.And.Column(scanprocessxsq.Columns.ACTIVE).NotEquals.ConstantValue(1).EndQuery;

		/// <summary>
		/// Keeps statuses above -2 (for example -1 and 0 pass, -2 does not) and orders rows by
		/// DEFAULTPOSITION, lowest first.
		/// </summary>
		private static IQuery _getAllQueuePropertiesQuery =
			Select.From<scanprocess>()
				.Where.Column(scanprocess.Columns.STATUS).GreaterThan.ConstantValue(-2)
				.OrderAscendingBy.Column(scanprocess.Columns.DEFAULTPOSITION).EndQuery;

		/// <summary>
		/// The In.Values placeholder is filled by an InClauseList of status values.
		/// </summary>
		private static IQuery _getScanProcessByStatusesQuery =
			Select.From<scanprocess>()
				.Where.Column(scanprocess.Columns.STATUS).In.Values.EndQuery;

		/// <summary>
		/// There is no ordering, so if a queue has more than one active row, which one
		/// FirstOrDefault returns is up to the database.
		/// </summary>
		private static IQuery _getActiveProcessByQueueQuery =
			Select.From<scanprocessxsq>()
				.Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value
				.And.Column(scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue(1)
				.EndQuery;

		/// <summary>
		/// Only SCANQUEUENUM is selected, so the returned object carries just that column from the
		/// database.
		/// </summary>
		private static readonly IQuery _getScanQueueIDByScanProcessID =
			Select.Columns(scanprocessxsq.Columns.SCANQUEUENUM).
				From<scanprocessxsq>().
					Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Sorting by revision, highest first, makes FirstOrDefault return the newest active
		/// revision for the ID.
		/// </summary>
		private static readonly IQuery _getActiveScanProcessByID =
			Select.From<scanprocessxsq>().
				Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value
				.And.Column(scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue(1)
				.OrderDescendingBy.Column(scanprocessxsq.Columns.REVISIONNUM).EndQuery;

		private static readonly IQuery _getScanProcessByID =
			Select.From<scanprocessxsq>().
				Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;

		/// <summary>
		/// Reads every row but only the row ID and queue number columns.
		/// </summary>
		private static readonly IQuery _getScanProcessIDsWithQueueIDs =
			Select.Columns(scanprocessxsq.Columns.SCANPROCESSXSQNUM, scanprocessxsq.Columns.SCANQUEUENUM).
				From<scanprocessxsq>().EndQuery;
		/// <summary>
		/// Distinct gives one result per scan queue number that appears in the table.
		/// </summary>
		private static IQuery _getScanQueueNumFromScanProcess = 
			Select.Distinct.Columns(scanprocessxsq.Columns.SCANQUEUENUM).
				From<scanprocessxsq>().EndQuery;

		/// <summary>
		/// Every row with all columns, with no filter or ordering.
		/// </summary>
		static IQuery _getAllScanQueueProcesses =
			Select.From<scanprocessxsq>().EndQuery;

		internal ScanProcessContext(DatabaseContext context)
		{
			_context = context;
		}

		/// <summary>
		/// Creates a scan process context given a data source name.
		/// </summary>
		/// <param name="dataSourceName">
		/// The data source name to look up in the config file.
		/// </param>
		public static IScanProcessContext Create(string dataSourceName)
		{
			// Builds a new DatabaseContext from the name, then delegates to the other overload.
			return Create(new DatabaseContext(dataSourceName));
		}

		/// <summary>
		/// Creates a scan process context given a database context.
		/// </summary>
		/// <param name="context">
		/// The database context to create the requested context from.
		/// </param>
		public static IScanProcessContext Create(DatabaseContext context)
		{
			// The constructor is internal, so code outside the assembly gets instances through
			// these factories.
			return new ScanProcessContext(context);
		}

		# region IScanProcessContext implementation

		/// <inheritdoc />
		public long UpdateScanProcessActiveStatusByScanQueueNum(long scanQueueID)
		{
			// Returns the value Execute reports for the update.
			return _context.Execute(_updateScanProcessActiveStatusByScanQueueNum, scanQueueID);
		}


		/// <inheritdoc />
		public long UpdateActivateScanProcessActive(long scanQueueID, long scanProcessXScanQueueNum)
		{
			// Arguments bind in placeholder order, queue number first and then row ID.
			return _context.Execute(_updateActivateScanProcessActive, scanQueueID, scanProcessXScanQueueNum);
		}
		/// <inheritdoc />
		public long DeleteScanQueueProcess(string processName)
		{
			return _context.Execute(_deleteScanQueueProcess, processName);
		}

		/// <inheritdoc />
		public long SelectCountOfCustomScanProcessByName(string processName)
		{
			return _context.ExecuteCount(_selectCountOfCustomScanProcessByName, processName);
		}

		/// <inheritdoc />
		public scanprocessxsq SelectCustomScanProcessByID(long scanProcessXScanQueueID)
		{
			// Goes through the inactive-only query, so an active row comes back as null, just like
			// a missing one.
			AggregateDataObject dataObject = _context.Execute(_getDeleteCustomScanProcess, scanProcessXScanQueueID).FirstOrDefault();
			return dataObject != null ? dataObject.GetDataObject<scanprocessxsq>() : null;
		}

		/// <inheritdoc />
		public long GetBatchesBySpxsqnum(long scanProcessXScanQueueID)
		{
			// The count query always yields a single row, so First is used and the count's Value
			// is returned.
			return _context.Execute(_getBatchesBySpxsqnumQuery, scanProcessXScanQueueID).First().GetSqlCount(archivedqueuexsp.Columns.BATCHNUM).Value;
		}


		/// <inheritdoc />
		public long DeleteCustomScanProcess(long scanProcessXScanQueueID)
		{
			return _context.Execute(_deleteCustomScanProcess, scanProcessXScanQueueID);
		}

		/// <inheritdoc />
		public bool InsertCustomScanProcess(scanprocessxsq process)
		{
			return _context.Insert(process);
		}

		/// <inheritdoc />
		public long UpdateCustomScanProcessByIDScanIdAndProcessName(scanprocessxsq process, long scanProcessXsqnum, string processName)
		{
			// The query is rebuilt on each call because Set.DataObject embeds the given process.
			// The first argument, scanProcessXsqnum, fills the SCANQUEUENUM placeholder and
			// processName fills PROCESSNAME.
			IModifierQuery query = Update<scanprocessxsq>.Set.DataObject(process)
				.Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value.And.Column(scanprocessxsq.Columns.PROCESSNAME).Equals.Value.EndQuery;

			return _context.Execute(query, scanProcessXsqnum, processName);
		}

		/// <inheritdoc />
		public long UpdateScanProcessByScanIdAndScanProcessID(scanprocessxsq process, long scanQueueNum, long scanProcessXsqnum)
		{
			// Updates only the row matching both the queue number and the row ID, taken in that
			// order.
			IModifierQuery query = Update<scanprocessxsq>.Set.DataObject(process)
				.Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value.And.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;

			return _context.Execute(query, scanQueueNum, scanProcessXsqnum);
		}

		/// <inheritdoc />
		public long UpdateScanProcessByScanId(scanprocessxsq process, long scanProcessXsqnum)
		{
			// Filters on the row ID alone, so the queue the row belongs to plays no part in the
			// match.
			IModifierQuery query = Update<scanprocessxsq>.Set.DataObject(process)
				.Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value.EndQuery;

			return _context.Execute(query, scanProcessXsqnum);
		}

		/// <inheritdoc />
		public long GetCustomScanProcessCount(long scanQuenum, long scanProcessQuenum)
		{
			// Counts with the same query that GetCustomScanProcess fetches with, so a count of 0
			// means that fetch returns null.
			return _context.ExecuteCount(_getSaveCustomeScanProcessForSelect, scanQuenum, scanProcessQuenum);
		}

		/// <inheritdoc />
		public long GetCustomScanProcessCount(long scanQuenum, string processName)
		{
			// Name-based counterpart of the overload above, counting rows for the queue that have
			// the given process name.
			return _context.ExecuteCount(_getSaveCustomeScanProcessForProcessName, scanQuenum, processName);
		}

		/// <inheritdoc />
		public scanprocessxsq GetCustomScanProcess(long scanQuenum, long scanProcessQuenum)
		{
			AggregateDataObject dataObject = _context.Execute(_getSaveCustomeScanProcessForSelect,
				scanQuenum, scanProcessQuenum).FirstOrDefault();
			return dataObject != null ? dataObject.GetDataObject<scanprocessxsq>() : null;
		}

		/// <inheritdoc />
		public scanprocessxsq GetCustomScanProcess(long scanquenum, string processname)
		{
			AggregateDataObject dataObject = _context.Execute(_getSaveCustomeScanProcessForProcessName, scanquenum, processname).FirstOrDefault();
			return dataObject != null ? dataObject.GetDataObject<scanprocessxsq>() : null;
		}

		/// <inheritdoc />
		public IEnumerable<scanprocessxsq> GetScanQueueProcessByScanQueueNum(long scanQuenum)
		{
			// Results keep the query's order, newest revision first.
			return _context.Execute(_getScanQueueProcessByScanQueueQuery, scanQuenum)
				.Select(x => x.GetDataObject<scanprocessxsq>());
		}

		/// <inheritdoc />
		public IEnumerable<scanprocess> GetScanProcess()
		{
			// Returns scanprocess rows above status -2, ordered by default position.
			return _context.Execute(_getAllQueuePropertiesQuery).Select(x => x.GetDataObject<scanprocess>());
		}

		/// <inheritdoc />
		public IEnumerable<scanprocess> GetScanProcessFromStatusIDList(InClauseList statusIDList)
		{
			// Each returned row matched one of the statuses in the list.
			return _context.Execute(_getScanProcessByStatusesQuery, statusIDList).Select(x => x.GetDataObject<scanprocess>());
		}

		/// <inheritdoc />
		public scanprocessxsq GetActiveScanProcessByQueue(long scanQueueID)
		{
			AggregateDataObject dataObject = _context.Execute(_getActiveProcessByQueueQuery, scanQueueID).FirstOrDefault();
			return dataObject != null ? dataObject.GetDataObject<scanprocessxsq>() : null;
		}

		/// <inheritdoc />
		public scanprocessxsq GetScanQueueIDFromScanProcessID(long scanProcessID)
		{
			// Despite returning a whole scanprocessxsq, only its SCANQUEUENUM was read from the
			// database.
			AggregateDataObject dataObject = _context.Execute(_getScanQueueIDByScanProcessID, scanProcessID).FirstOrDefault();
			return dataObject != null ? dataObject.GetDataObject<scanprocessxsq>() : null;
		}

		/// <inheritdoc/>
		public scanprocessxsq GetActiveScanProcessByID(long scanProcessID)
		{
			AggregateDataObject dataObject = _context.Execute(_getActiveScanProcessByID, scanProcessID).FirstOrDefault();
			return dataObject != null ? dataObject.GetDataObject<scanprocessxsq>() : null;
		}

		/// <inheritdoc/>
		public scanprocessxsq GetScanProcessByID(long scanProcessID)
		{
			AggregateDataObject dataObject = _context.Execute(_getScanProcessByID, scanProcessID).FirstOrDefault();
			return dataObject != null ? dataObject.GetDataObject<scanprocessxsq>() : null;
		}

		/// <inheritdoc/>
		public IEnumerable<scanprocessxsq> GetScanProessIDsAndQueueIDs()
		{
			// Each object holds only the row ID and the queue number.
			return _context.Execute(_getScanProcessIDsWithQueueIDs).Select(x => x.GetDataObject<scanprocessxsq>());
		}

		/// <inheritdoc />
		public IEnumerable<scanprocessxsq> GetScanQueueNumFromScanProcess()
		{
			// Returns one object per distinct queue, with only SCANQUEUENUM read.
			return _context.Execute(_getScanQueueNumFromScanProcess).Select(x => x.GetDataObject<scanprocessxsq>());
		}

		/// <inheritdoc />
		public IEnumerable<scanprocessxsq> GetAllScanQueueProcesses()
		{
			// Maps every scanprocessxsq row, with all columns, in the order the database returns
			// them.
			return _context.Execute(_getAllScanQueueProcesses).Select(x => x.GetDataObject<scanprocessxsq>());
		}

		# endregion
	}
}
