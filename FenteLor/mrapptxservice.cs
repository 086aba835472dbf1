/*
 * Maps a two-number link table to an object whose setters route through setFieldIfDifferent.
 * initTableDef builds one static table definition when the type is first used. GetTableDefinition
 * and the Columns statics both read it, and InitializeColumns uses those columns to bind each one
 * to its private field. No key is generated here, so callers set both numbers before saving.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Links an appointment number to a service code number. It is the same two-number link layout
	/// used by the other appointment tables.
	/// </summary>
	[System.Serializable()]
	public sealed class mrapptxservice : DataObject
	{

		#region Fields
		private long _mrappointmentnum;
		private long _servicecodenum;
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
				// The third argument is the column name, the same string as
				// ColumnNames.MRAPPOINTMENTNUM, so keep the two in step if either is renamed.
				setFieldIfDifferent(ref this._mrappointmentnum, value, "mrappointmentnum");
			}
		}
		public long servicecodenum
		{
			get
			{
				return this._servicecodenum;
			}
			set
			{
				setFieldIfDifferent(ref this._servicecodenum, value, "servicecodenum");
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
					// The value comes from the type name, so it equals the "mrapptxservice" string
					// passed in initTableDef only while the class keeps that name.
					_tableName = typeof(mrapptxservice).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Columns

		public static class Columns
		{
			public static readonly IntegerColumn MRAPPOINTMENTNUM = DatabaseColumn.Create<IntegerColumn>("mrappointmentnum", _tableDef);
			public static readonly IntegerColumn SERVICECODENUM = DatabaseColumn.Create<IntegerColumn>("servicecodenum", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the columns array in initTableDef and the
			/// MapColumn calls below.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(DatabaseColumn.ConvertToEnumerable(MRAPPOINTMENTNUM, SERVICECODENUM));
		}
		public static class ColumnNames
		{
			public const string MRAPPOINTMENTNUM = "mrappointmentnum";
			public const string SERVICECODENUM = "servicecodenum";
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Each MapColumn call binds by reference to the private field, not to the public
				// property.
				objectMapper.MapColumn(ref _mrappointmentnum, Columns.MRAPPOINTMENTNUM);
				objectMapper.MapColumn(ref _servicecodenum, Columns.SERVICECODENUM);
			});
		}


		/// <summary>
		/// Empty because neither column takes a generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// This returns false, and SetMaxnumKey is empty, so nothing assigns a key value
				// for this table.
				return false;
			}
		}

		static internal TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2];
			// A MaxNumKey of 0 marks these columns as having no key counter.
			columns[0] = new ColumnDefinition("mrappointmentnum", DataType.Number);
			// Property names the private field this column is stored in, so it must match that
			// field's name exactly.
			columns[0].Property = "_mrappointmentnum";
			// Neither column is primary or identity, so nothing in this definition stops the same
			// pair from being saved twice.
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("servicecodenum", DataType.Number);
			columns[1].Property = "_servicecodenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			// One index per column. A composite index would not help lookups that filter only on
			// the service.
			indexes[0] = new IndexDefinition("mrapptxservice1", new ColumnDefinition[] { columns[0] }, DbSpace.Data);
			indexes[1] = new IndexDefinition("mrapptxservice2", new ColumnDefinition[] { columns[1] }, DbSpace.Data);

			return new TableDefinition("mrapptxservice", columns, indexes, DbSpace.Data, typeof(mrapptxservice), "dranerel");
		}
	}
}
