using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks;
using Meldanix.WorkView;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckObjectClass
{
	/// <summary>
	/// Validation service for WorkView rule "Check Object Class".
	/// </summary>
	internal class ValidationService : WVValidationServiceBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationService"/> class.
		/// </summary>
		/// <param name="module">The configuration module.</param>
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Validates the repository configuration.
		/// </summary>
		/// <param name="args">Arguments to the configuration validation method.</param>
		/// <param name="cancellation">A <see cref="CancellationToken"/> that can stop the asynchronous operation.</param>
		/// <returns>A task whose result is the validation result.</returns>
		public override Task<IValidationResult> ValidateAsync(
			ValidationArgs args,
			CancellationToken cancellation)
		{
			IValidationResult validationResult = Create<IValidationResult>();
			ItemID applicationID;
			// Only the presence of the key is checked; the ID value itself is not examined.
			if (!args.Configuration.TryGetValue("ApplicationID", out applicationID))
			{
				validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WV_APPLICATION_REQUIRED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ApplicationID");
			}

			bool classNameFromProperty = false;
			// When the flag is absent or false, nothing about the class is validated.
			if (args.Configuration.TryGetValue("ClassNameFromProperty", out classNameFromProperty))
			{
				if (classNameFromProperty)
				{
					string PropertyName = string.Empty;
					// If the key is missing, the name stays null and the empty check below reports
					// it.
					args.Configuration.TryGetValue("PropertyName", out PropertyName);
					if (string.IsNullOrEmpty(PropertyName))
					{
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WV_PROPERTY_REQUIRED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "PropertyName");
					}
				}
			}

			return Task.FromResult<IValidationResult>(validationResult);
		}
	}
}
