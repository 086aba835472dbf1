/*
 * Builds the configuration report for the related-entity-exists rule. The report starts with the
 * context and the related entity type's display name. A filter section follows only when filtering
 * is on. Next comes a checkbox for running subtasks against the results. A count-property row is
 * added only when saving the count is on. The related entity type is fetched once and reused, both
 * for its own name and to resolve the filter field's display name.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            var settings = new List<ConfigReportSetting>();

            string context = await GetEntityContextDisplayNameAsync( args );
            settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_CONTEXT" ), context ) );

            // The ID stored under "RelatedEntityTypeId" is resolved to a repository item. When no
            // item comes back, the row shows an empty string.
            var relatedEntityType = await GetRepositoryItemFromConfigItemIDAsync<EntityType>( args, "RelatedEntityTypeId" );
            settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_RELATED_ENTITY_TYPE" ), relatedEntityType != null ? await relatedEntityType.GetDisplayNameAsync() : string.Empty ) );

            bool filterResults;
            args.Configuration.TryGetValue( "IsFilteringResults", out filterResults );
            // The whole filter section is built and added only when IsFilteringResults is true.
            // Otherwise no filter rows appear at all.
            if( filterResults )
            {
                ConfigReportSettingSection filterSection = new ConfigReportSettingSection( Localization.Strings.GetString( "STR_RC_WF_FILTER_RESULTS" ) );

                string filterField;
                // The stored filter field is replaced by its display name only when the key
                // exists, the related type was found and it knows that field. Otherwise the raw
                // stored value is shown.
                if( args.Configuration.TryGetValue( "FilterField", out filterField )
                    && relatedEntityType != null
                    && relatedEntityType.TryGetEntityFieldDisplayName( filterField, out string fieldDisplayName ) )
                {
                    filterField = fieldDisplayName;
                }
                filterSection.Items.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_FIELD" ), filterField ) );

                long sourceType;
                args.Configuration.TryGetValue( "SourceType", out sourceType );

                // Only the constant and property sources are reported here. Any other SourceType
                // leaves the section with just the field row.
                if( sourceType == (long)Common.Enumerations.EntityValueSourceType.Const )
                {
                    filterSection.Items.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_MUST_MATCH" ), Localization.Strings.GetString( "STR_RC_WF_CONST_VALUE" ) ) );

                    string constValue;
                    args.Configuration.TryGetValue( "ConstantValue", out constValue );
                    filterSection.Items.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_CONST_VALUE" ), constValue ) );
                }
                else if( sourceType == (long)Common.Enumerations.EntityValueSourceType.ValueProperty )
                {
                    filterSection.Items.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_MUST_MATCH" ), Localization.Strings.GetString( "STR_RC_PROPERTY" ) ) );

                    string propertyName;
                    args.Configuration.TryGetValue( "WorkItemProperty", out propertyName );
                    // The property name under "WorkItemProperty" is shown as stored.
                    filterSection.Items.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_PROPERTY" ), propertyName ) );
                }
                // The section is added after its rows are filled in, so it holds the field row
                // plus zero or two source rows.
                settings.Add( filterSection );
            }
    
            bool performSubTasksOnResults;
            args.Configuration.TryGetValue( "ShouldExecuteAgainstResults", out performSubTasksOnResults );
            // This checkbox is always reported, whether or not filtering is on.
            settings.Add( new ConfigReportSettingCheckBox( Localization.Strings.GetString( "STR_RC_WF_USE_RESULTS_FOR_SUBTASKS" ), performSubTasksOnResults ) );


            bool storeCount;
            args.Configuration.TryGetValue( "ShouldSaveCount", out storeCount );
            // The count property row appears only when ShouldSaveCount is true. The property name
            // is shown raw.
            if( storeCount )
            {
                string objectPropertyWithCount;
                args.Configuration.TryGetValue( "CountProperty", out objectPropertyWithCount );
                settings.Add( new ConfigReportSettingNameValuePair( Localization.Strings.GetString( "STR_RC_WF_SAVE_COUNT_IN_PROP" ), objectPropertyWithCount ) );
            }

            return settings;
        }
    }
}
