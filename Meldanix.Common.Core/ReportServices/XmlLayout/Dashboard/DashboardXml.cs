using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

namespace Meldanix.Common.Core.ReportServices.XmlLayout.Dashboard {
    /// <summary>
    /// A dashboard's stored XML: the Meldanix data (the data providers with their columns and the
    /// full-screen theme) beside the DevExpress dashboard layout. FullXml writes both under one
    /// root; it reads that form back, and a bare DevExpress Dashboard element as a layout with no
    /// Meldanix data.
    /// </summary>
    public class DashboardXml : IDashboardXml {
        private const string RootName = "MeldanixDashboard";
        private const string VersionAttribute = "DevExpressVersion";

        /// <summary>A dashboard from its stored XML; a null or empty XML gives an empty layout (a title and a root group).</summary>
        public DashboardXml(long dashboardID, string xml) {
            DashboardID = dashboardID;
            DevExpressVersion = DevExpressVersion.Latest;
            MeldanixData = new MeldanixDataXmlElement();
            Layout = NewLayout();
            FullXml = xml;
        }

        public long DashboardID { get; set; }

        public DevExpressVersion DevExpressVersion { get; set; }

        public MeldanixDataXmlElement MeldanixData { get; private set; }

        public DashboardXmlLayout Layout { get; private set; }

        IDashboardXmlLayout IDashboardXml.Layout {
            get { return Layout; }
        }

        /// <summary>
        /// The whole stored XML. Setting null or empty leaves the dashboard as it is; setting any
        /// other text replaces the Meldanix data and the layout with what it holds.
        /// </summary>
        public string FullXml {
            get {
                var root = new XElement(RootName, new XAttribute(VersionAttribute, DevExpressVersion.ToString()));
                root.Add(MeldanixData.ToXElement());
                root.Add(XElement.Parse(Layout.Xml));
                return root.ToString(SaveOptions.DisableFormatting);
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    return;
                }

                XElement root;
                using (var reader = XmlReader.Create(new StringReader(value), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })) {
                    root = XElement.Load(reader);
                }

                MeldanixData = new MeldanixDataXmlElement();
                Layout = NewLayout();
                if (root.Name.LocalName == "Dashboard") {
                    Layout.Xml = root.ToString(SaveOptions.DisableFormatting);
                    return;
                }

                DevExpressVersion version;
                XAttribute versionAttribute = root.Attribute(VersionAttribute);
                if (versionAttribute != null && Enum.TryParse(versionAttribute.Value, out version)) {
                    DevExpressVersion = version;
                }

                XElement data = root.Element(MeldanixDataXmlElement.ElementName);
                if (data != null) {
                    MeldanixData = MeldanixDataXmlElement.FromXElement(data);
                }

                XElement layout = root.Element("Dashboard");
                if (layout != null) {
                    Layout.Xml = layout.ToString(SaveOptions.DisableFormatting);
                }
            }
        }

        public IDashboardXml Clone() {
            return new DashboardXml(DashboardID, FullXml) { DevExpressVersion = DevExpressVersion };
        }

        /// <summary>
        /// Stamps the dashboard's DevExpress version on the layout's data sources, so that they are
        /// written in that version's element form (DataSource for 13, ObjectDataSource for 15, the
        /// extract file data source for 17.2 and later).
        /// </summary>
        public void PushVersionDown() {
            DevExpressVersion dataSourceVersion;
            switch (DevExpressVersion) {
                case DevExpressVersion.DevEx13:
                case DevExpressVersion.DataSource:
                    dataSourceVersion = DevExpressVersion.DataSource;
                    break;
                case DevExpressVersion.DevEx15:
                case DevExpressVersion.ObjectDataSource:
                    dataSourceVersion = DevExpressVersion.ObjectDataSource;
                    break;
                default:
                    dataSourceVersion = DevExpressVersion.ExtractFileDataSource;
                    break;
            }

            foreach (ILayoutDataProviderXmlElement dataProvider in Layout.DataProviders) {
                var element = dataProvider as LayoutDataProviderXmlElement;
                if (element != null) {
                    element.Version = dataSourceVersion;
                }
            }
        }

        private DashboardXmlLayout NewLayout() {
            return (DashboardXmlLayout)ReportingDashboardsProvider.GetRequiredService<IDashboardXmlProvider>().CreateDashboardXmlLayout(this);
        }
    }

    /// <summary>The Meldanix part of a dashboard's stored XML: its data providers and its full-screen theme.</summary>
    public class MeldanixDataXmlElement {
        internal const string ElementName = "MeldanixData";

        public MeldanixDataXmlElement() {
            Providers = new DataProvidersXmlElement();
        }

        public DataProvidersXmlElement Providers { get; private set; }

        public string FullScreenTheme { get; set; }

        /// <summary>The dashboard's own full-screen theme where a user's customization replaced it.</summary>
        public string OriginalFullScreenTheme { get; set; }

        internal XElement ToXElement() {
            var element = new XElement(ElementName);
            if (FullScreenTheme != null) {
                element.SetAttributeValue("FullScreenTheme", FullScreenTheme);
            }
            if (OriginalFullScreenTheme != null) {
                element.SetAttributeValue("OriginalFullScreenTheme", OriginalFullScreenTheme);
            }
            foreach (DataProviderXmlElement provider in Providers) {
                element.Add(provider.ToXElement());
            }
            return element;
        }

        internal static MeldanixDataXmlElement FromXElement(XElement element) {
            var data = new MeldanixDataXmlElement {
                FullScreenTheme = (string)element.Attribute("FullScreenTheme"),
                OriginalFullScreenTheme = (string)element.Attribute("OriginalFullScreenTheme")
            };
            foreach (XElement provider in element.Elements(DataProviderXmlElement.ElementName)) {
                data.Providers.TryAdd(DataProviderXmlElement.FromXElement(provider));
            }
            return data;
        }
    }
}
