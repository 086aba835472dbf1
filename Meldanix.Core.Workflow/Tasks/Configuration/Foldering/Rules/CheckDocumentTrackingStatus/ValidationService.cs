/*
 * Checks the Check Document Tracking Status rule's stored settings, adding an error tied to each
 * bad key so one pass can report several problems at once. The folder type and status are always
 * required, while the keyword list is required only when selected keywords are chosen.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;

#pragma warning disable 1998

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus
{
  /// <summary>
  /// Task Configuration Validation Service
  /// </summary>
  internal class ValidationService
    : ValidationServiceBase
  {
    /// <summary>
    /// Initializes a ValidationService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    public ValidationService (ConfigurationModule module) : base(module)
    {
    }

    /// <inheritdoc />
    /// <remarks>
    /// The configuration performed with this service is on the repository side.
    /// </remarks>
    public override Task<IValidationResult> ValidateAsync(
      ValidationArgs args,
      CancellationToken cancellation)
    {
      var result = Create<IValidationResult>();

      // The as cast yields null when the stored value is not an ItemID, so a wrong type is
      // reported the same way as a missing or ItemID.None folder type.
      if(!args.Configuration.ContainsKey(ConfigurationService.FOLDER_TYPE_KEY) ||
         invalidItemID(args.Configuration[ConfigurationService.FOLDER_TYPE_KEY] as ItemID))
      {
        result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Meldanix.Localization.Strings.GetString("STR_RC_WF_INVALID_FOLDER_TYPE"),
                        Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
                        ConfigurationService.FOLDER_TYPE_KEY);
      }
      // With All, or with no choice stored, the keyword list is not checked at all.
      if(args.Configuration.ContainsKey(ConfigurationService.ALL_OR_SELECTED__KEY) &&
         (AllOrSelectedOptions)args.Configuration[ConfigurationService.ALL_OR_SELECTED__KEY] == AllOrSelectedOptions.Selected)
      {
        //If the AllOrSelected is configured, but the KeywordItemIDs is invalid
        if(!args.Configuration.ContainsKey(ConfigurationService.KEYWORD_TYPES_KEY) ||
           invalidArray(args.Configuration[ConfigurationService.KEYWORD_TYPES_KEY] as ItemID[]))
        {
          // A keyword list that is missing, not an ItemID array (so the as cast gives null) or
          // empty produces a NoKeywordTypesSelectedIssue tied to the keyword key.
          result.AddIssue(new ValidationIssues.NoKeywordTypesSelectedIssue
                            (ConfigurationService.KEYWORD_TYPES_KEY));
        }
      }
      // NONE is the default written by SetDefaultConfiguration, so a new rule fails here until a
      // status is picked.
      if(!args.Configuration.ContainsKey(ConfigurationService.DOC_TRACK_STATUS_KEY) ||
         (Meldanix.Common.Core.DocTrackStatus)args.Configuration[ConfigurationService.DOC_TRACK_STATUS_KEY] ==
         Meldanix.Common.Core.DocTrackStatus.NONE)
      {
        result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Meldanix.Localization.Strings.GetString("STR_STATUS_NOT_CONFIGURED"),
                        Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
                        ConfigurationService.DOC_TRACK_STATUS_KEY);
      }

      // Nothing is awaited, so the result is returned as a completed task.
      return Task.FromResult (result);
    }

    private bool invalidItemID(ItemID itemID)
    {
      return itemID == null || itemID == ItemID.None;
    }

    private bool invalidArray(ItemID[] itemIDs)
    {
      return itemIDs == null || itemIDs.Length == 0;
    }
  }
}
