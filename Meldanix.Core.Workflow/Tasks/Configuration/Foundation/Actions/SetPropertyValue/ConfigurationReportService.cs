/*
 * Builds the configuration report rows for the set-property-value action from its task
 * configuration. The instance override wraps the raw configuration and repository, then hands off
 * to a static builder that any caller holding a ConfigurationReportServiceBase can use. The
 * builder emits the property name first and the all-instances checkbox last. In between come the
 * rows for the configured source type, each produced by one private helper. The keyword and
 * work-item-property helpers await repository lookups to show display names. The remaining helpers
 * are lazy iterators that read only the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValue;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue {
    /// <summary>
    /// Created by the set-property-value Service through GetConfigurationReportService; it keeps no
    /// state beyond what the base class holds.
    /// </summary>
    internal class ConfigurationReportService
        : ConfigurationReportServiceBase
    {
        #region Constructors...

        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService ) {
        }

        #endregion

        /// <summary>
        /// The argument is checked here, so a null fails before the static builder runs. Casting
        /// through object turns the repository conversion into a runtime check: a repository object
        /// that is not a Repository throws InvalidCastException before any row is built.
        /// </summary>
        public override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args ) {
            Guard.VerifyArgumentNotNull( args, "args" );

            // Wraps the raw configuration in the typed view whose properties every helper below
            // reads.
            SetPropertyValueTaskConfiguration taskConfig = new SetPropertyValueTaskConfiguration( args.Configuration );

            return GetSettingItemsAsync( this, (Repository)(object)args.Repository, taskConfig );
        }

        /// <summary>
        /// Static so a caller can pass its own base as reportBase. reportBase is used only to
        /// resolve repository items in the keyword and work-item-property branches. The result
        /// always keeps this order: property name, source rows, all-instances checkbox. For
        /// example, a FromConstant source gives five rows: name, constant value, parse-tokens,
        /// comma-array and all-instances.
        /// </summary>
        public static async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {
            
            // All three arguments are checked before the first await, so a null surfaces as an
            // argument exception rather than from inside a helper.
            Guard.VerifyArgumentNotNull( reportBase, "reportBase" );
            Guard.VerifyArgumentNotNull( repository, "repository" );
            Guard.VerifyArgumentNotNull( taskConfig, "taskConfig" );

            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

            // Add this one for all cases.
            settings.Add( new ConfigReportSettingNameValuePair(
                                                        Strings.GetString( "STR_RC_PROPERTY_NAME" ),
                                                        taskConfig.PropertyName ) );

            // Get the other ones.
            IEnumerable<ConfigReportSetting> list;
            // Both keyword sources share one helper, which tells current from related document by
            // HasRelatedConfiguration. A source type not listed here falls to the default and adds
            // no rows, so the report then holds only the two fixed rows.
            switch( taskConfig.SourceType ) {
                case SetPropertySourceType.DocByKeyword:
                case SetPropertySourceType.RelatedDocByKeyword:
                    list = await GetSettingsFor_DocumentKeywordAsync( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.WorkItemProperty:
                    list = await GetSettingsFor_WorkItemPropertyAsync( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.CurrentDateTimeStamp:
                    list = GetSettingsFor_CurrentDateTime( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.CurrentUsername:
                    list = GetSettingsFor_CurrentUserName( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.CurrentUserEmail:
                    list = GetSettingsFor_CurrentUserEmail( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.CurrentUserRoleName:
                    list = GetSettingsFor_CurrentUserRoleName( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.CurrentUserGroupName:
                    list = GetSettingsFor_CurrentUserGroupName( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.FromConstant:
                    list = GetSettingsFor_ConstantValue( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.FromEformField:
                    list = GetSettingsFor_FromEformField( reportBase, repository, taskConfig );
                    break;

                case SetPropertySourceType.FromXPath:
                    list = GetSettingsFor_FromXPath( reportBase, repository, taskConfig );
                    break;

                default:
                    list = Enumerable.Empty<ConfigReportSetting>();
                    break;
            }
            // AddRange enumerates the lazy iterator helpers at this point, so their configuration
            // reads run now, before the trailing checkbox is appended.
            settings.AddRange( list );

            // Add the use array for all keys setting.
            settings.Add( new ConfigReportSettingCheckBox(
                                                        Strings.GetString( "STR_SET_PROP_ALL_INSTANCES" ),
                                                        taskConfig.CreateArray ) );

            return settings;
        }

        /// <summary>
        /// Resolves the configured keyword type through reportBase and shows its display name, or
        /// an empty string when the lookup returns null, so the row is present either way. A second
        /// row names the target: related document when HasRelatedConfiguration is true, otherwise
        /// current document.
        /// </summary>
        private static async Task<IEnumerable<ConfigReportSetting>> GetSettingsFor_DocumentKeywordAsync( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository,
            SetPropertyValueTaskConfiguration taskConfig ) {

            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

            RepositoryItem kwt = await reportBase.GetRepositoryItemFromConfigAsync( repository, taskConfig.KeywordTypeID );
            settings.Add( new ConfigReportSettingNameValuePair(
                                                Strings.GetString( "STR_RC_KEYWORD_TYPE" ),
                                                ( kwt != null ) ? await kwt.GetDisplayNameAsync() : string.Empty ) );

            // Related document?
            settings.Add( new ConfigReportSettingNameValuePair(
                                                Strings.GetString("STR_RC_TARGET"),
                                                ( taskConfig.HasRelatedConfiguration )
                                                    ? Strings.GetString( "STR_RC_RELATED_DOCUMENT" )
                                                    : Strings.GetString( "STR_RC_CURRENT_DOCUMENT" ) ) );

            return settings;
        }

        /// <summary>
        /// Same pattern as the keyword helper, applied to the work item property: one row with its
        /// display name, or an empty string when GetRepositoryItemFromConfigAsync returns null.
        /// </summary>
        private static async Task<IEnumerable<ConfigReportSetting>> GetSettingsFor_WorkItemPropertyAsync( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

            RepositoryItem wip = await reportBase.GetRepositoryItemFromConfigAsync( repository, taskConfig.WorkItemPropertyID );
            settings.Add( new ConfigReportSettingNameValuePair(
                                                Strings.GetString( "STR_RC_WF_WORKITEM_PROPERTIES" ),
                                                ( wip != null ) ? await wip.GetDisplayNameAsync() : string.Empty ) );

            return settings;
        }

        /// <summary>
        /// Yields one checkbox fixed at true that marks the chosen source. No configuration value
        /// is read, so the report never varies for this source.
        /// </summary>
        private static IEnumerable<ConfigReportSetting> GetSettingsFor_CurrentDateTime( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            yield return new ConfigReportSettingCheckBox( 
                                    Strings.GetString( "STR_RC_WF_CURRENT_DATE_TIME" ),
                                    true );
        }

        /// <summary>
        /// After the fixed-true source marker, adds a second checkbox reflecting UseRealName,
        /// giving two rows for this source.
        /// </summary>
        private static IEnumerable<ConfigReportSetting> GetSettingsFor_CurrentUserName( 
            ConfigurationReportServiceBase reportBase,
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            yield return new ConfigReportSettingCheckBox(
                                    Strings.GetString( "STR_RC_WF_CURRENT_USER_NAME" ),
                                    true );

            yield return new ConfigReportSettingCheckBox(
                                    Strings.GetString( "STR_RC_USE_REAL_NAME" ),
                                    taskConfig.UseRealName );
        }

        /// <summary>
        /// A single fixed-true marker row for the user-email source.
        /// </summary>
        private static IEnumerable<ConfigReportSetting> GetSettingsFor_CurrentUserEmail( 
            ConfigurationReportServiceBase reportBase,
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            yield return new ConfigReportSettingCheckBox(
                                    Strings.GetString( "STR_OS_CURRENT_USER_EMAIL" ),
                                    true );
        }

        /// <summary>
        /// A single fixed-true marker row for the user-role-name source.
        /// </summary>
        private static IEnumerable<ConfigReportSetting> GetSettingsFor_CurrentUserRoleName( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            yield return new ConfigReportSettingCheckBox(
                                    Strings.GetString( "STR_OS_USER_ROLE_NAME_CURRENT_USER" ),
                                    true );
        }

        /// <summary>
        /// A single fixed-true marker row for the user-group-name source.
        /// </summary>
        private static IEnumerable<ConfigReportSetting> GetSettingsFor_CurrentUserGroupName( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            yield return new ConfigReportSettingCheckBox(
                                    Strings.GetString( "STR_RC_WF_CURRENT_UG_NAME" ),
                                    true );
        }

        /// <summary>
        /// Three rows: the ConstantValue text as stored, the IsParseTokens flag and the
        /// ConstantValueIsArray flag.
        /// </summary>
        private static IEnumerable<ConfigReportSetting> GetSettingsFor_ConstantValue( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            yield return new ConfigReportSettingNameValuePair(
                                    Strings.GetString( "STR_RC_WF_CONST_VALUE" ),
                                    taskConfig.ConstantValue );
            
            yield return new ConfigReportSettingCheckBox(
                                    Strings.GetString( "STR_PARSE_TOKENS" ),
                                    taskConfig.IsParseTokens );
            
            yield return new ConfigReportSettingCheckBox(
                                    Strings.GetString( "STR_RC_VALUE_IS_ARRAY_SEPARATED_BY_COMMAS" ),
                                    taskConfig.ConstantValueIsArray );
        }

        /// <summary>
        /// Two rows: the EFormField name and the DeletePropertyIfFieldBlank flag.
        /// </summary>
        private static IEnumerable<ConfigReportSetting> GetSettingsFor_FromEformField( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            yield return new ConfigReportSettingNameValuePair(
                                    Strings.GetString( "STR_RC_WF_FROM_EFORM_FIELD" ),
                                    taskConfig.EFormField );
            
            yield return new ConfigReportSettingCheckBox(
                                    Strings.GetString( "STR_OS_DELETE_PROP_IF_EMPTY" ),
                                    taskConfig.DeletePropertyIfFieldBlank );
        }

        /// <summary>
        /// One row holding the configured XPath text.
        /// </summary>
        private static IEnumerable<ConfigReportSetting> GetSettingsFor_FromXPath( 
            ConfigurationReportServiceBase reportBase, 
            Repository repository, 
            SetPropertyValueTaskConfiguration taskConfig ) {

            yield return new ConfigReportSettingNameValuePair(
                                    Strings.GetString( "STR_RC_WF_FROM_XML_PATH" ),
                                    taskConfig.XPath );
        }
    }
}
