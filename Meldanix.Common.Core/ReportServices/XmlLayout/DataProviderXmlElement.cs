using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Meldanix.Common.Core.ReportServices.XmlLayout {
    /// <summary>
    /// A data provider as a dashboard's or report's stored XML names it: the provider's ID (as text),
    /// its display name and the columns it shows, each by column ID and display name. The layout
    /// refers to the provider by display name and to its columns by their display names.
    /// </summary>
    public class DataProviderXmlElement : IEnumerable<DataProviderColumnXmlElement> {
        internal const string ElementName = "DataProvider";
        private readonly List<DataProviderColumnXmlElement> _columns = new List<DataProviderColumnXmlElement>();

        public DataProviderXmlElement(string id, string displayName) {
            ID = id;
            DisplayName = displayName;
        }

        public string ID { get; set; }

        public string DisplayName { get; set; }

        /// <summary>Adds a column; false when the provider already has a column of that ID.</summary>
        public bool TryAddColumn(string uniqueID, string displayName) {
            if (_columns.Any(c => c.UniqueID == uniqueID)) {
                return false;
            }
            _columns.Add(new DataProviderColumnXmlElement(uniqueID, displayName));
            return true;
        }

        /// <summary>Removes the column of that ID; false when there is none.</summary>
        public bool TryRemoveColumn(string uniqueID) {
            return _columns.RemoveAll(c => c.UniqueID == uniqueID) > 0;
        }

        public IEnumerator<DataProviderColumnXmlElement> GetEnumerator() {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        internal XElement ToXElement() {
            return new XElement(ElementName,
                new XAttribute("ID", ID ?? string.Empty),
                new XAttribute("DisplayName", DisplayName ?? string.Empty),
                _columns.Select(c => new XElement(DataProviderColumnXmlElement.ElementName,
                    new XAttribute("UniqueID", c.UniqueID ?? string.Empty),
                    new XAttribute("DisplayName", c.DisplayName ?? string.Empty))));
        }

        internal static DataProviderXmlElement FromXElement(XElement element) {
            var provider = new DataProviderXmlElement((string)element.Attribute("ID"), (string)element.Attribute("DisplayName"));
            foreach (XElement column in element.Elements(DataProviderColumnXmlElement.ElementName)) {
                provider.TryAddColumn((string)column.Attribute("UniqueID"), (string)column.Attribute("DisplayName"));
            }
            return provider;
        }
    }

    /// <summary>One column of a <see cref="DataProviderXmlElement"/>.</summary>
    public class DataProviderColumnXmlElement {
        internal const string ElementName = "Column";

        public DataProviderColumnXmlElement(string uniqueID, string displayName) {
            UniqueID = uniqueID;
            DisplayName = displayName;
        }

        /// <summary>The data provider's column ID.</summary>
        public string UniqueID { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>The data providers of a dashboard's stored XML, found by ID or by display name.</summary>
    public class DataProvidersXmlElement : IEnumerable<DataProviderXmlElement> {
        private readonly List<DataProviderXmlElement> _providers = new List<DataProviderXmlElement>();

        /// <summary>Adds the provider; false when one of the same ID is already there.</summary>
        public bool TryAdd(DataProviderXmlElement provider) {
            if (provider == null || _providers.Any(p => p.ID == provider.ID)) {
                return false;
            }
            _providers.Add(provider);
            return true;
        }

        public bool TryGetDataProviderItem(string id, out DataProviderXmlElement value) {
            value = _providers.FirstOrDefault(p => p.ID == id);
            return value != null;
        }

        public bool TryGetDataProviderItemByName(string name, out DataProviderXmlElement value) {
            value = _providers.FirstOrDefault(p => p.DisplayName == name);
            return value != null;
        }

        /// <summary>Removes the provider of that ID; false when there is none.</summary>
        public bool TryRemoveDataProvider(string id) {
            return _providers.RemoveAll(p => p.ID == id) > 0;
        }

        public IEnumerator<DataProviderXmlElement> GetEnumerator() {
            return _providers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
