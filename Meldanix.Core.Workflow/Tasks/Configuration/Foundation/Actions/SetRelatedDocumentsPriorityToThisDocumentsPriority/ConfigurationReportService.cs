/*
 * Builds this action's two report rows: the life cycle of the active document and that of the
 * related document. An ActiveLifeCycleID with DatabaseID 0, which the ConfigurationService default
 * writes, is shown as a current-life-cycle placeholder instead of being looked up. The other
 * lookups go through GetRepositoryItemFromConfigItemIDAsync and show an empty name when it returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority {
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructors...

        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService ) {
        }

        #endregion

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args ) {

            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

            ItemID lcID;
            args.Configuration.TryGetValue("ActiveLifeCycleID", out lcID);
            // With DatabaseID 0, the row shows the localized current-life-cycle text in place of a
            // name. Any other value is resolved to the life cycle's name.
            if( lcID.DatabaseID == 0 ) {
                settings.Add( new ConfigReportSettingNameValuePair(
                    Strings.GetString( "STR_RC_ACTIVEDOC_IN_THIS_LC" ),
                    Strings.GetString( "STR_RC_WF_CURRENT_LIFE_CYCLE_ANGLE_BRACKETS" ) ) );
            }
            else {
                RepositoryItem lc = await GetRepositoryItemFromConfigItemIDAsync( args, "ActiveLifeCycleID" );
                settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_ACTIVEDOC_IN_THIS_LC" ),
                                                                    lc == null
                                                                        ? string.Empty
                                                                        : ( await lc.GetNameAsync() ) ) );
            }


            // The related life cycle has no placeholder case and is always looked up. A lookup
            // that returns null shows an empty name.
            RepositoryItem lc2 = await GetRepositoryItemFromConfigItemIDAsync( args, "RelatedLifeCycleID" );

            settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_RELDOC_IN_THIS_LC" ),
                                                                lc2 == null
                                                                    ? string.Empty
                                                                    : ( await lc2.GetNameAsync() ) ) );

            return settings;
        }
    }
}
