/*
 * Checks the delete-note configuration against the note source that IsNoteFromProp selects. A
 * fixed note type needs a nonzero database ID, and a property source needs a non-blank property
 * name. Issues are collected on one result, which is returned as an already completed task.
 */
using Meldanix.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteNote
{
    class ValidationService : Tasks.Configuration.ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) :
            base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult validationResult = this.Create<IValidationResult>();

            bool isNoteFromProp;
            args.Configuration.TryGetValue("IsNoteFromProp", out isNoteFromProp);

            if (!isNoteFromProp)
            {
                ItemID noteTypeId = null;

                // A missing NoteTypeID and one whose DatabaseID is 0 are both treated as unset.
                // Either case is reported as an error tied to the NoteTypeID field.
                if (!args.Configuration.TryGetValue("NoteTypeID", out noteTypeId) || (noteTypeId.DatabaseID == 0))
                {
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_NOTE_TYPE"),
                        ValidationIssueSeverity.Error, "NoteTypeID");
                }
            }
            else
            {
                string noteProperty;
                args.Configuration.TryGetValue("NotePropertyName", out noteProperty);

                // Whitespace-only names such as "  " count as unconfigured.
                if (string.IsNullOrWhiteSpace(noteProperty))
                    validationResult.AddIssue(new PropertyNotConfiguredIssue("NotePropertyName"));
            }

            return Task.FromResult(validationResult);
        }
    }
}
