using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckObjectClass
{
	/// <summary>
	/// Report service for this WorkView rule "CheckObjectClass".
	/// </summary>
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationReportService"/> class.
		/// </summary>
		/// <param name="module">The configuration module.</param>
		/// <param name="taskTypeService">The <see cref="ITaskTypeService"/> used to construct the
		/// configurations that this service will be generating reports on.</param>
		public ConfigurationReportService(
			ConfigurationModule module,
			ITaskTypeService taskTypeService)
				: base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Gets the configuration settings used to generate the report.
		/// </summary>
		/// <param name="args">The arguments.</param>
		/// <returns>The settings.</returns>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			// Settings appear in the report in the order they are added here.
			List<ConfigReportSetting> items = new List<ConfigReportSetting>();

			var app = await GetRepositoryItemFromConfigItemIDAsync(args, "ApplicationID");
			// An application that cannot be resolved is shown with an empty name and does not stop
			// the report.
			items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_OBJ_CLASS_IN_APP_COLON"), (app != null) ? await app.GetDisplayNameAsync() : string.Empty));

			bool classNameFromProperty;
			// A missing flag leaves the value false, so the report falls back to showing the class
			// ID.
			args.Configuration.TryGetValue("ClassNameFromProperty", out classNameFromProperty);
			if (classNameFromProperty)
			{
				string PropertyName;
				args.Configuration.TryGetValue("PropertyName", out PropertyName);
				// When the class name comes from a property, the property name is shown in place
				// of the class; a missing name is passed through as null.
				items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_OBJECT_IS_SPECIFIC_CLS"), Strings.GetString("STR_FROM_PROPERTY_PARAM", PropertyName)));
			}
			else
			{
				var @class = await GetRepositoryItemFromConfigItemIDAsync(args, "ClassID");
				// A class that cannot be resolved is shown with an empty name, in the same way as
				// the application.
				items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_OBJECT_IS_SPECIFIC_CLS"), (@class != null) ? await @class.GetDisplayNameAsync() : string.Empty));
			}

			bool matchExtensions;
			// Missing flags are shown as unchecked boxes.
			args.Configuration.TryGetValue("MatchExtensions", out matchExtensions);
			items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_WV_MATCH_EXT_OF_CLASS"), matchExtensions));

			bool matchSiblings;
			args.Configuration.TryGetValue("MatchSiblings", out matchSiblings);
			items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_WV_MATCH_SIBLINGS_OF_CLASS"), matchSiblings));

			return items;
		}
	}
}
