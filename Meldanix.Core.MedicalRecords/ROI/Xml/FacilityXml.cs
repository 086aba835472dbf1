/*
 * XML shape for a facility's contact details with a nested address.
 */
using System.Xml.Serialization;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region FacilityXml

	[XmlType("Facility")]
	public class FacilityXml
	{
		[XmlElement("Name")]
		public string Name { get; set; }

		[XmlElement("PhoneNumber")]
		public string PhoneNumber { get; set; }

		[XmlElement("FaxNumber")]
		public string FaxNumber { get; set; }

		[XmlElement("Address")]
		public AddressXml Address { get; set; }

		public FacilityXml()
		{
			// Address starts non-null, so its element is always written, even with no lines set.
			this.Address = new AddressXml();
		}
	}

	#endregion
}
