/*
 * Builds the rows that describe one Assign to User task configuration in a configuration report.
 * GetSettingItemsAsync first reports the queue, adding its lifecycle when one is found, and then
 * reads AssignmentType and passes control to exactly one per-type helper. Each helper turns its
 * configuration keys into localized name/value pairs. The three manager types also call
 * GetRequireRoleSettingAsync and add a required-role row when it returns one. The arguments are
 * the only state the methods share, and every label comes from Strings.GetString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AssignToUser;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignToUser
{
    /// <summary>
    /// Task report service for the Assign to User task type
    /// </summary>
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Gets the report setting items for the Assign to User task.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            // Rows are added in a fixed order: the lifecycle row when there is one, then the queue
            // row, then the assignment-type rows. Both branches below add a queue row, so the
            // result always holds at least one row.
            var resultList = new List<ConfigReportSetting>();

            // Resolves the item stored under QueueID as a WFQueue. A null result sends control to
            // the else branch, which shows the current-queue placeholder instead of a queue name.
            var queue = await GetRepositoryItemFromConfigItemIDAsync<WFQueue>( args, "QueueID" );

            if( queue != null )
            {
                // A lifecycle row can appear only when a queue was resolved, and it is skipped
                // when the queue returns no lifecycle.
                var lifecycle = await queue.GetLifeCycleAsync();

                if( lifecycle != null )
                {
                    resultList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNED_IN_LIFECYCLE" ), await lifecycle.GetDisplayNameAsync() ) );
                }

                resultList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_LOADBALANCINGQUEUE" ), await queue.GetDisplayNameAsync() ) );
            }
            else
            {
                resultList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_LOADBALANCINGQUEUE" ), Strings.GetString( "STR_RC_CURRENT_QUEUE_ANGLE_BRACKETS" ) ) );
            }

            long assignTypeLongValue;

            // When AssignmentType is absent, nothing more is added, so the report holds only the
            // one or two queue rows.
            if( args.Configuration.TryGetValue( "AssignmentType", out assignTypeLongValue ) )
            {
                // The stored long is cast straight to the enum. A value with no matching case
                // falls to the default branch and adds nothing. This includes NotConfigured, which
                // ConfigurationService.SetDefaultConfiguration writes as the default.
                var enumAssignType = (AssignmentType)assignTypeLongValue;
                IEnumerable<ConfigReportSetting> settings;
                switch( enumAssignType )
                {
                    case AssignmentType.DefaultUser:
                        settings = GetSettingsForAssignType_DefaultUser( args );
                        break;
                    case AssignmentType.FromKeyword:
                        // The keyword, assistant-from-keyword and selected-assignee helpers return
                        // a single setting, which AsEnumerable turns into the sequence type that
                        // settings needs. The manager helpers already return a list.
                        settings = ( await GetSettingsForAssignType_FromKeywordAsync( args ) ).AsEnumerable();
                        break;
                    case AssignmentType.FromProperty:
                        settings = GetSettingsForAssignType_FromProperty( args );
                        break;
                    case AssignmentType.InOrder:
                        settings = GetSettingsForAssignType_InOrder( args );
                        break;
                    case AssignmentType.Prompt:
                        settings = GetSettingsForAssignType_Prompt( args );
                        break;
                    case AssignmentType.ShortestQueue:
                        settings = GetSettingsForAssignType_ShortestQueue( args );
                        break;
                    case AssignmentType.AssistOfLoggedInUser:
                        settings = GetSettingsForAssignType_AssistOfLoggedInUser( args );
                        break;
                    case AssignmentType.AssistFromKeyword:
                        settings = ( await GetSettingsForAssignType_AssistFromKeywordAsync( args ) ).AsEnumerable();
                        break;
                    case AssignmentType.AssistFromProperty:
                        settings = GetSettingsForAssignType_AssistFromProperty( args );
                        break;
                    case AssignmentType.CurrentUser:
                        settings = GetSettingsForAssignType_CurrentUser( args );
                        break;
                    case AssignmentType.MgrOfLoggedInUser:
                        settings = await GetSettingsForAssignType_MgrOfLoggedInUserAsync( args );
                        break;
                    case AssignmentType.MgrFromKeyword:
                        settings = await GetSettingsForAssignType_MgrFromKeywordAsync( args );
                        break;
                    case AssignmentType.MgrFromProperty:
                        settings = await GetSettingsForAssignType_MgrFromPropertyAsync( args );
                        break;
                    case AssignmentType.SelectedUserGroupRole:
                        settings = ( await GetSettingsForAssignType_SelectedUserGroupRoleAsync( args ) ).AsEnumerable();
                        break;
                    default:
                        // no additional settings to output
                        settings = Enumerable.Empty<ConfigReportSetting>();
                        break;
                }
                // The yield-based helpers are lazy, so their configuration reads and string
                // lookups run here, while AddRange enumerates them.
                resultList.AddRange( settings );
            }
            return resultList;
        }

        /// <summary>
        /// Each simple assignment type yields one row that pairs the assignment-type label with a
        /// fixed localized description of that type.
        /// </summary>
        private IEnumerable<ConfigReportSetting> GetSettingsForAssignType_DefaultUser( ConfigurationArgs args )
        {
            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_RC_DEFAULTUSER" ) );
        }
        private async Task<ConfigReportSetting> GetSettingsForAssignType_FromKeywordAsync( ConfigurationArgs args )
        {
            // Resolves the keyword type from KeyTypeIDForLBAssign. When it does not resolve, an
            // empty string is used as the format argument, so the row still appears with the
            // keyword name left blank.
            var keyword = await GetRepositoryItemFromConfigItemIDAsync( args, "KeyTypeIDForLBAssign" );
            return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_GETUSERGRPROLEFROM_KW_PARAM", keyword != null ? await keyword.GetDisplayNameAsync() : string.Empty ) );
        }
        private IEnumerable<ConfigReportSetting> GetSettingsForAssignType_FromProperty( ConfigurationArgs args )
        {
            string propertyName;
            // The result of the lookup is not checked; whatever value it leaves in propertyName is
            // passed as the format argument.
            args.Configuration.TryGetValue( "PropertyNameForLBAssign", out propertyName );

            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_GETUSERGRPROLEFROM_PROP_PARAM", propertyName ) );
        }
        private IEnumerable<ConfigReportSetting> GetSettingsForAssignType_InOrder( ConfigurationArgs args )
        {
            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_RC_INORDER" ) );
        }
        /// <summary>
        /// Prompt is the only simple type that yields two rows: the assignment type, and how an
        /// existing assignee is replaced.
        /// </summary>
        private IEnumerable<ConfigReportSetting> GetSettingsForAssignType_Prompt( ConfigurationArgs args )
        {
            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_RC_PROMPTFORUSERGROUPROLE" ) );

            long replacingLongValue;
            // A missing AssignmentReplacingType is treated as None, so the replaced-assignee row
            // is still output, with the none label.
            if( !args.Configuration.TryGetValue( "AssignmentReplacingType", out replacingLongValue ) )
            {
                replacingLongValue = (long)AssignmentReplacingType.None;
            }
            // The long is narrowed to int before the enum cast. A value outside the three handled
            // cases leaves replacing as an empty string, and the row is output with an empty
            // value.
            var assignmentReplacingType = (AssignmentReplacingType)(int)replacingLongValue;

            string replacing = string.Empty;

            switch( assignmentReplacingType )
            {
                case AssignmentReplacingType.None:
                    replacing = Strings.GetString( "STR_OS_NONE_WITH_BRACKETS" );
                    break;
                case AssignmentReplacingType.Current:
                    replacing = Strings.GetString( "STR_RC_CURRENT_USER" );
                    break;
                case AssignmentReplacingType.All:
                    replacing = Strings.GetString( "STR_OS_BRACKET_ALL_BRACKET" );
                    break;
            }
            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_WF_REPLACED_ASSIGNEE" ),
                replacing );
        }
        private IEnumerable<ConfigReportSetting> GetSettingsForAssignType_ShortestQueue( ConfigurationArgs args )
        {
            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_RC_SHORTESTQUEUE" ) );
        }
        private IEnumerable<ConfigReportSetting> GetSettingsForAssignType_AssistOfLoggedInUser( ConfigurationArgs args )
        {
            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_RC_ASSISTANTOFLOGGEDINUSER" ) );
        }
        /// <summary>
        /// All three keyword-based types read the same KeyTypeIDForLBAssign setting and differ only
        /// in the format string that receives the keyword's display name.
        /// </summary>
        private async Task<ConfigReportSetting> GetSettingsForAssignType_AssistFromKeywordAsync( ConfigurationArgs args )
        {
            var keyword = await GetRepositoryItemFromConfigItemIDAsync( args, "KeyTypeIDForLBAssign" );
            return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_ASSISTOFUSR_IN_KW_PARAM", keyword != null ? await keyword.GetDisplayNameAsync() : string.Empty ) );
        }
        private IEnumerable<ConfigReportSetting> GetSettingsForAssignType_AssistFromProperty( ConfigurationArgs args )
        {
            string propertyName;
            // The property-based types all read PropertyNameForLBAssign, the same key that
            // DependencyService reports as a property dependency.
            args.Configuration.TryGetValue( "PropertyNameForLBAssign", out propertyName );

            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_ASSISTOFUSR_IN_PROP_PARAM", propertyName ) );
        }
        private IEnumerable<ConfigReportSetting> GetSettingsForAssignType_CurrentUser( ConfigurationArgs args )
        {
            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_RC_CURRENTUSER" ) );
        }
        /// <summary>
        /// The manager types build a list because they may add a second row. That row is added only
        /// when GetRequireRoleSettingAsync returns a setting; otherwise the list holds just the
        /// assignment-type row.
        /// </summary>
        private async Task<IEnumerable<ConfigReportSetting>> GetSettingsForAssignType_MgrOfLoggedInUserAsync(
            ConfigurationArgs args )
        {
            var taskSpecificSettingList = new List<ConfigReportSetting>();
            taskSpecificSettingList.Add( new ConfigReportSettingNameValuePair(
                Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_RC_MANAGEROFLOGGEDINUSER" ) ) );

            var roleSetting = await GetRequireRoleSettingAsync( args );
            if( roleSetting != null )
            {
                taskSpecificSettingList.Add( roleSetting );
            }

            return taskSpecificSettingList;
        }
        private async Task<IEnumerable<ConfigReportSetting>> GetSettingsForAssignType_MgrFromKeywordAsync(
            ConfigurationArgs args )
        {
            var taskSpecificSettingList = new List<ConfigReportSetting>();

            // An unresolved keyword still produces the row, with an empty string in place of the
            // keyword name.
            var keyword = await GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>( args, "KeyTypeIDForLBAssign" );
            taskSpecificSettingList.Add( new ConfigReportSettingNameValuePair(
                Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ), Strings.GetString( "STR_MGROFUSR_IN_KW_PARAM",
                    keyword != null
                        ? await keyword.GetDisplayNameAsync()
                        : string.Empty ) ) );

            // The required-role row comes after the assignment-type row and is left out when no
            // RequiredRole is configured.
            var setting = await GetRequireRoleSettingAsync( args );
            if( setting != null )
            {
                taskSpecificSettingList.Add( setting );
            }

            return taskSpecificSettingList;
        }
        private async Task<IEnumerable<ConfigReportSetting>> GetSettingsForAssignType_MgrFromPropertyAsync(
            ConfigurationArgs args )
        {
            var taskSpecificSettingList = new List<ConfigReportSetting>();

            string propertyName;
            args.Configuration.TryGetValue( "PropertyNameForLBAssign", out propertyName );
            taskSpecificSettingList.Add( new ConfigReportSettingNameValuePair(
                Strings.GetString( "STR_RC_ASSIGNMENTTYPE" ),
                Strings.GetString( "STR_MGROFUSR_IN_PROP_PARAM", propertyName ) ) );

            var setting = await GetRequireRoleSettingAsync( args );
            if( setting != null )
            {
                taskSpecificSettingList.Add( setting );
            }

            return taskSpecificSettingList;
        }
        private async Task<ConfigReportSetting> GetSettingsForAssignType_SelectedUserGroupRoleAsync( ConfigurationArgs args )
        {
            // A selected user, group or role is reported under the assign-to label, not the
            // assignment-type label. The value is the assignee's display name, or an empty value
            // when AssigneeID does not resolve.
            var assignee = await GetRepositoryItemFromConfigItemIDAsync( args, "AssigneeID" );
            return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_ASSIGN_TO" ),
                assignee != null ? await assignee.GetDisplayNameAsync() : string.Empty );
        }


        /// <summary>
        /// Returns one of three results: null when RequiredRole is not in the configuration, a none
        /// row when its DatabaseID is 0, or otherwise a row that CreateAsync builds from the
        /// repository for that item ID. The manager helpers drop the null.
        /// </summary>
        private async Task<ConfigReportSetting> GetRequireRoleSettingAsync( ConfigurationArgs args )
        {
            ItemID requireRolesID;
            if( args.Configuration.TryGetValue( "RequiredRole", out requireRolesID ) )
            {
                // A zero DatabaseID is reported with the none label without any repository lookup.
                if( requireRolesID.DatabaseID == 0 )
                {
                    return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_REQUIRED_ROLE" ),
                        Strings.GetString( "STR_RC_WVC_NONE_ANGLE" ) );
                }
                else
                {
                    return await ConfigReportSettingNameValuePair.CreateAsync( Strings.GetString( "STR_RC_REQUIRED_ROLE" ),
                        args.Repository, requireRolesID );
                }
            }
            // No role was configured
            return null;
        }
    }
}
