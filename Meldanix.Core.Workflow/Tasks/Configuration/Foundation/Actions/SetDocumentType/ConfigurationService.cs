/*
 * Declares property-bag support for the set-document-type action and gives new configurations a
 * KeepCommonKeywords value of false, so the report's check box starts cleared.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetDocumentType
{
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetDocumentType;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

/// <summary>
/// The config service for the task.
/// </summary>
internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
{
	public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
		: base(module, taskTypeService)
	{
	}

	public override bool SupportsPropertyBags => true;

	public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
	{
		args.Configuration.Set("KeepCommonKeywords", false);
	}
}
}
