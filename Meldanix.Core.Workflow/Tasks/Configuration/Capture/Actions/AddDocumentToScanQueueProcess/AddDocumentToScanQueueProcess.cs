/*
 * Declares the action that adds a document to a scan queue process, with services for its
 * configuration, validation and configuration report. Service registers the action under a fixed
 * type ID and localized name and hands each helper the shared ConfigurationModule. The helpers
 * work on two ItemID keys: ScanQueueID, which is required, and StatusStepID, which raises only a
 * warning when unset. Configuration adds nothing beyond GenericTaskConfigurationBase.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Properties;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using global::Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.AddDocumentToScanQueueProcess;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.AddDocumentToScanQueueProcess
{
    /// <summary>
    /// The Add Document To Scan Queue Process action configuration. This is passed into the action's run method.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration()
            : base()
        {
        }
    }

    /// <summary>
    /// Puts the action in the document category, limits it to document work items, and names the
    /// configuration provider as its owner.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.ConfigurationProvider)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "BDC5E682-D856-4C36-AAFA-69782AAA09B7";
        /// <summary>
        /// Static field resolved once at type initialization and passed to the base constructor as
        /// the display name.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_OS_WFACTION_DOC_ADD_DOC_TO_SCAN_QUEUE_PROCESS");
        public override long HelpTopicID => 10079L;

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Service.ActionName, TaskType.Action)
        {

        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
            => new ConfigurationReportService(Module, this);

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService(Module);

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
            => new ConfigurationService(Module, this);
    }

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// An ItemID counts as unset when its key is missing, the value is null, or its DatabaseID
        /// is -1. A missing scan queue is an Error and a missing status step only a Warning, and
        /// both can be reported in the same call.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var issues = Create<IValidationResult>();

            ItemID scanQueueID;
            if (!args.Configuration.TryGetValue("ScanQueueID", out scanQueueID) || scanQueueID == null || scanQueueID.DatabaseID == -1L)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_WF_SCAN_QUEUE_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "ScanQueueID");
            }

            ItemID statusStepID;
            if (!args.Configuration.TryGetValue("StatusStepID", out statusStepID) || statusStepID == null || statusStepID.DatabaseID == -1L)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_WF_STATUS_STEP_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "StatusStepID");
            }

            return Task.FromResult(issues);
        }
    }

    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }

    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Always adds exactly two settings, scan queue first and status step second. The
        /// TryGetValue results are ignored, so when a key is absent CreateAsync receives whatever
        /// the out variable was left holding. The report requires args.Repository to be the
        /// concrete Repository class, because the cast throws for any other implementation.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();

            // Scan Queue
            ItemID scanQueueID;
            args.Configuration.TryGetValue("ScanQueueID", out scanQueueID);
            settings.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_SCANQUEUE"), (global::Meldanix.Configuration.Repository.Repository)args.Repository, scanQueueID));

            // Status Step
            ItemID statusStepID;
            args.Configuration.TryGetValue("StatusStepID", out statusStepID);
            settings.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_STATUS_STEP"), (global::Meldanix.Configuration.Repository.Repository)args.Repository, statusStepID));

            return settings;
        }
    }

}
