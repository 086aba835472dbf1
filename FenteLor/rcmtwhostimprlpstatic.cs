/*
 * Binds a three-column table to a DataObject subclass: an integer parsefilenum, a 50-character
 * rcmcolumnname and a 255-character rcmstaticvalue. It follows the same layout as
 * rcmtwhostimportgrp, with one more text column. initTableDef builds the static table definition
 * once, the Columns entries are created against it, and InitializeColumns maps each backing field
 * to its Columns entry. A new column must therefore be added in all of these places under the same
 * name. With no primary key, no indexes and every MaxNumKey at 0, SetMaxnumKey has nothing to
 * assign.
 */
using System;
using Meldanix.Data;
using Meldanix.Unity.Util;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// <para>This file defines the schema for the rcmtwhostimprlpstatic table</para>
	/// <para>This table holds static value records for host import files</para>
	/// <para>This table was defined in the table designer</para>
	/// </summary>
	[Serializable()]
	public sealed class rcmtwhostimprlpstatic : DataObject
	{
		#region Properties
		private long _parsefilenum;
		public long parsefilenum
		{
		    get { return _parsefilenum; }
		    set { setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
		}

		private string _rcmcolumnname = Default.ONBASE_DEFAULT_STRING;
		public string rcmcolumnname
		{
		    get { return _rcmcolumnname; }
		    set { setFieldIfDifferent(ref _rcmcolumnname, value, "rcmcolumnname"); }
		}

		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_STRING like the other string fields, so a new object
		/// holds that default rather than null until a value is set.
		/// </summary>
		private string _rcmstaticvalue = Default.ONBASE_DEFAULT_STRING;
		public string rcmstaticvalue
		{
		    get { return _rcmstaticvalue; }
		    set { setFieldIfDifferent(ref _rcmstaticvalue, value, "rcmstaticvalue"); }
		}

		#endregion

		#region Constructors

		public rcmtwhostimprlpstatic()
			:base() {}

		#endregion

		#region Database Methods

		#region Column Definition

		public static class ColumnNames
		{
			public const string PARSEFILENUM = "parsefilenum";
			public const string RCMCOLUMNNAME = "rcmcolumnname";
			public const string RCMSTATICVALUE = "rcmstaticvalue";
		}

		public static class Columns
		{
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			public static readonly CharColumn RCMCOLUMNNAME = DatabaseColumn.Create<CharColumn>("rcmcolumnname", _tableDef);
			public static readonly CharColumn RCMSTATICVALUE = DatabaseColumn.Create<CharColumn>("rcmstaticvalue", _tableDef);
			/// <summary>
			/// All lists the three columns in the same order as the columns array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, RCMCOLUMNNAME, RCMSTATICVALUE });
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
                    _tableName = typeof(rcmtwhostimprlpstatic).Name;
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
		  ColumnDefinition[] columns = new ColumnDefinition[3];
		  columns[0] = new ColumnDefinition("parsefilenum", DataType.Integer);
		  // Property names the backing field by its exact spelling, so renaming a field requires
		  // changing the matching string here as well.
		  columns[0].Property            = "_parsefilenum";
		  columns[0].IsPrimary           = false;
		  columns[0].IsIdentity          = false;
		  columns[0].MaxNumKey           = 0;
		  columns[1] = new ColumnDefinition("rcmcolumnname", DataType.AnsiChar, 50L);
		  columns[1].Property            = "_rcmcolumnname";
		  columns[1].IsPrimary           = false;
		  columns[1].IsIdentity          = false;
		  columns[1].MaxNumKey           = 0;
		  // 255L caps rcmstaticvalue at 255 characters, wider than the 50 allowed for
		  // rcmcolumnname.
		  columns[2] = new ColumnDefinition("rcmstaticvalue", DataType.AnsiChar, 255L);
		  columns[2].Property            = "_rcmstaticvalue";
		  columns[2].IsPrimary           = false;
		  columns[2].IsIdentity          = false;
		  columns[2].MaxNumKey           = 0;
		  IndexDefinition[] indexes = new IndexDefinition[0];

	// DbSpace.System places this table beside rcmtwhostimportgrp rather than in DbSpace.Data,
	// which the payment tables use; indexes is empty, so lookups by parsefilenum have no index to
	// use.
	return new TableDefinition("rcmtwhostimprlpstatic", columns, indexes, DbSpace.System, typeof(rcmtwhostimprlpstatic), "dranerel");
		}
		#endregion

		#region dataobject mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			 {
			   objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
			   objectMapper.MapColumn(ref _rcmcolumnname, Columns.RCMCOLUMNNAME);
			   objectMapper.MapColumn(ref _rcmstaticvalue, Columns.RCMSTATICVALUE);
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
