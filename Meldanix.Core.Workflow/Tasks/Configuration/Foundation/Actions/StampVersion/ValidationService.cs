/*
 * Validates StampVersion configurations and reports when a stamping task is suspended. Both
 * methods read Flags and look only at its 0xf0 bits. ValidateAsync compares those bits with
 * AddKeyword, AddProperty and AddText and requires the matching setting.
 * GetSuspendedTaskTypesImplAsync suspends the task for VerifyVersionStamping when those bits are
 * zero or Flags is missing.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using StampVersionFlags = Meldanix.Workflow.Shared.Tasks.StampVersionFlags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StampVersion
{
    class ValidationService : ValidationServiceBase
    {
        #region public

        public ValidationService( ConfigurationModule module ) : base( module )
        {
        }

        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync( Meldanix.Common.Core.Repository.ValidationArgs args,  System.Threading.CancellationToken cancellation )
        {
            IValidationResult result = Create<IValidationResult>();
            long flags = 0;
            args.Configuration.TryGetValue( "Flags", out flags );
            // Masking keeps only bits 4 to 7. For example, 0x2A & 0xf0 gives 0x20, and only that
            // value is compared below.
            StampVersionFlags addFlag = (StampVersionFlags)( flags & 0xf0 );
            if( addFlag == StampVersionFlags.AddKeyword )
            {
                long keyword = 0;
                ItemID id = null;
                // An absent KeywordType key and an ID with DatabaseID 0 both leave keyword at 0
                // and raise the same error.
                if( args.Configuration.TryGetValue( "KeywordType", out id ) )
                {
                    keyword = id.DatabaseID;
                }

                if( keyword == 0 )
                {
                    result.AddIssue( ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString( "STR_RC_WF_NO_KEYWORD_TYPE" ), ValidationIssueSeverity.Error, "KeywordType" );
                }

            }
            else if( addFlag == StampVersionFlags.AddProperty )
            {
                string property = string.Empty;
                args.Configuration.TryGetValue( "PropertyName", out property );
                // Null, empty and whitespace-only property names are all rejected.
                if( null == property || 0 == property.Trim().Length )
                {
                    result.AddIssue( ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString( "STR_RC_WFPROP_NOT_SPECIFIED" ), ValidationIssueSeverity.Error, "PropertyName" );
                }
            }
            else if( addFlag == StampVersionFlags.AddText )
            {
                string constant = string.Empty;
                args.Configuration.TryGetValue( "ConstantValue", out constant );
                // The constant text follows the same rule: null, empty or whitespace-only values
                // raise an error.
                if( null == constant || 0 == constant.Trim().Length )
                {
                    result.AddIssue( ValidationCategories.TaskConfigurationIssue, Meldanix.Localization.Strings.GetString( "STR_NAME_NOT_CONFIGURED" ), ValidationIssueSeverity.Error, "ConstantValue" );
                }
            }

            // Any masked value other than the three checked ones, including 0, returns an empty
            // result.
            return System.Threading.Tasks.Task.FromResult(result);
        }
        #endregion
        #region protected

        public override System.Threading.Tasks.Task<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>> GetSuspendedTaskTypesImplAsync( Meldanix.Common.Core.Repository.ValidationArgs args, System.Threading.CancellationToken cancellation )
        {
            var suspendedTaskTypes = new List<Meldanix.Workflow.Tasks.SuspendedTaskType>();
            long flags = 0;
            bool isVerifyNeeded = true;
            // Example: Flags 0x03 masks to 0, so verification stays needed. A missing Flags key
            // also leaves isVerifyNeeded true.
            if( args.Configuration.TryGetValue( "Flags", out flags ) && ( flags & 0xf0 ) != 0)
            {
                isVerifyNeeded = false;
            }

            if( isVerifyNeeded )
            {
                suspendedTaskTypes.Add( SuspendedTaskType.VerifyVersionStamping );
            }

            return System.Threading.Tasks.Task.FromResult<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>>(suspendedTaskTypes);
        }

        #endregion
    }
}
