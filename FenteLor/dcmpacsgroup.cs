using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
    /// <summary>The dcmpacsgroup Table Definition Class.</summary>
	[Serializable]
    public sealed class dcmpacsgroup : DataObject
    {
		
		/// <summary>
		/// Zero marks a record with no key yet, and SetMaxnumKey replaces it with a generated key
		/// on save, so a real row must never be keyed 0.
		/// </summary>
		private long _pacsgroupnum;
		/// <summary>
		/// Starts at the shared default string rather than null, so a new record has a defined
		/// value in this column before anything is assigned.
		/// </summary>
		private string _pacsgroupname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _diskgroupnum;
		private long _itemtypenum;
		/// <summary>
		/// Stored and mapped as a plain integer; this class gives no meaning to any of its values.
		/// </summary>
		private long _flags;
		
		private static string _tableName;
		
		/// <summary>
		/// Every instance returns the one static definition built by initTableDef, so the columns
		/// and indexes are shared by all records of this type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{ return _tableDef;	}
		
		public long pacsgroupnum
		{
			get { return _pacsgroupnum; }
			// The column name passed here must match the name in initTableDef, or the framework
			// may not see the change.
			set { setFieldIfDifferent<long>(ref _pacsgroupnum, value, "pacsgroupnum"); }
		}
		public string pacsgroupname
		{
			get { return _pacsgroupname; }
			set { setFieldIfDifferent<string>(ref _pacsgroupname, value, "pacsgroupname"); }
		}
		public long diskgroupnum
		{
			get { return _diskgroupnum; }
			set { setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); }
		}
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}

        /// <summary>
        /// Gets the table name for an instance of dcmpacsgroup or its dataspace.
        /// </summary>
        public static String TableName
        {
            get
            {
                // The check and assignment are not locked, but concurrent callers can only store
                // the same type name, so a race is harmless.
                if (null == _tableName)
                {
                    _tableName = typeof(dcmpacsgroup).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each field is mapped to the Columns entry for the same column; renaming a field or
        /// column means changing both places.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref _pacsgroupnum, Columns.PACSGROUPNUM);
				objectMapper.MapColumn(ref _pacsgroupname, Columns.PACSGROUPNAME);
				objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }


        /// <summary>
        /// Sets the maxnum key for this object's primary key using the specified 'dataSourceName'.
        /// </summary>
        /// <param name="dataSourceName"> The name of the dataspace </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unsaved record with key 0 gets a generated key; a key already set, including
            // one assigned by a caller, is kept.
            if (pacsgroupnum == 0)
            {
                // The key comes from the legacy counter named by PacsGroupNum for this data source
                // rather than from an identity column, which matches IsIdentity being false on the
                // key column.
                pacsgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PacsGroupNum);
            }
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns defined below and mapped in
            // InitializeColumns.
            ColumnDefinition[] columns = new ColumnDefinition[5];
			columns[0] = new ColumnDefinition("pacsgroupnum", DataType.Integer);
			columns[0].Property = "_pacsgroupnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// Only the primary key column has a nonzero MaxNumKey; every other column is set to 0.
			columns[0].MaxNumKey = 772;
			// The name is held to 30 characters by the column size.
			columns[1] = new ColumnDefinition("pacsgroupname", DataType.Char, 30);
			columns[1].Property = "_pacsgroupname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("diskgroupnum", DataType.Integer);
			columns[2].Property = "_diskgroupnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("itemtypenum", DataType.Integer);
			columns[3].Property = "_itemtypenum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("flags", DataType.Integer);
			columns[4].Property = "_flags";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
			// A unique index on the key column alone, so duplicate keys from the counter would
			// fail on insert.
			indexes[0] = new IndexDefinition("dcmpacsgroup1", new ColumnDefinition[]{columns[0]}, DbSpace.Dranerel);
			indexes[0].IsUnique = true;
            return new TableDefinition("dcmpacsgroup", columns, indexes, DbSpace.Dranerel, typeof(dcmpacsgroup), "dranerel");
        }
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Columns in the dcmpacsgroup dataspace.
        /// </summary>
        /// <remarks> Note: this class only works when column names are distinct across tables involved in the current query. </remarks>
        
		public static class Columns
        {
			public static readonly IntegerColumn PACSGROUPNUM = DatabaseColumn.Create<IntegerColumn>("pacsgroupnum", _tableDef);
			public static readonly CharColumn PACSGROUPNAME = DatabaseColumn.Create<CharColumn>("pacsgroupname", _tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{PACSGROUPNUM, PACSGROUPNAME, DISKGROUPNUM, ITEMTYPENUM, FLAGS});
        }

        /// <summary>
        /// Column names of the dcmpacsgroup dataspace.
        /// </summary>
        ///  <remarks>
        /// These names are different from the names of properties in the
        /// dcmpacsgroup class because List&lt;T&gt; requires unique names, and Columns (above)
        /// must be indexed by name somehow (accomplished with List&lt;T&gt; in
        /// ColumnList.cs). Notice that no property has the same name as any class
        /// in the BCL System namespace, or any of the Columns.
        /// </remarks>
        public static class ColumnNames
        {
			/// <summary>
			/// Column named 'pacsgroupnum'<hr/>
			/// </summary>
			public const string PACSGROUPNUM = "pacsgroupnum";
			/// <summary>
			/// Column named 'pacsgroupname'<hr/>
			/// </summary>
			public const string PACSGROUPNAME = "pacsgroupname";
			/// <summary>
			/// Column named 'diskgroupnum'<hr/>
			/// </summary>
			public const string DISKGROUPNUM = "diskgroupnum";
			/// <summary>
			/// Column named 'itemtypenum'<hr/>
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>
			/// Column named 'flags'<hr/>
			/// </summary>
			public const string FLAGS = "flags";
		}
    }
}
