/*
 * Checks that the note rule has a note type, whichever way it is supplied. The raw configuration
 * is converted to a typed TaskConfiguration. Exactly one of two checks then runs, depending on
 * whether the note type comes from a property.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Rules.NoteExists;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.NoteExists
{
  internal class ValidationService : ValidationServiceBase
  {
    public ValidationService(ConfigurationModule module)
      : base(module)
    {
    }

    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
      IValidationResult result = Create<IValidationResult>();

      TaskConfiguration configuration = new TaskConfiguration();
      configuration.ConvertFromStudioTaskConfiguration(
        Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance,
        args.Configuration);

      if (!configuration.IsNoteTypeIDFromProperty)
      {
        // A zero NoteTypeID means no note type was chosen and is reported as an error against the
        // "NoteType" setting.
        if (configuration.NoteTypeID == 0)
        {
          result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_NOTE_TYPE"), ValidationIssueSeverity.Error, "NoteType");
        }
      }
      else
      {
        // A blank or missing property name produces a property-not-configured issue tied to
        // "NotePropertyName".
        if (string.IsNullOrWhiteSpace(configuration.NoteTypeIDPropertyName))
        {
          result.AddIssue(new ValidationIssues.PropertyNotConfiguredIssue("NotePropertyName"));
        }
      }

      // Nothing here is awaited, so the result is wrapped in an already completed task.
      return Task.FromResult<IValidationResult>(result);
    }
  }
}
