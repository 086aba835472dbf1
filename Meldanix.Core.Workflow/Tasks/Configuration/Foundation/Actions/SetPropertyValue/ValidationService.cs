/*
 * Validates a set-property-value action by wrapping the raw configuration in
 * SetPropertyValueTaskConfiguration and checking its typed values. Every problem is added to one
 * result instead of stopping at the first. Each issue carries the registered property name so it
 * can be tied to the matching setting. Only the keyword branch awaits the repository; every other
 * check reads the configuration alone.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue
{
  /// <summary>
  /// Checks that the property name and the setting required by the chosen source type are filled
  /// in; other source types get only the property name check.
  /// </summary>
  internal class ValidationService : ValidationServiceBase
  {
    public ValidationService(ConfigurationModule module) : base(module)
    {
    }

    public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
      Guard.VerifyArgumentNotNull(args, "args");

      IValidationResult result = Create<IValidationResult>();

      // Values are read through the typed wrapper, whose registered default for SourceType is
      // KeywordValue.
      SetPropertyValueTaskConfiguration config = new SetPropertyValueTaskConfiguration(args.Configuration);

      // Whitespace-only names count as missing.
      if (String.IsNullOrWhiteSpace(config.PropertyName))
      {
        result.AddIssue(new PropertyNotConfiguredIssue(SetPropertyValueTaskConfiguration.PropertyNameProperty.PropertyName));
      }

      // Source types without a case here, such as the constant-value sources, add nothing beyond
      // the property name check.
      switch (config.SourceType)
      {
        case SetPropertySourceType.EFormField:
          if (String.IsNullOrWhiteSpace(config.EFormField))
          {
            result.AddIssue(ValidationCategories.TaskConfigurationIssue,
              Strings.GetString("STR_RC_EFORM_FIELD_NAME_WAS_NOT_SPECIFIED"), ValidationIssueSeverity.Error,
              SetPropertyValueTaskConfiguration.EFormFieldProperty.PropertyName);
          }
          break;
        case SetPropertySourceType.XPathValue:
          if (String.IsNullOrWhiteSpace(config.XPath))
          {
            result.AddIssue(ValidationCategories.TaskConfigurationIssue,
              Strings.GetString("STR_RC_XPATH_WAS_NOT_SPECIFIED"), ValidationIssueSeverity.Error,
              SetPropertyValueTaskConfiguration.XPathProperty.PropertyName);
          }
          break;
        case SetPropertySourceType.KeywordValue:
        case SetPropertySourceType.AllKeywordValueInstances:
          // A missing ID is an error, while an ID that no longer resolves in the repository is
          // only a warning.
          ItemID keywordTypeID = config.KeywordTypeID;
          // Both null and ItemID.None count as unset, and null is the default registered for
          // KeywordTypeID.
          if (keywordTypeID == null || keywordTypeID == ItemID.None)
          {
            result.AddIssue(new KeywordTypeNotConfiguredIssue(SetPropertyValueTaskConfiguration.KeywordTypeIDProperty.PropertyName));
          }
          else if (await TryGetRepositoryItemAsync(args, keywordTypeID, cancellation) == null)
          {
            // This is the same issue type and property name as the error above, with only the
            // severity lowered.
            result.AddIssue(new KeywordTypeNotConfiguredIssue(Meldanix.Common.Core.Repository.ValidationIssueSeverity.Warning,
              SetPropertyValueTaskConfiguration.KeywordTypeIDProperty.PropertyName));
          }
          break;
        // Only presence is checked here; the ID is not looked up in the repository.
        case SetPropertySourceType.WorkItemProperty:
          ItemID workItemPropertyID = config.WorkItemPropertyID;
          // Uses the same null-or-None test as the keyword branch, and null is also the registered
          // default for WorkItemPropertyID.
          if (workItemPropertyID == null || workItemPropertyID == ItemID.None)
          {
            result.AddIssue(ValidationCategories.TaskConfigurationIssue,
              Strings.GetString("STR_RC_WORKITEMPROP_WAS_NOT_SPECIFIED"), ValidationIssueSeverity.Error,
              SetPropertyValueTaskConfiguration.WorkItemPropertyIDProperty.PropertyName);
          }
          break;
      }
      // Because the method is async, the caller gets the result only after any repository lookup
      // has finished.
      return result;
    }
  }
}
