/*
 * Registers the SOAP call action as a workflow task for document work items in the EIS messaging
 * category, identified by a fixed action type ID and a localized name. It hands out its
 * configuration, report, validation, dependency and license services through the base class's
 * factory overrides.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService;

[SupportsWorkItemContentType(WorkItemType.Document)]
[EISMessagingCategoryAttribute]
[TaskTypeOwner(TaskTypeOwner.EISMessaging)]
internal class Service : ServiceBase
{
    public const string ActionTypeID = "6F485F14-2D3F-40EF-9E2C-3E997E806737";

    /// <summary>
    /// ActionName is a static field, so its localized string is already set before any instance is
    /// built and passed to the base constructor.
    /// </summary>
    public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) { }

    public static string ActionName = Strings.GetString("STR_RC_CALL_SOAP_SERVICE");

    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
        // Each call returns a new service instance. The configuration and report services also
        // receive this task type as their ITaskTypeService.
        return new ConfigurationService(Module, this);
    }

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
        return new ConfigurationReportService(Module, this);
    }

    protected override ITaskTypeValidationService GetValidationService()
    {
        return new ValidationService(Module);
    }

    protected override ITaskTypeDependencyService GetDependencyService()
    {
        return new DependencyService(Module);
    }

    protected override ITaskTypeLicenseService GetLicenseService()
    {
        return new LicenseService(Module);
    }

    public override long HelpTopicID => 10120;
}
