/*
 * Binds a two-column table to a DataObject subclass: an integer parsefilenum and a 50-character
 * rcmcolumnname. initTableDef builds the static table definition once, and the nested Columns
 * entries are created against that definition. InitializeColumns then maps each backing field onto
 * its Columns entry, so the column name strings in ColumnNames, Columns, initTableDef and the
 * mapper must stay identical. The table has no primary key, has no indexes and sits in
 * DbSpace.System, so key generation has nothing to do.
 */
using System;
using Meldanix.Data;
using Meldanix.Unity.Util;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// <para>This file defines the schema for the rcmtwhostimportgrp table</para>
	/// <para>This table holds grouping records for host import files</para>
	/// <para>This table was defined in the table designer</para>
	/// </summary>
	[Serializable()]
	public sealed class rcmtwhostimportgrp : DataObject
	{
		#region Properties
		private long _parsefilenum;
		public long parsefilenum
		{
		    get { return _parsefilenum; }
		    // Writes go through the base class's setFieldIfDifferent together with the column
		    // name; assigning _parsefilenum directly would skip that call.
		    set { setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
		}

		private string _rcmcolumnname = Default.ONBASE_DEFAULT_STRING;
		public string rcmcolumnname
		{
		    get { return _rcmcolumnname; }
		    set { setFieldIfDifferent(ref _rcmcolumnname, value, "rcmcolumnname"); }
		}

		#endregion

		#region Constructors

		public rcmtwhostimportgrp()
			:base() {}

		#endregion

		#region Database Methods

		#region Column Definition

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string RCMCOLUMNNAME = "rcmcolumnname";
		}

		public static class Columns
		{
			/// <summary>
			/// Created against _tableDef, so reading any Columns member first runs the outer
			/// class's static initializer, which calls initTableDef.
			/// </summary>
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly CharColumn RCMCOLUMNNAME = DatabaseColumn.Create<CharColumn>("rcmcolumnname", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, RCMCOLUMNNAME });
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Taken from the class name and cached, so it yields "rcmtwhostimportgrp" and
                    // matches the literal passed to TableDefinition only while the class and the
                    // table share a name.
                    _tableName = typeof(rcmtwhostimportgrp).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef; // from [NonSerialized]
        }

		internal static TableDefinition initTableDef()
		{
		  ColumnDefinition[] columns = new ColumnDefinition[2];
		  columns[0] = new ColumnDefinition("parsefilenum", DataType.Integer);
		  // Property holds the backing field's exact name, so renaming _parsefilenum requires
		  // changing this string too.
		  columns[0].Property            = "_parsefilenum";
		  columns[0].IsPrimary           = false;
		  columns[0].IsIdentity          = false;
		  columns[0].MaxNumKey           = 0;
		  // 50L sets the character width of rcmcolumnname; MaxNumKey stays 0 because neither
		  // column is a generated key.
		  columns[1] = new ColumnDefinition("rcmcolumnname", DataType.AnsiChar, 50L);
		  columns[1].Property            = "_rcmcolumnname";
		  columns[1].IsPrimary           = false;
		  columns[1].IsIdentity          = false;
		  columns[1].MaxNumKey           = 0;
		  IndexDefinition[] indexes = new IndexDefinition[0];

	return new TableDefinition("rcmtwhostimportgrp", columns, indexes, DbSpace.System, typeof(rcmtwhostimportgrp), "dranerel");
		}
		#endregion

		#region dataobject mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			 {
			   objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
			   objectMapper.MapColumn(ref _rcmcolumnname, Columns.RCMCOLUMNNAME);
			 });
		}
		#endregion

		#region maxnumkeygeneration
		public override void SetMaxnumKey(string dataSourceName)
		{
			// No singular maxnum key... no need to do anything.
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#endregion
	}
}
