/*
 * Checks that a keyword value exists rule knows where its keyword type comes from. When
 * IsKwtFromProp is false, it needs a keyword type item. When the flag is true, it needs a property
 * name. Issues collect in one result, which is returned as a completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordValueExists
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

      bool isKwtFromProp;
      // A missing IsKwtFromProp key leaves the flag false, so the rule is then checked in keyword
      // type mode.
      args.Configuration.TryGetValue("IsKwtFromProp", out isKwtFromProp);
      if (!isKwtFromProp)
      {
        // A missing key and a key whose DatabaseID is 0 both count as no keyword type configured.
        ItemID itemID = null;
        if (args.Configuration.TryGetValue("KeywordTypeID", out itemID))
        {
          if (itemID.DatabaseID == 0)
          {
            result.AddIssue(new ValidationIssues.KeywordTypeNotConfiguredIssue("KeywordTypeID"));
          }
        }
        else
        {
          result.AddIssue(new ValidationIssues.KeywordTypeNotConfiguredIssue("KeywordTypeID"));
        }
      }
      else
      {
        // In property mode only the name is checked; any stored keyword type ID is ignored.
        string kwtProperty;
        args.Configuration.TryGetValue("KwtPropertyName", out kwtProperty);
        // A missing key leaves null, so it fails just like a name such as "  ".
        if (string.IsNullOrWhiteSpace(kwtProperty))
        {
          result.AddIssue(new ValidationIssues.PropertyNotConfiguredIssue("KwtPropertyName"));
        }
      }

      return Task.FromResult<IValidationResult>(result);
    }
  }
}
