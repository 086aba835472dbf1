/*
 * Validates a configuration for the action that sets attribute values, in two steps that pass one
 * result object along: first the application and class checks, then the attribute setters at
 * /Config/Settings/Attributes/Attribute.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    internal class ValidationService : WVValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            result = ValidateForApplicationClass(result, args, false);

            // The setter check receives the result returned by the application and class check, so
            // the task it returns carries the result of both steps.
            return ValidateForAttributeSettersAsync(result, args, "/Config/Settings/Attributes/Attribute", cancellation);
        }
    }
}
