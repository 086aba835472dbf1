using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Represents an element of a dataset, holds a label and value
	/// </summary>
	public class DataSetValue : DataContractBase
	{
		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>
		/// The label.
		/// </value>
		[XmlElement("label")]
		public string label { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[XmlElement("value")]
		public string value { get; set; }

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		[XmlElement("type")]
		public string type { get; set; }

		/// <summary>
		/// Gets or sets the maacValues.
		/// </summary>
		/// <value>
		/// The maacValues.
		/// </value>
		[XmlElement("maacValues")]
		public List<Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts.MAACValue> maacValues { get; set; }
	}
}
