/*
 * Validates the question-box rule configuration and reports that the rule suspends as a user
 * prompt. Every check raises only warnings, so missing text, missing captions or an unresolved
 * answer keyword type are flagged but never block the rule with an error. Each check adds at most
 * one issue. For example, a configuration with question text and a Yes caption but no No or Cancel
 * caption, and no answer keyword type, yields two warnings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PromptUserWithQuestionBox
{
  internal class ValidationService : ValidationServiceBase
  {
    public ValidationService(ConfigurationModule module)
      : base(module)
    {
    }

    public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
      IValidationResult result = Create<IValidationResult>();

      // Question text needs a value.
      if (string.IsNullOrWhiteSpace((string)(object)args.Configuration["QuestionText"]))
      {
        // Whitespace-only question text is treated the same as empty text.
        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_QUESTION_TEXT_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "QuestionText");
      }

      ItemID itemID;
      // The answer keyword type is optional: a missing key or ItemID.None skips this check, and
      // only a set ID that cannot be resolved raises a warning.
      if (args.Configuration.TryGetValue("AnswerKeywordTypeID", out itemID) 
        && itemID != ItemID.None)
      {
        // The cancellation token given to ValidateAsync is passed on to the repository lookup.
        var repositoryItem = await TryGetRepositoryItemAsync(args, itemID, cancellation);
        if (repositoryItem == null)
        {
          result.AddIssue(new ValidationIssues.KeywordTypeNotConfiguredIssue(ValidationIssueSeverity.Warning, "AnswerKeywordTypeID"));
        }
      }

      string buttonCaption;
      // The same local is reused for all three captions; each check treats a missing key and a
      // blank caption alike.
      if (!args.Configuration.TryGetValue("YesButtonCaption", out buttonCaption) || string.IsNullOrWhiteSpace(buttonCaption))
      {
        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_YES_BTN_TEXT_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "YesButtonCaption");
      }

      if (!args.Configuration.TryGetValue("NoButtonCaption", out buttonCaption) || string.IsNullOrWhiteSpace(buttonCaption))
      {
        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_BTN_TEXT_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "NoButtonCaption");
      }

      if  (!args.Configuration.TryGetValue("CancelButtonCaption", out buttonCaption) || string.IsNullOrWhiteSpace(buttonCaption))
      {
        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_CANCEL_BTN_TEXT_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "CancelButtonCaption");
      }

      return result;
    }

    /// <summary>
    /// The rule always reports the UserPrompt suspended task type, whatever the configuration
    /// holds, matching the SuspendedTaskType attribute on its Service.
    /// </summary>
    public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
    {
      return Task.FromResult(SuspendedTaskType.UserPrompt.AsEnumerable());
    }
  }
}
