/*
 * Registers the workflow action that marks chart coding or analysis complete for Document and
 * Folder work items in the medical records category, under a fixed ActionTypeID and a localized
 * name. The base class receives the module, the ID, the name and TaskType.Action. It obtains its
 * configuration, license and configuration report services through the three overrides, each of
 * which builds a new instance bound to this.Module.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetAnalysisOrCodingComplete
{
/// <summary>
/// Class Service.
/// </summary>
/// <seealso cref="ServiceBase" />
[SupportsWorkItemContentType(WorkItemType.Document)]
[SupportsWorkItemContentType(WorkItemType.Folder)]
[TaskTypeMedicalRecordsCategory]
internal class Service : ServiceBase
{
    /// <summary>
    /// ActionTypeID
    /// </summary>
    public const string ActionTypeID = "293BE01F-29F1-443E-B63F-80B2E8784391";

    /// <summary>
    /// ActionName
    /// </summary>
    public static string ActionName = Meldanix.Localization.Strings.GetString("STR_MARK_CHART_CODING_OR_ANALYSIS_COMPLETE");

    /// <summary>
    /// Initializes a new instance of the <see cref="Service"/> class.
/// </summary>
/// <param name="module">The <see cref="ConfigurationModule"/>.</param>
    public Service(ConfigurationModule module)
        : base(module, ActionTypeID, ActionName, TaskType.Action)
    {
    }

    /// <inheritdoc />
    public override long HelpTopicID => (long)HelpTopicIDs.MRMS_SetAnalysisOrCodingComplete;

    /// <inheritdoc />
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
        // Passing this supplies the task type service that ConfigurationService's base needs;
        // default settings come from its SetDefaultConfiguration.
        return new ConfigurationService(this.Module, this);
    }

    /// <inheritdoc />
    protected override ITaskTypeLicenseService GetLicenseService()
    {
        return new LicenseService(this.Module);
    }

    /// <inheritdoc />
    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
        // Supplies the three checkbox rows that ConfigurationReportService builds from the
        // CompleteInCoding, CompleteInAnalysis and CompleteIfUnassigned keys.
        return new ConfigurationReportService(this.Module, this);
    }
}
}
