/*
 * XML shape for a postal address, nested in FacilityXml; each property maps to one element, and
 * unset properties stay null so XmlSerializer leaves them out.
 */
using System.Xml.Serialization;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region AddressXml

	[XmlType("Address")]
	public class AddressXml
	{
		[XmlElement("Line1")]
		public string Line1 { get; set; }

		[XmlElement("Line2")]
		public string Line2 { get; set; }

		[XmlElement("City")]
		public string City { get; set; }

		[XmlElement("State")]
		public string State { get; set; }

		[XmlElement("Zip")]
		public string Zip { get; set; }

		[XmlElement("Country")]
		public string Country { get; set; }
	}

	#endregion
}
