namespace FenteLor
{
	/// <summary>
	/// The rmclass.flags bits the dynamic WorkView tables read; the numbers are those of
	/// Meldanix.WorkView.ClassFlags (ODBCExternal and LinkedExternal).
	/// </summary>
	[System.Flags]
	enum ClassFlags : long
	{
		/// <summary>
		/// The class's data stands in an external table named by rmclass.exttablename.
		/// </summary>
		FLAGS_EXTERNALLY_LINKED = 0x1 << 3,

		/// <summary>
		/// The class's data stands in a linked external server table.
		/// </summary>
		FLAGS_USE_EXTERNAL_SERVER_TABLE = 0x1 << 4,
	}
}
