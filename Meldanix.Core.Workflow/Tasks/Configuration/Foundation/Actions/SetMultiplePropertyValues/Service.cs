/*
 * Registers the set-multiple-property-values action for all work item types under the property
 * category. Its configuration, validation, dependency and report factories are each built on the
 * shared Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetMultiplePropertyValues
{
    [SupportsWorkItemContentType(WorkItemType.All)]
	[TaskTypeOwner(TaskTypeOwner.Foundation)]
	[TaskTypePropertyCategory]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// The constructor passes the same literal rather than this constant, so the two must be
		/// changed together.
		/// </summary>
		public const string ActionTypeID = "9C87DF59-2D85-4D19-8B41-5408BA493291";

		/// <summary>
		/// This mutable static is resolved once, when the class is initialized, and is not looked
		/// up again for each instance.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_OS_WFACTION_PROP_SET_MULTIPLE_PROPERTY_VALUES", new object[0]);

		public override long HelpTopicID => 1132L;

		public Service(ConfigurationModule module)
			: base(module, "9C87DF59-2D85-4D19-8B41-5408BA493291", ActionName, Meldanix.Workflow.TaskType.Action)
		{
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			// The cast passes this service in through its ITaskTypeService interface, as the
			// configuration service's constructor expects.
			return new ConfigurationService(base.Module, (ITaskTypeService)this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(base.Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(base.Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(base.Module, (ITaskTypeService)this);
		}
	}
}
