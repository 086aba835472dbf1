/*
 * Builds the configuration report rows for the report capture status rule from its stored
 * settings. It always returns two rows: the configured batch shown by display name, then the batch
 * status to check shown through a localized label.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Rules.CheckReportCaptureStatus
{
  /// <summary>
  /// Class for handling the ExternalReportCaptureCheckstatus Task Configuration Report
  /// </summary>
  internal class ConfigurationReportService
    : ConfigurationReportServiceBase
  {
    /// <summary>
    /// Initializes a ConfigurationReportService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    /// <param name="taskTypeService">
    /// The instance of the task type service.
    /// </param>
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
      : base(module, taskTypeService)
    {
    }

    /// <inheritdoc />
    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
      List<ConfigReportSetting> outList = new List<ConfigReportSetting>();

      // "Batch ID" is the same key ValidationService requires; when no repository item comes back,
      // the row shows an empty string instead of a name.
      RepositoryItem batch = await GetRepositoryItemFromConfigItemIDAsync(args, "Batch ID");
      outList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BATCH_ID"), batch != null ? await batch.GetDisplayNameAsync() : String.Empty));

      // The status is stored as a long and narrowed to int before the enum cast, so a stored 2L
      // becomes the status member whose value is 2.
      args.Configuration.TryGetValue("SelectedStatusType", out long statusType);
      // The four pairs supply the localized text for InProcess, ProcessingFailed, Canceled and
      // Complete, and the selected status is passed alongside them.
      outList.Add(new ConfigReportSettingEnumNameValue<ReportCaptureCurrentProcessStatus>(
        Strings.GetString("STR_RC_REPORT_CAPTURE_BATCH_STATUS_TO_CHECK"),
        (ReportCaptureCurrentProcessStatus) (int) statusType,
        new[] { new KeyValuePair<ReportCaptureCurrentProcessStatus, string>(ReportCaptureCurrentProcessStatus.InProcess, Strings.GetString("STR_RC_EXTERNAL_REPORT_CAPTURE_INPROCESS_STATUS")), new KeyValuePair<ReportCaptureCurrentProcessStatus, string>(ReportCaptureCurrentProcessStatus.ProcessingFailed, Strings.GetString("STR_RC_OI_FAILED")), new KeyValuePair<ReportCaptureCurrentProcessStatus, string>(ReportCaptureCurrentProcessStatus.Canceled, Strings.GetString("STR_RC_REPORT_CAPTURE_CANCELED")), new KeyValuePair<ReportCaptureCurrentProcessStatus, string>(ReportCaptureCurrentProcessStatus.Complete, Strings.GetString("STR_RC_MEETINGCOMPLETESTATUS") )}));

      // The rows come back in insertion order, batch first and status second.
      return outList;
    }
  }
}
