using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
    /// <summary>The dcmremoteappentity Table Definition Class.</summary>
	[Serializable]
    public sealed class dcmremoteappentity : DataObject
    {
		
		private long _remappentitynum;
		/// <summary>
		/// Both text fields start at the shared default string rather than null, so a new record
		/// has defined values before anything is assigned.
		/// </summary>
		private string _remoteappentityname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _remoteappentitytitle = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Holds the same kind of number as the key column of dcmpacsgroup, but no index or
		/// constraint links the two tables in this definition.
		/// </summary>
		private long _pacsgroupnum;
		private long _flags;
		
		private static string _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{ return _tableDef;	}
		
		public long remappentitynum
		{
			get { return _remappentitynum; }
			// The column name passed here must match the name in initTableDef, or the framework
			// may not see the change.
			set { setFieldIfDifferent<long>(ref _remappentitynum, value, "remappentitynum"); }
		}
		public string remoteappentityname
		{
			get { return _remoteappentityname; }
			set { setFieldIfDifferent<string>(ref _remoteappentityname, value, "remoteappentityname"); }
		}
		public string remoteappentitytitle
		{
			get { return _remoteappentitytitle; }
			set { setFieldIfDifferent<string>(ref _remoteappentitytitle, value, "remoteappentitytitle"); }
		}
		public long pacsgroupnum
		{
			get { return _pacsgroupnum; }
			set { setFieldIfDifferent<long>(ref _pacsgroupnum, value, "pacsgroupnum"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}

        /// <summary>
        /// Gets the table name for an instance of dcmremoteappentity or its dataspace.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(dcmremoteappentity).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
				// Each field is mapped to the Columns entry for the same column; renaming a field
				// or column means changing both places.
				objectMapper.MapColumn(ref _remappentitynum, Columns.REMAPPENTITYNUM);
				objectMapper.MapColumn(ref _remoteappentityname, Columns.REMOTEAPPENTITYNAME);
				objectMapper.MapColumn(ref _remoteappentitytitle, Columns.REMOTEAPPENTITYTITLE);
				objectMapper.MapColumn(ref _pacsgroupnum, Columns.PACSGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }


        /// <summary>
        /// Sets the maxnum key for this object's primary key using the specified 'dataSourceName'.
        /// </summary>
        /// <param name="dataSourceName"> The name of the dataspace </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unsaved record with key 0 gets a generated key; a key already set is kept.
            if (remappentitynum == 0)
            {
                // The key comes from the legacy counter named by RemAppEntityNum for this data
                // source, not from an identity column.
                remappentitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RemAppEntityNum);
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
			columns[0] = new ColumnDefinition("remappentitynum", DataType.Integer);
			columns[0].Property = "_remappentitynum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 771;
			// The name is held to 30 characters.
			columns[1] = new ColumnDefinition("remoteappentityname", DataType.Char, 30);
			columns[1].Property = "_remoteappentityname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			// The title is held to 16 characters, narrower than the name, so a value that fits the
			// name column may not fit here.
			columns[2] = new ColumnDefinition("remoteappentitytitle", DataType.Char, 16);
			columns[2].Property = "_remoteappentitytitle";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("pacsgroupnum", DataType.Integer);
			columns[3].Property = "_pacsgroupnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("flags", DataType.Integer);
			columns[4].Property = "_flags";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
			// Only the key column is indexed and unique, so two stations may share the same name
			// or title.
			indexes[0] = new IndexDefinition("dcmremoteappentity1", new ColumnDefinition[]{columns[0]}, DbSpace.Dranerel);
			indexes[0].IsUnique = true;
            return new TableDefinition("dcmremoteappentity", columns, indexes, DbSpace.Dranerel, typeof(dcmremoteappentity), "dranerel");
        }
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Columns in the dcmremoteappentity dataspace.
        /// </summary>
        /// <remarks> Note: this class only works when column names are distinct across tables involved in the current query. </remarks>
        
		public static class Columns
        {
			public static readonly IntegerColumn REMAPPENTITYNUM = DatabaseColumn.Create<IntegerColumn>("remappentitynum", _tableDef);
			public static readonly CharColumn REMOTEAPPENTITYNAME = DatabaseColumn.Create<CharColumn>("remoteappentityname", _tableDef);
			public static readonly CharColumn REMOTEAPPENTITYTITLE = DatabaseColumn.Create<CharColumn>("remoteappentitytitle", _tableDef);
			/// <summary>
			/// The column name matches dcmpacsgroup's, which the Columns remark says breaks name
			/// lookup in a query joining both tables.
			/// </summary>
			public static readonly IntegerColumn PACSGROUPNUM = DatabaseColumn.Create<IntegerColumn>("pacsgroupnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{REMAPPENTITYNUM, REMOTEAPPENTITYNAME, REMOTEAPPENTITYTITLE, PACSGROUPNUM, FLAGS});
        }

        /// <summary>
        /// Column names of the dcmremoteappentity dataspace.
        /// </summary>
        ///  <remarks>
        /// These names are different from the names of properties in the
        /// dcmremoteappentity class because List&lt;T&gt; requires unique names, and Columns (above)
        /// must be indexed by name somehow (accomplished with List&lt;T&gt; in
        /// ColumnList.cs). Notice that no property has the same name as any class
        /// in the BCL System namespace, or any of the Columns.
        /// </remarks>
        public static class ColumnNames
        {
			/// <summary>
			/// Column named 'remappentitynum'<hr/>
			/// </summary>
			public const string REMAPPENTITYNUM = "remappentitynum";
			/// <summary>
			/// Column named 'remoteappentityname'<hr/>
			/// </summary>
			public const string REMOTEAPPENTITYNAME = "remoteappentityname";
			/// <summary>
			/// Column named 'remoteappentitytitle'<hr/>
			/// </summary>
			public const string REMOTEAPPENTITYTITLE = "remoteappentitytitle";
			/// <summary>
			/// Column named 'pacsgroupnum'<hr/>
			/// </summary>
			public const string PACSGROUPNUM = "pacsgroupnum";
			/// <summary>
			/// Column named 'flags'<hr/>
			/// </summary>
			public const string FLAGS = "flags";
		}
    }
}
