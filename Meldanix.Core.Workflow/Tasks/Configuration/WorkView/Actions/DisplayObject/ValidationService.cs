/*
 * Checks a Display Object configuration and reports problems as validation issues. Checks run only
 * when the display source is a process property value. In that case the property name is always
 * checked, while the application, class and screen checks are nested, so a missing application
 * hides the class and screen checks. The action reports System as its suspended task type.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject
{
    internal class ValidationService : WVValidationServiceBase
    {
        #region Constructor

        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        #endregion

        #region Validation Service

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {


            IValidationResult result = Create<IValidationResult>();
            long objectDisplaySource = 0;
            // Only a stored value equal to ProcessPropertyValue leads to the checks below; any
            // other value returns a result with no issues.
            args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ObjectDisplaySource, out objectDisplaySource);

            if (objectDisplaySource == (long)ObjectDisplaySourceType.ProcessPropertyValue)
            {
                args.Configuration.TryGetValue(TaskTypeConfigurationKeys.PropertyName, out string propertyName);
                // A missing or empty property name is an Error, because there is then no property
                // to read the object ID from.
                if (StringUtils.IsNullOrEmpty(propertyName))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, XMLAttributeConfigKeys.PropertyName);

                }

                // Application and class are only recommended for this action, so their absence is
                // a Warning. Configuration writes an ID key only when the ID is non-zero, so an
                // unset ID leaves no key here.
                args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ApplicationID, out ItemID appID);
                if (appID == null)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_WV_APPLICATION_RECOMMENDED"), ValidationIssueSeverity.Warning, TaskTypeConfigurationKeys.ApplicationID);
                }
                else
                {
                    args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ClassID, out ItemID objectTypeID);
                    if (objectTypeID == null)
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString("STR_WV_CLASS_RECOMMENDED"), ValidationIssueSeverity.Warning, TaskTypeConfigurationKeys.ClassID);
                    }
                    else
                    {
                        //Check that Screen name has been set.
                        args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ComponentGUID, out string componentGUID);
                        // The screen is required only once both an application and a class are
                        // set. Example: application and class set with an empty ComponentGUID
                        // gives one Error; if the class were missing, a class Warning appears
                        // instead and this check is skipped.
                        if (String.IsNullOrEmpty(componentGUID) )
                        {
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                Strings.GetString("STR_WV_SCREEN_REQUIRED"), ValidationIssueSeverity.Error, TaskTypeConfigurationKeys.ComponentGUID);
                        }
                    }
                }
            }
            return Task.FromResult(result);
        }

        /// <summary>
        /// Reports System as the single suspended task type for this action.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(SuspendedTaskType.System.AsEnumerable());
        }

        #endregion
    }
}
