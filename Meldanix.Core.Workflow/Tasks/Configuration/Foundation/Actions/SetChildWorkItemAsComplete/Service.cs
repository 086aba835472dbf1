/*
 * Registers the set-child-work-item-as-complete action in the system category, owned by Foundation
 * and offered for document and applicant work items. Its type ID is a fixed GUID string rather
 * than one derived from ActionType, and AvailableIn reports Automation. It creates configuration
 * and report services bound to this module and this service, and it does not override
 * GetValidationService.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetChildWorkItemAsComplete
{
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

/// <summary>
/// The Service class.
/// </summary>
[TaskTypeSystemCategory]
[SupportsWorkItemContentType(WorkItemType.Document)]
[SupportsWorkItemContentType(WorkItemType.HumanResourceApplicant)]
[TaskTypeOwner(TaskTypeOwner.Foundation)]
internal class Service : ServiceBase
{
	/// <summary>
	/// The ID for the action task type.
	/// </summary>
	public const string ActionTypeID = "FD4F1931-78B7-4d90-A453-9BB6FE28638F";

	/// <summary>
	/// The Name for the action task type.
	/// </summary>
	public static readonly string ActionName = Strings.GetString("STR_WFACTION_SETCHILDWIASCOMPLETE");

	public Service(ConfigurationModule module)
		: base(module, ActionTypeID, ActionName, TaskType.Action)
	{
	}

	public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.Automation;

	public override long HelpTopicID => 1144;

	protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(this.Module, this);

	protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(this.Module, this);
}
}
