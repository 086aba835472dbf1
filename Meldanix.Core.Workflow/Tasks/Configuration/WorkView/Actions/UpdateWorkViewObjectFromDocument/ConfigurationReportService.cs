namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Repository.Items;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks;

    /// <summary>
    /// Builds a table with one row per document type, its filter and its update association,
    /// followed by the optional object ID property.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var items = new List<ConfigReportSetting>();

            // table of doc type names with filter name and update (doc type association) name
            var table = new ConfigReportSettingTable(Strings.GetString("STR_RC_DOCUMENT_TYPE_ASSOCIATIONS"),
                new[] { Strings.GetString("STR_RC_DOCUMENTTYPE"), Strings.GetString("STR_RC_FILTER"), Strings.GetString("STR_RC_UPDATE") });

            // list of doc type IDs
            var docTypeList = await GetRepositoryItemsFromConfigItemIDAsync (args, "DocumentTypes");

            // list of filter IDs. Store for later in case we don't resolve update doc type association
            args.Configuration.TryGetValue("RMFilters", out ItemID[] filterIDList);
            filterIDList = filterIDList ?? Array.Empty<ItemID>();

            // list of associations. For doc object, this is all we really care about as it has all the relevant info
            var updateList = await GetRepositoryItemsFromConfigItemIDAsync(args, "RMDocTypeAssocs");
            // The row count is the longest list, so the document type and update lists are indexed
            // past their end if their lengths differ; a missing RMFilters is read as an empty list.
            var rowCount = Math.Max(docTypeList.Length, Math.Max(filterIDList.Length, updateList.Length));
            for (int nRow = 0; nRow < rowCount; nRow++)
            {
                //// check if filter is NOT ATTACHED. display property
                var filterName = string.Empty;
                // A saved filter whose database ID is 0 marks the attached document case rather
                // than a real filter.
                if (nRow < filterIDList.Length && filterIDList[nRow].IsSaved && filterIDList[nRow].DatabaseID == 0)
                {
                    filterName = Strings.GetString("STR_RC_WF_WV_FILTER_DOCUMENT_ATTACHED");
                }
                else if (nRow < filterIDList.Length)
                {
                    // A filter that cannot be found shows an empty name instead of failing the
                    // report.
                    var wvSearch = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(filterIDList[nRow]);
                    if (wvSearch != null)
                    {
                        filterName = await wvSearch.GetDisplayNameAsync();
                    }
                }

                table.AddRow(
                    await docTypeList[nRow].GetDisplayNameAsync(),
                    filterName,
                    await updateList[nRow].GetDisplayNameAsync());
            }

            items.Add(table);

            args.Configuration.TryGetValue("SaveObjectIDToProperty", out bool saveObjectIDToProperty);
            if (saveObjectIDToProperty)
            {
                args.Configuration.TryGetValue("ObjectIDPropertyName", out string objectIDPropertyName);

                // Show whether an object ID will be saved to a property
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SAVE_OBJECTIDS_TO_PROPERTY"), objectIDPropertyName));
            }

            return items;
        }
    }
}
