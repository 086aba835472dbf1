/*
 * Exposes a dashboard layout both as a settable Xml string and as element objects. It enumerates
 * its items and gives access to the title, data providers, layout group tree, groups and color
 * scheme. The Try methods report through their bool result and hand any match back through the out
 * parameter.
 */
using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Enumerations;


namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{

    public interface IDashboardXmlLayout : IEnumerable<IDashboardItemXmlElement>
    {
        bool IsChildDashboardLayout { get;}

        Int64 DashboardID { get; }

        string Xml { get;set; }

        string CurrencyCulture { get; set; }

        Int32 Count { get; }

        ITitleXmlElement Title { get; }

        IEnumerable<ILayoutDataProviderXmlElement> DataProviders { get; }

        ILayoutGroupXmlElement LayoutGroup { get; }

        IDashboardGroupsXmlElement Groups { get; }

        IDashboardColorSchemeXmlElement ColorScheme { get; }

        DevExpressVersion DevExpressVersion { get; }

        /// <summary>
        /// Items and groups are looked up by unique identifier, while TryGetDataProviderItemByName
        /// below looks up data providers by name.
        /// </summary>
        bool TryGetLayoutItem(string uniqueId, out IDashboardItemXmlElement value);

        bool TryGetItemGroup(string uniqueId, out IDashboardGroupXmlElement value);

        bool TryGetDataProviderItem(string uniqueId, out ILayoutDataProviderXmlElement value);

        bool TryGetDataProviderItemByName(string name, out ILayoutDataProviderXmlElement value);

        /// <summary>
        /// Removal is asymmetric: layout items are removed by id, but data providers are removed by
        /// name rather than by UniqueID.
        /// </summary>
        bool TryRemoveLayoutItem(string id);

        bool TryRemoveDataProvider(string name);

        /// <summary>
        /// Takes a group identifier and returns a layout typed as IDashboardXmlLayout.
        /// </summary>
        IDashboardXmlLayout CloneFromGroupID(string groupID);

        void RemoveGroups();
    }

}
