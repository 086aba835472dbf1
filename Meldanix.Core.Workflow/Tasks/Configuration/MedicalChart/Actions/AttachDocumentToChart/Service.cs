using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.AttachDocumentToChart
{
/// <summary>
/// Class Service.
/// </summary>
/// <seealso cref="ServiceBase" />
[SupportsWorkItemContentType(WorkItemType.Document)]
[TaskTypeDocumentCategory]
internal class Service : ServiceBase
{
    /// <summary>
    /// ActionTypeID
    /// </summary>
    public const string ActionTypeID = "C5D9AA0D-687E-4E55-9734-B35BCE94E7B1";

    /// <summary>
    /// ActionName
    /// </summary>
    public static string ActionName = Meldanix.Localization.Strings.GetString("STR_ATTACH_DOCUMENT_TO_CHART");

    /// <summary>
    /// Initializes a new instance of the <see cref="Service"/> class.
/// </summary>
/// <param name="module">The <see cref="ConfigurationModule"/>.</param>
    public Service(ConfigurationModule module)
        : base(module, ActionTypeID, ActionName, TaskType.Action)
    {
    }

    /// <inheritdoc />
    public override long HelpTopicID => (long)HelpTopicIDs.Doc_AddToMedicalChart;

    /// <inheritdoc />
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
        return new ConfigurationService(this.Module, this);
    }

    /// <inheritdoc />
    protected override ITaskTypeLicenseService GetLicenseService()
    {
        // Resolves to the licence service in this namespace; there is no report or validation
        // service.
        return new LicenseService(this.Module);
    }
}
}
