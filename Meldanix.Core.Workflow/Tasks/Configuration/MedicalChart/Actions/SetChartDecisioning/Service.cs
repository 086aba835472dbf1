/*
 * Declares the chart decisioning action for document and folder work items in the medical records
 * category, with a fixed type ID, a name localized once on first use, and a help topic. The base
 * class gets these through the constructor, and each factory below returns a new service built
 * from the same module.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning
{
/// <summary>
/// Class Service.
/// </summary>
/// <seealso cref="ServiceBase" />
[TaskTypeDontLoad]
[SupportsWorkItemContentType(WorkItemType.Document)]
[SupportsWorkItemContentType(WorkItemType.Folder)]
[TaskTypeMedicalRecordsCategory]
internal class Service : ServiceBase
{
    /// <summary>
    /// ActionTypeID
    /// </summary>
    public const string ActionTypeID = "734692D3-8298-4C78-AF20-6C0E07C2EB6A";

    /// <summary>
    /// ActionName
    /// </summary>
    public static string ActionName = Meldanix.Localization.Strings.GetString("STR_SET_CHART_DECISIONING");

    /// <summary>
    /// Initializes a new instance of the <see cref="Service"/> class.
/// </summary>
/// <param name="module">The <see cref="ConfigurationModule"/>.</param>
    public Service(ConfigurationModule module)
        : base(module, ActionTypeID, ActionName, TaskType.Action)
    {
    }

    /// <inheritdoc />
    public override long HelpTopicID => (long)HelpTopicIDs.MRMS_SetChartDecisioning;

    /// <inheritdoc />
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
        // Passes this instance so the configuration service is bound to this action type.
        return new ConfigurationService(this.Module, this);
    }

    /// <inheritdoc />
    protected override ITaskTypeValidationService GetValidationService()
    {
        // A new validation service is built on every call; none is cached here.
        return new ValidationService(this.Module);
    }

    /// <inheritdoc />
    protected override ITaskTypeLicenseService GetLicenseService()
    {
        // The license service, like validation, needs only the module.
        return new LicenseService(this.Module);
    }

    /// <inheritdoc />
    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
        // The report service receives this instance as well as the module.
        return new ConfigurationReportService(this.Module, this);
    }
}
}
