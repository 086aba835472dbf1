/*
 * Requires both the DLL name and the function name of the DLL exit call rule to be set, and
 * reports each missing one as an error.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.DLLExitCall
{
	internal class ValidationService: ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module): base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult validationResult = this.Create<IValidationResult>();
			string dllName;
			// A missing key and a blank value are both errors. The issue is built from the
			// task-configuration category, a localized message, Error severity and the key name,
			// rather than from a dedicated issue class.
			if (!args.Configuration.TryGetValue("DLLName", out dllName) || string.IsNullOrWhiteSpace(dllName))
			{
				validationResult.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_DLL_NAME_WAS_NOT_SPECIFIED", new object[0]), ValidationIssueSeverity.Error, "DLLName");
			}
			string functionName;
			// The function name is checked independently of the DLL name, so both errors can
			// appear together.
			if (!args.Configuration.TryGetValue("FunctionName", out functionName) || string.IsNullOrWhiteSpace(functionName))
			{
				validationResult.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_FUNCTION_NAME_WAS_NOT_SPECIFIED", new object[0]), ValidationIssueSeverity.Error, "FunctionName");
			}
			// Nothing is awaited, so the result is returned as a completed task.
			return Task.FromResult<IValidationResult>(validationResult);
		}
	}
}
