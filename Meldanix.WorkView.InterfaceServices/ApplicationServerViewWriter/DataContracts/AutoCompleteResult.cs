/*
 * Carries one autocomplete match to the client. The XmlElement attributes set only the XML element
 * names; the inherited ToJSON uses JavaScriptSerializer, which writes the property names, so
 * RelatedObjectId appears as "RelatedObjectId" in JSON.
 */
using System.Xml.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	public class AutoCompleteResult : DataContractBase
    {
        [XmlElement("desc")]
        public string desc { get; set; }

        [XmlElement("label")]
        public string label { get; set; }

		[XmlElement("relatedObjectID")]
		public string RelatedObjectId { get; set; }

        [XmlElement("value")]
        public string value { get; set; }

		[XmlElement("category")]
		public string category { get; set; }
	}
}
