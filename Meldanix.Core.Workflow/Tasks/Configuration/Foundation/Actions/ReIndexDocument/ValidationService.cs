/*
 * Validates a re-index document action configuration and reports which suspended task types it
 * supports. When the display-document-type-read-only flag is clear, both a default document type
 * group and a default document type must be present, and each missing key adds its own issue. When
 * the flag is set, no issues are added. The work is synchronous and returned as completed tasks,
 * and the cancellation token is not observed.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

using Meldanix;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReIndexDocument
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module ) :
            base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var result = Create<IValidationResult>();

            long flags = 0;
            args.Configuration.TryGetValue( "Flags", out flags );
            if( !Meldanix.Workflow.Shared.FlagUtility.IsFlagSet( flags, Meldanix.Workflow.DatabaseFlags.ActionFlags.DispDocTypeReadOnly ) )
            {
                // Only the key's presence is tested; the value read is not used. Example: with the
                // flag clear and only DefaultDocumentTypeID present, exactly one issue,
                // DocumentTypeGroupIsNotConfiguredIssue, is added.
                if( !args.Configuration.TryGetValue( "DefaultDocumentTypeGroupID", out IItemID defaultDocumentTypeGroupID ) )
                {
                    result.AddIssue( new DocumentTypeGroupIsNotConfiguredIssue( "DefaultDocumentTypeGroupID" ) );
                }

                if( !args.Configuration.TryGetValue( "DefaultDocumentTypeID", out IItemID defaultDocumentTypeID ) )
                {
                    result.AddIssue( new DocumentTypeIsNotConfiguredIssue( "DefaultDocumentTypeID" ) );
                }
            }

            return Task.FromResult( result );
        }



        #region Overrides of ValidationServiceBase

        /// <inheritdoc />
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync( ValidationArgs args,
            CancellationToken cancellation )
        {
            // Always reports Completion as the only suspended type, matching the SuspendedTaskType
            // attribute on Service.
            return Task.FromResult( EnumerableUtils.AsEnumerable<SuspendedTaskType>( SuspendedTaskType.Completion ) );
        }

        #endregion
    }
}
