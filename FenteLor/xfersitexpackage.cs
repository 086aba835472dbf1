/*
 * Maps one row of the xfersitexpackage table, a transfer site number paired with a package number,
 * onto a DataObject. The static table definition is built first, the nested Columns fields then
 * look up their columns in it by name, and InitializeColumns maps each column onto its backing
 * field by reference. Both columns are primary and neither is generated, so callers set both
 * numbers before a row is inserted.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// XFERSITEXPACKAGE associates a transfer site with a package it receives.
	/// </summary>
	[Serializable]
	public sealed class xfersitexpackage : DataObject
	{
		static string _tableName;
		/// <summary>
		/// Built once for the type by initTableDef; the Columns fields below read it, so it has to
		/// be assigned before they are first used.
		/// </summary>
		[System.NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _xfersitenum;
		private long _xferpackagenum;

		public long xfersitenum
		{
			get  { return _xfersitenum; }
			// The name passed here is the column name, the same text as in ColumnNames and
			// initTableDef.
			set  { setFieldIfDifferent(ref _xfersitenum, value, "xfersitenum"); }
		}

		public long xferpackagenum
		{
			get  { return _xferpackagenum; }
			set  { setFieldIfDifferent(ref _xferpackagenum, value, "xferpackagenum"); }
		}

		public static class Columns
		{
			public static readonly IntegerColumn XFERSITENUM = DatabaseColumn.Create<IntegerColumn>("xfersitenum", _tableDef);
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>("xferpackagenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { XFERSITENUM, XFERPACKAGENUM });
		}

		public static class ColumnNames
		{
			public const string XFERSITENUM  = "xfersitenum";
			public const string XFERPACKAGENUM  = "xferpackagenum";
		}

		public static string TableName
		{
			get
			{
				// Set on first use to the class name, which is the same text as the table name
				// given in initTableDef.
				if(_tableName == null)
				{
					_tableName = typeof(xfersitexpackage).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
									 {
										 objectMapper.MapColumn(ref _xfersitenum, Columns.XFERSITENUM);
										 objectMapper.MapColumn(ref _xferpackagenum, Columns.XFERPACKAGENUM);
									 });
		}

		/// <summary>
		/// Both key parts are set by the caller before the row is inserted.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Both columns are marked primary, so a row is keyed by the pair of numbers, and
			// neither is an identity column.
			ColumnDefinition[] defs = new ColumnDefinition[]
							 {
								 new ColumnDefinition("xfersitenum", DataType.Integer) { Property = "_xfersitenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
								 new ColumnDefinition("xferpackagenum", DataType.Integer) { Property = "_xferpackagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
							 };
			// The only index covers the site number alone, not the full pair.
			IndexDefinition[] indexDef = new IndexDefinition[]
							  {
								 new IndexDefinition("xfersitexpackage1", new ColumnDefinition[] { defs[0] }, DbSpace.Data)
							  };
			return new TableDefinition(
					"xfersitexpackage", defs, indexDef, Meldanix.Data.DbSpace.Data, typeof(xfersitexpackage), "dranerel");
		}

		public xfersitexpackage () { }
	}
}
