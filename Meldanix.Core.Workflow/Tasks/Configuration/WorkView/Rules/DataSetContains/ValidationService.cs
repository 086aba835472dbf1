/*
 * Checks a "Data Set Contains" rule configuration before it is accepted, collecting every problem
 * into one validation result instead of stopping at the first. A data set ID is always required.
 * The rest depends on the numeric SourceType: 3 requires ConstantValue, 100 requires
 * AttributeAddress, and 103 requires PropertyName. Each missing or empty value adds an Error
 * issue.
 */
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains
{
	/// <summary>
	/// Validation service for WorkView rule "Data Set Contains".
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

			ItemID dataSetID;
			// The data set check runs before any source check, so a missing data set is reported
			// whatever the source type is.
			CheckForRequiredField(validationResult, args, "DataSetID", out dataSetID);

			long sourceType = 0;
			// If SourceType is absent, none of the branches below run and only the data set check
			// applies. Values other than 3, 100 and 103 likewise add no issue.
			if (args.Configuration.TryGetValue("SourceType", out sourceType))
			{
				// Source Address
				if (sourceType == 3)
				{
					// Constant value
					string constantValue;
					// A missing key and an empty string both produce the same error.
					// Whitespace-only text passes, because only IsNullOrEmpty is tested.
					if (!args.Configuration.TryGetValue("ConstantValue", out constantValue))
					{
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WV_CONSTANT_VALUE_REQUIRED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ConstantValue");
					}
					else if (string.IsNullOrEmpty(constantValue))
					{
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WV_CONSTANT_VALUE_REQUIRED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ConstantValue");
					}
				}
				else if (sourceType == 100)
				{
					// Attribute
					string dataAddress;
					// Reads the dotted attribute address under AttributeAddress, the same key that
					// the configuration and import/export services rewrite.
					if (!args.Configuration.TryGetValue("AttributeAddress", out dataAddress))
					{
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "DataAddress");
					}
					else if (string.IsNullOrEmpty(dataAddress))
					{
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "DataAddress");
					}
				}
				else if (sourceType == 103)
				{
					// Property Value
					string propertyName;
					// For example, SourceType 103 with PropertyName set to "" adds exactly one
					// Error issue.
					if (!args.Configuration.TryGetValue("PropertyName", out propertyName))
					{
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WV_PROPERTY_REQUIRED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "PropertyName");
					}
					else if (string.IsNullOrEmpty(propertyName))
					{
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString("STR_WV_PROPERTY_REQUIRED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "PropertyName");
					}
				}
			}

			// The result is returned as an already completed task, and the cancellation token is
			// never checked.
			return Task.FromResult<IValidationResult>(validationResult);
		}
	}
}
