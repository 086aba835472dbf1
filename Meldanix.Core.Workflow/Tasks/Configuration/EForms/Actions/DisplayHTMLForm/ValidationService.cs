/*
 * Validates the display-HTML-form task configuration and picks the page type a suspended task
 * shows. ValidateAsync reads UserFormID as an ItemID and adds an error when the key is absent, or
 * when the ID has DatabaseID -1 and there is no form fields configuration.
 * GetSuspendedTaskTypesImplAsync reads the same key on its own and resolves it through the
 * repository. A missing, None or non-positive ID gives the generic eForms page. A stored
 * WFUserForm whose file path is a web address gives the web designer page, and any other path
 * gives the generic page. The two methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

using Meldanix.Localization;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.DisplayHTMLForm
{
    /// <summary>
    /// Checks that a form source exists and chooses which page suspends the task.
    /// </summary>
    internal class ValidationService
        : ValidationServiceBase
    {
        #region Construction

        public ValidationService(ConfigurationModule module)
            : base(module)
        { }

        #endregion

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            ItemID userFormID;
            // TryGetValue returns false only when the key is absent, and that is the only path to
            // the "no user form selected" issue.
            if (args.Configuration.TryGetValue("UserFormID", out userFormID))
            {
                // None specified
                if (userFormID.DatabaseID == -1 && ( args.Configuration.FormFieldsConfiguration == null || args.Configuration.FormFieldsConfiguration.Length == 0))
                {
                    // Example: DatabaseID -1 with a FormFieldsConfiguration of length 0 adds this
                    // error, while DatabaseID -1 with one or more fields passes.
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_KEYWORD_TYPES_OR_PROPERTY_NAMES"), ValidationIssueSeverity.Error, "DisplayTypes");
                }
            }
            else
            {
                // The error is raised only when the UserFormID key is missing entirely.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_NO_USER_FORM_SELECTED"), ValidationIssueSeverity.Error, "UserFormID");
            }

            // The check runs synchronously, and the cancellation token is not consulted.
            return Task.FromResult(result);
        }

        public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var retVal = new List<SuspendedTaskType>();

            long flags = 0;
            // Flags is read but not used below.
            args.Configuration.TryGetValue("Flags", out flags);
            // UserFormID stays 0 when the key is absent or the item is None, and that leads to the
            // generic page below.
            long UserFormID = 0;
            IItemID item;
            if (args.Configuration.TryGetValue("UserFormID", out item))
            {
                if (!item.IsNone)
                    UserFormID = item.ID;
            }

            // Example: an ID of 0 or below gives the generic page with no repository lookup, and
            // an ID of 42 goes to the lookup.
            if (UserFormID <= 0)
            {
                retVal.Add(SuspendedTaskType.eFormsGenericPage);
            }
            else
            {
                RepositoryItem repItem;
                // If the item is missing or is not a WFUserForm, the list is returned empty.
                if (args.Repository.TryGetRepositoryItem<RepositoryItem>((ItemID)item, out repItem))
                {
                    var userform = repItem as WFUserForm;
                    if (userform != null)
                    {
                        bool bIsWebForm = false;
                        // The empty check keeps StartsWith from running on a null path. StartsWith
                        // is case-sensitive here, so only lower-case schemes match.
                        if ( userform.PathToFile.IsNotNullOrEmpty() )
                        {
                            // Check if path to file is an HTTP address If so, we do a WebDesigner redirect.
                            if (userform.PathToFile.StartsWith("http://") || userform.PathToFile.StartsWith("https://"))
                                bIsWebForm = true;
                        }
                        
                        if (bIsWebForm)
                        {
                            retVal.Add(SuspendedTaskType.eFormsWebDesignerPage);
                        }
                        else
                        {
                            retVal.Add(SuspendedTaskType.eFormsGenericPage);
                        }
                    }
                }
            }

            // The list holds at most one entry, and it is empty when the lookup fails or the item
            // is not a WFUserForm.
            return retVal;
            }
        }
    }
