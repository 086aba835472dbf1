/*
 * Validates the create-form action's configuration. It checks the form type through a shared
 * helper, the document-handle property name when copying is enabled, each keyword type to add on
 * creation, and, in document contexts, the keyword-inheritance choice. All issues go into one
 * result, so every check runs rather than stopping at the first error. It also reports a
 * form-input suspension when the display-for-input flag is set.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
	internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            var config = new Configuration();
            // Converts the stored settings into the typed configuration so FormID and the
            // document-handle fields can be read directly.
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            // The cast requires the concrete repository type. Any other implementation behind
            // args.Repository throws an InvalidCastException here.
            await UnityFormsCommon.ValidateFormTypeAsync(config.FormID, (Meldanix.Configuration.Repository.Repository)args.Repository, result, "UnityFormID").ConfigureAwait(false);

            // An empty name is only an error when copying the document handle is turned on.
            if (config.CopyDocHandleToProperty && string.IsNullOrWhiteSpace(config.DocHandlePropertyName))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "DocHandleProperty");
            }

            await ValidateCreateKeywordSettingsAsync(args, result, cancellation).ConfigureAwait(false);

            // Inheritance is checked only when at least one context lists the document content
            // type. Contexts without documents skip the check.
            if (args.Contexts.SelectMany(c => c.ContentTypes).Contains(Meldanix.Workflow.WorkItemType.Document))
            {
                ValidateInheritKeywordSettings(args, result);
            }

            return result;
        }

        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var resultTypes = new List<SuspendedTaskType>();

            // A missing Flags key adds nothing, so the returned list is empty.
            if (args.Configuration.TryGetValue("Flags", out long flags) &&
                flags.IsFlagSet(CreateFormActionFlags.DisplayForInput))
            {
                resultTypes.Add(SuspendedTaskType.UnityFormsQueueInput);
            }

            return Task.FromResult<IEnumerable<SuspendedTaskType>>(resultTypes);
        }

        private static void ValidateInheritKeywordSettings(ValidationArgs args, IValidationResult result)
        {
            // The success flag is ignored, and the flag tests below use whatever value the out
            // parameter holds.
            args.Configuration.TryGetValue("Flags", out long flags);

            //If inheriting, ensure atleast one keyword is selected to inherit
            if (flags.IsFlagSet(CreateFormActionFlags.InheritKeywords) &&
                flags.IsFlagSet(CreateFormActionFlags.InheritSelected))
            {
                // Either a missing key or an empty array raises the issue. For example, with both
                // inherit flags set and zero selected keyword types, one issue is added.
                if (!args.Configuration.TryGetValue("UnityFormSelectedKeytypes", out ItemID[] selectedKeywordTypes) || selectedKeywordTypes.Length == 0)
                {
                    result.AddIssue(new NoKeywordTypesSelectedIssue("UnityFormSelectedKeytypes"));
                }
            }
        }

        private static async Task ValidateCreateKeywordSettingsAsync(ValidationArgs args, IValidationResult result, CancellationToken cancellation)
        {
            // Converts the configuration again, separately from the copy made in ValidateAsync.
            var c = new Configuration();
            c.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            foreach (var info in c.CreateFormWithKeywords)
            {
                // Each keyword entry whose type ID does not resolve in the repository adds its own
                // error, so two unresolved entries give two issues.
                if (await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(info.KeywordTypeID, cancellation).ConfigureAwait(false) == null)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_KEYWORD_TYPE_IS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "AddKeywords");
                }

                // For property-sourced values, a blank KeywordValue is reported with the
                // property-name-not-configured message. Other value sources skip this check.
                if (info.ValueSource == KeywordValueSource.Property && string.IsNullOrWhiteSpace(info.KeywordValue))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "AddKeywords");
                }
            }
        }
    }
}
