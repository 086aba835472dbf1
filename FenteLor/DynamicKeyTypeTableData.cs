namespace FenteLor
{
	/// <summary>
	/// The keytypetable rows of the keyword types that database creation adds as dynamic keywords,
	/// each without its keytypenum, which <see cref="FenteLor.DatabaseCreation.DynamicKeyword.Create"/> assigns.
	/// No file gives their other columns: the name is set, and the data type that every keyword's
	/// tables are built by (a batch ID is a number).
	/// </summary>
	internal static class DynamicKeyTypeTableData
	{
		/// <summary>
		/// The ISBatchID keyword type; a new row on each read, since creation numbers it.
		/// </summary>
		internal static keytypetable ISBatchID => new keytypetable { keytype = "ISBatchID", datatype = (long)Meldanix.Data.KeytypeDataType.Numeric };
	}
}
