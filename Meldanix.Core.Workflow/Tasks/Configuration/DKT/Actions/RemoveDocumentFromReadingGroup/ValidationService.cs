/*
 * Checks the remove action's studio configuration. When the 2 bit of "Flags" is set, a
 * ReadingGroup item with a DatabaseID other than 0 is required; otherwise an Error issue is raised
 * against the "ReadingGroup" key.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.RemoveDocumentFromReadingGroup
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module ) : base( module )
        {
        }

        ///<inheritdoc/>
        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var result = Create<IValidationResult>();

            args.Configuration.TryGetValue(
                "Flags",
                out long flags );
            // Only this single bit is tested. For example, flags 3 gives 3 & 2 = 2, so the group
            // is checked, while flags 1 gives 0, so the check is skipped.
            if( (flags & 2L) != 0 )
            {
                // The ID starts at 0, so a missing key and a zero DatabaseID both lead to the
                // error. Because the test is == 0, a negative ID passes.
                long readingGroupID = 0;
                if( args.Configuration.TryGetValue(
                        "ReadingGroup",
                        out ItemID? readingGroup ) )
                {
                    readingGroupID = readingGroup.DatabaseID;
                }
                if( readingGroupID == 0 )
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString( "STR_RC_WF_INVALID_READINGGROUP" ),
                        severity: ValidationIssueSeverity.Error,
                        "ReadingGroup" );
                }
            }

            return Task.FromResult( result );
        }
    }
}
