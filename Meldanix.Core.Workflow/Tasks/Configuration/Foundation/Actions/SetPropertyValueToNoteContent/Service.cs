/*
 * Registers the set-property-value-to-note-content action type. The attributes mark it as
 * Foundation-owned and limited to document work items. The constructor passes the fixed type ID,
 * the localized name and the action task type to the base. The factory methods create the
 * validation, configuration and report services, handing each the module and, where needed, this
 * service.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueToNoteContent;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueToNoteContent
{
  [TaskTypeOwner(TaskTypeOwner.Foundation)]
  [TaskTypePropertyCategory]
  [SupportsWorkItemContentType(WorkItemType.Document)]
  internal class Service : ServiceBase
  {
    public const string ActionTypeID = "4AE46035-AC22-4864-8533-F58372D44535";
    /// <summary>
    /// A static field, so the localized name is looked up once, when the class is first used.
    /// </summary>
    public static string ActionName = Strings.GetString("STR_RC_WF_SET_PROP_VALUE_TO_NOTE_CONTENT");

    public Service(ConfigurationModule module) : base(
      module,
      ActionTypeID,
      ActionName,
      TaskType.Action)
    {
    }

    public override long HelpTopicID => 1148;

    protected override ITaskTypeValidationService GetValidationService()
    {
      return new ValidationService(Module);
    }

    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
      // Passes this service in as the ITaskTypeService the configuration service needs.
      return new ConfigurationService(Module, this);
    }

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
      return new ConfigurationReportService(Module, this);
    }
  }
}
