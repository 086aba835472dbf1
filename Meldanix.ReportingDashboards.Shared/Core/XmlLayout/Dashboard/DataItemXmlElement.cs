/*
 * Represents one Measure or Dimension data item: the constructor copies the element's XML off the
 * shared reader, which moves it past the element, and reparses the copy to set the kind flags,
 * DataMember and an ID taken from the UniqueName attribute.
 */
using System.IO;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
{
    public class DataItemXmlElement : IDataItemXmlElement
    {
        public bool IsMeasure { get; private set; }
        public bool IsDimension { get; private set; }
        /// <summary>
        /// Set by the owning dashboard item when the data item is named under HiddenDimensions.
        /// </summary>
        public bool IsHiddenDimension { get; set; }
        public string DataMember { get; set; }
        public string UniqueID { get; set; }

        string _xml;

        internal DataItemXmlElement(XmlReader reader)
        {
            _xml = reader.ReadOuterXml();
            ReadXml();
        }

        void ReadXml()
        {
            using (StringReader sr = new StringReader(_xml))
            using (XmlReader xmlreader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                xmlreader.Read();
                IsMeasure = xmlreader.Name == "Measure";
                // An element with any other name leaves both flags false.
                IsDimension = xmlreader.Name == "Dimension";
                DataMember = xmlreader.GetAttribute("DataMember");
                UniqueID = xmlreader.GetAttribute("UniqueName");
                xmlreader.Close();
            }
        }
    }
}
