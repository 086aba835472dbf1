/*
 * Validates a create-form action's configuration before saving and reports which suspension states
 * the action can enter. ValidateAsync wraps the configuration in CreateEFormConfiguration and
 * checks, in order, the form-type setting that matches the chosen source, the document handle
 * property, the added keywords against the repository, and the keyword inheritance flags. The
 * inheritance check runs only when some context handles documents. Every problem is added to one
 * result instead of stopping at the first. GetSuspendedTaskTypesImplAsync derives suspension types
 * from the DisplayForm and SaveOnSubmit flags.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationService" /> class.
        /// </summary>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Performs a basic validation on the supplied configuration to be sure that it's suitable for saving.
        /// </summary>
        /// <param name="args">The validation args to use</param>
        /// <param name="cancellation">The cancellation token to use</param>
        /// <returns>A <see cref="IValidationResult" /> object with the results of the validation</returns>
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            var createEFormCfg = new CreateEFormConfiguration(args.Configuration);
            
            var formTypeSource = createEFormCfg.FormTypeSource;
            // Only the setting that matches the chosen source is checked, and the other sources'
            // settings are ignored. A source value outside these three cases adds no issue.
            switch (formTypeSource)
            {
                case FormSourceEnum.SelectForm:
                    // The test is less than 1 because EFormDocumentTypeID returns 0 for a missing
                    // or None type.
                    if (createEFormCfg.EFormDocumentTypeID < 1)
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_FORM_TYPE_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "DocumentTypeID");
                    }
                    break;
                case FormSourceEnum.KeywordType:
                    if (createEFormCfg.FormTypeKeyTypeID == 0)
                    {
                        result.AddIssue(new KeywordTypeNotConfiguredIssue("FormTypeKeyTypeID"));
                    }
                    break;
                case FormSourceEnum.Property:
                    if (StringUtils.IsNullOrEmpty(createEFormCfg.FormTypePropertyName))
                    {
                        result.AddIssue(new PropertyNotConfiguredIssue("FormTypePropertyName"));
                    }
                    break;
            }

            // The handle property name matters only when copying is enabled; otherwise a blank
            // name passes.
            if (createEFormCfg.CopyDocHandleToProperty)
            {
                if (string.IsNullOrWhiteSpace(createEFormCfg.DocHandlePropertyName))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "DocHandleProperty");
                }
            }
            // Keyword rows are checked whatever the content type, before the document-only
            // inheritance checks.
            await ValidateCreateKeywordSettingsAsync(args, result, cancellation).ConfigureAwait(false);
            // Inheritance settings are validated only if at least one context's content types
            // include Document; an empty context list skips them.
            if (args.Contexts.SelectMany(c => c.ContentTypes).Contains(WorkItemType.Document))
            {
                ValidateInheritKeywordSettings(args, result);
            }
            return result;
        }

        public override Task<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var suspendedTypes = new List<Meldanix.Workflow.Tasks.SuspendedTaskType>();
            long lFlags;
            if (args.Configuration.TryGetValue<long>("Flags", out lFlags))
            {
                var displayFormFlagEnabled = FlagUtility.IsFlagSet(lFlags, ActionFlags.DisplayForm);
                var saveOnSubmitFlagEnabled = FlagUtility.IsFlagSet(lFlags, ActionFlags.SaveOnSubmit);
                // Both flags give WaitForDataOrSignature and DisplayForm alone gives WaitForData.
                // SaveOnSubmit alone, neither flag, or a missing Flags key gives an empty list, so
                // at most one type is returned. These match the two SuspendedTaskType attributes
                // on Service.
                if (displayFormFlagEnabled && saveOnSubmitFlagEnabled)
                {
                    suspendedTypes.Add(SuspendedTaskType.WaitForDataOrSignature);
                }
                else if (displayFormFlagEnabled)
                {
                    suspendedTypes.Add(SuspendedTaskType.WaitForData);
                }
            }

            return Task.FromResult(suspendedTypes.AsEnumerable());
        }

        private static void ValidateInheritKeywordSettings(ValidationArgs args,
                                                           IValidationResult result)
        {
            long flags;
            args.Configuration.TryGetValue("Flags", out flags);
            var inheritFlagEnabled = FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
            var inheritSpecificFlagEnabled = FlagUtility.IsFlagSet(flags, ActionFlags.InheritSelectedKeywords);

            // Checking the selected-type list needs both flags; with only InheritSelectedKeywords
            // set, no check runs.
            if (inheritFlagEnabled && inheritSpecificFlagEnabled)
            {
                ItemID[] keywordTypes;
                // A missing list and an empty array are both treated as no keyword types selected.
                if (!args.Configuration.TryGetValue("InheritSelectedKeywordTypes", out keywordTypes)
                    || keywordTypes.Length == 0)
                {
                    result.AddIssue(new NoKeywordTypesSelectedIssue("InheritSelectedKeywordTypes"));
                }
            }
        }

        private static async Task ValidateCreateKeywordSettingsAsync(ValidationArgs args,
                                                                     IValidationResult result,
                                                                     CancellationToken cancellation)
        {
            var cfg = new CreateEFormConfiguration(args.Configuration);
            // Each row can add up to two issues, a missing keyword type and a blank property name,
            // and both are reported against AddKeywords. Rows are looked up one at a time, in
            // order.
            foreach (var keyword in cfg.CreateFormWithKeywords)
            {
                // The explicit cast throws InvalidCastException if args.Repository is not the
                // concrete Repository type.
                var repo = (Repository)args.Repository;
                var kwType = await repo.TryGetRepositoryItemAsync<RepositoryItem>(keyword.KeywordTypeID, cancellation).ConfigureAwait(false);
                // A null result means no repository item exists for the row's keyword type ID,
                // including when no type was chosen.
                if (kwType == null)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_KEYWORD_TYPE_IS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "AddKeywords");
                }

                if (keyword.ValueSource == KeywordValueSource.Property
                    && String.IsNullOrWhiteSpace(keyword.KeywordValue))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "AddKeywords");
                }
            }
        }
    }
}
