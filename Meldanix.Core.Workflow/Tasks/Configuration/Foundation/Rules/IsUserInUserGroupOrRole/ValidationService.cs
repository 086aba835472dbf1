/*
 * Validates the is-user-in-group-or-role rule in two independent parts: where the group or role
 * comes from, and where the user comes from. Each part first reads a selector setting, then
 * requires only the settings that selector calls for. Problems are collected as issues rather than
 * thrown, so one result can carry several. The work is synchronous and the result is returned as a
 * completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Rules.IsUserInUserGroupOrRole;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsUserInUserGroupOrRole
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {

        }


        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            IValidationResult result = Create<IValidationResult>();

            /**
              * Validate Source Properties
              */
            bool fromProperty = false;
            // A missing key leaves fromProperty false; when true, a non-blank GroupTypePropName is
            // required instead of a group or role ID.
            args.Configuration.TryGetValue( "GroupTypeFromProperty", out fromProperty );

            if( fromProperty )
            {
                String value = null;

                if( !args.Configuration.TryGetValue( "GroupTypePropName", out value ) || String.IsNullOrWhiteSpace( value ) )
                    result.AddIssue( new PropertyNotConfiguredIssue( "GroupTypePropName" ) );
            }
            else
            {
                ItemID id;
                long groupType = 0;
                // A missing GroupOrRole leaves 0, which is cast to GroupOrRoleEnum like any stored
                // value; a value that is neither UserGroup nor Role raises nothing.
                args.Configuration.TryGetValue( "GroupOrRole", out groupType );

                TaskConfiguration.GroupOrRoleEnum groupOrRole = ( TaskConfiguration.GroupOrRoleEnum )groupType;
                
                // Only the presence of the ID key is checked, not whether that ID exists; a
                // missing key is a Warning.
                if( groupOrRole == TaskConfiguration.GroupOrRoleEnum.UserGroup && !args.Configuration.TryGetValue( "UserGroupID", out id ) )
                    result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_USER_GROUP_NOT_CONFIGURED" ), ValidationIssueSeverity.Warning, "UserGroupID" );
                else if( groupOrRole == TaskConfiguration.GroupOrRoleEnum.Role && !args.Configuration.TryGetValue( "RoleID", out id ) )
                    result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_OS_USER_ROLE_NOT_CONFIGURED" ), ValidationIssueSeverity.Warning, "RoleID" );
            }


            /**
             * Validate User Selection
             */
            long sourceUserNameType;
            args.Configuration.TryGetValue( "SourceUserNameType", out sourceUserNameType );

            // User checks run only when SourceUserNameType is 1; any other value, including 0 from
            // a missing key, skips them.
            if( sourceUserNameType == 1 )
            {
                bool numericFromProperty;
                args.Configuration.TryGetValue( "UserNameFromProperty", out numericFromProperty );

                // Same pattern as the group part: a non-blank property name when
                // UserNameFromProperty is set, otherwise a UserID key, reported as a Warning if
                // absent.
                if( numericFromProperty )
                {
                    string value;

                    if( !args.Configuration.TryGetValue( "UserNamePropName", out value ) || string.IsNullOrWhiteSpace( value ) )
                        result.AddIssue( new PropertyNotConfiguredIssue( "UserNamePropName" ) );
                }
                else
                {
                    ItemID id;

                    if( !args.Configuration.TryGetValue( "UserID", out id ) )
                        result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_USER_NOT_CONFIGURED" ), ValidationIssueSeverity.Warning, "UserID" );
                }
            }

            return Task.FromResult( result );
        }
    }
}
