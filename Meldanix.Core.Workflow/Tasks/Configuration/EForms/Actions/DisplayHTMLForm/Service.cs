/*
 * Registers the form-display action as a task type. Its attributes place it in the forms category,
 * allow every work item content type and tie it to two suspended eForms page kinds. The
 * constructor passes the static ActionTypeID and a localized display name to ServiceBase. The
 * overrides hand out the configuration, validation and report services, each built on the shared
 * Module.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.DisplayHTMLForm
{
    [TaskTypeFormsCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [SuspendedTaskType(SuspendedTaskType.eFormsGenericPage)]
    [SuspendedTaskType(SuspendedTaskType.eFormsWebDesignerPage)]
    [TaskTypeOwner(TaskTypeOwner.EForms)]
    internal class Service
        : ServiceBase
    {

        #region Construction

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_FORM_DISPLAY_HTML_FORM"), TaskType.Action)
        {
        }

        #endregion

        #region ServiceBase Overrides

        public override long HelpTopicID
        {
            get { return 1046; }
        }

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            // Related configuration is resolved through SupportedWorkItemContentTypes rather than
            // a fixed list.
            get { return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.UseContentTypes, SupportedWorkItemContentTypes); }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // The user form action type is the only related task type returned.
            return WorkflowUtils.GetActionTypeID(ActionType.UserForm).AsEnumerable();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Being static, it is initialized before the constructor passes it to the base class.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DisplayForm);

        #endregion
    }
}
