namespace FenteLor
{
	/// <summary>
	/// The rmattribute.transienttype bits the dynamic WorkView tables read. Transient is the
	/// calculation and SQL expression kinds of <see cref="TransientType"/> (its Mode bits), which
	/// have no column of their own; no caller or data shows the numbers of Mapped and Keyword, so
	/// they take unused bits.
	/// </summary>
	[System.Flags]
	enum TransientAttributeFlags : long
	{
		None = 0,
		Transient = TransientType.Mode,
		Mapped = 0x4,
		Keyword = 0x8,
	}
}
