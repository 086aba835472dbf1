/*
 * Registers the delete-folder action as a ShareBase-category action for document work items and
 * wires up its configuration, validation, report and dependency services. The constructor passes
 * the fixed type ID and the localized name to the base. Each factory call builds a new service
 * around the module.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder
{
	[TaskTypeShareBaseCategory]
	[SupportsWorkItemContentType( WorkItemType.Document )]
	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "D31AE868-9F0C-4C11-8416-49C649CCEAA8";

		public static readonly ItemID CurrentQueueID = new ItemID( RepositoryItemType.Queue, -1 );

		public Service( ConfigurationModule module ) : base( module, ActionTypeID, ActionName, TaskType.Action )
		{
		}

		public override long HelpTopicID
		{
			get { return 1139L; }
		}

		/// <summary>
		/// As a static field, the localized name is read once when the type is initialized, before
		/// the constructor passes it to the base.
		/// </summary>
		public static string ActionName = Strings.GetString( "STR_RC_WF_DELETE_SHAREBASE_FOLDER" );

		/// <summary>
		/// Each read builds a new info object that ties related configuration to the current queue
		/// and to this action's supported content types.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
		{
			get
			{
				return TaskTypeRelatedConfigurationInfo.Create
				(
					TaskTypeRelatedConfigurationInfoMode.CurrentQueue,
					SupportedWorkItemContentTypes
				);
			}
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService( Module, this );
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService( Module );
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService( Module, this );
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService( Module );
		}
	}
}
