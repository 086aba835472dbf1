using System;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// DataContract used to host positional information for a DisplayData element
	/// </summary>
	public class DisplayDataInformation : DataContractBase 
	{
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>
		/// The id.
		/// </value>
		public String ID { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether it prompt or set.
		/// </summary>
		/// <value>
		///   <c>true</c> if Prompt; otherwise, <c>false</c>.
		/// </value>
		public bool Prompt { get; set; }

	}
}
