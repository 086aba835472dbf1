/*
 * Lists the property names a set-document-type configuration depends on: at most the configured
 * DocPropertyName, skipped when it is missing or blank. IsDocFromProp is not checked, so a stored
 * name still counts while a fixed document type is selected.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetDocumentType
{
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetDocumentType;

/// <summary>
/// The DependencyService for all Configuration Services.
/// </summary>
#pragma warning disable RCS1155 // Use StringComparison when comparing strings.
internal class DependencyService : DependencyServiceBase
{
	public DependencyService(ConfigurationModule module)
		: base(module)
	{
	}

	public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
	{
		if (configuration.TryGetValue("DocPropertyName", out string? docPropertyName) && !string.IsNullOrWhiteSpace(docPropertyName))
		{
			yield return docPropertyName!;
		}
	}
}
#pragma warning restore RCS1155 // Use StringComparison when comparing strings.
}
