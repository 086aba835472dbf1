using static Meldanix.Common.Core.WorkflowUtils;
using System;

using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules
{
	/// <summary>
	/// Task Configuration Service for None.
	/// </summary>
	[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Any), TaskTypeOwnerAttribute(TaskTypeOwner.ProcessFoundation)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// The RuleType ID
		/// </summary>
		public static readonly Guid RuleTypeID = Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID(RuleType.None);

		/// <summary>
        /// Constructs the <see cref="Service"/>
		/// </summary>
		/// <param name="module">The <see cref="ConfigurationModule"/> that has this <see cref="Service" />.</param>
		public Service(ConfigurationModule module)
			: base(module, RuleTypeID, Strings.GetString("STR_RC_NONE"), TaskType.Rule)
		{
		}

		/// <summary>
		/// Gets the validation service for this <see cref="Service"/> type.
		/// </summary>
		/// <returns>The service.</returns>
		protected override ITaskTypeValidationService GetValidationService()
		{
			// This validation always reports an issue, so a task using this rule never passes
			// validation.
			return new ValidationService(this.Module);
		}

		/// <summary>
		/// Gets the configuration service for this <see cref="Service" /> type.
		/// </summary>
		/// <returns>The service.</returns>
		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			// The configuration service has no pages, so this rule has nothing that can be edited.
			return new ConfigurationService(this.Module, this);
		}
	}
}
