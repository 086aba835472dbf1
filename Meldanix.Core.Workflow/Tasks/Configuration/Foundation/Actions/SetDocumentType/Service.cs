/*
 * Registers the set-document-type action for document work items in the document category, owned
 * by Foundation. The base class receives an action type ID, derived once from the ActionType enum,
 * and a localized name. The class wires up validation, configuration, dependency and report
 * services bound to this module. It reports department support over its supported content types
 * and names the document date field transfer action as a related task type.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetDocumentType
{
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetDocumentType;

/// <summary>
/// The Service class.
/// </summary>
[TaskTypeDocumentCategory]
[TaskTypeOwner(TaskTypeOwner.Foundation)]
[SupportsWorkItemContentType(WorkItemType.Document)]
internal class Service : ServiceBase
{
	public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.SetDocumentType);

	public Service(ConfigurationModule module)
		: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_SET_DOCUMENT_TYPE"), TaskType.Action)
	{
	}

	public override long HelpTopicID => 1086;

	public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.SupportsDepartment, SupportedWorkItemContentTypes);

	protected override ITaskTypeValidationService GetValidationService()
	{
		return new ValidationService(this.Module);
	}

	protected override ITaskTypeConfigurationService2 GetConfigurationService()
	{
		return new ConfigurationService(this.Module, this);
	}

	protected override IEnumerable<Guid> GetRelatedTaskTypes()
	{
		// The only related task type named here is the document date field transfer action, found
		// by its ActionType value.
		return Meldanix.EnumerableUtils.AsEnumerable(WorkflowUtils.GetActionTypeID(ActionType.DocumentDateFieldTransfer));
	}

	protected override ITaskTypeDependencyService GetDependencyService()
	{
		return new DependencyService(this.Module);
	}

	protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
	{
		return new ConfigurationReportService(this.Module, this);
	}
}
}
