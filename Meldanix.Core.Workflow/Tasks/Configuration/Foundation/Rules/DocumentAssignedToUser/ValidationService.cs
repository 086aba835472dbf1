/*
 * Checks that the assigned-to-user rule names a queue that still exists in the repository.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.DocumentAssignedToUser
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {

        }


        public override async Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            IValidationResult result = Create<IValidationResult>();

            /*
             * Validate Queue Selection
             */
            ItemID queueId;
            // An absent or None QueueID gets the issue's default severity; only a set ID is looked
            // up, and if the repository returns nothing the same issue is raised as an Error. None
            // is the default written by the configuration service, so new rules fail here until a
            // queue is picked.
            if( !args.Configuration.TryGetValue( "QueueID", out queueId ) || queueId == ItemID.None )
                result.AddIssue( new QueueNotConfiguredIssue( "QueueID" ) );
            else if( await TryGetRepositoryItemAsync( args, queueId, cancellation ) == null )
                result.AddIssue( new QueueNotConfiguredIssue( ValidationIssueSeverity.Error, "QueueID" ) );

            return result;
        }
    }
}
