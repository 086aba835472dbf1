/*
 * Registers the set-autofill-value action as a Foundation-owned, keyword-category action for
 * document work items. The base class receives an action type ID, derived once from the ActionType
 * enum, and a localized name. The overrides create new configuration, validation and report
 * services for this module, and the configuration and report services also get this service as
 * their task type service.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetAutofillValue
{
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

/// <summary>
/// The Service class.
/// </summary>
[TaskTypeOwner(TaskTypeOwner.Foundation)]
[SupportsWorkItemContentType(WorkItemType.Document)]
[TaskTypeKeywordCategory]
internal class Service : ServiceBase
{
	public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.SetAutoFillValue);

	public Service(ConfigurationModule module)
		: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEYSET_SET_AUTOFILL_VALUE"), TaskType.Action)
	{
	}

	public override long HelpTopicID => 1084;

	protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(this.Module, this);

	protected override ITaskTypeValidationService GetValidationService() => new ValidationService(this.Module);

	protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(this.Module, this);
}
}
