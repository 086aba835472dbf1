using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue;
using Meldanix.Common.Core;
using System.Linq;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDatePropertyValue
{
    #region Service Class

    /// <summary>
    /// Service methods for the CheckDatePropertyValue Task.
    /// </summary>
    [TaskTypePropertyCategory]
	[SupportsWorkItemContentType(WorkItemType.All)]
	[TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.Lpe)]
	internal class Service : ServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_CHECK_DATE_PROPERTY_VALUE"), TaskType.Rule) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="ServiceBase.HelpTopicID"/> for documentation.
		/// </summary>
		public override long HelpTopicID => (long)HelpTopicIDs.WFRule_CheckDatePropertyValue;

		/// <summary>
		/// See <see cref="ServiceBase.RelatedConfigurationInfo"/> for documentation.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Whitelist, SupportedWorkItemContentTypes);

		/// <summary>
		/// See <see cref="ServiceBase.GetConfigurationService"/> for documentation.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() { return new ConfigurationService(Module, this); }

		/// <summary>
		/// See <see cref="ServiceBase.GetValidationService"/> for documentation.
		/// </summary>
		protected override ITaskTypeValidationService GetValidationService() { return new ValidationService(Module); }

		/// <summary>
		/// See <see cref="ServiceBase.GetDependencyService"/> for documentation.
		/// </summary>
		protected override ITaskTypeDependencyService GetDependencyService() { return new DependencyService(Module); }

		/// <summary>
		/// See <see cref="ServiceBase.GetConfigurationReportService"/> for documentation.
		/// </summary>
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() { return new ConfigurationReportService(Module, this); }

		#endregion Public Methods

		#region Fields

		/// <summary> Identifier of the rule type. </summary>
		public static readonly System.Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.CheckDatePropertyValue);

		#endregion Fields
	}

	#endregion Service Class
}
