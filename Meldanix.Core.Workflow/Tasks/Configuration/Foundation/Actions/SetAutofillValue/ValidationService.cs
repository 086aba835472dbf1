/*
 * Validates a set-autofill-value configuration, collecting every issue into one result instead of
 * stopping at the first. The keyword set must resolve in the repository; an unresolved set is an
 * error, and a read-only set is a warning. A target keyword type must be set, and only then is a
 * keyword value or the current-date option required.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetAutofillValue
{
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks.Actions.SetAutoFillValue;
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

	/// <inheritdoc/>
	public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
	{
		var result = this.Create<IValidationResult>();

		KeywordSet? keySetId = null;
		if (args.Configuration.TryGetValue("KeySetID", out ItemID? keySetItemID))
		{
			// The repository is cast to the concrete Repository type to call
			// TryGetRepositoryItemAsync. An ID that does not resolve leaves keySetId null and
			// leads to the not-configured error.
			keySetId = await ((Repository)args.Repository).TryGetRepositoryItemAsync<KeywordSet>(keySetItemID, cancellation).ConfigureAwait(false);
		}

		if (keySetId is null)
		{
			result.AddIssue(
				ValidationCategories.TaskConfigurationIssue,
				Strings.GetString("STR_RC_AUTOFILL_KEYSET_NOT_CONFIGURED"),
				ValidationIssueSeverity.Error,
				"KeySetID");
		}
		else if (keySetId.IsReadOnlyKeywordSet)
		{
			result.AddIssue(
				ValidationCategories.TaskConfigurationIssue,
				Strings.GetString("STR_AUTOFILLSET_READONLY"),
				ValidationIssueSeverity.Warning,
				"KeySetID");
		}

		// Zero means no keyword type, covering both a missing key and a stored ID whose DatabaseID
		// is 0.
		long keywordTypeID = 0;
		if (args.Configuration.TryGetValue("KeywordTypeID", out ItemID? keywordTypeItemID))
		{
			keywordTypeID = keywordTypeItemID!.DatabaseID;
		}

		if (keywordTypeID == 0)
		{
			result.AddIssue(
				ValidationCategories.TaskConfigurationIssue,
				Strings.GetString("STR_RC_WF_NO_KEYWORD_TYPE"),
				ValidationIssueSeverity.Error,
				"KeywordTypeID");
		}
		else
		{
			string? fieldValue = string.Empty;
			bool useCurrentDate = false;
			args.Configuration.TryGetValue("SpecificKeywordValue", out fieldValue);
			args.Configuration.TryGetValue("UseCurrentDate", out useCurrentDate);

			// Whitespace counts as empty, so "  " with UseCurrentDate false is an error, while
			// UseCurrentDate true accepts any value. Because this check sits in the else branch, a
			// missing keyword type reports one issue, not two.
			if ((fieldValue == null || fieldValue.Trim().Length == 0) && !useCurrentDate)
			{
				result.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString("STR_KEYWORD_VALUE_NOT_CONFIGURED"),
					ValidationIssueSeverity.Error,
					"SpecificKeywordValue");
			}
		}

		return result;
	}
}
}
