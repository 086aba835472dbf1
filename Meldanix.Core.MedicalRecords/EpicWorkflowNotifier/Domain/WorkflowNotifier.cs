using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.Domain
{
	using System;
	using System.Linq;
	using Meldanix;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Providers;
	using Meldanix.Workflow.Services;

	/// <summary>
	/// Defines methods that call the OnBase framework code.
	/// </summary>
	public class WorkflowNotifier
	{
		/// <summary>
		/// The setting is a semicolon-separated list of ids. Empty entries are dropped, and ids are
		/// compared as text, so "07" would not match 7.
		/// </summary>
		private static bool IsDocumentTypeGroupIdConfiguredForDocumentTypeGroupNotification(
			ISystemSettingsDataAccess systemSettingsDataAccess,
			long documentTypeGroupId)
		{
			var notificationDocumentTypeGroupIds = systemSettingsDataAccess.GetBinaryChangeMonitorDocumentTypeGroupId()
				.Split(
					new[] { ';' },
					StringSplitOptions.RemoveEmptyEntries)
				.ToList();
			return notificationDocumentTypeGroupIds.Contains(documentTypeGroupId.ToString());
		}

		private static void AddDocumentToLifeCycle(
			ISystemSettingsDataAccess systemSettingsDataAccess,
			ISession session,
			IWorkItem workItem,
			ILifeCycleProvider lifeCycleProvider,
			IWorkflowService workflowService)
		{
			// The life cycle id setting is parsed with Convert.ToInt64, which throws on
			// non-numeric text.
			var lifeCycleId = systemSettingsDataAccess.GetBinaryChangeMonitorLifeCycle();
			var lifeCycle = lifeCycleProvider.GetLifeCycle(session, Convert.ToInt64(lifeCycleId));
			workflowService.AddWorkItemToLifeCycle(session, workItem, lifeCycle, null);
		}

		/// <summary>
		/// Sends a notification to Epic when the document type group on the given Document matches
		/// a configured document type group.
		/// </summary>
		/// <param name="systemSettingsDataAccess">Systems settings data access object.</param>
		/// <param name="session">Active <see cref="ISession"/> object.</param>
		/// <param name="workItem">The <see cref="IWorkItem"/> to add to the life cycle.</param>
		/// <param name="documentTypeGroupId">
		/// Document type group id of the updated document.
		/// </param>
		/// <param name="lifeCycleProvider">
		/// Instantiated life cycle provider used to instantiate an instance of the life cycle.
		/// </param>
		/// <param name="workflowService">Workflow service used to add the work item to the life cycle.</param>
		public static void TryNotifyEpicForDocumentChange(
			ISystemSettingsDataAccess systemSettingsDataAccess,
			ISession session,
			IWorkItem workItem,
			long documentTypeGroupId,
			ILifeCycleProvider lifeCycleProvider,
			IWorkflowService workflowService)
		{
			// Work items outside the configured groups are left untouched, and no life cycle is
			// fetched for them.
			if (IsDocumentTypeGroupIdConfiguredForDocumentTypeGroupNotification(
					systemSettingsDataAccess,
					documentTypeGroupId))
			{
				AddDocumentToLifeCycle(
					systemSettingsDataAccess,
					session,
					workItem,
					lifeCycleProvider,
					workflowService);
			}
		}
	}
}
