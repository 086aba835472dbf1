/*
 * Checks that this action is usable: the keyword set must be configured, and only when it is, the
 * keyword type to set must be configured too. At most one error is reported per call, and the
 * second keyword type is never checked because it is optional.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateEqualToAutoFillValue;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateEqualToAutoFillValue
{
	internal class ValidationService : ValidationServiceBase
	{
		#region Constructors

		public ValidationService(ConfigurationModule module)
			: base(module)
		{ }

		#endregion /Constructors

		#region Public Methods

		/// <summary>
		/// Runs synchronously and returns an already completed task, so the cancellation token is
		/// not consulted.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			long autofillID = 0;
			ItemID autofillIDConfigVal = null;
			// A missing key leaves autofillID at 0, which is treated the same as a stored ID whose
			// DatabaseID is 0.
			if (args.Configuration.TryGetValue(TaskConfigurationKeys.KeySetID, out autofillIDConfigVal))
			{
				autofillID = autofillIDConfigVal.DatabaseID;
			}

			// Example: with KeySetID absent, the result holds one error tied to KeySetID, and the
			// keyword type is not inspected even if it is also missing.
			if (autofillID == 0)
			{
				result.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString("STR_RC_AUTOFILL_KEYSET_NOT_CONFIGURED"),
					ValidationIssueSeverity.Error,
					TaskConfigurationKeys.KeySetID);
			}
			else
			{
				// This check runs only once a keyword set is present, so fixing the keyword set
				// can reveal this second error on the next validation.
				long keywordTypeID = 0;
				ItemID keytypeIDConfigItemVal = null;
				if (args.Configuration.TryGetValue(TaskConfigurationKeys.KeywordTypeID, out keytypeIDConfigItemVal))
				{
					keywordTypeID = keytypeIDConfigItemVal.DatabaseID;
				}

				// The issue is tied to the KeywordTypeID key so it can be traced back to that
				// setting.
				if (keywordTypeID == 0)
				{
					result.AddIssue(
						ValidationCategories.TaskConfigurationIssue,
						Strings.GetString("STR_RC_WF_NO_KEYWORD_TYPE"),
						ValidationIssueSeverity.Error,
						TaskConfigurationKeys.KeywordTypeID);
				}
			}

			return Task.FromResult(result);
		}

		#endregion /Public Methods
	}
}
