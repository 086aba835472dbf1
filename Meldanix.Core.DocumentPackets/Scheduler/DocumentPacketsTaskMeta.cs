using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.DocumentPackets.Scheduler
{
	/// <summary>
	/// Represents the configuration to run the Document Packets task in RC Scheduled Tasks
	/// </summary>
	public class DocumentPacketsTaskMeta : ISchedulerTaskMeta
	{
		/// <summary>
		/// Gets the localized string to display in the timer task report.
		/// </summary>
		public string ProcessedCountLabel => Strings.GetString("STR_RC_DOCUMENT_PACKETS");

		/// <summary>
		/// Deletes the timer task configuration
		/// </summary>
		/// <param name="session">ISession</param>
		/// <param name="taskId">long</param>
		public void DeleteTaskConfiguration(Session session, long taskId)
		{
		}

		/// <summary>
		/// Find the schedulable task 
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="taskId">long</param>
		/// <returns>ISchedulable</returns>
		public ISchedulable FindSchedulableTask(Session session, long taskId)
		{
			// A new instance is returned on each call, so cancellation state is never shared
			// between runs.
			return new DocumentPacketsSchedulable();
		}

		/// <summary>
		/// Retrieves the localized string representing the timer task type
		/// </summary>
		/// <returns>Localized string representing the timer task type</returns>
		public string GetLocalizedTaskTypeName()
		{
			return Strings.GetString("STR_RC_DOCUMENT_PACKETS");
		}

		/// <summary>
		/// Gets the configuration of the timer task
		/// </summary>
		/// <param name="session">ISession</param>
		/// <param name="taskId">long</param>
		/// <returns>DocumentPacketsTaskConfiguration</returns>
		public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
		{
			// No configuration is stored for this task; both overloads only wrap the given ID or
			// element.
			return new DocumentPacketsTaskConfiguration(taskId);
		}

		/// <summary>
		/// Gets the configuration of the timer task from the element
		/// </summary>
		/// <param name="session">ISession</param>
		/// <param name="element">Element</param>
		/// <returns>DocumentPacketsTaskConfiguration</returns>
		public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
		{
			return new DocumentPacketsTaskConfiguration(element);
		}

		/// <summary>
		/// Gets a value indicating whether the timer task is available to the service account user, which checks for license and permissions
		/// </summary>
		/// <param name="session">ISession</param>
		/// <returns>bool</returns>
		public bool IsAvailableToUser(Session session)
		{
			// The task is available only when the product is licensed and the session user also
			// holds the privilege.
			return LicenseManager.GetLicenseManager(session.DataSourceName)
					.IsProductLicensed(ProductType.DocPackets)
				&& session.HasPermission(ClientPrivilege.DocumentPackets);
		}

		/// <summary>
		/// Defines event handler for when cache is reset
		/// </summary>
		/// <param name="dataSourceName">string</param>
		public void OnCacheReset(string dataSourceName)
		{
		}

		/// <summary>
		/// Sets the configuration of the timer task
		/// </summary>
		/// <param name="session">ISession</param>
		/// <param name="taskId">long</param>
		/// <param name="configuration">DocumentPacketsTaskConfiguration</param>
		public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
		{
		}

		/// <summary>
		/// Writes the configuration of the timer task to the element and subelements within
		/// </summary>
		/// <param name="session">ISession</param>
		/// <param name="taskId">long</param>
		/// <param name="report">ReportItemGroup</param>
		public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
		{
		}
	}
}
