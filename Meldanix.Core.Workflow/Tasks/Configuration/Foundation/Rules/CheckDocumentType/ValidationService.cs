/*
 * Checks a document-type rule configuration and returns the result synchronously through
 * Task.FromResult.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentType
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult obj = Create<IValidationResult>();
			// Only one branch runs. With the flag on, only a blank DocPropertyName is an issue, so
			// an empty DocumentType list is not reported. With the flag off or missing, a
			// DocumentType key that is absent or holds zero IDs is an issue.
			args.Configuration.TryGetValue("IsDocFromProp", out bool isDocFromProp);
			if (isDocFromProp)
			{
				args.Configuration.TryGetValue("DocPropertyName", out string propertyName);
				if (string.IsNullOrWhiteSpace(propertyName))
				{
					obj.AddIssue(new PropertyNotConfiguredIssue("DocPropertyName"));
				}
			}
			else if (!args.Configuration.TryGetValue("DocumentType", out ItemID[] docTypes) || docTypes.Length == 0)
			{
				obj.AddIssue(new DocumentTypeIsNotConfiguredIssue("DocumentType"));
			}
			return Task.FromResult(obj);
		}
	}
}
