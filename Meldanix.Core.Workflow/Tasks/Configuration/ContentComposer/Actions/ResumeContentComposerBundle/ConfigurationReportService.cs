/*
 * Builds the report rows that describe a resume-bundle action's settings. It reads raw values from
 * the configuration by key rather than through the typed Configuration class. It returns three
 * rows in fixed order: the profile's name, the bundle property name, and the revised-documents
 * flag shown as a checkbox.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService ) { }
        
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
		{
			List<ConfigReportSetting> columns = new List<ConfigReportSetting>();

			// When no profile item comes back, the row shows an empty string instead of a name.
			RepositoryItem composerProfile = await GetRepositoryItemFromConfigItemIDAsync( args, PropertyNames.CCProfileID );
			columns.Add( new ConfigReportSettingNameValuePair( Strings.GetString("STR_OS_CONTENTCOMPOSER_PROFILE"), composerProfile == null ? string.Empty : await composerProfile.GetNameAsync() ) );

			string configValue ;
			// The TryGetValue result is ignored, and a null value is shown as empty on the next
			// line.
			args.Configuration.TryGetValue( PropertyNames.BundleIdPropertyName, out configValue );
            columns.Add( new ConfigReportSettingNameValuePair( Strings.GetString("STR_OS_CCM_BUNDLE_PROPERTY_NAME"), 
			                                                   configValue ?? string.Empty ) );

            bool configValueAsBool;
            // Unlike the property name, the flag has no fallback, so the checkbox shows the out
            // value exactly as returned.
            args.Configuration.TryGetValue( PropertyNames.UpdateRevisedDocuments, out configValueAsBool );
            columns.Add( new ConfigReportSettingCheckBox( Strings.GetString("STR_OS_CCM_UPDATE_BUNDLE_REVISED"),
			                                              configValueAsBool ) );

            return columns;
		}
	}
}
