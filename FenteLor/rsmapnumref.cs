using System;
using Meldanix.Types;
using Meldanix.Data;


namespace FenteLor
{
	/// <summary>
	/// The data class representing the OnBase ACHIEVE table rsmapnumref
	/// </summary>
	[Serializable()]
	public sealed partial class rsmapnumref : DataObject
	{
		/// <summary>
		/// Typed column handles for rsmapnumref, bound to the table definition built in the other
		/// part of this partial class. The table has no primary key and no index, so these handles
		/// cannot identify a single row.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the OnBase ACHIEVE column currbooknum in the table rsmapnumref
			/// </summary>
			public static readonly IntegerColumn CURRBOOKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRBOOKNUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column currbookpagenum in the table rsmapnumref
			/// </summary>
			public static readonly IntegerColumn CURRBOOKPAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRBOOKPAGENUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column currcabletter in the table rsmapnumref
			/// </summary>
			public static readonly CharColumn CURRCABLETTER = DatabaseColumn.Create<CharColumn>(ColumnNames.CURRCABLETTER, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column currcabslidenum in the table rsmapnumref
			/// </summary>
			public static readonly IntegerColumn CURRCABSLIDENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRCABSLIDENUM, _tableDef);


			/// <summary>
			/// Represents all of the OnBase ACHIEVE columns in the table rsmapnumref
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				CURRBOOKNUM,
				CURRBOOKPAGENUM,
				CURRCABLETTER,
				CURRCABSLIDENUM});
		}

		/// <summary>
		/// This class defines the column names for the OnBase ACHIEVE database columns in the table rsmapnumref
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Represents the OnBase ACHIEVE column currbooknum in the table rsmapnumref
			/// </summary>
			public const string CURRBOOKNUM = "currbooknum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column currbookpagenum in the table rsmapnumref
			/// </summary>
			public const string CURRBOOKPAGENUM = "currbookpagenum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column currcabletter in the table rsmapnumref
			/// </summary>
			public const string CURRCABLETTER = "currcabletter"; //Char
			/// <summary>
			/// Represents the OnBase ACHIEVE column currcabslidenum in the table rsmapnumref
			/// </summary>
			public const string CURRCABSLIDENUM = "currcabslidenum"; //Integer
		}
	}
}
