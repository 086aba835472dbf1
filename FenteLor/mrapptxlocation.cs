/*
 * Maps rows of the mrapptxlocation table, each pairing an mrappointmentnum with a locationcodenum,
 * onto a serializable DataObject. initTableDef builds the table layout once, during type
 * initialization, and stores it in _tableDef. GetTableDefinition hands that layout to the data
 * layer, and the typed Columns are bound to the same definition. InitializeColumns ties each
 * column to its backing field, while the public setters send changes through setFieldIfDifferent
 * with the column's name. Neither column is a primary key, and no key is generated.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[System.Serializable()]
	public sealed class mrapptxlocation : DataObject
	{

		#region Fields
		private long _mrappointmentnum;
		private long _locationcodenum;
		/// <summary>
		/// Built during the class's static initialization. The nested Columns class reads this
		/// field from its own static initializers, so initTableDef must not touch Columns, or that
		/// read would see null.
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
				setFieldIfDifferent(ref this._mrappointmentnum, value, "mrappointmentnum");
			}
		}
		public long locationcodenum
		{
			get
			{
				return this._locationcodenum;
			}
			set
			{
				setFieldIfDifferent(ref this._locationcodenum, value, "locationcodenum");
			}
		}

		#region Statics
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Cached on first read; typeof(...).Name yields "mrapptxlocation", the same string
				// initTableDef uses as the table name.
				if (_tableName == null)
				{
					_tableName = typeof(mrapptxlocation).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Columns

		public static class Columns
		{
			public static readonly IntegerColumn MRAPPOINTMENTNUM = DatabaseColumn.Create<IntegerColumn>("mrappointmentnum", _tableDef);
			public static readonly IntegerColumn LOCATIONCODENUM = DatabaseColumn.Create<IntegerColumn>("locationcodenum", _tableDef);
			/// <summary>
			/// Must stay after the individual columns: static initializers run in textual order,
			/// and declaring All first would capture null entries.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DatabaseColumn.ConvertToEnumerable(MRAPPOINTMENTNUM, LOCATIONCODENUM));
		}
		public static class ColumnNames
		{
			public const string MRAPPOINTMENTNUM = "mrappointmentnum";
			public const string LOCATIONCODENUM = "locationcodenum";
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// The mapper receives the fields by reference, so whatever it does bypasses the
				// property setters and setFieldIfDifferent.
				objectMapper.MapColumn(ref _mrappointmentnum, Columns.MRAPPOINTMENTNUM);
				objectMapper.MapColumn(ref _locationcodenum, Columns.LOCATIONCODENUM);
			});
		}


		/// <summary>
		/// Does nothing here: unlike mrcase, no column in this table is primary, and both columns
		/// have MaxNumKey 0.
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
			// Names the backing field as a string; the compiler will not follow a rename, so keep
			// it equal to the field's name.
			columns[0].Property = "_mrappointmentnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("locationcodenum", DataType.Number);
			columns[1].Property = "_locationcodenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			// One single-column index per side of the pair; neither sets IsUnique, as mrcase1
			// does.
			indexes[0] = new IndexDefinition("mrapptxlocation1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);
			indexes[1] = new IndexDefinition("mrapptxlocation2", new ColumnDefinition[] { columns[1] }, DbSpace.Data);

			return new TableDefinition("mrapptxlocation", columns, indexes, DbSpace.Data, typeof(mrapptxlocation), "dranerel");
		}
	}
}
