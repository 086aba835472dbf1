/*
 * Defines a layout data provider that is known by both a unique identifier and a name. It carries
 * its own version value, writes itself as XML and translates strings through ICoreAbsStrings.
 */
using System.Xml;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface ILayoutDataProviderXmlElement
    {
        string UniqueID { get; }

        string Name { get; }

        DevExpressVersion Version { get; }

        void WriteXml(XmlWriter writer);

        void TranslateStrings(ICoreAbsStrings coreAbsStrings);
    }

}
