/*
 * Builds the QueueIHEMessage report from two independent flags. IsXDSDocument adds the display
 * name of the XDS community, and IsXDRDocument adds the display name of the XDR endpoint. Either
 * row, both or neither may appear.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.IHE.Actions.QueueIHEMessage
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // The list holds the derived name/value row type, and it can be returned as
            // IEnumerable<ConfigReportSetting> because IEnumerable<T> is covariant.
            var settingsList = new List<ConfigReportSettingNameValuePair>();

            // Get the configuration
            RepositoryItem configurationItem = null;
         
            // Check the document type
            var isXDSDocument = false;
            // A missing flag and a false flag are treated alike, and no row is added.
            if (args.Configuration.TryGetValue("IsXDSDocument", out isXDSDocument))
            {
                if (isXDSDocument)
                {
                    // If the community ID cannot be resolved to a repository item, the row is
                    // dropped.
                    configurationItem = await GetRepositoryItemFromConfigItemIDAsync(args, "XDSCommunityID");
                    if (configurationItem != null)
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_WF_IS_XDS_DOCUMENT"), await configurationItem.GetDisplayNameAsync()));
                }
            }

            var isXDRDocument = false;
            if (args.Configuration.TryGetValue("IsXDRDocument", out isXDRDocument))
            {
                if (isXDRDocument)
                {
                    // configurationItem is shared with the XDS branch but reassigned here before
                    // use, so the earlier lookup never ends up in this row.
                    configurationItem = await GetRepositoryItemFromConfigItemIDAsync(args, "XDREndpointID");
                    if (configurationItem != null)
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_WF_IS_XDR_DOCUMENT"), await configurationItem.GetDisplayNameAsync()));
                }
            }
            return settingsList;
        }
    }
}
