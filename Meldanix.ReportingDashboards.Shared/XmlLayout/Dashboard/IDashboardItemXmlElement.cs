/*
 * Defines one dashboard item. It exposes its kind as a DashboardXmlLayoutItemType value, its own
 * identifier and display name, and both the identifier and the object of its data provider. It
 * enumerates its data items, writes itself as XML and translates its strings through
 * ICoreAbsStrings.
 */
using System.Collections.Generic;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface IDashboardItemXmlElement : IEnumerable<IDataItemXmlElement>
    {
        DashboardXmlLayoutItemType Type { get; }

        string UniqueID { get; }

        string DisplayName { get; }

        string DataProviderID { get; }

        ILayoutDataProviderXmlElement DataProvider { get; }


        IEnumerable<IDataItemXmlElement> DataItems { get; }

        void WriteXml(XmlWriter writer);

        void TranslateStrings(ICoreAbsStrings coreAbsStrings);

    }

}
