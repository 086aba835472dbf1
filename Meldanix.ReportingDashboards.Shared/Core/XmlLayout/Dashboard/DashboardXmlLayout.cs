/*
 * Parses and writes the Dashboard XML of one dashboard: its title, data sources, items, optional
 * color scheme and groups, and layout tree. A provider factory builds each child element from the
 * shared XmlReader, and each child parser must leave the reader on the next sibling so ReadXml's
 * loop can dispatch on element names. The Xml property round-trips the whole layout through
 * ReadXml and WriteXml, and the lookup and removal methods work on the in-memory lists that
 * WriteXml later emits. CloneFromGroupID uses the parent's Clone to build a layout cut down to one
 * group.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

using Meldanix.Common;
using System.IO;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
{
    public class DashboardXmlLayout : IDashboardXmlLayout
    {
        /// <summary>
        /// Names accepted as the first child of DataSources; the DX17 and DX21 values are the same.
        /// </summary>
        public const string DX13_DATASOURCE_NODE_NAME = "DataSource";
        public const string DX15_DATASOURCE_NODE_NAME = "ObjectDataSource";
        public const string DX17_DATASOURCE_NODE_NAME = "ExtractFileDataSource";
        public const string DX21_DATASOURCE_NODE_NAME = "ExtractFileDataSource";

        private readonly IDashboardXmlProvider _dashXmlProvider;
        private IDashboardXml _parent;
        private List<IDashboardItemXmlElement> _layoutItems = new List<IDashboardItemXmlElement>();
        private List<ILayoutDataProviderXmlElement> _dataproviders = new List<ILayoutDataProviderXmlElement>();

        /// <summary>
        /// The provider is required; without a reader the layout starts with an empty title and
        /// layout group, no items, and no groups or color scheme until Xml is set.
        /// </summary>
        public DashboardXmlLayout(IDashboardXmlProvider provider, IDashboardXml parent, XmlReader reader = null, bool isChildDashboardLayout = false)
        {
            Guard.VerifyArgumentNotNull(provider, nameof(provider));
            _dashXmlProvider = provider;

            // when a reader is not provided, dashboard xml will be set when Xml property is set
            if(reader == null)
                ConstructWithoutReader(parent);
            else
                ConstructWithReader(reader, parent, isChildDashboardLayout);
        }

        void ConstructWithReader(XmlReader reader, IDashboardXml parent, bool isChildDashboardLayout = false)
        {
            // A reader that has not been read yet is in the Initial state and is rejected, so
            // callers must position it first.
            if (reader.ReadState != ReadState.Interactive)
                throw new ArgumentException("Reader is in an invalid state.", "reader");

            IsChildDashboardLayout = isChildDashboardLayout;
            _parent = parent;           
            ReadXml(reader);
        }

        void ConstructWithoutReader(IDashboardXml parent)
        {
            IsChildDashboardLayout = false;
            _parent = parent;
            // Title and LayoutGroup are created here because WriteXml calls them without null
            // checks.
            Title = new TitleXmlElement();
            LayoutGroup = new LayoutGroupXmlElement(_dashXmlProvider);
        }

        public bool IsChildDashboardLayout { get; private set; }
        /// <summary>
        /// This and DevExpressVersion read from the parent, so both need a non-null parent.
        /// </summary>
        public long DashboardID { get { return _parent.DashboardID; } }

        // full xml dashboard layout (including data providers and groups)
        public string Xml
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    WriteXml(writer);
                    writer.Flush();
                    writer.Close();
                    // ToString is taken after Flush and Close, so all buffered output is in the
                    // builder.
                    return sb.ToString();
                }
            }
            set
            {
                // Null or empty text leaves the current layout untouched.
                if (UtilityMethods.IsNullOrEmpty(value))
                    return;

                // IgnoreWhitespace matters: ReadXml dispatches on reader.Name, and a whitespace
                // node has an empty name, which would reach the default case and throw.
                using (XmlReader reader = XmlReader.Create(new StringReader(value), new XmlReaderSettings { IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    ReadXml(reader);
                    reader.Close();
                }
            }
        }

        public string CurrencyCulture { get; set; }
        public int Count { get { return _layoutItems.Count; } }
        public ITitleXmlElement Title { get; private set; }
        public IEnumerable<ILayoutDataProviderXmlElement> DataProviders { get { return _dataproviders; } }
        public ILayoutGroupXmlElement LayoutGroup { get; private set; }
        public IDashboardGroupsXmlElement Groups { get; private set; }
        public IDashboardColorSchemeXmlElement ColorScheme { get; private set; }
        public DevExpressVersion DevExpressVersion { get { return _parent.DevExpressVersion; } }

        #region XML access
        // this method parses whole layout with all the details and checking 
        void ReadXml(XmlReader reader)
        {
            // Lists, Groups, ColorScheme and LayoutGroup are reset so a second read does not mix
            // with the first; CurrencyCulture is overwritten, null when absent, while Title keeps
            // its old value when the new XML has none.
            _dataproviders.Clear();
            _layoutItems.Clear();

            Groups = null;
            ColorScheme = null;
            LayoutGroup = new LayoutGroupXmlElement(_dashXmlProvider);

            // when positioned before any node, move to the Dashboard element
            if (reader.NodeType == XmlNodeType.None)
                reader.ReadToFollowing("Dashboard");

            //read dashboard currency culture info
            CurrencyCulture = reader.GetAttribute("CurrencyCulture");

            // Moves from the Dashboard start tag to its first child; each case below must leave
            // the reader on the next child or on the Dashboard end tag.
            reader.Read(); 
            // The None check also ends the loop when input runs out before a Dashboard end tag.
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                switch (reader.Name)
                {
                    case "Title":
                        Title = _dashXmlProvider.CreateTitleXmlElement(reader);
                        break;

                    case "DataSources":
                        {
                            // Steps to the first data source. For an empty self-closing
                            // DataSources element this lands on the next sibling, such as Items,
                            // which matches none of the constants, so nothing is consumed and the
                            // outer loop handles it.
                            reader.Read();
                            if (reader.Name == DX13_DATASOURCE_NODE_NAME
                                || reader.Name == DX15_DATASOURCE_NODE_NAME
                                || reader.Name == DX17_DATASOURCE_NODE_NAME
                                || reader.Name == DX21_DATASOURCE_NODE_NAME)
                            {
                                while (reader.NodeType != XmlNodeType.EndElement)
                                {
                                    // Stops the loop with an exception if input ends before the
                                    // DataSources end tag.
                                    if (reader.EOF)
                                        throw new InvalidOperationException("Unexpected EOF");
                                    _dataproviders.Add(_dashXmlProvider.CreateLayoutDataProviderXmlElement(reader));
                                }
                                reader.Read();
                            }
                        }
                        break;

                    case "Items":
                        {
                            reader.Read();
                            // Only the first child's name is checked; once it is a known item
                            // kind, every following child up to the Items end tag is parsed as an
                            // item.
                            if (IsDashboardItemName(reader.Name))
                            {
                                while (reader.NodeType != XmlNodeType.EndElement)
                                {
                                    IDashboardItemXmlElement layoutItem = _dashXmlProvider.CreateDashboardItemXmlElement(this, reader);
                                    _layoutItems.Add(layoutItem);
                                }
                                reader.Read();
                            }
                        }
                        break;

                    case "Groups":
                        {
                            // The groups element is expected to consume the whole Groups element
                            // including its end tag, as DashboardGroupsXmlElement does.
                            Groups = _dashXmlProvider.CreateDashboardGroupsXmlElement(reader);
                        }
                        break;

                    case "LayoutTree":
                        {
                            reader.Read();
                            LayoutGroup = _dashXmlProvider.CreateLayoutGroupXmlElement(reader, null);
                            // Skips the LayoutTree end tag only if the group parser left the
                            // reader on it.
                            if (reader.Name == "LayoutTree")
                                reader.Read();
                        }
                        break;

                    // Both spellings are read because DashboardColorSchemeXmlElement writes
                    // ColorSheme for DevEx13 and DevEx15 and ColorScheme otherwise.
                    case "ColorSheme":
                    case "ColorScheme":
                        {
                            ColorScheme = _dashXmlProvider.CreateDashboardColorSchemeXmlElement(reader);

                            // above call skips opening tag for the descendant, but leaves ColorScheme closing tag
                            if (reader.Name == "ColorScheme" || reader.Name == "ColorSheme")
                                reader.Read();
                        }
                        break;

                    case "Parameters":
                        {
                            // skipping Parameters if present
                            reader.Skip();
                        }
                        break;

                    default:
                        // Any other element name, or a node with an empty name, stops parsing with
                        // an exception, so each top-level element needs a case here.
                        throw new ArgumentOutOfRangeException("reader");
                }
            }

        }

        /// <summary>
        /// Case-sensitive check against the known item element names; it only decides whether the
        /// Items section is parsed at all.
        /// </summary>
        bool IsDashboardItemName(string name)
        {
            return (name == "Chart"
                || name == "Pie"
                || name == "Pivot"
                || name == "Grid"
                || name == "Gauge"
                || name == "RangeFilter"
                || name == "TextBox"
                || name == "Image"
                || name == "BoundImage"
                || name == "Card"
                || name == "ChoroplethMap"
                || name == "ScatterChart"
                || name == "Treemap"
                || name == "GeoPointMap"
                || name == "BubbleMap"
                || name == "PieMap" 
                || name == "ComboBox"
                || name == "ListBox"
                || name == "TreeView");
        }

        internal void WriteXml(XmlWriter writer)
        {
            // Sections are written in a fixed order: title, data sources, items, then color scheme
            // and groups when present, then the layout tree; DataSources and Items are written
            // even when empty.
            writer.WriteStartElement("Dashboard");

            if (UtilityMethods.IsNotNullOrEmpty(CurrencyCulture))
                writer.WriteAttributeString("CurrencyCulture", CurrencyCulture);

            Title.WriteXml(writer);

            writer.WriteStartElement("DataSources");
            foreach (var dataprovider in _dataproviders)
                ((LayoutDataProviderXmlElement)dataprovider).WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("Items");
            foreach (var layoutItem in _layoutItems)
                ((DashboardItemXmlElement)layoutItem).WriteXml(writer);
            writer.WriteEndElement();

            if (ColorScheme != null)
                ColorScheme.WriteXml(writer, this.DevExpressVersion);

            if (Groups != null)
                Groups.WriteXml(writer);

            writer.WriteStartElement("LayoutTree");
            LayoutGroup.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
        #endregion

        #region accessing and retrieving methods
        public bool TryGetLayoutItem(string uniqueId, out IDashboardItemXmlElement value)
        {
            // Returns the first item with this ID; value is null when the method returns false.
            value = _layoutItems.FirstOrDefault(item => item.UniqueID == uniqueId);

            if (value == null)
                return false;

            return true;
        }

        public bool TryGetItemGroup(string uniqueId, out IDashboardGroupXmlElement value)
        {
            // A null Groups, as after RemoveGroups, gives false.
            value = Groups?.FirstOrDefault(item => item.UniqueID == uniqueId);
            if (value == null)
                return false;

            return true;
        }

        public bool TryGetDataProviderItem(string uniqueId, out ILayoutDataProviderXmlElement value)
        {
            value = DataProviders.FirstOrDefault(dp => (dp.UniqueID == uniqueId));

            if (value == null)
                return false;

            return true;
        }

        public bool TryGetDataProviderItemByName(string name, out LayoutDataProviderXmlElement value)
        {
            // Matches on Name rather than UniqueID; the cast throws if the matching provider is
            // not a LayoutDataProviderXmlElement.
            value = (LayoutDataProviderXmlElement)DataProviders.FirstOrDefault(dp => (dp.Name == name));

            if (value == null)
                return false;

            return true;
        }

        /// <summary>
        /// Serves the interface by copying the concrete result into the interface-typed out
        /// parameter.
        /// </summary>
        bool IDashboardXmlLayout.TryGetDataProviderItemByName(string name, out ILayoutDataProviderXmlElement value)
        {
            LayoutDataProviderXmlElement element;
            bool found = TryGetDataProviderItemByName(name, out element);
            value = element;
            return found;
        }

        public bool TryRemoveLayoutItem(string id)
        {
            // Removes every item with the ID, duplicates included; the result tells whether any
            // was found.
            int removed = _layoutItems.RemoveAll(item => (item.UniqueID == id));
            return (removed > 0);
        }

        public bool TryRemoveDataProvider(string name)
        {
            // Removal is by Name, not UniqueID; items that point at the provider keep their
            // DataProviderID.
            int removed = _dataproviders.RemoveAll(dp => (dp.Name == name));
            return (removed > 0);
        }

        public IDashboardXmlLayout CloneFromGroupID (string groupID)
        {
            // Import dashboards only using grouping.
            // This method will prepare a single group XML layout containing all the info required to import dashboards, an empty group is useless.
            if (Groups.FirstOrDefault(grp => grp.UniqueID == groupID) == null)
                return null;

            // The group must be listed in Groups, which must not be null here, and also be found
            // in the layout tree; failing either check returns null. The loop below walks this
            // layout's items and removes those outside the group from the clone's layout by ID.
            ILayoutGroupXmlElement requestedGroup = LayoutGroup.FindGroup(groupID);

            if (requestedGroup == null)
                return null;

            // Store requested group into a new XML layout
            IDashboardXmlLayout single = _parent.Clone().Layout;

            // Items in the requested group
            HashSet<string> itemsInRequestedGroup = new HashSet<string>(requestedGroup.GetItemNamesRecursivelyDFS());

            // Go through each dashboard item
            foreach (IDashboardItemXmlElement di in this)
            {
                // if an item does not belongs to the requested group, remove it
                if (!itemsInRequestedGroup.Contains(di.UniqueID))
                    single.TryRemoveLayoutItem(di.UniqueID);
            }

            // Remove other groups from groups node
            single.Groups.RemoveOtherGroups(groupID);

            // The clone keeps its data providers; only items outside the group and the other
            // groups were removed from it.
            return single;
        }
        #endregion

        public override string ToString()
        {
            return _layoutItems.ToString();
        }

        public void RemoveGroups()
        {
            // With Groups null, WriteXml omits the Groups element and group lookups return false.
            this.Groups = null;
        }

        #region enumerator overrides
        public IEnumerator<IDashboardItemXmlElement> GetEnumerator()
        {
            return _layoutItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

    }
}
