/*
 * Maps rows of the secretdata table to and from objects: an obblobnum, a seqnum and up to 64000
 * characters of obblobdata. No column is marked primary and SetMaxnumKey is empty, so both numbers
 * come from the caller. The only index covers obblobnum and seqnum together. The definition, typed
 * columns, setters and map action follow the same pattern as the other table classes.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A C# representation of the database table "secretdata"
	/// </summary>
	[Serializable]
	public sealed class secretdata : DataObject
	{
		/// <summary>
		/// Static class for the names of all columns of the table "secretdata"
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
			public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			/// <summary>
			/// This is the only VarcharColumn among these tables; every other text column here is a
			/// CharColumn.
			/// </summary>
			public static readonly VarcharColumn OBBLOBDATA = Meldanix.Data.DatabaseColumn.Create<VarcharColumn>(ColumnNames.OBBLOBDATA, _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
		}

		/// <summary>
		/// Static class for the string names of all columns of the table "secretdata"
		/// </summary>
		public static class ColumnNames
		{
			public const string OBBLOBNUM = "obblobnum";
			public const string SEQNUM = "seqnum";
			public const string OBBLOBDATA = "obblobdata";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _obblobnum;
		private long _seqnum;
		/// <summary>
		/// Starts from the shared default string constant; the column allows up to 64000
		/// characters.
		/// </summary>
		private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long obblobnum
		{
			get { return this._obblobnum; }
			set { setFieldIfDifferent(ref this._obblobnum, value, "obblobnum"); }
		}

		public long seqnum
		{
			get { return this._seqnum; }
			set { setFieldIfDifferent(ref this._seqnum, value, "seqnum"); }
		}

		public string obblobdata
		{
			get { return this._obblobdata; }
			set { setFieldIfDifferent(ref this._obblobdata, value, "obblobdata"); }
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Yields "secretdata", matching the table name in initTableDef.
					_tableName = typeof(secretdata).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._obblobdata, Columns.OBBLOBDATA);
			});
		}

		/// <summary>
		/// Empty: obblobnum and seqnum are never generated here and keep whatever the caller
		/// assigned.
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

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[3];
			columnDefs[0] = new ColumnDefinition("obblobnum", DataType.INTEGER);
			columnDefs[0].Property = "_obblobnum";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;
			columnDefs[1] = new ColumnDefinition("seqnum", DataType.INTEGER);
			columnDefs[1].Property = "_seqnum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			// This column is VARCHAR rather than CHAR, with a length of 64000.
			columnDefs[2] = new ColumnDefinition("obblobdata", DataType.VARCHAR, 64000);
			columnDefs[2].Property = "_obblobdata";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			IndexDefinition[] indexDefs = new IndexDefinition[1];
			// Composite index with obblobnum first and seqnum second. IsUnique is not set.
			indexDefs[0] = new IndexDefinition("secretdata1", new ColumnDefinition[] {columnDefs[0], columnDefs[1]}, DbSpace.Data);

			return new TableDefinition("secretdata", columnDefs, indexDefs, DbSpace.Data, typeof(secretdata), "dranerel");
		}

	}
}
