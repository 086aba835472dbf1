using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
	/// <summary>
	/// Report for the launcher document-link action; all settings come from one general page.
	/// </summary>
	class ConfigurationReportService : ConfigurationReportServiceBase
	{
		#region Constructor

		public ConfigurationReportService(
			Core.Workflow.Tasks.Configuration.ConfigurationModule module,
			ITaskTypeService taskTypeService
		) : base(module, taskTypeService)
		{
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// The Configuration Report service for the Launch Link Document Activities
		/// </summary>
		/// <param name="args">The configuration settings</param>
		/// <returns>The configuration report</returns>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			// Reads the raw settings through the view model, so the same typed values are used as
			// in the UI.
			var cfg = new LaunchLinkDocumentActivitiesViewModel(args.Configuration);
			var results = new List<ConfigReportSetting>();

			results.AddRange(await GetGeneralPageSettingItemsAsync(args, cfg).ConfigureAwait(false));

			return results;
		}

		/// <summary>
		/// Creates the config report for the general configuration page
		/// </summary>
		/// <param name="args">The configuration settings</param>
		/// <param name="cfg">The configuration viewmodel</param>
		/// <returns>The config report for the general configuration page</returns>
		private async Task<IEnumerable<ConfigReportSetting>> GetGeneralPageSettingItemsAsync(ConfigurationArgs args,
			LaunchLinkDocumentActivitiesViewModel cfg)
		{
			// The launcher response property and the endpoint property are always listed, even
			// when empty.
			var result = new List<ConfigReportSetting>
			{
				new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_LAUNCHER_RESPONSE_PROPERTY_NAME"),
					cfg.LauncherResponsePropertyName),
				new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_DOCLINKER_ENDPOINT_URI_PROP_NAME"),
					cfg.DocLinkerApiUriPropertyName)
			};
			// Only the setting that matches the chosen mapping mode is listed; any other mode adds
			// no launch type line.
			switch (cfg.LaunchTypeMappingType)
			{
				// specify what the launch type should be
				case LaunchTypeMappingType.ContantValue:
					{
						result.Add(new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_LAUNCH_TYPE_CONSTVALUE"),
							cfg.LaunchTypeValue));
						break;
					}

				// map the launch type to the value of a property on the Epic Launcher CreateResponse object
				case LaunchTypeMappingType.PropertyName:
					{
						result.Add(new ConfigReportSettingNameValuePair(
							Strings.GetString("STR_LAUNCH_TYPE_PROPERTYNAME"),
							cfg.LaunchTypePropertyName));
						break;
					}
			}

			//The name of the keyword that is configured to be the link doc's description
			result.Add(await ConfigReportSettingNameValuePair.CreateAsync(
				Strings.GetString("STR_RC_DOCLINKER_DESCRIPTIONKEY"),
				args.Repository,
				cfg.DocLinkerDescriptionKeywordID).ConfigureAwait(false));
			// Order of the list: the two properties, then the launch type, then the description
			// keyword.
			return result;
		}
		#endregion //Methods
	}
}
