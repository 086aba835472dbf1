/*
 * Declares the four configuration keys shared by this rule's validation and report services, and
 * seeds a new rule with a default for each of them.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus
{
  internal class ConfigurationService:
    ConfigurationServiceBase<Configuration>
  {
    /// <summary>
    /// Initializes a ConfigurationService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    /// <param name="taskTypeService">
    /// The instance of the task type service.
    /// </param>
    public ConfigurationService(
      ConfigurationModule module,
      ITaskTypeService taskTypeService)
    : base(module, taskTypeService)
    {
    }

    /// <inheritdoc/>
    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
      // These defaults do not pass validation: ItemID.None and DocTrackStatus.NONE both raise
      // errors in ValidationService until a folder type and status are chosen, while All means the
      // empty keyword array is not checked.
      args.Configuration[FOLDER_TYPE_KEY] = ItemID.None;
      args.Configuration[KEYWORD_TYPES_KEY] = new ItemID[]{};
      args.Configuration[DOC_TRACK_STATUS_KEY] = (long)Meldanix.Common.Core.DocTrackStatus.NONE;
      args.Configuration[ALL_OR_SELECTED__KEY] = (long)AllOrSelectedOptions.All;
    }

    /// <summary>
    /// Changing one of these string values stops existing stored settings from being found under
    /// the new key.
    /// </summary>
    public const string FOLDER_TYPE_KEY = "FolderTypeID";
    public const string KEYWORD_TYPES_KEY = "KeywordTypeIDs";
    public const string DOC_TRACK_STATUS_KEY = "DocTrackStatus";
    public const string ALL_OR_SELECTED__KEY = "AllOrSelected";

  }
}
