using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using ID = Meldanix.Common.Core.Configuration.ItemID;
using RepoType = Meldanix.Common.Core.Repository.RepositoryItemType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI
{
    /// <summary>
    /// Builds the configuration report for the unlink MPI action, listing only the settings that
    /// apply to the stored MPI value source.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Used to generate a report of the configuration settings for the configuration.
        /// </summary>
        /// <param name="args">Task processing service args containing a view to the configuration.</param>
        /// <returns>A collection of settings that were configured in the task.</returns>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();

            // Determine whether the current MPI configuration is using the assigning authority-based attributes.
            long longSource;
            // If the value is absent, longSource stays 0 and is cast to the enum as is. A value
            // matching neither case below yields an empty report.
            args.Configuration.TryGetValue( "MPIValueSource", out longSource );

            var isUsingAssigningAuth = false;
            ChartMetaDataExt chartMetaDataExt;
            // The chart metadata extension is read as repository item 1 of its type. If it is not
            // found, assigning authority settings are left out of the report.
            if ( args.Repository.TryGetRepositoryItem<ChartMetaDataExt>( new ID( RepoType.ChartMetaDataExtension, 1 ), out chartMetaDataExt ) )
            {
                isUsingAssigningAuth = chartMetaDataExt.UsesAssigningAuthority;
            }

            switch ( (MasterPatientIndexValueSource)longSource )
            {
                case MasterPatientIndexValueSource.WorkViewAttribute:
                {
                    // Get the attribute configurations.
                    foreach (var reportSetting in await GetWVAppAndClassReportSettingsAsync( args, true ))
                    {
                        resultList.Add( reportSetting );
                    }

                    // Both the primary and the assigning authority attribute rows use the same
                    // caption, so the report lists them one after the other under that caption.
                    var attribName = await GetWVAttribSymbolicAddressAsync(args, "Attribute");
                    resultList.Add( new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_RC_ATTRIBUTENAME" ), attribName ) );

                    // If the MPI configuration is using Assigning Authority then also display the adjunct attribute settings.
                    if ( isUsingAssigningAuth )
                    {
                        var assignAttribName = await GetWVAttribSymbolicAddressAsync( args, "AssigningAuthorityAttributeID" );
                        resultList.Add( new ConfigReportSettingNameValuePair(
                            Strings.GetString( "STR_RC_ATTRIBUTENAME" ), assignAttribName ) );
                    }
                    break;
                }

                case MasterPatientIndexValueSource.KeywordTypeIDValue:
                {
                    // Get the MPI keyword configuration.
                    var mpiKeywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>( args, "KeywordTypeID" );
                    if ( mpiKeywordType != null )
                    {
                        resultList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_DOCUMENT_KEYWORD" ), await mpiKeywordType.GetDisplayNameAsync() ) );
                    }

                    // If the MPI configuration is using Assigning Authority then also display the adjunct keyword setting.
                    var assignAuthKeywordKeyType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>( args, "AssigningAuthorityKeywordTypeID" );
                    if ( isUsingAssigningAuth && assignAuthKeywordKeyType != null )
                    {
                        resultList.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_DOCUMENT_KEYWORD" ), await assignAuthKeywordKeyType.GetDisplayNameAsync() ) );
                    }
                    break;
                }
            }

            return resultList;
        }    
    }
}
