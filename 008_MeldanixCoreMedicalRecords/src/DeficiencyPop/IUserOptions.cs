namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Represents the database UserOptions table.
	/// </summary>
	internal interface IUserOptions
	{
		/// <summary>
		/// Stored width of the deficiency list panel.
		/// </summary>
		long DeficiencyListWidth { get; set; }
		bool IsCollapsed { get; set; }
		long UserID { get; }

		/// <summary>
		/// Writes the current option values back to storage.
		/// </summary>
		void Save();
	}
}
