namespace FenteLor
{
	/// <summary>
	/// The column names of rmfilterbaritem, as constants that attributes can name (the same values as
	/// <see cref="rmfilterbaritem.ColumnNames"/>).
	/// </summary>
	public static class rmfilterbaritemColumn
	{
		public const string filterbaritemid = rmfilterbaritem.ColumnNames.FILTERBARITEMID;
		public const string filterbaritemname = rmfilterbaritem.ColumnNames.FILTERBARITEMNAME;
		public const string sequenceid = rmfilterbaritem.ColumnNames.SEQUENCEID;
		public const string filterid = rmfilterbaritem.ColumnNames.FILTERID;
		public const string filterbarid = rmfilterbaritem.ColumnNames.FILTERBARID;
		public const string resourceid = rmfilterbaritem.ColumnNames.RESOURCEID;
		public const string rmdescription = rmfilterbaritem.ColumnNames.RMDESCRIPTION;
		public const string usernum = rmfilterbaritem.ColumnNames.USERNUM;
		public const string flags = rmfilterbaritem.ColumnNames.FLAGS;
	}
}
