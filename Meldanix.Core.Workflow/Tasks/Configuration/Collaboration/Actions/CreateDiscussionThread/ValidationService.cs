/*
 * Checks the create-discussion-thread settings. ValidateAsync records an error for a missing or
 * blank subject property or body property, and GetSuspendedTaskTypesAsync derives the
 * CreateDiscussionThread suspension from the flags setting. Both finish synchronously and return
 * completed tasks, and neither consults its cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateDiscussionThread
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// If Flags is absent, TryGetValue fails and the short-circuit skips the flag test, so a
        /// configuration without flags suspends nothing.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(ValidationArgs args, CancellationToken cancellation = default)
        {
            var suspendedTaskTypes = new List<SuspendedTaskType>();

            // The action suspends only when the edit-post flag is set; otherwise an empty list is
            // returned.
            if (args.Configuration.TryGetValue(PropertyName.Flags, out long flags) &&
                flags.IsFlagSet(ActionFlags.CreateForDiscussionThreadEditPost))
            {
                suspendedTaskTypes.Add(SuspendedTaskType.CreateDiscussionThread);
            }

            return Task.FromResult(suspendedTaskTypes.AsEnumerable());
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // One result object collects the issues from both checks, so a configuration missing
            // both subject and body gets two errors instead of stopping at the first.
            var results = this.Create<IValidationResult>();

            // Subject is checked before body, which sets the order of the two issues in the
            // result.
            ValidateRequiredField(PropertyName.SubjectProperty, "STR_COLLAB_THREAD_SUBJECT_NOT_CONFIGURED", args, results);
            ValidateRequiredField(PropertyName.BodyProperty, "STR_COLLAB_THREAD_BODY_NOT_CONFIGURED", args, results);

            return Task.FromResult(results);
        }

        /// <summary>
        /// Adds an error issue tagged with the property name when the value is missing or blank.
        /// </summary>
        private static void ValidateRequiredField(string propertyName, string errorKey, ValidationArgs args,
            IValidationResult results)
        {
            // A stored value that is null, empty or only spaces, such as "  ", fails the same way
            // as an absent key.
            if (!args.Configuration.TryGetValue(propertyName, out string value) || string.IsNullOrWhiteSpace(value))
            {
                results.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString(errorKey), ValidationIssueSeverity.Error, propertyName);
            }
        }
    }
}
