/*
 * Builds the configuration-report rows for the action identified by
 * ActionType.SetThisItemKWToRelItemKW. The IsKwtFromProp setting decides the row's value. If it is
 * set, the value is the stored KwtPropertyName inserted into a localized format string. If not,
 * the value is the display name of the keyword type resolved from the repository.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetThisDocKWToRelDocKW
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region public

        #region constructor

        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }
        #endregion

        #endregion

        #region protected

        /// <summary>
        /// Exactly one row is added on either path, always under the keyword-type label. Only the
        /// source of the value text differs.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            var settings = new List<ConfigReportSetting>();
            bool isFromProp;
            args.Configuration.TryGetValue("IsKwtFromProp", out isFromProp);
            // The boolean alone picks the branch. The setting belonging to the other mode is
            // neither read nor reported.
            if (isFromProp)
            {
                string propertyName;
                args.Configuration.TryGetValue("KwtPropertyName", out propertyName);

                settings.Add(new ConfigReportSettingNameValuePair(
                    Meldanix.Localization.Strings.GetString("STR_RC_KEYWORDTYPE"),
                    Meldanix.Localization.Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)
                ));
            }
            else
            {
                // Looks up the repository item for the stored KeywordType ID. When nothing is
                // found the row carries an empty string, so a report is still produced.
                var kdicIID = await GetRepositoryItemFromConfigItemIDAsync( args, "KeywordType" );
                settings.Add( new ConfigReportSettingNameValuePair(
                    Meldanix.Localization.Strings.GetString( "STR_RC_KEYWORDTYPE" ),
                    kdicIID == null ? string.Empty : await kdicIID.GetDisplayNameAsync() ) );
            }
            return settings;
        }
        #endregion
    }
}
