/*
 * Validates SplitDocument flags and decides when the action is suspended. Both methods read the
 * same FlagsProperty mask and return completed tasks without using the cancellation token.
 */
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SplitDocument
{
    class ValidationService : ValidationServiceBase
    {
        #region public

        public ValidationService( ConfigurationModule module ) : base( module )
        {
        }

        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync( ValidationArgs args, System.Threading.CancellationToken cancellation )
        {
            IValidationResult result = Create<IValidationResult>();
            long flags;
            args.Configuration.TryGetValue( "FlagsProperty", out flags );

            // The keyword-type list is required only when BreakPerPage, InheritKeywordTypes and
            // CustomKeywordFlow are all set. This is the same combination under which the report
            // lists the selected types.
            if( FlagUtility.IsFlagSet( flags, SplitDocFlags.BreakPerPage ) &&
                FlagUtility.IsFlagSet( flags, SplitDocFlags.InheritKeywordTypes ) &&
                FlagUtility.IsFlagSet( flags, SplitDocFlags.CustomKeywordFlow ) )
            {
                ItemID[] keywordTypes;
                // A missing key and an empty array give the same NoKeywordTypesSelectedIssue. The
                // short-circuit ensures Length is read only after a successful lookup.
                if( !args.Configuration.TryGetValue( "InheritSelectedKeywordTypes", out keywordTypes ) || keywordTypes.Length == 0)
                {
                    result.AddIssue( new NoKeywordTypesSelectedIssue("InheritSelectedKeywordTypes") );
                }
            }
            return System.Threading.Tasks.Task.FromResult(result);
        }
        #endregion

        public override System.Threading.Tasks.Task< IEnumerable< SuspendedTaskType > > GetSuspendedTaskTypesImplAsync( ValidationArgs args,  System.Threading.CancellationToken cancellation )
        {
            var suspendedTaskTypes = new List< SuspendedTaskType >();
            long flags;
            args.Configuration.TryGetValue( "FlagsProperty", out flags );
            // Any configuration without BreakPerPage, including one using ByPageNumber, gets
            // MissingCustomKeywordFlow, the type declared on Service. Example: flags with only
            // ByPageNumber return one entry, while flags with BreakPerPage return an empty list.
            if( !FlagUtility.IsFlagSet( flags, SplitDocFlags.BreakPerPage ) )
            {
                suspendedTaskTypes.Add( SuspendedTaskType.MissingCustomKeywordFlow );
            }
            return System.Threading.Tasks.Task.FromResult<IEnumerable< SuspendedTaskType > >(suspendedTaskTypes);
        }
    }
}
