/*
 * Checks the note-content task's configuration and adds issues to the result. A missing
 * NoteTypeID, or one whose DatabaseID is 0, is reported as an error. A PropertyName that is null,
 * empty or only whitespace is reported as a PropertyNotConfiguredIssue. The two checks are
 * independent, so both issues can be reported together.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueToNoteContent;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueToNoteContent
{
  internal class ValidationService : ValidationServiceBase
  {
    public ValidationService(ConfigurationModule module) : base(module)
    {
    }

    public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
      IValidationResult result = Create<IValidationResult>();

      // This validates that the Note Type was added to the task properties bag. This doesn't validate
      // that the note type is still valid within the repository.
      ItemID noteType = null;
      // Because of the short-circuit, DatabaseID is only read when the key was found.
      if (!args.Configuration.TryGetValue("NoteTypeID", out noteType) ||
        noteType.DatabaseID == 0)
      {
        result.AddIssue(ValidationCategories.TaskConfigurationIssue,
              Strings.GetString("STR_RC_WF_NO_NOTE_TYPE"),
              ValidationIssueSeverity.Error,
              "NoteTypeID");
      }

      string propName;
      args.Configuration.TryGetValue("PropertyName", out propName);
      // Whitespace such as "  " counts as not configured.
      if (string.IsNullOrWhiteSpace(propName))
        result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));

      return result;
    }
  }
}
