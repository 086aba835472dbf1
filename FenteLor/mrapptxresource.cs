/*
 * Maps rows of the mrapptxresource table, each linking an mrappointmentnum to a resourcecodenum,
 * onto a serializable DataObject. A single static TableDefinition is created by initTableDef at
 * type initialization. GetTableDefinition, the Columns constants and the mapping in
 * InitializeColumns all refer to it. Property setters route writes through setFieldIfDifferent
 * using the column name, while the mapper binds the backing fields directly. SetMaxnumKey is empty
 * since the table has no primary key column.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[System.Serializable()]
	public sealed class mrapptxresource : DataObject
	{

		#region Fields
		private long _mrappointmentnum;
		private long _resourcecodenum;
		/// <summary>
		/// Initialized once per type. The Columns class pulls it in its static initializers, so
		/// initTableDef must not reference Columns, or Columns would see null.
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
				// The column-name string here must match ColumnNames.MRAPPOINTMENTNUM and the name
				// in initTableDef.
				setFieldIfDifferent(ref this._mrappointmentnum, value, "mrappointmentnum");
			}
		}
		public long resourcecodenum
		{
			get
			{
				return this._resourcecodenum;
			}
			set
			{
				setFieldIfDifferent(ref this._resourcecodenum, value, "resourcecodenum");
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
					// Computed on the first call and cached; the type name "mrapptxresource"
					// matches the table name used in initTableDef.
					_tableName = typeof(mrapptxresource).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Columns

		public static class Columns
		{
			public static readonly IntegerColumn MRAPPOINTMENTNUM = DatabaseColumn.Create<IntegerColumn>("mrappointmentnum", _tableDef);
			public static readonly IntegerColumn RESOURCECODENUM = DatabaseColumn.Create<IntegerColumn>("resourcecodenum", _tableDef);
			/// <summary>
			/// Static initializers run in textual order; this line must stay after both columns it
			/// aggregates.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DatabaseColumn.ConvertToEnumerable(MRAPPOINTMENTNUM, RESOURCECODENUM));
		}
		public static class ColumnNames
		{
			public const string MRAPPOINTMENTNUM = "mrappointmentnum";
			public const string RESOURCECODENUM = "resourcecodenum";
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Fields go to the mapper by reference, so values it sets bypass the property
				// setters.
				objectMapper.MapColumn(ref _mrappointmentnum, Columns.MRAPPOINTMENTNUM);
				objectMapper.MapColumn(ref _resourcecodenum, Columns.RESOURCECODENUM);
			});
		}


		/// <summary>
		/// No key to assign: neither column is primary and both have MaxNumKey 0.
		/// </summary>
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
			// A string reference to the backing field that the compiler cannot verify; keep it in
			// sync with the field name.
			columns[0].Property = "_mrappointmentnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("resourcecodenum", DataType.Number);
			columns[1].Property = "_resourcecodenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			// Separate non-unique indexes on each column, with mrapptxresource1 on
			// mrappointmentnum and mrapptxresource2 on resourcecodenum.
			indexes[0] = new IndexDefinition("mrapptxresource1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);
			indexes[1] = new IndexDefinition("mrapptxresource2", new ColumnDefinition[] { columns[1] }, DbSpace.Data);

			return new TableDefinition("mrapptxresource", columns, indexes, DbSpace.Data, typeof(mrapptxresource), "dranerel");
		}
	}
}
