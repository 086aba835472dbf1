namespace FenteLor
{
	/// <summary>
	/// The column names of rmfilterbar, as constants that attributes can name (the same values as
	/// <see cref="rmfilterbar.ColumnNames"/>).
	/// </summary>
	public static class rmfilterbarColumn
	{
		public const string filterbarid = rmfilterbar.ColumnNames.FILTERBARID;
		public const string filterbartitle = rmfilterbar.ColumnNames.FILTERBARTITLE;
		public const string flags = rmfilterbar.ColumnNames.FLAGS;
	}
}
