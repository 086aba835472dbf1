using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the M2 portal sitemap node structure. 
    /// </summary>
    [Serializable]
    public sealed class m2wsitemapnode : DataObject
    {
        #region Class overrides

        /// <summary>
        /// Returns the TableDefinition for the class. The value is built once and cached
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition(){ return _tableDef; }
        #endregion

        #region Columns

        /// <summary>
        /// A dictionary of available strongly-typed columns for use in database queries
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column mwnodenum
            /// </summary>
            public static readonly IntegerColumn MWNODENUM = DatabaseColumn.Create<IntegerColumn>(m2wsitemapnode.ColumnNames.MWNODENUM, _tableDef);
            /// <summary>
            /// Column parentnodenum
            /// </summary>
            public static readonly IntegerColumn PARENTNODENUM = DatabaseColumn.Create<IntegerColumn>(m2wsitemapnode.ColumnNames.PARENTNODENUM, _tableDef);
            /// <summary>
            /// Column mwnodetitle
            /// </summary>
            public static readonly CharColumn MWNODETITLE = DatabaseColumn.Create<CharColumn>(m2wsitemapnode.ColumnNames.MWNODETITLE, _tableDef);
            /// <summary>
            /// Column mwnodedescription
            /// </summary>
            public static readonly CharColumn MWNODEDESCRIPTION = DatabaseColumn.Create<CharColumn>(m2wsitemapnode.ColumnNames.MWNODEDESCRIPTION, _tableDef);
            /// <summary>
            /// Column mwnodeurl
            /// </summary>
            public static readonly VarcharColumn MWNODEURL = DatabaseColumn.Create<VarcharColumn>(m2wsitemapnode.ColumnNames.MWNODEURL, _tableDef);
            /// <summary>
            /// Column seqnum
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(m2wsitemapnode.ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// Column applicationname
            /// </summary>
            public static readonly CharColumn APPLICATIONNAME = DatabaseColumn.Create<CharColumn>(m2wsitemapnode.ColumnNames.APPLICATIONNAME, _tableDef);
            /// <summary>
            /// Column flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(m2wsitemapnode.ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Column mwnodecolor
            /// </summary>
            public static readonly IntegerColumn MWNODECOLOR = DatabaseColumn.Create<IntegerColumn>(m2wsitemapnode.ColumnNames.MWNODECOLOR, _tableDef);
            /// <summary>
            /// Column mwnodefontcolor
            /// </summary>
            public static readonly IntegerColumn MWNODEFONTCOLOR = DatabaseColumn.Create<IntegerColumn>(m2wsitemapnode.ColumnNames.MWNODEFONTCOLOR, _tableDef);

            /// <summary>
            /// A column list containing all columns defined in the class
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MWNODENUM,
                PARENTNODENUM,
                MWNODETITLE,
                MWNODEDESCRIPTION,
                MWNODEURL,
                SEQNUM,
                APPLICATIONNAME,
                FLAGS,
                MWNODECOLOR,
                MWNODEFONTCOLOR
            });
        }

        /// <summary>
        /// A complete dictionary of available column names (also accessible through Columns)
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name mwnodenum
            /// </summary>
            public const string MWNODENUM = "mwnodenum";
            /// <summary>
            /// Column name parentnodenum
            /// </summary>
            public const string PARENTNODENUM = "parentnodenum";
            /// <summary>
            /// Column name mwnodetitle
            /// </summary>
            public const string MWNODETITLE = "mwnodetitle";
            /// <summary>
            /// Column name mwnodedescription
            /// </summary>
            public const string MWNODEDESCRIPTION = "mwnodedescription";
            /// <summary>
            /// Column name mwnodeurl
            /// </summary>
            public const string MWNODEURL = "mwnodeurl";
            /// <summary>
            /// Column name seqnum
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// Column name applicationname
            /// </summary>
            public const string APPLICATIONNAME = "applicationname";
            /// <summary>
            /// Column name flags
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Column name mwnodecolor
            /// </summary>
            public const string MWNODECOLOR = "mwnodecolor";
            /// <summary>
            /// Column name mwnodefontcolor
            /// </summary>
            public const string MWNODEFONTCOLOR = "mwnodefontcolor";

        }
        #endregion
        /// <summary>
        /// Strongly-typed property for accessing the mwnodenum column value
        /// </summary>
        public long mwnodenum 
        	{
        		// Getters return the backing field directly; the mapper below fills these fields
        		// through ref, so loaded values bypass the setters.
        		get { return _mwnodenum; }
        		// Writes go through setFieldIfDifferent with the column name, so the change is
        		// tied to mwnodenum; assigning the current value again passes through the same
        		// call.
        		set { setFieldIfDifferent<long>(ref _mwnodenum, value,ColumnNames.MWNODENUM); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the parentnodenum column value
        /// </summary>
        public long parentnodenum 
        	{
        		get { return _parentnodenum; }
        		// parentnodenum is a plain integer column here, with no link to another row
        		// declared in this table definition.
        		set { setFieldIfDifferent<long>(ref _parentnodenum, value,ColumnNames.PARENTNODENUM); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the mwnodetitle column value
        /// </summary>
        public string mwnodetitle 
        	{
        		get { return _mwnodetitle; }
        		// mwnodetitle is declared as Char(100) in initTableDef, so longer titles do not
        		// fit the column.
        		set { setFieldIfDifferent<string>(ref _mwnodetitle, value,ColumnNames.MWNODETITLE); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the mwnodedescription column value
        /// </summary>
        public string mwnodedescription 
        	{
        		get { return _mwnodedescription; }
        		// mwnodedescription is declared as Char(255) in initTableDef.
        		set { setFieldIfDifferent<string>(ref _mwnodedescription, value,ColumnNames.MWNODEDESCRIPTION); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the mwnodeurl column value
        /// </summary>
        public string mwnodeurl 
        	{
        		get { return _mwnodeurl; }
        		// mwnodeurl is the only Varchar column in this table, declared with length 64000.
        		set { setFieldIfDifferent<string>(ref _mwnodeurl, value,ColumnNames.MWNODEURL); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the seqnum column value
        /// </summary>
        public long seqnum 
        	{
        		get { return _seqnum; }
        		set { setFieldIfDifferent<long>(ref _seqnum, value,ColumnNames.SEQNUM); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the applicationname column value
        /// </summary>
        public string applicationname 
        	{
        		get { return _applicationname; }
        		// applicationname is declared as Char(50) in initTableDef.
        		set { setFieldIfDifferent<string>(ref _applicationname, value,ColumnNames.APPLICATIONNAME); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the flags column value
        /// </summary>
        public long flags 
        	{
        		get { return _flags; }
        		set { setFieldIfDifferent<long>(ref _flags, value,ColumnNames.FLAGS); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the mwnodecolor column value
        /// </summary>
        public long mwnodecolor 
        	{
        		get { return _mwnodecolor; }
        		set { setFieldIfDifferent<long>(ref _mwnodecolor, value,ColumnNames.MWNODECOLOR); }
        	}

        /// <summary>
        /// Strongly-typed property for accessing the mwnodefontcolor column value
        /// </summary>
        public long mwnodefontcolor 
        	{
        		get { return _mwnodefontcolor; }
        		set { setFieldIfDifferent<long>(ref _mwnodefontcolor, value,ColumnNames.MWNODEFONTCOLOR); }
        	}




        #region Class methods

        /// <summary>
        /// The database name of the table represented by this class
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is taken from the class name on first use, so renaming the class
                // renames the table reported here. Two threads racing here both assign the same
                // string.
                if (_tableName == null)
                    _tableName = typeof(m2wsitemapnode).Name;

                return _tableName;
            }
        }

        /// <summary>
        /// Overrides InitializeColumns to handle binding of columns to properites
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets ref access to every backing field, so each column must be listed
            // here with its matching field. A column left out of this list is never read into or
            // written from the object.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The mapping order follows Columns.All and the column array in initTableDef.
                objectMapper.MapColumn(ref _mwnodenum, Columns.MWNODENUM);
                objectMapper.MapColumn(ref _parentnodenum, Columns.PARENTNODENUM);
                objectMapper.MapColumn(ref _mwnodetitle, Columns.MWNODETITLE);
                objectMapper.MapColumn(ref _mwnodedescription, Columns.MWNODEDESCRIPTION);
                objectMapper.MapColumn(ref _mwnodeurl, Columns.MWNODEURL);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _applicationname, Columns.APPLICATIONNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _mwnodecolor, Columns.MWNODECOLOR);
                objectMapper.MapColumn(ref _mwnodefontcolor, Columns.MWNODEFONTCOLOR);
            });
        }

        /// <summary>
        /// Sets Maxnum keys on "new" objects as per the rules of the TableDefinition
        /// </summary>
        /// <param name="dataSourceName">Data source where changes are saved</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the default for a long and is treated as "no key yet". A non-zero key that
            // is already set is kept as it is.
            if (mwnodenum == 0)
            {
                // The key comes from the legacy counter for this table. The MaxNumKey value on the
                // primary column in initTableDef refers to that same counter.
                // The key is assigned through the property rather than the field, so the new key
                // is recorded as a change to mwnodenum before saving.
                mwnodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MWNodeNum);
            }
        }

        /// <summary>
        /// Whether non-standard key generation is used on Save()
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the table definition for this class's table
        /// </summary>
        /// <returns></returns>
        static internal TableDefinition initTableDef()
        {
            // Indexes below refer to these columns by array position, so reordering this array
            // changes which column each index covers. Property must match the backing field name
            // exactly.
            ColumnDefinition[] columnsForTable = new ColumnDefinition[] {
				new ColumnDefinition("mwnodenum", DataType.Integer) {Property = "_mwnodenum", IsPrimary= true, IsIdentity=false, MaxNumKey = 520},
				new ColumnDefinition("parentnodenum", DataType.Integer) {Property = "_parentnodenum", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("mwnodetitle", DataType.Char, 100) {Property = "_mwnodetitle", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("mwnodedescription", DataType.Char, 255) {Property = "_mwnodedescription", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("mwnodeurl", DataType.Varchar, 64000) {Property = "_mwnodeurl", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("seqnum", DataType.Integer) {Property = "_seqnum", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("applicationname", DataType.Char, 50) {Property = "_applicationname", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("mwnodecolor", DataType.Integer) {Property = "_mwnodecolor", IsPrimary= false, IsIdentity=false},
				new ColumnDefinition("mwnodefontcolor", DataType.Integer) {Property = "_mwnodefontcolor", IsPrimary= false, IsIdentity=false},
			};

            // Index 1 is unique on mwnodenum, the primary key, so two nodes can never be saved
            // with the same number.
            IndexDefinition[] indexesForTable = new IndexDefinition[] {
				new IndexDefinition("m2wsitemapnode1",new ColumnDefinition[] {columnsForTable[0]},DbSpace.TwentyFourBlock){IsUnique=true}
				};

            // Table name, columns, indexes, space and type are bound together once;
            // GetTableDefinition returns this same instance every time.
            return new TableDefinition("m2wsitemapnode", columnsForTable, indexesForTable, DbSpace.TwentyFourBlock, typeof(m2wsitemapnode), "dranerel");
        }

        #region Member variables

        /// <summary>
        /// These longs start at zero; for _mwnodenum, zero is what SetMaxnumKey reads as a new
        /// record.
        /// </summary>
        private long _mwnodenum;
        private long _parentnodenum;
        private long _seqnum;
        private long _flags;
        private long _mwnodecolor;
        private long _mwnodefontcolor;
        private static string _tableName;
        /// <summary>
        /// Strings start at the shared default rather than null, so an unset text column holds that
        /// default.
        /// </summary>
        private string _mwnodetitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _mwnodedescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _mwnodeurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _applicationname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        

		/// <summary>
		/// cached copy of the table definition.
		/// </summary>
        [NonSerialized()]
        static private TableDefinition _tableDef = initTableDef();

        #endregion
        #endregion

        #region Constructors
        
        
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public m2wsitemapnode() : base() { }
        
        #endregion

    }
}
