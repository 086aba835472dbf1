using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
    /// <summary>The dcmpatientattribute Table Definition Class.</summary>
	[Serializable]
    public sealed class dcmpatientattribute : DataObject
    {
		
		private long _dcmpatientnum;
		/// <summary>
		/// Both text fields start at the shared default string rather than null, so a new record
		/// has defined values before anything is assigned.
		/// </summary>
		private string _dcmpatientid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _dcmpatientname = Common.Default.ONBASE_DEFAULT_STRING;
		
		private static string _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{ return _tableDef;	}
		
		public long dcmpatientnum
		{
			get { return _dcmpatientnum; }
			set { setFieldIfDifferent<long>(ref _dcmpatientnum, value, "dcmpatientnum"); }
		}
		public string dcmpatientid
		{
			get { return _dcmpatientid; }
			set { setFieldIfDifferent<string>(ref _dcmpatientid, value, "dcmpatientid"); }
		}
		public string dcmpatientname
		{
			get { return _dcmpatientname; }
			set { setFieldIfDifferent<string>(ref _dcmpatientname, value, "dcmpatientname"); }
		}

        /// <summary>
        /// Gets the table name for an instance of dcmpatientattribute or its dataspace.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(dcmpatientattribute).Name;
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
				objectMapper.MapColumn(ref _dcmpatientnum, Columns.DCMPATIENTNUM);
				objectMapper.MapColumn(ref _dcmpatientid, Columns.DCMPATIENTID);
				objectMapper.MapColumn(ref _dcmpatientname, Columns.DCMPATIENTNAME);
            });
        }


        /// <summary>
        /// Sets the maxnum key for this object's primary key using the specified 'dataSourceName'.
        /// </summary>
        /// <param name="dataSourceName"> The name of the dataspace </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unsaved record with key 0 gets a generated key; a key already set is kept.
            if (dcmpatientnum == 0)
            {
                // The key comes from the legacy counter named by DCMPatientNum for this data
                // source, not from an identity column.
                dcmpatientnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DCMPatientNum);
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
            ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("dcmpatientnum", DataType.Integer);
			columns[0].Property = "_dcmpatientnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 778;
			// The patient ID is held to 64 characters and the name below to 192.
			columns[1] = new ColumnDefinition("dcmpatientid", DataType.Char, 64);
			columns[1].Property = "_dcmpatientid";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("dcmpatientname", DataType.Char, 192);
			columns[2].Property = "_dcmpatientname";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
            // Unlike the other tables here, this one keeps its table and indexes in the default
            // database space instead of the Dranerel space.
            IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition("dcmpatientattribute1", new ColumnDefinition[]{columns[0]}, DbSpace.Default);
			indexes[0].IsUnique = true;
			// The second unique index makes the patient ID unique as well, so saving two records
			// with the same ID fails even when their keys differ.
			indexes[1] = new IndexDefinition("dcmpatientattribute2", new ColumnDefinition[]{columns[1]}, DbSpace.Default);
			indexes[1].IsUnique = true;
            return new TableDefinition("dcmpatientattribute", columns, indexes, DbSpace.Default, typeof(dcmpatientattribute), "dranerel");
        }
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Columns in the dcmpatientattribute dataspace.
        /// </summary>
        /// <remarks> Note: this class only works when column names are distinct across tables involved in the current query. </remarks>
        
		public static class Columns
        {
			public static readonly IntegerColumn DCMPATIENTNUM = DatabaseColumn.Create<IntegerColumn>("dcmpatientnum", _tableDef);
			public static readonly CharColumn DCMPATIENTID = DatabaseColumn.Create<CharColumn>("dcmpatientid", _tableDef);
			public static readonly CharColumn DCMPATIENTNAME = DatabaseColumn.Create<CharColumn>("dcmpatientname", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{DCMPATIENTNUM, DCMPATIENTID, DCMPATIENTNAME});
        }

        /// <summary>
        /// Column names of the dcmpatientattribute dataspace.
        /// </summary>
        ///  <remarks>
        /// These names are different from the names of properties in the
        /// dcmpatientattribute class because List&lt;T&gt; requires unique names, and Columns (above)
        /// must be indexed by name somehow (accomplished with List&lt;T&gt; in
        /// ColumnList.cs). Notice that no property has the same name as any class
        /// in the BCL System namespace, or any of the Columns.
        /// </remarks>
        public static class ColumnNames
        {
			/// <summary>
			/// Column named 'dcmpatientnum'<hr/>
			/// </summary>
			public const string DCMPATIENTNUM = "dcmpatientnum";
			/// <summary>
			/// Column named 'dcmpatientid'<hr/>
			/// </summary>
			public const string DCMPATIENTID = "dcmpatientid";
			/// <summary>
			/// Column named 'dcmpatientname'<hr/>
			/// </summary>
			public const string DCMPATIENTNAME = "dcmpatientname";
		}
    }
}
