using System;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Core.Unity;

namespace Meldanix.Integrations.MessageBroker.Scheduler
{
	/// <summary>
	/// Common base for the message broker maintenance tasks; these tasks hold no per-task
	/// configuration, so configuration calls return null or do nothing.
	/// </summary>
	public class MaintenanceTaskMeta : ISchedulerTaskMeta
	{
		public MaintenanceTaskMeta()
			:base()
		{

		}
		#region ISchedulerTaskMeta Members
		/// <summary>
		/// Return true if the message broker product license is accessible for the session.
		/// </summary>
		public bool IsAvailableToUser(Session session)
		{
			// Tasks are offered only when the session can reach the EIS message broker product
			// license.
			return Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, Meldanix.ServerProductCode.EISMessageBroker);
		}
		
		/// <summary>
		/// Get a schedulable instance for a given taskid
		/// </summary>
		/// <param name="session">OnBase Session object</param>
		/// <param name="taskId">objectid of a message broker maintenance task object</param>
		public virtual ISchedulable FindSchedulableTask(Session session, long taskId)
		{
			// Each derived task type must override this to return its schedulable.
			throw new Exception("Error: not implemented in derived class.");
		}

		/// <summary>
		/// Return null
		/// </summary>
		public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
		{
			return null;
		}

		/// <summary>
		/// Return null
		/// </summary>
		public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
		{
			return null;
		}

		/// <summary>
		/// Do nothing
		/// </summary>
		public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
		{
		}

		/// <summary>
		/// Do nothing
		/// </summary>
		public void DeleteTaskConfiguration(Session session, long taskId)
		{
		}

		/// <summary>
		/// Do nothing
		/// </summary>
		public void OnCacheReset(string dataSourceName)
		{
		}

		/// <summary>
		/// Return a localized label for use when this task is being executed.
		/// </summary>
		public virtual string GetLocalizedTaskTypeName()
		{
			return Meldanix.Localization.Strings.GetString("STR_PROD_PT_EIS_MESSAGE_BROKER");
		}

		public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
		{
		}

		public string ProcessedCountLabel
		{
			get
			{
				return null;
			}
		}

		#endregion  // ISchedulerTaskMeta Members
	}
}
