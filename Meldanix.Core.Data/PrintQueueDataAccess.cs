using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Logging;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Data access class for print queues.
	/// </summary>
	internal class PrintQueueDataAccess : DataAccessBase, IPrintQueueDataAccess
	{
		#region FIELDS

		private string _datasourceName = string.Empty;

		/// <summary>
		/// DISTINCT collapses the duplicate rows that appear when a user reaches the same queue
		/// through more than one group.
		/// </summary>
		private static IQuery _getPrintQueuesForUserQuery =
			Select.
			Distinct.
			From<printqueue>().
			InnerJoin<usergprintqueue>().
			On.Column(usergprintqueue.Columns.PQUEUENUM).
			Equals.Column(printqueue.Columns.PQUEUENUM).
			InnerJoin<userxusergroup>().
			On.Column(userxusergroup.Columns.USERGROUPNUM).
			Equals.Column(usergprintqueue.Columns.USERGROUPNUM).
			Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.
			EndQuery;
        
		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the PrintQueueDataAccess class.
		/// </summary>
		internal PrintQueueDataAccess(string datasourceName) 
			: base(datasourceName)
		{
			_datasourceName = datasourceName;
		}

		#endregion

		#region METHODS

		/// <summary>
		/// Gets the print queues for this server.
		/// </summary>
		/// <returns>The list of print queues.</returns>
		public PrintQueueList GetPrintQueues()
		{
			return NewDataOperation().SelectList<PrintQueueList>();
		}
        
		/// <summary>
		/// Gets the print queue access entries for this user based on the group
		/// rights.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <returns>The list of print queues.</returns>
		public PrintQueueList GetPrintQueuesForUser(long userID)
		{
			// The full queue list is loaded once, and each permitted queue ID is looked up in it.
			PrintQueueList all = PrintQueue.GetPrintQueues(_datasourceName);
			PrintQueueList foundQueues = new PrintQueueList();

			foreach (AggregateDataObject aggQueue
				in StaticQueryExt.ExecuteList(_getPrintQueuesForUserQuery, 
					NewDataOperation(), userID))
			{
				PrintQueue queue = all.Find(
					aggQueue.GetDataObject<printqueue>(null).pqueuenum);
				// A queue ID found in the rights tables but missing from the full list is logged
				// and skipped, not returned.
				if (queue == null)
				{
					ErrorViewerWriter.Write(0, string.Format(
						"unable to find print queue with ID {0} for user #{1}",
						aggQueue.GetDataObject<printqueue>(null).pqueuenum,
						userID),
						Microsoft.Extensions.Logging.LogLevel.Error);
				}
				else
				{
					foundQueues.Add(queue);
				}
			}

			// Empty when the user has no group rights to any queue.
			return foundQueues;
		}

		#endregion
	}
}
