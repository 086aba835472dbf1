/*
 * Checks a REST resource action's settings and collects warnings in one validation result, which
 * ValidateAsync returns after an awaited off-ramp check. That check gates everything else. After
 * it, each setting is checked on its own, so several warnings can be reported together. The
 * staging-location flag decides which of two location settings must be non-blank, and the
 * file-extension option decides which extension setting, if any, must be non-blank. String
 * settings go through IsStringConfigured, which treats a missing key, null, empty and whitespace
 * alike.
 */
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateDocumentFromRESTResource
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	using Meldanix.Common.Core;
	using Meldanix.Common.Core.Repository;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Configuration.Repository;
	using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
	using Meldanix.Localization;
	using Meldanix.Workflow.Tasks;

	/// <summary>
	/// Produces warnings for incomplete REST action settings; none of them are errors.
	/// </summary>
	internal class ValidationService
	: ValidationServiceBase
	{
		public ValidationService(
			ConfigurationModule module)
			: base(module)
		{
		}

		public override async Task<IValidationResult> ValidateAsync(
			ValidationArgs args,
			CancellationToken cancellation)
		{
			// Every check below adds to this single result object.
			var result = Create<IValidationResult>();

			// Stops early when the off-ramp is missing, so no other warnings appear until it is
			// set.
			if(!await DoesRepositoryItemExistAsync(args, PropertyNames.OffRampID, cancellation))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue,
							Strings.GetString("STR_RC_OFFRAMP_NOT_CONFIGURED"),
							ValidationIssueSeverity.Warning,
							PropertyNames.OffRampID);
				return result;
			}

			// A blank or whitespace-only operation name, such as the empty default, gives a
			// warning but does not stop the later checks.
			if (!IsStringConfigured(args, PropertyNames.OperationName))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue,
								Strings.GetString("STR_RC_OPERATION_NOT_CONFIGURED"),
								ValidationIssueSeverity.Warning,
								PropertyNames.OperationName);
			}

			// A missing key leaves this at 0, so the check below reports the group as not
			// configured.
			long documentTypeGroup = 0;
			IItemID documentTypeGroupID;
			if (args.Configuration.TryGetValue(PropertyNames.DocumentTypeGroupItemID, out documentTypeGroupID))
			{
				documentTypeGroup = documentTypeGroupID.ID;
			}

			// Values below 1, including the ItemID.None default, count as not configured.
			if (documentTypeGroup < 1)
			{
				result.AddIssue(new DocumentTypeGroupIsNotConfiguredIssue(PropertyNames.DocumentTypeGroupItemID));
			}

			// The group and the type are checked separately, so a set group with no type still
			// gives exactly one document type warning.
			long documentType = 0;
			IItemID documentTypeID;
			if (args.Configuration.TryGetValue(PropertyNames.DocumentTypeItemID, out documentTypeID))
			{
				documentType = documentTypeID.ID;
			}

			if (documentType < 1)
			{
				result.AddIssue(new DocumentTypeIsNotConfiguredIssue(PropertyNames.DocumentTypeItemID));
			}

			// When the flag is true, only the name of the property holding the staging location is
			// needed. When it is false or absent, as with the seeded default of false, a network
			// location name is required instead.
			bool useStagingLocationFromProperty = false;
			if (args.Configuration.TryGetValue(
				PropertyNames.UseStagingLocationFromProperty,
				out useStagingLocationFromProperty)
				&& useStagingLocationFromProperty)
			{
				if (!IsStringConfigured(args, PropertyNames.StagingLocationPropertyName))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue,
									Strings.GetString("STR_RC_NO_STAGINGLOCATION_PROPERTYNAME"),
									ValidationIssueSeverity.Warning,
									PropertyNames.StagingLocationPropertyName);
				}
			}
			else
			{
				if (!IsStringConfigured(args, PropertyNames.NetworkLocationName))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue,
									Strings.GetString("STR_RC_NO_NETWORKLOCATION"),
									ValidationIssueSeverity.Warning,
									PropertyNames.NetworkLocationName);
				}
			}

			// The option is read again in the else-if; when the key is missing neither branch
			// runs, and DocumentType needs no extension check.
			long overrideFileTypeOption = (long)OverrideFileTypeOptions.DefaultDocTypeFileExtension;
			// For example, a stored 2 (Propertyvalue) with a blank fileExtProp value adds a
			// PropertyNotConfiguredIssue warning for that key.
			if (args.Configuration.TryGetValue(PropertyNames.OverrideFileTypeOption, out overrideFileTypeOption)
				&& (OverrideFileTypeOptions)overrideFileTypeOption == OverrideFileTypeOptions.Propertyvalue)
			{
				var fileExt = string.Empty;
				if(!args.Configuration.TryGetValue(PropertyNames.FileExtensionPropertyValue, out fileExt)
					|| string.IsNullOrWhiteSpace(fileExt))
				{
					result.AddIssue(new PropertyNotConfiguredIssue(ValidationIssueSeverity.Warning,
						PropertyNames.FileExtensionPropertyValue));
				}
			}
			else if(args.Configuration.TryGetValue(PropertyNames.OverrideFileTypeOption, out overrideFileTypeOption)
				&& (OverrideFileTypeOptions)overrideFileTypeOption == OverrideFileTypeOptions.Constantvalue)
			{
				// A stored 1 (Constantvalue) requires a non-blank constant extension. The seeded
				// default of 3 reaches neither branch, so a new action gets no extension warning.
				var fileExt = string.Empty;
				if (!args.Configuration.TryGetValue(PropertyNames.FileExtensionConstant, out fileExt)
					|| string.IsNullOrWhiteSpace(fileExt))
				{
					result.AddIssue(ValidationCategories.TaskConfigurationIssue,
						Strings.GetString("STR_RC_NO_CONSTANT_CONFIGURED"),
						ValidationIssueSeverity.Warning,
						PropertyNames.FileExtensionConstant);
				}
			}

			// When every check passes, the result holds no issues.
			return result;
		}

		/// <summary>
		/// True only when the key exists and its value is not blank.
		/// </summary>
		private bool IsStringConfigured(
			ValidationArgs args,
			string propertyName)
		{
			// A key stored with a null value fails the IsNullOrWhiteSpace test and counts as
			// unset.
			var tmpStr = string.Empty;

			return (
				args.Configuration.TryGetValue(propertyName, out tmpStr) 
				&& !string.IsNullOrWhiteSpace(tmpStr));
		}
	}
}
