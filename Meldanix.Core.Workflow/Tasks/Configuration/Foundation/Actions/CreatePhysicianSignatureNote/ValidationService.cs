/*
 * Validates a physician signature note configuration by requiring a note type.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePhysicianSignatureNote
{
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks.Actions.CreatePhysicianSignatureNote;

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // Starts at 0, so a missing property and a stored ID whose DatabaseID is 0 both end up
            // in the issue branch.
            long noteTypeID = 0L;
            Meldanix.Common.Core.Configuration.ItemID noteType;
            if (args.Configuration.TryGetValue(TaskConfiguration.NoteTypePropertyKey, out noteType))
            {
                noteTypeID = noteType.DatabaseID;
            }

            if (noteTypeID == 0)
            {
                // Adds one critical issue, tied to the note type property key; nothing is awaited,
                // so the result is returned as a completed task.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_NOTE_TYPE"), ValidationIssueSeverity.Critical, TaskConfiguration.NoteTypePropertyKey);
            }

            return Task.FromResult(result);
        }
    }
}
