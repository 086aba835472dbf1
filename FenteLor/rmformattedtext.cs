/*
 * Maps one row of three columns, memoid, memo and sourceattrid, onto a DataObject subclass. The
 * schema is built once by initTableDef while the type initializes, and it is kept in _tableDef.
 * The Columns handles are created from that definition, and InitializeColumns binds each handle to
 * its field by reference. Setters route every assignment through setFieldIfDifferent, passing the
 * column name.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor {
	[Serializable]
	public sealed class rmformattedtext:DataObject
	{
		/// <summary>
		/// Each handle reads _tableDef, which forces the outer type's initializer to finish first.
		/// initTableDef therefore has to stay free of any reference to Columns, or it would read a
		/// null definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn MEMOID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEMOID, _tableDef);
			public static readonly VarcharColumn MEMO = DatabaseColumn.Create<VarcharColumn>(ColumnNames.MEMO, _tableDef);
			public static readonly IntegerColumn SOURCEATTRID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SOURCEATTRID, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( MEMOID, MEMO, SOURCEATTRID );
		}

		public static class ColumnNames
		{
			public const string MEMOID = "memoid";
			public const string MEMO = "memo";
			public const string SOURCEATTRID = "sourceattrid";
		}

		/// <summary>
		/// Built once per type and returned by GetTableDefinition to every instance.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _memoid;
		/// <summary>
		/// Starts from the shared default string in Common.Default, not null.
		/// </summary>
		private string _memo = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _sourceattrid;
		private static string _tableName;

		public rmformattedtext()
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

		public long sourceattrid {
			get { return _sourceattrid; }
			set
			{
				setFieldIfDifferent(ref _sourceattrid, value, "sourceattrid");
			}
		}

		public static string TableName {
			get
			{
				if (_tableName == null) {
					// Yields "rmformattedtext", which matches the table name literal in
					// initTableDef only while the class keeps that name.
					_tableName = typeof(rmformattedtext).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Field order here follows the column array in initTableDef; the delegate holds a
			// reference to this instance.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _memoid, Columns.MEMOID);
				objectMapper.MapColumn(ref _memo, Columns.MEMO);
				objectMapper.MapColumn(ref _sourceattrid, Columns.SOURCEATTRID);
			});
		}

		/// <summary>
		/// Does nothing, so memoid is never filled in by this override.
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

			ColumnDefinition colmemo = new ColumnDefinition("memo", Meldanix.Data.DataType.CLOB, 2147483647);
			colmemo.Property = "_memo";
			colmemo.IsPrimary = false;
			colmemo.IsIdentity = false;
			colmemo.MaxNumKey = 0;

			ColumnDefinition colsourceattrid = new ColumnDefinition("sourceattrid", Meldanix.Data.DataType.Integer);
			colsourceattrid.Property = "_sourceattrid";
			colsourceattrid.IsPrimary = false;
			colsourceattrid.IsIdentity = false;
			colsourceattrid.MaxNumKey = 0;

			// A unique clustered index on the primary key memoid, which orders rows by that key
			// and rejects duplicates.
			IndexDefinition idx3 = new IndexDefinition("rmformattedtext3", new ColumnDefinition[] { colmemoid }, DbSpace.Table);
			idx3.IsUnique = true;
			idx3.IsClustered = true;

			return new TableDefinition("rmformattedtext", new ColumnDefinition[] { colmemoid, colmemo, colsourceattrid }, new IndexDefinition[] { idx3 }, DbSpace.Table, typeof(rmformattedtext), "dranerel");
		}
		#endregion Static table definition
	}
}
