using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Meldanix.Common.Core.ReportServices.XmlLayout;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// A report's stored XML: the data provider it shows (with the provider's columns) beside the
    /// report layout the designer saves (its columns and sort information, each naming a column by
    /// FieldName, the column's display name).
    /// </summary>
    public class ReportXml {
        private const string RootName = "MeldanixReport";
        private const string DataName = "MeldanixData";
        private const string VersionAttribute = "DevExpressVersion";

        /// <summary>A new report XML with no data provider and an empty layout.</summary>
        public ReportXml(long reportID)
            : this(reportID, null) {
        }

        /// <summary>A report XML from its stored text; null or empty gives no data provider and an empty layout.</summary>
        public ReportXml(long reportID, string xml) {
            ReportID = reportID;
            DevExpressVersion = DevExpressVersion.Latest;
            ReportLayout = new ReportLayoutXmlElement(new XElement(ReportLayoutXmlElement.ElementName));
            FullXml = xml;
        }

        public long ReportID { get; set; }

        public DevExpressVersion DevExpressVersion { get; set; }

        /// <summary>The data provider the report shows; null when the XML names none.</summary>
        public DataProviderXmlElement DataProvider { get; set; }

        public ReportLayoutXmlElement ReportLayout { get; private set; }

        /// <summary>
        /// The whole stored XML. Setting null or empty leaves the report XML as it is; setting any
        /// other text replaces the data provider and the layout with what it holds.
        /// </summary>
        public string FullXml {
            get {
                var data = new XElement(DataName);
                if (DataProvider != null) {
                    data.Add(DataProvider.ToXElement());
                }
                return new XElement(RootName, new XAttribute(VersionAttribute, DevExpressVersion.ToString()), data, ReportLayout.Element)
                    .ToString(SaveOptions.DisableFormatting);
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    return;
                }

                XElement root;
                using (var reader = XmlReader.Create(new StringReader(value), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })) {
                    root = XElement.Load(reader);
                }

                DevExpressVersion version;
                XAttribute versionAttribute = root.Attribute(VersionAttribute);
                if (versionAttribute != null && Enum.TryParse(versionAttribute.Value, out version)) {
                    DevExpressVersion = version;
                }

                XElement provider = root.Element(DataName)?.Element(DataProviderXmlElement.ElementName);
                DataProvider = provider == null ? null : DataProviderXmlElement.FromXElement(provider);

                XElement layout = root.Element(ReportLayoutXmlElement.ElementName);
                ReportLayout = new ReportLayoutXmlElement(layout == null ? new XElement(ReportLayoutXmlElement.ElementName) : new XElement(layout));
            }
        }
    }
}
