using System;
using Meldanix.Types;
using Meldanix.Data;


namespace FenteLor
{
	/// <summary>
	/// The data class representing the OnBase ACHIEVE table rsmodification
	/// </summary>
	[Serializable()]
	public sealed partial class rsmodification : DataObject
	{
		/// <summary>
		/// Typed column handles for rsmodification. The All array follows the same order as the
		/// column definitions in initTableDef, so reordering one without the other leaves the two
		/// lists out of step.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the OnBase ACHIEVE column rsmodnum in the table rsmodification
			/// </summary>
			public static readonly IntegerColumn RSMODNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RSMODNUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column modtypenum in the table rsmodification
			/// </summary>
			public static readonly IntegerColumn MODTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MODTYPENUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column modreasonothr in the table rsmodification
			/// </summary>
			public static readonly CharColumn MODREASONOTHR = DatabaseColumn.Create<CharColumn>(ColumnNames.MODREASONOTHR, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column instrumentnum in the table rsmodification
			/// </summary>
			public static readonly IntegerColumn INSTRUMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTRUMENTNUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column modinstrid in the table rsmodification
			/// </summary>
			public static readonly IntegerColumn MODINSTRID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MODINSTRID, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column seqnum in the table rsmodification
			/// </summary>
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			/// <summary>
			/// Represents the OnBase ACHIEVE column instrumenttype in the table rsmodification
			/// </summary>
			public static readonly IntegerColumn INSTRUMENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTRUMENTTYPE, _tableDef);


			/// <summary>
			/// Represents all of the OnBase ACHIEVE columns in the table rsmodification
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				RSMODNUM,
				MODTYPENUM,
				MODREASONOTHR,
				INSTRUMENTNUM,
				MODINSTRID,
				SEQNUM,
				INSTRUMENTTYPE});
		}

		/// <summary>
		/// This class defines the column names for the OnBase ACHIEVE database columns in the table rsmodification
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Represents the OnBase ACHIEVE column rsmodnum in the table rsmodification
			/// </summary>
			public const string RSMODNUM = "rsmodnum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column modtypenum in the table rsmodification
			/// </summary>
			public const string MODTYPENUM = "modtypenum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column modreasonothr in the table rsmodification
			/// </summary>
			public const string MODREASONOTHR = "modreasonothr"; //Char
			/// <summary>
			/// Represents the OnBase ACHIEVE column instrumentnum in the table rsmodification
			/// </summary>
			public const string INSTRUMENTNUM = "instrumentnum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column modinstrid in the table rsmodification
			/// </summary>
			public const string MODINSTRID = "modinstrid"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column seqnum in the table rsmodification
			/// </summary>
			public const string SEQNUM = "seqnum"; //Integer
			/// <summary>
			/// Represents the OnBase ACHIEVE column instrumenttype in the table rsmodification
			/// </summary>
			public const string INSTRUMENTTYPE = "instrumenttype"; //Integer
		}
	}
}
