using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary><see cref="codingqueue">Coding Accounts and Coding Coding Accounts</see> used to create lifecycles</summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.CodingFlow">CodingFlow Class</seealso>
	public class CodingQueue : CoreDataObjectContainerSessionBased<codingqueue>, IDataIndexed, IDataIndexedById
	{
		#region Ctor

		/// <summary>Creates an instance of the CodingQueue class</summary>
		public CodingQueue()
		{
		}

		#endregion

		#region MRConstants ID

		/// <summary>Gets or sets the unique ID for the coding queue.</summary>
		public long ID
		{
			get { return dataObject.codingqueuenum; }
			set { dataObject.codingqueuenum = value; }
		}
		#endregion

		#region MRConstants Name

		/// <summary>Gets or sets the name.</summary>
		public string Name
		{
			get { return dataObject.codingqueuename; }
			set { dataObject.codingqueuename = value; }
		}

		#endregion

		#region Distributables Interface

		/// <summary>Returns the default queue</summary>
		/// <param name="session">Session</param>
		/// <returns>The default queue</returns>
		public static CodingQueue GetDefaultQueue(Session session)
		{
			// The default queue has id 100; this returns null when it is missing.
			var queueId = 100L;
			return GetQueue(session, queueId);
		}

		/// <summary>Returns the Queue associated to the given queueID.</summary>
		/// <param name="session">Session</param>
		/// <param name="queueID">Queue ID</param>
		/// <returns>Returns a <see cref="CodingQueue">Queue</see> object, or null if not found</returns>
		public static CodingQueue GetQueue(Session session, long queueID)
		{
			// Each caller gets its own queue over the cached data, holding the caller's session.
			var queue = GetQueues(session.DataSourceName).Find(queueID);
			if (queue != null)
			{
				queue = new CodingQueue { dataObject = queue.dataObject, Session = session };
			}
			return queue;
		}

		private static DatasourceLoader<CodingQueueList> _queuesLoader = new DatasourceLoader<CodingQueueList>(QueuesLoader);

		/// <summary>
		/// Gets all coding queues for the server.
		/// </summary>
		/// <param name="datasource">Data source name.</param>
		/// <returns>A list of the available queues on the server</returns>
		public static CodingQueueList GetQueues(string datasource)
		{
			return CoreUtility.GetDatasourceCollection(datasource, _queuesLoader, CacheKey.MedicalRecordsQueues);
		}

		private static CodingQueueList QueuesLoader(string datasource)
		{
			var dao = new CodingQueueDataAccess(datasource);
			var list = dao.GetQueues();
			// Sorts the list by name, ignoring case, once when it is loaded.
			list.Sort(new CodingQueueComparer());
			return list;
		}

		/// <summary>
		/// Returns a list of coding queues tied to a lifecycle
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="lifecycleID">Lifecycle ID</param>
		/// <returns>List of queues</returns>
		public static CodingQueueList GetQueuesForLifecycle(Session session, long lifecycleID)
		{
			var dao = new CodingQueueDataAccess(session);
			return dao.GetQueuesForLifecycle(lifecycleID);
		}

		private static SessionLoader<CodingQueueList> _loadQueuesForSession = new SessionLoader<CodingQueueList>(LoadQueuesForSession);
		/// <summary>
		/// Loads the queues assigned to the session's user; the result is cached per session.
		/// </summary>
		private static CodingQueueList LoadQueuesForSession(Session session)
		{
			var dao = new CodingQueueDataAccess(session);
			return dao.GetQueuesForUser(session.User.ID);
		}

		/// <summary>Returns the Queues associated with the users</summary>
		/// <param name="session">A logged in <see cref="Session"/> object.</param>
		/// <returns>Returns a <see cref="CodingQueueList">Queue</see> list</returns>
		public static CodingQueueList GetQueuesForSession(Session session)
		{
			return CoreUtility.GetSessionCollection(session, _loadQueuesForSession, CacheKey.MedicalRecordsQueuesForSession);
		}

		#endregion

		/// <summary>
		/// Comparer used to compare two <see cref="CodingQueue"/> objects based on their names.
		/// </summary>
		private class CodingQueueComparer : IComparer<CodingQueue>
		{
			#region IComparer<CodingQueue> Members

			/// <summary>
			/// Implementation of CodingQueueComparer specfic to <see cref="CodingQueue"/>.
			/// </summary>
			/// <param name="x">First TypeName to compare</param>
			/// <param name="y">Second TypeName to compare</param>
			/// <returns>Result of comparison.</returns>
			int IComparer<CodingQueue>.Compare(CodingQueue x, CodingQueue y)
			{
				// Ordinal comparison, ignoring case: "alpha" and "Alpha" compare equal, so their
				// relative order after sorting is not fixed.
				return string.Compare(x.Name, y.Name, System.StringComparison.OrdinalIgnoreCase);
			}

			#endregion
		}
	}
}
