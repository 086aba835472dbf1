/*
 * Holds one pricing line for XML serialization; every value is a string the caller formats, and
 * with no constructor, unset properties stay null and are left out.
 */
using System.Xml.Serialization;

namespace Meldanix.Core.MedicalRecords.ROI.Xml
{
	#region PricingItemXml

	[XmlType("PricingItem")]
	public class PricingItemXml
	{
		[XmlElement("Name")]
		public string Name { get; set; }

		[XmlElement("Cost")]
		public string Cost { get; set; }

		[XmlElement("Count")]
		public string Count { get; set; }

		[XmlElement("Total")]
		public string Total { get; set; }

		/// <summary>
		/// A string rather than a bool, so the caller chooses how the flag is written.
		/// </summary>
		[XmlElement("IsExternal")]
		public string IsExternal { get; set; }
	}

	#endregion
}
