using System;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Localization;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Types;



namespace Meldanix.Integrations.EISWorkflowMessaging.Scheduler
{
	/// <summary>
	/// MaintenanceTaskMeta base/abstract class just for reusing some code snippets.
	/// </summary>
	public class MaintenanceTaskMeta : ISchedulerTaskMeta
	{
		// default constructor is used which is mandatory for TaskMeta classes.

		/// <summary>
		/// Checks if feature is licensed.
		/// </summary>
		public bool IsAvailableToUser( Session session )
		{
			// The task is offered only when the data source holds a license for EIS workflow
			// messaging.
			Guard.VerifyArgumentNotNull( session, "session" );
			const ProductType productCode = ProductType.EISWorkflowMessaging;

			return LicenseManager.GetLicenseManager( session.DataSourceName )
					.IsProductLicenseAccessible( session, productCode );
		}

		/// <summary>
		/// Not implemented in dervied classes, default behavior is to show errors
		/// </summary>
		/// <param name="session"></param>
		/// <param name="taskId"></param>
		/// <returns></returns>
		public virtual ISchedulable FindSchedulableTask( Session session, long taskId )
		{
			// Subclasses must override this, because the base class always throws.
			throw new Exception( "Error: not implemented in derived class." );
		}

		/// <summary>
		/// No Configuration
		/// </summary>
		public ISchedulerTaskConfiguration GetTaskConfiguration( Session session, long taskId )
		{
			// A null return means the task has no configuration page.
			return null;
		}

		/// <summary>
		/// No Configuration
		/// </summary>
		public ISchedulerTaskConfiguration GetTaskConfiguration( Session session, Element element )
		{
			return null;
		}

		/// <summary>
		/// No Configuration
		/// </summary>
		public void SetTaskConfiguration( Session session, long taskId, ISchedulerTaskConfiguration configuration )
		{
		}

		/// <summary>
		/// No Configuration
		/// </summary>
		public void DeleteTaskConfiguration( Session session, long taskId )
		{
		}

		/// <summary>
		/// No reset behavior
		/// </summary>
		/// <param name="dataSourceName"></param>
		public void OnCacheReset( string dataSourceName )
		{
		}

		/// <summary>
		/// return Localized string displayed in the tasks menu.
		/// </summary>
		public virtual string GetLocalizedTaskTypeName()
		{
			// Subclasses override this name; the base name applies only to direct instances.
			return Strings.GetString( "STR_PROD_PT_EIS_MESSAGE_BROKER" );
		}

		/// <summary>
		/// Optional, we don't need to report
		/// </summary>
		public void WriteTaskConfigurationToReport( Session session, long taskId, ReportItemGroup report )
		{
		}

		/// <summary>
		/// Overridden for task meta display
		/// </summary>
		public string ProcessedCountLabel
		{
			get { return null; }
		}
	}
}
