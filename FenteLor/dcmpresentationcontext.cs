using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor
{
    /// <summary>The dcmpresentationcontext Table Definition Class.</summary>
	[Serializable]
    public sealed class dcmpresentationcontext : DataObject
    {
		
		private long _prescontextnum;
		private long _abstractsyntaxnum;
		/// <summary>
		/// The other two numbers are plain integer columns with no index or constraint in this
		/// definition.
		/// </summary>
		private long _appentitynum;
		
		private static string _tableName;
		
		protected internal override TableDefinition GetTableDefinition()
		{ return _tableDef;	}
		
		public long prescontextnum
		{
			get { return _prescontextnum; }
			// The column name passed here must match the name in initTableDef, or the framework
			// may not see the change.
			set { setFieldIfDifferent<long>(ref _prescontextnum, value, "prescontextnum"); }
		}
		public long abstractsyntaxnum
		{
			get { return _abstractsyntaxnum; }
			set { setFieldIfDifferent<long>(ref _abstractsyntaxnum, value, "abstractsyntaxnum"); }
		}
		public long appentitynum
		{
			get { return _appentitynum; }
			set { setFieldIfDifferent<long>(ref _appentitynum, value, "appentitynum"); }
		}

        /// <summary>
        /// Gets the table name for an instance of dcmpresentationcontext or its dataspace.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(dcmpresentationcontext).Name;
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
				objectMapper.MapColumn(ref _prescontextnum, Columns.PRESCONTEXTNUM);
				objectMapper.MapColumn(ref _abstractsyntaxnum, Columns.ABSTRACTSYNTAXNUM);
				objectMapper.MapColumn(ref _appentitynum, Columns.APPENTITYNUM);
            });
        }


        /// <summary>
        /// Sets the maxnum key for this object's primary key using the specified 'dataSourceName'.
        /// </summary>
        /// <param name="dataSourceName"> The name of the dataspace </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unsaved record with key 0 gets a generated key; a key already set is kept.
            if (prescontextnum == 0)
            {
                // The key comes from the legacy counter named by PresConTextNum for this data
                // source, not from an identity column.
                prescontextnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PresConTextNum);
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
			columns[0] = new ColumnDefinition("prescontextnum", DataType.Integer);
			columns[0].Property = "_prescontextnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 775;
			columns[1] = new ColumnDefinition("abstractsyntaxnum", DataType.Integer);
			columns[1].Property = "_abstractsyntaxnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("appentitynum", DataType.Integer);
			columns[2].Property = "_appentitynum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
			// Only the key column is indexed, so lookups by abstractsyntaxnum or appentitynum have
			// no index of their own here.
			indexes[0] = new IndexDefinition("dcmpresentationcontext1", new ColumnDefinition[]{columns[0]}, DbSpace.Dranerel);
			indexes[0].IsUnique = true;
            return new TableDefinition("dcmpresentationcontext", columns, indexes, DbSpace.Dranerel, typeof(dcmpresentationcontext), "dranerel");
        }
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Columns in the dcmpresentationcontext dataspace.
        /// </summary>
        /// <remarks> Note: this class only works when column names are distinct across tables involved in the current query. </remarks>
        
		public static class Columns
        {
			public static readonly IntegerColumn PRESCONTEXTNUM = DatabaseColumn.Create<IntegerColumn>("prescontextnum", _tableDef);
			public static readonly IntegerColumn ABSTRACTSYNTAXNUM = DatabaseColumn.Create<IntegerColumn>("abstractsyntaxnum", _tableDef);
			public static readonly IntegerColumn APPENTITYNUM = DatabaseColumn.Create<IntegerColumn>("appentitynum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{PRESCONTEXTNUM, ABSTRACTSYNTAXNUM, APPENTITYNUM});
        }

        /// <summary>
        /// Column names of the dcmpresentationcontext dataspace.
        /// </summary>
        ///  <remarks>
        /// These names are different from the names of properties in the
        /// dcmpresentationcontext class because List&lt;T&gt; requires unique names, and Columns (above)
        /// must be indexed by name somehow (accomplished with List&lt;T&gt; in
        /// ColumnList.cs). Notice that no property has the same name as any class
        /// in the BCL System namespace, or any of the Columns.
        /// </remarks>
        public static class ColumnNames
        {
			/// <summary>
			/// Column named 'prescontextnum'<hr/>
			/// </summary>
			public const string PRESCONTEXTNUM = "prescontextnum";
			/// <summary>
			/// Column named 'abstractsyntaxnum'<hr/>
			/// </summary>
			public const string ABSTRACTSYNTAXNUM = "abstractsyntaxnum";
			/// <summary>
			/// Column named 'appentitynum'<hr/>
			/// </summary>
			public const string APPENTITYNUM = "appentitynum";
		}
    }
}
