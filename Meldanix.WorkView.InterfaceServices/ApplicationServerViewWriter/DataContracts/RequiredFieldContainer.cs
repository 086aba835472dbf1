namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Represents the information on a required field that is missing a value
	/// </summary>
	public struct RequiredFieldContainer
	{
		/// <summary>
		/// The ID of the View the required field exists on
		/// </summary>
		public string ViewID { get; set; }

		/// <summary>
		/// The Data address of the required field
		/// </summary>
		public string DataAddress { get; set; }

		/// <summary>
		/// The ID of the required field
		/// </summary>
		public string ItemID { get; set; }

		/// <summary>
		/// The display name of the required field
		/// </summary>
		public string ItemDisplayName { get; set; }

		/// <summary>
		/// ItemType 
		/// editable Table = 8
		///	radio Button = 17
		/// CheckBox Set = 12
		/// TextArea = 15
		/// </summary>
		public int ItemType { get; set; }
	}
}
