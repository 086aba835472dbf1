namespace FenteLor
{
	/// <summary>
	/// The column names of rmfilterconstraint, as constants that attributes can name (the same values as
	/// <see cref="rmfilterconstraint.ColumnNames"/>).
	/// </summary>
	public static class rmfilterconstraintColumn
	{
		public const string filterconstraintid = rmfilterconstraint.ColumnNames.FILTERCONSTRAINTID;
		public const string filterid = rmfilterconstraint.ColumnNames.FILTERID;
		public const string sequenceid = rmfilterconstraint.ColumnNames.SEQUENCEID;
		public const string attributevalue = rmfilterconstraint.ColumnNames.ATTRIBUTEVALUE;
		public const string dataaddress = rmfilterconstraint.ColumnNames.DATAADDRESS;
		public const string connectorflags = rmfilterconstraint.ColumnNames.CONNECTORFLAGS;
		public const string groupingflags = rmfilterconstraint.ColumnNames.GROUPINGFLAGS;
		public const string rmoperator = rmfilterconstraint.ColumnNames.RMOPERATOR;
	}
}
