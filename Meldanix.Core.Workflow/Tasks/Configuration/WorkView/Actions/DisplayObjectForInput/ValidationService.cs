/*
 * Validates a Display Object For Input configuration and sets its suspended task type to
 * UserAction. Only the property name check depends on the display source being a process property
 * value. The application and class are required, with Error severity, for every source.
 * Application, class and screen checks are nested: a missing application gives one error and stops
 * there, and a missing class stops the screen check.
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
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput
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
            args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ObjectDisplaySource, out objectDisplaySource);

            // The property name matters only when the object ID comes from a process property; for
            // any other source it is not checked.
            if (objectDisplaySource == (long)ObjectDisplaySourceType.ProcessPropertyValue)
            {
                args.Configuration.TryGetValue(TaskTypeConfigurationKeys.PropertyName, out string propertyName);
                if (StringUtils.IsNullOrEmpty(propertyName))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, XMLAttributeConfigKeys.PropertyName);

                }
            }

            // This check runs for every display source. ApplicationID is written only when it is
            // non-zero, so an unset application leaves no key.
            args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ApplicationID, out ItemID appID);
            if (appID == null)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_WV_APPLICATION_REQUIRED"), ValidationIssueSeverity.Error, TaskTypeConfigurationKeys.ApplicationID);
            }
            else
            {
                args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ClassID, out ItemID objectTypeID);
                if (objectTypeID == null)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_WV_CLASS_REQUIRED"), ValidationIssueSeverity.Error, TaskTypeConfigurationKeys.ClassID);
                }

                // The screen check runs only when a class is present. Example: application and
                // class set but no ComponentGUID gives one screen Error; application set with the
                // class missing gives one class Error and no screen Error.
                if (objectTypeID != null)
                {
                    //Check that Screen name has been set.
                    args.Configuration.TryGetValue(TaskTypeConfigurationKeys.ComponentGUID, out string componentGUID);
                    if (String.IsNullOrEmpty(componentGUID))
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                           Strings.GetString("STR_WV_SCREEN_REQUIRED"), ValidationIssueSeverity.Error, TaskTypeConfigurationKeys.ComponentGUID);
                    }
                }
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// Returns a one-item list holding UserAction as the suspended task type.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult<IEnumerable<SuspendedTaskType>>(new List<SuspendedTaskType>() { SuspendedTaskType.UserAction});
        }

        #endregion
    }
}
