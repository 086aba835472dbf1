/*
 * Represents one dashboard item element. The constructor copies the item's full XML text off the
 * shared reader, then reparses that copy to read its ID, name and data source and to build
 * DataItemXmlElement objects, flagging those named under HiddenDimensions. The stored text is what
 * WriteXml emits, and TranslateStrings rewrites it and reparses it, which replaces the data item
 * list. DataProvider finds the item's data source through the parent layout on each access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
{
    public class DashboardItemXmlElement : IDashboardItemXmlElement, IEnumerable<IDataItemXmlElement>
    {
        public DashboardXmlLayoutItemType Type { get; private set; }
        public string UniqueID { get; private set; }
        public string DisplayName { get; private set; }
        public string DataProviderID { get; private set; }

        string _xml;
        IDashboardXmlLayout _parent;
        List<IDataItemXmlElement> _dataItems = new List<IDataItemXmlElement>();

        internal DashboardItemXmlElement(IDashboardXmlLayout parent, XmlReader reader)
        {
            this._parent = parent;
            ReadXml(reader);
        }

        /// <summary>
        /// Resolved through the parent layout by DataProviderID every time, so it follows later
        /// changes to the parent's data providers.
        /// </summary>
        public ILayoutDataProviderXmlElement DataProvider
        {
            get
            {
                ILayoutDataProviderXmlElement rc = null;
                _parent.TryGetDataProviderItem(DataProviderID, out rc);
                return rc;
            }
        }

        public IEnumerable<IDataItemXmlElement> DataItems
        {
            get { return this._dataItems; }
        }

        public override string ToString()
        {
            // Falls back to UniqueID when DisplayName is null or empty.
            string label = string.IsNullOrEmpty(DisplayName) ? UniqueID : DisplayName;
            return string.Format("{0} [{1}]", label, this.Type);
        }

        void ReadXml(XmlReader reader)
        {
            _dataItems.Clear();
            // ReadOuterXml advances the caller's reader past this item, which lets the layout's
            // Items loop move on; the copy is parsed with its own reader below.
            _xml = reader.ReadOuterXml();
            using(StringReader sr = new StringReader(_xml))
            using (XmlReader xmlreader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                xmlreader.Read();
                UniqueID = xmlreader.GetAttribute("ComponentName");
                DisplayName = xmlreader.GetAttribute("Name");
                DataProviderID = xmlreader.GetAttribute("DataSource");

                if (xmlreader.ReadToDescendant("DataItems"))
                {
                    // Steps onto the first data item; each DataItemXmlElement reads past its own
                    // element, so the loop stops at the DataItems end tag.
                    xmlreader.Read();
                    while (xmlreader.NodeType != XmlNodeType.EndElement)
                        _dataItems.Add(new DataItemXmlElement(xmlreader));
                }

                // collecting DataItems, which are listed in HiddenDimensions node
                if (xmlreader.ReadToFollowing("HiddenDimensions"))
                {
                    // The search for HiddenDimensions runs forward from the end of DataItems; the
                    // loop advances one node at a time, so it expects each entry to be a single
                    // self-closing element and stops at the first end tag.
                    xmlreader.Read();
                    while (xmlreader.NodeType != XmlNodeType.EndElement)
                    {
                        string itemName = xmlreader.GetAttribute("Name");
                        if (UtilityMethods.IsNotNullOrEmpty(itemName))
                        {
                            // Matching uses the data item's UniqueName value; every data item with
                            // that ID is flagged, and names with no match are ignored.
                            _dataItems
                                .Where(di => di.UniqueID == itemName)
                                .SafeForEach(di => di.IsHiddenDimension = true);
                        }
                        xmlreader.Read();
                    }
                }
                xmlreader.Close();
            }

            // Without a Name attribute, the text of the first Name descendant is used, so a Name
            // child containing Sales gives the display name Sales.
            if(UtilityMethods.IsNullOrEmpty(DisplayName))
            {
                using(StringReader sr2 = new StringReader(_xml))
                using (XmlReader xmlreader = XmlReader.Create(sr2, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    if (xmlreader.ReadToDescendant("Name"))
                    {
                        DisplayName = xmlreader.ReadInnerXml();
                    }
                    xmlreader.Close();
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Emits the stored text as last read or translated; later changes to data item
            // properties are not part of the output.
            writer.WriteRaw(_xml);
        }

        public void TranslateStrings(ICoreAbsStrings coreAbsStrings)
        {
            // This function is like ReadXml but with strings translation. This function is the simplest way
            // to apply corresponding translations, since strings require recursive processing which can be
            // implemented using xml nodes processing.
            XmlDocument dataItemDoc = new XmlDocument();
            // FirstChild below is the item element because the stored text starts with it and has
            // no declaration.
            dataItemDoc.SecureLoadXml(_xml);

            // translate displayname
            string strKey = dataItemDoc.FirstChild.Attributes["Name"]?.Value;
            // Only values starting with STR_ are treated as string keys; any other name is kept as
            // it is.
            if (strKey?.StartsWith("STR_") == true)
                dataItemDoc.FirstChild.Attributes["Name"].Value = coreAbsStrings.GetString(strKey);

            // translate data item names (captions)
            XmlNodeList dataItemNodes = dataItemDoc.FirstChild.SelectNodes("DataItems/Dimension | DataItems/Measure");
            // Only Dimension and Measure children of DataItems are translated, the same nodes
            // ReadXml turns into data items.
            foreach (XmlNode dataItemNode in dataItemNodes)
            {
                string dataItemKey = dataItemNode.Attributes["Name"]?.Value;
                if (dataItemKey?.StartsWith("STR_") == true)
                    dataItemNode.Attributes["Name"].Value = coreAbsStrings.GetString(dataItemKey);
            }

            // store translations by means of reading back to the internal properties of this object
            
            using(StringReader sr = new StringReader(dataItemDoc.OuterXml))
            using (XmlReader reader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                // The reader must be on the root element first, because ReadXml copies the current
                // element with ReadOuterXml; ReadXml then replaces _xml and rebuilds the data item
                // list, so earlier data item objects are dropped.
                reader.Read();
                ReadXml(reader);
            }
        }

        public IEnumerator<IDataItemXmlElement> GetEnumerator()
        {
            return _dataItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

}
