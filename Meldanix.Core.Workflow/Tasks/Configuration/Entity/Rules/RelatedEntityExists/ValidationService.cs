/*
 * Validates a related-entity-exists configuration. The related entity type is always required. The
 * filter field and source type are validated only when filtering is on. The count property is
 * required only when saving the count is on. The check is synchronous and does not observe
 * cancellation.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists
{
    internal class ValidationService : EntityValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var result = Create<IValidationResult>();

            CheckForRequiredField( result, args, "RelatedEntityTypeId", out ItemID _ );

            // The flag is read by direct cast from the indexer, so the key must exist and hold a
            // bool. The configuration service's defaults ensure this for new configurations.
            if( (bool)args.Configuration[ "IsFilteringResults" ] )
            {
                CheckForRequiredField( result, args, "FilterField", out string _ );

                // The helper's return value replaces result, so later checks add to whatever
                // object it returns.
                result = ValidateSourceType( args.Configuration, result, "STR_RC_VALUE_TO_CHECK_WAS_NOT_CONFIGURED" );
            }

            // ShouldSaveCount is cast the same way, so it must also be present as a bool.
            if( (bool)args.Configuration[ "ShouldSaveCount" ] )
            {
                CheckForRequiredField( result, args, "CountProperty", out string _ );
            }

            return Task.FromResult( result );
        }
    }
}
