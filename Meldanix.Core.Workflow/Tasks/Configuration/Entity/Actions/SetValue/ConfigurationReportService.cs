/*
 * Builds the configuration report rows for the set-value action. The rows come from the task's
 * stored configuration. The base class resolves the context and field display names. A stored
 * SourceType number then decides which extra rows are appended. All rows go into one list in a
 * fixed order and are returned together. The method adds no section grouping.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// The return value of each TryGetValue is ignored. Whatever the call leaves in the out
        /// variable is reported as is, so a missing key still produces a row.
        /// </summary>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            var settings = new List<ConfigReportSetting>();

            // The context row is always first, and the field row is always second, whatever the
            // source type.
            string context = await GetEntityContextDisplayNameAsync( args );
            settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_CONTEXT" ), context ) );

            // The stored field name under "FieldToSet" is turned into a display name by the base
            // helper rather than reported raw.
            string fieldToSet = await GetEntityFieldDisplayNameAsync( args, "FieldToSet" );
            settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_FIELD_TO_SET2" ), fieldToSet ) );

            long sourceTypeLong;
            args.Configuration.TryGetValue( "SourceType", out sourceTypeLong );

            // SourceType is stored as a long and cast to the enum without a range check. A number
            // that matches no case falls through to default, so the report then holds only the
            // context and field rows.
            Common.Enumerations.EntityValueSourceType sourceType = (Common.Enumerations.EntityValueSourceType)sourceTypeLong;

            switch( sourceType )
            {
                case Common.Enumerations.EntityValueSourceType.Const:
                    // Each case first adds a "value to set" row naming the kind of source. The
                    // constant case then adds the constant itself, under the same label text as
                    // the kind.
                    settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_VALUE_TO_SET" ), Localization.Strings.GetString( "STR_RC_WF_CONST_VALUE" ) ) );

                    string constValue;
                    args.Configuration.TryGetValue( "ConstantValue", out constValue );
                    settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_CONST_VALUE" ), constValue ) );
                    break;

                case Common.Enumerations.EntityValueSourceType.CurrentDateTime:
                    // The current date-time source needs no further setting, so it adds only the
                    // kind row.
                    settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_VALUE_TO_SET" ), Localization.Strings.GetString( "STR_RC_WF_CURRENT_DATE_TIME" ) ) );
                    break;

                case Common.Enumerations.EntityValueSourceType.CurrentUserName:
                    settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_VALUE_TO_SET" ), Localization.Strings.GetString( "STR_RC_WF_CURRENT_USER_NAME" ) ) );
                    bool useRealName;
                    args.Configuration.TryGetValue( "UseRealName", out useRealName );
                    // UseRealName is reported as a checkbox row, not as a text value.
                    settings.Add( new ConfigReportSettingCheckBox( Localization.Strings.GetString( "STR_RC_WF_USE_REAL_NAME" ), useRealName ) );
                    break;

                case Common.Enumerations.EntityValueSourceType.ValueProperty:
                    settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_VALUE_TO_SET" ), Localization.Strings.GetString( "STR_RC_PROPERTY" ) ) );
                    string propertyName;
                    // The property name under "WorkItemProperty" is shown exactly as stored,
                    // without any display-name lookup.
                    args.Configuration.TryGetValue( "WorkItemProperty", out propertyName );
                    settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_PROPERTY" ), propertyName ) );
                    break;

                case Common.Enumerations.EntityValueSourceType.CurrentUserGroupName:
                    // The user-group source, like the date-time source, contributes only its kind
                    // row.
                    settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_VALUE_TO_SET" ), Localization.Strings.GetString( "STR_RC_WF_CURRENT_UG_NAME" ) ) );
                    break;

                default:
                    break;
            }

            return settings;
        }
    }
}
