using Meldanix.Workflow.Internal;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.MedRec
{
	/// <summary>
	/// In Medical Records, when working with an item of a particular document type, clicking task buttons either sends
	/// a Unity plug-in or a command line. This class is used in the context of document types for task buttons, not 'queue tasks'.
	/// </summary>
	class ChartTaskListxDocTypeMap : IChartTaskListxDocTypeMap
	{
		/// <summary>
		/// All three dependencies are required; the task list cross references are held as given
		/// and enumerated again on every lookup, so a lazily evaluated sequence is evaluated once
		/// per call.
		/// </summary>
		public ChartTaskListxDocTypeMap(
			IDataSourceCache dataSourceCache,
			ISessionCache sessionCache,
			IEnumerable<IChartTaskListxDocType> taskLists)
		{
			Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache), null);
			Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache), null);
			Guard.VerifyArgumentNotNull(taskLists, nameof(taskLists), null);

			_dataSourceCache = dataSourceCache;
			_sessionCache = sessionCache;
			_taskLists = taskLists;
		}

		/// <summary>
		/// Item type zero is accepted while negative IDs are rejected. The result holds only
		/// enabled system tasks that are mapped to the given item type, sorted by name.
		/// </summary>
		public Meldanix.ICoreObjectList<Meldanix.Workflow.ITaskList> GetSystemTasksForItemType(Meldanix.ISession session, long itemTypeID)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session), null);
			Guard.VerifyArgumentGreaterThanEqualZero(itemTypeID, nameof(itemTypeID));

			return FilterSystemTasks(session, _taskLists, itemTypeID);
		}

		/// <summary>
		/// A helper function to filter any user controlled <see cref="ITaskList"/> objects out of the list leaving behind only <see cref="ISystemTask"/> objects.
		/// </summary>
		/// <param name="session">The workflow session. Cannot be null.</param>
		/// <param name="workItemTypeToSystemTaskList">List containing all the chart task type IDs that are enabled for the provided item type ID.</param>
		/// <param name="itemTypeID">The item type ID of the document being worked with.</param>
		/// <returns>An item list that has been filterd out to remove any non system task item.</returns>
		private Meldanix.ICoreObjectList<Meldanix.Workflow.ITaskList> FilterSystemTasks(Meldanix.ISession session, IEnumerable<IChartTaskListxDocType> workItemTypeToSystemTaskList, long itemTypeID)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItemTypeToSystemTaskList);
			Guard.DoNotVerify(itemTypeID);

			CoreObjectList<Meldanix.Workflow.ITaskList> systemTasks = new CoreObjectList<Meldanix.Workflow.ITaskList>();

			Meldanix.ICoreObjectList<Meldanix.Workflow.ITaskList> foundTasks;
			// Service accounts read tasks from the data source cache keyed by data source name,
			// while other users read from the session cache, so the tasks available can differ
			// with who is signed in.
			if (session.User.IsServiceAccount)
			{
				foundTasks = _dataSourceCache.GetSystemTasks(session.DataSourceName);
			}
			else
			{
				foundTasks = _sessionCache.GetSystemTasks(session);
			}

			foreach (IChartTaskListxDocType taskListXRef in workItemTypeToSystemTaskList)
			{
				// Only records management and medical records cross references count; mappings for
				// other work item types are skipped even if their item type ID matches.
				if (taskListXRef.WorkItemType == WorkItemType.RecordsManagement || taskListXRef.WorkItemType == WorkItemType.MedicalRecords)
				{
					if (taskListXRef.ItemTypeID == itemTypeID)
					{
						// A mapping whose task list ID is not found in the cached tasks yields
						// null and is dropped instead of raising an error.
						Meldanix.Workflow.ITaskList task = foundTasks.Find(taskListXRef.TaskListID);

						// User controlled task lists and disabled tasks are excluded, so only
						// enabled system tasks reach the caller.
						if (task != null && task.IsSystemTask && !task.IsDisabled)
						{
							systemTasks.Add(task);
						}
					}
				}
			}

			// Sorting happens after filtering, so the order never depends on the order of the
			// cross reference list.
			systemTasks.SortByName();

			return systemTasks;
		}

		private IDataSourceCache _dataSourceCache;
		private ISessionCache _sessionCache;
		private readonly IEnumerable<IChartTaskListxDocType> _taskLists;
	}
}
