using System;
using Meldanix.Types;
using Meldanix.Data;


namespace FenteLor
{
	/// <summary>
	/// The data class representing the OnBase ACHIEVE table rsmodtyperef
	/// </summary>
	[Serializable()]
	public sealed partial class rsmodtyperef : DataObject
	{
		/// <summary>
		/// Typed column handles for rsmodtyperef, the lookup table whose modtypenum values
		/// rsmodification.modtypenum carries.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the OnBase ACHIEVE column modtypenum in the table rsmodtyperef
			/// </summary>
			public static readonly IntegerColumn MODTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MODTYPENUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column modtypename in the table rsmodtyperef
			/// </summary>
			public static readonly CharColumn MODTYPENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.MODTYPENAME, _tableDef);


			/// <summary>
			/// Represents all of the OnBase ACHIEVE columns in the table rsmodtyperef
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				MODTYPENUM,
				MODTYPENAME});
		}

		/// <summary>
		/// This class defines the column names for the OnBase ACHIEVE database columns in the table rsmodtyperef
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Represents the OnBase ACHIEVE column modtypenum in the table rsmodtyperef
			/// </summary>
			public const string MODTYPENUM = "modtypenum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column modtypename in the table rsmodtyperef
			/// </summary>
			public const string MODTYPENAME = "modtypename"; //Char
		}
	}
}
