/*
 * Maps rows of the mrapptxpersonnel table, each pairing an mrappointmentnum with a
 * personnelcodenum, onto a serializable DataObject. The table layout comes from initTableDef,
 * which runs once when the type initializes. GetTableDefinition returns that layout, and the
 * nested Columns class builds its typed columns from it. Reads come straight from the backing
 * fields; writes through the properties go to setFieldIfDifferent. InitializeColumns gives the
 * mapper direct references to those same fields. Key generation is a no-op because neither column
 * is primary.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[System.Serializable()]
	public sealed class mrapptxpersonnel : DataObject
	{

		#region Fields
		private long _mrappointmentnum;
		private long _personnelcodenum;
		/// <summary>
		/// Assigned by initTableDef before any instance exists; Columns depends on it being set
		/// when Columns first initializes.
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
				// Passes the field by reference along with the column name; the name must match
				// ColumnNames.MRAPPOINTMENTNUM.
				setFieldIfDifferent(ref this._mrappointmentnum, value, "mrappointmentnum");
			}
		}
		public long personnelcodenum
		{
			get
			{
				return this._personnelcodenum;
			}
			set
			{
				setFieldIfDifferent(ref this._personnelcodenum, value, "personnelcodenum");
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
					// Lazily filled from the type's name and then reused; it equals the table name
					// passed to TableDefinition in initTableDef.
					_tableName = typeof(mrapptxpersonnel).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Columns

		public static class Columns
		{
			public static readonly IntegerColumn MRAPPOINTMENTNUM = DatabaseColumn.Create<IntegerColumn>("mrappointmentnum", _tableDef);
			public static readonly IntegerColumn PERSONNELCODENUM = DatabaseColumn.Create<IntegerColumn>("personnelcodenum", _tableDef);
			/// <summary>
			/// Placed last so both referenced columns are already initialized; moving it above them
			/// would capture nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DatabaseColumn.ConvertToEnumerable(MRAPPOINTMENTNUM, PERSONNELCODENUM));
		}
		public static class ColumnNames
		{
			public const string MRAPPOINTMENTNUM = "mrappointmentnum";
			public const string PERSONNELCODENUM = "personnelcodenum";
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// The mapper works on the fields themselves, not the properties, so
				// setFieldIfDifferent is not involved here.
				objectMapper.MapColumn(ref _mrappointmentnum, Columns.MRAPPOINTMENTNUM);
				objectMapper.MapColumn(ref _personnelcodenum, Columns.PERSONNELCODENUM);
			});
		}


		/// <summary>
		/// Left empty: both columns are non-primary with MaxNumKey 0, so there is no key to fill
		/// in.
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
			// The property string must equal the private field's name; a rename of
			// _mrappointmentnum has to update this too.
			columns[0].Property = "_mrappointmentnum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("personnelcodenum", DataType.Number);
			columns[1].Property = "_personnelcodenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			// Two non-unique single-column indexes, one per column, so each column can be searched
			// on its own.
			indexes[0] = new IndexDefinition("mrapptxpersonnel1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);
			indexes[1] = new IndexDefinition("mrapptxpersonnel2", new ColumnDefinition[] { columns[1] }, DbSpace.Data);

			return new TableDefinition("mrapptxpersonnel", columns, indexes, DbSpace.Data, typeof(mrapptxpersonnel), "dranerel");
		}
	}
}
