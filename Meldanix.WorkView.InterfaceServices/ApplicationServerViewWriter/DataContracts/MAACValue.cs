using System.Linq;
using System.Xml.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Represents a key-value pair that houses additional metadata 
	/// associated for a match returned from a subquery
	/// </summary>
	public class MAACValue : DataContractBase
	{
		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>
		/// The key.
		/// </value>
		[XmlElement("Key")]
		public string Key { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[XmlElement("Value")]
		public string Value { get; set; }
	}
}
