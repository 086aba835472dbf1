using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using FenteLor;
using Meldanix.Common.Core.ReportServices.XmlLayout.Dashboard;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.Types;

namespace Meldanix.Common.Core.ReportServices.AdminDashboards {
    /// <summary>
    /// An administration dashboard as its resource file gives it: an AdminDashboard root holding
    /// one DataProvider element per data provider (its rptdataprovider columns as attributes, its
    /// display columns as Column elements, its configuration in a Configuration element and its
    /// default parameters as Parameter elements) and the dashboard's stored XML (a
    /// MeldanixDashboard or Dashboard element).
    /// </summary>
    public class AdminDashboardXml : IEnumerable<AdminDashboardDataProviderXml> {
        private readonly List<AdminDashboardDataProviderXml> _dataProviders = new List<AdminDashboardDataProviderXml>();
        private readonly string _dashboardXml;

        public AdminDashboardXml(string xml) {
            XElement root;
            using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })) {
                root = XElement.Load(reader);
            }

            foreach (XElement provider in root.Elements(AdminDashboardDataProviderXml.ElementName)) {
                _dataProviders.Add(new AdminDashboardDataProviderXml(provider));
            }

            XElement dashboard = root.Element("MeldanixDashboard") ?? root.Element("Dashboard");
            _dashboardXml = dashboard?.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The dashboard's stored XML as a dashboard of the given number.</summary>
        public DashboardXml GetDashboardXmlObject(long dashboardID) {
            return new DashboardXml(dashboardID, _dashboardXml);
        }

        public IEnumerator<AdminDashboardDataProviderXml> GetEnumerator() {
            return _dataProviders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }

    /// <summary>One data provider of an administration dashboard, enumerating its display columns.</summary>
    public class AdminDashboardDataProviderXml : IEnumerable<AdminDashboardsColumnXml> {
        internal const string ElementName = "DataProvider";
        private readonly List<AdminDashboardsColumnXml> _columns = new List<AdminDashboardsColumnXml>();

        internal AdminDashboardDataProviderXml(XElement element) {
            if (element.Attributes().Any()) {
                var row = new Element(rptdataprovider.TableName);
                foreach (XAttribute attribute in element.Attributes()) {
                    row[attribute.Name.LocalName] = attribute.Value;
                }
                DataProviderObject = row.ToDataObject<rptdataprovider>();
            }

            foreach (XElement column in element.Elements(AdminDashboardsColumnXml.ElementName)) {
                _columns.Add(new AdminDashboardsColumnXml((string)column.Attribute("ID"), (string)column.Attribute("Name")));
            }

            XElement configuration = element.Element("Configuration");
            DataProviderConfiguration = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagProvider>()
                .CreateConfigurationPropertyBag(new Dictionary<string, object>(), configuration?.FirstNode?.ToString(), false);

            var parameters = new List<InputParameter>();
            foreach (XElement parameter in element.Elements("Parameters").Elements("Parameter")) {
                InputDataType dataType;
                Enum.TryParse((string)parameter.Attribute("DataType"), out dataType);
                var input = new InputParameter((string)parameter.Attribute("ID"), dataType);
                LogicalOperator logicalOperator;
                if (Enum.TryParse((string)parameter.Attribute("LogicalOperator"), out logicalOperator)) {
                    input.LogicalOperator = logicalOperator;
                }
                BinaryOperator binaryOperator;
                if (Enum.TryParse((string)parameter.Attribute("BinaryOperator"), out binaryOperator)) {
                    input.BinaryOperator = binaryOperator;
                }
                string value = (string)parameter.Attribute("Value");
                input.Value = value == null || !dataType.IsStringValidValue(value) ? value : dataType.ConvertStringToValue(value);
                parameters.Add(input);
            }
            Parameters = parameters;
        }

        /// <summary>The provider's table row; null when the element gives no columns of it.</summary>
        public rptdataprovider DataProviderObject { get; private set; }

        /// <summary>The provider's number as its table row gives it; 0 when it gives none.</summary>
        public long ID {
            get { return DataProviderObject?.rptprovidernum ?? 0L; }
        }

        public string Name {
            get { return DataProviderObject?.rptdataprovidername; }
        }

        public IConfigurationPropertyBag DataProviderConfiguration { get; private set; }

        /// <summary>The provider's default input parameters.</summary>
        public IEnumerable<InputParameter> Parameters { get; private set; }

        public IEnumerator<AdminDashboardsColumnXml> GetEnumerator() {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }

    /// <summary>A display column of an administration dashboard's data provider: its column ID and its name.</summary>
    public class AdminDashboardsColumnXml {
        internal const string ElementName = "Column";

        public AdminDashboardsColumnXml(string id, string name) {
            ID = id;
            Name = name;
        }

        public string ID { get; private set; }

        public string Name { get; private set; }
    }
}
