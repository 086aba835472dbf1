/*
 * Validates only the document-type source selected by IsDocFromProp and returns an already
 * completed task, because nothing here awaits. A fixed type needs a stored DocumentTypeID with a
 * nonzero DatabaseID, and the property source needs a non-blank DocPropertyName.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetDocumentType
{
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.SetDocumentType;
using Meldanix.Localization;

/// <summary>
/// The ValidationService.
/// </summary>
internal class ValidationService : ValidationServiceBase
{
	public ValidationService(ConfigurationModule module)
		: base(module)
	{
	}

	public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
	{
		var result = this.Create<IValidationResult>();

		bool isDocumentTypeFromProperty;
		args.Configuration.TryGetValue("IsDocFromProp", out isDocumentTypeFromProperty);

		if (!isDocumentTypeFromProperty)
		{
			// The short-circuit reads DatabaseID only when the key was found, so a missing key and
			// an ID of 0 raise the same issue.
			if (!args.Configuration.TryGetValue("DocumentTypeID", out Meldanix.Common.Core.Configuration.ItemID? documentTypeID) || documentTypeID!.DatabaseID == 0)
			{
				result.AddIssue(new DocumentTypeIsNotConfiguredIssue("DocumentTypeID"));
			}
		}
		// Property
		else
		{
			args.Configuration.TryGetValue("DocPropertyName", out string? documentPropertyName);
			if (string.IsNullOrWhiteSpace(documentPropertyName))
			{
				result.AddIssue(new PropertyNotConfiguredIssue("DocPropertyName"));
			}
		}

		return Task.FromResult((IValidationResult)result);
	}
}
}
