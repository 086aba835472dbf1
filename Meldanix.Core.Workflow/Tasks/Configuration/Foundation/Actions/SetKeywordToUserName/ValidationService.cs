/*
 * Checks that the keyword type source matches IsKwtFromProp. With the flag on, a non-blank
 * KwtPropertyName is required; otherwise a KeywordTypeID with a non-zero DatabaseID is required.
 * At most one issue is recorded.
 */
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordToUserName
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args,
            System.Threading.CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // The read result is ignored; the flag alone chooses which setting is checked.
            args.Configuration.TryGetValue("IsKwtFromProp", out bool isKwtFromProp); 

            if (!isKwtFromProp)
            {
                // Only DatabaseID is tested, so any non-zero id passes without a repository
                // lookup.
                if (!args.Configuration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID id) ||
                    id.DatabaseID == 0)
                {
                    result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));                    
                }                
            }
            else
            {
                args.Configuration.TryGetValue("KwtPropertyName", out string propName);

                if (string.IsNullOrWhiteSpace(propName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue("KwtPropertyName"));
                }
            }

            return Task.FromResult(result);
        }
    }
}
