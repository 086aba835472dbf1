using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using Meldanix.Localization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// A simple DataContract that holds aggregates delete results
	/// </summary>
	public class DeleteResults : DataContractBase
	{
		/// <summary>
		/// Default DeleteResults constructor.
		/// </summary>
		public DeleteResults()
		{
			// Starts with an empty list, so ObjectsList serializes as [] rather than null.
			this.ObjectsList = new DeleteObjectResultList();
		}

		/// <summary>
		/// Article for message asking user to confirm an action
		/// </summary>

		public string Confirm { get { return Meldanix.Localization.Strings.GetString("STR_RC_CONFIRM"); } }
		/// <summary>
		/// List of associated objects
		/// </summary>
		/// <value>
		/// The objects list.
		/// </value>
		public DeleteObjectResultList ObjectsList { get; set; }
	}
}
