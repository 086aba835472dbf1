/*
 * Maps a two-column row, the key memoid and the memo text, onto a DataObject subclass.
 * initTableDef builds the schema once into _tableDef while the type initializes. The Columns
 * handles and the mapping delegate in InitializeColumns both rest on that definition, and setters
 * route changes through setFieldIfDifferent.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor {
	[Serializable]
	public sealed class rmhistmemo:DataObject
	{
		/// <summary>
		/// Built from _tableDef, which is therefore set before these handles exist. memo gets a
		/// VarcharColumn handle over a CLOB definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MEMOID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEMOID, _tableDef);
			public static readonly VarcharColumn MEMO = DatabaseColumn.Create<VarcharColumn>(ColumnNames.MEMO, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( MEMOID, MEMO );
		}

		public static class ColumnNames
		{
			public const string MEMOID = "memoid";
			public const string MEMO = "memo";
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _memoid;
		private string _memo = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;

		public rmhistmemo()
		{
		}

		public long memoid {
			get { return _memoid; }
			set
			{
				setFieldIfDifferent(ref _memoid, value, "memoid");
			}
		}

		public string memo {
			get { return _memo; }
			set
			{
				setFieldIfDifferent(ref _memo, value, "memo");
			}
		}

		public static string TableName {
			get
			{
				if (_tableName == null) {
					// Yields "rmhistmemo", matching the table name in initTableDef.
					_tableName = typeof(rmhistmemo).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _memoid, Columns.MEMOID);
				objectMapper.MapColumn(ref _memo, Columns.MEMO);
			});
		}

		/// <summary>
		/// Empty, so memoid is left as the caller set it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration {
			get { return true; }
		}

		#region Static table definition
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition colmemoid = new ColumnDefinition("memoid", Meldanix.Data.DataType.Integer);
			colmemoid.Property = "_memoid";
			colmemoid.IsPrimary = true;
			colmemoid.IsIdentity = false;
			colmemoid.MaxNumKey = 0;

			// Same CLOB width as the memo columns of rmformatlesstext and rmformattedtext:
			// 2147483647, which is int.MaxValue.
			ColumnDefinition colmemo = new ColumnDefinition("memo", Meldanix.Data.DataType.CLOB, 2147483647);
			colmemo.Property = "_memo";
			colmemo.IsPrimary = false;
			colmemo.IsIdentity = false;
			colmemo.MaxNumKey = 0;

			// Unique on memoid. Unlike the index in rmformatlesstext and rmformattedtext, it is
			// not marked clustered.
			IndexDefinition idx1 = new IndexDefinition("rmhistmemo1", new ColumnDefinition[] { colmemoid }, DbSpace.Table);
			idx1.IsUnique = true;

			return new TableDefinition("rmhistmemo", new ColumnDefinition[] { colmemoid, colmemo }, new IndexDefinition[] { idx1 }, DbSpace.Table, typeof(rmhistmemo), "dranerel");
		}
		#endregion Static table definition
	}
}
