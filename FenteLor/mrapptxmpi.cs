/*
 * Maps rows of the mrapptxmpi table, each linking an mrappointmentnum to an mpinum, onto a
 * serializable DataObject. initTableDef builds the column and index layout once, at type
 * initialization. GetTableDefinition returns that layout, and the Columns constants are created
 * against it, so both describe one definition. Property setters pass every change to
 * setFieldIfDifferent, and InitializeColumns registers both fields with the mapper. No key is
 * generated for either column.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[System.Serializable()]
	public sealed class mrapptxmpi : DataObject
	{

		#region Fields
		private long _mrappointmentnum;
		private long _mpinum;
		/// <summary>
		/// Static, so one definition serves every instance; Columns reads it during its own
		/// initialization, which is why initTableDef must not reference Columns.
		/// </summary>
		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long mrappointmentnum
		{
			get
			{
				return this._mrappointmentnum;
			}
			set
			{
				// The string passed here equals ColumnNames.MRAPPOINTMENTNUM; keep the two in step
				// if the column is renamed.
				setFieldIfDifferent(ref this._mrappointmentnum, value, "mrappointmentnum");
			}
		}
		public long mpinum
		{
			get
			{
				return this._mpinum;
			}
			set
			{
				setFieldIfDifferent(ref this._mpinum, value, "mpinum");
			}
		}

		#region Statics
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mrapptxmpi).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Columns

		public static class Columns
		{
			public static readonly IntegerColumn MRAPPOINTMENTNUM = DatabaseColumn.Create<IntegerColumn>("mrappointmentnum", _tableDef);
			public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
			/// <summary>
			/// Lists the columns in the same order as the columns array in initTableDef; it must
			/// follow the two fields it reads, since static initializers run top to bottom.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DatabaseColumn.ConvertToEnumerable(MRAPPOINTMENTNUM, MPINUM));
		}
		public static class ColumnNames
		{
			public const string MRAPPOINTMENTNUM = "mrappointmentnum";
			public const string MPINUM = "mpinum";
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Binds the field by reference, so mapped values skip the property setter.
				objectMapper.MapColumn(ref _mrappointmentnum, Columns.MRAPPOINTMENTNUM);
				objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
			});
		}


		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		static internal TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2];
			columns[0] = new ColumnDefinition("mrappointmentnum", DataType.Number);
			// The field name is given as a string and is not checked by the compiler; rename both
			// together.
			columns[0].Property = "_mrappointmentnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("mpinum", DataType.Number);
			columns[1].Property = "_mpinum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			// The order is reversed here: mrapptxmpi1 indexes mpinum (columns[1]) and mrapptxmpi2
			// indexes mrappointmentnum (columns[0]), the reverse of the other link tables, so
			// check the array index before editing.
			indexes[0] = new IndexDefinition("mrapptxmpi1", new ColumnDefinition[] { columns[1] }, DbSpace.Data);
			indexes[1] = new IndexDefinition("mrapptxmpi2", new ColumnDefinition[] { columns[0] }, DbSpace.Data);

			return new TableDefinition("mrapptxmpi", columns, indexes, DbSpace.Data, typeof(mrapptxmpi), "dranerel");
		}
	}
}
