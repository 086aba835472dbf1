/*
 * Maps the x12n835lq table to an object with eight columns, five integer and three fixed-width
 * char. The static initializer builds the schema once through initTableDef, and the nested Columns
 * class then creates typed column handles against that same definition. Each instance keeps one
 * private field per column. The properties read those fields and send writes through the base
 * class's setFieldIfDifferent, while InitializeColumns registers a map action that binds each
 * field by reference to its column. No column is marked primary and SetMaxnumKey assigns nothing,
 * so every value comes from callers or from the mapper.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    /// <summary>
    /// Represents the <c>x12n835lq</c> database table as an object.
    /// </summary>
    [Serializable()]
    public sealed partial class x12n835lq : DataObject
    {
        #region Columns
        
        /// <summary>
        /// The definition of the table, its columns and its indexes.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Typed column handles, each created by name from _tableDef. The first use of Columns
        /// reads _tableDef, which runs the outer class's static initializer first, so the
        /// definition is ready. This holds only while initTableDef never touches Columns: a
        /// reference back would make these handles read _tableDef while it is still null. All lists
        /// the eight handles in the same order as the column array in initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the <c>batchnum</c> column of the <c>x12n835lq</c> table.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = 
                DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            
            /// <summary>
            /// Represents the <c>st835num</c> column of the <c>x12n835lq</c> table.
            /// </summary>
            public static readonly IntegerColumn ST835NUM = 
                DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            
            /// <summary>
            /// Represents the <c>svc835num</c> column of the <c>x12n835lq</c> table.
            /// </summary>
            public static readonly IntegerColumn SVC835NUM = 
                DatabaseColumn.Create<IntegerColumn>("svc835num", _tableDef);
            
            /// <summary>
            /// Represents the <c>loopid</c> column of the <c>x12n835lq</c> table.
            /// </summary>
            public static readonly CharColumn LOOPID = 
                DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
            
            /// <summary>
            /// Represents the <c>segposition</c> column of the <c>x12n835lq</c> table.
            /// </summary>
            public static readonly IntegerColumn SEGPOSITION = 
                DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            
            /// <summary>
            /// Represents the <c>setposition</c> column of the <c>x12n835lq</c> table.
            /// </summary>
            public static readonly IntegerColumn SETPOSITION = 
                DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
            
            /// <summary>
            /// Represents the <c>lq01codelist</c> column of the <c>x12n835lq</c> table.
            /// </summary>
            public static readonly CharColumn LQ01CODELIST = 
                DatabaseColumn.Create<CharColumn>("lq01codelist", _tableDef);
            
            /// <summary>
            /// Represents the <c>lq02code</c> column of the <c>x12n835lq</c> table.
            /// </summary>
            public static readonly CharColumn LQ02CODE = 
                DatabaseColumn.Create<CharColumn>("lq02code", _tableDef);
            
            /// <summary>
            /// Represents the full set of <c>x12n835lq</c> table columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                        BATCHNUM, 
                        ST835NUM, 
                        SVC835NUM, 
                        LOOPID, 
                        SEGPOSITION, 
                        SETPOSITION, 
                        LQ01CODELIST, 
                        LQ02CODE});
        }
        
        /// <summary>
        /// Plain string constants for the same column names. The same literals also appear in
        /// Columns, in the property setters and in initTableDef, so renaming a column means
        /// changing every copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string BATCHNUM = "batchnum";
            
            public const string ST835NUM = "st835num";
            
            public const string SVC835NUM = "svc835num";
            
            public const string LOOPID = "loopid";
            
            public const string SEGPOSITION = "segposition";
            
            public const string SETPOSITION = "setposition";
            
            public const string LQ01CODELIST = "lq01codelist";
            
            public const string LQ02CODE = "lq02code";
        }
        #endregion
        
        #region Fields
        /// <summary>
        /// Backing fields, one per column. InitializeColumns passes each one by reference, so the
        /// mapper can read and write them directly instead of going through the properties. Numeric
        /// columns start at 0.
        /// </summary>
        private long _batchnum = 0;
        
        private long _st835num = 0;
        
        private long _svc835num = 0;
        
        /// <summary>
        /// String columns start from the shared default string in Common.Default rather than from a
        /// literal.
        /// </summary>
        private string _loopid = Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _segposition = 0;
        
        private long _setposition = 0;
        
        private string _lq01codelist = Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _lq02code = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        
        #region Properties
        /// <summary>
        /// Returns the table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition shared by every instance of this class.
            return _tableDef;
        }
        /// <summary>
        /// Each property below returns its backing field directly and hands writes to the base
        /// class with the column name, so the base class knows which column a change belongs to.
        /// </summary>
        public long batchnum
        {
            get
            {
                return this._batchnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _batchnum, value, "batchnum");
            }
        }

        public long st835num
        {
            get
            {
                return this._st835num;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _st835num, value, "st835num");
            }
        }

        public long svc835num
        {
            get
            {
                return this._svc835num;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _svc835num, value, "svc835num");
            }
        }

        public string loopid
        {
            get
            {
                return this._loopid;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _loopid, value, "loopid");
            }
        }

        public long segposition
        {
            get
            {
                return this._segposition;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _segposition, value, "segposition");
            }
        }

        public long setposition
        {
            get
            {
                return this._setposition;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _setposition, value, "setposition");
            }
        }

        public string lq01codelist
        {
            get
            {
                return this._lq01codelist;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _lq01codelist, value, "lq01codelist");
            }
        }

        public string lq02code
        {
            get
            {
                return this._lq02code;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _lq02code, value, "lq02code");
            }
        }
        
        /// <summary>
        /// Returns the name of the object's table.
        /// </summary>
        private static string _tableName = null;
        
        /// <summary>
        /// Computed from the class name on first read and then cached. It equals the table name
        /// given to TableDefinition only because the class and the table share the name x12n835lq,
        /// so renaming the class would change this value but not the schema.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Two threads reading at the same moment may both enter here, but both store the
                // same string.
                if ((_tableName == null))
                {
                    _tableName = typeof(x12n835lq).Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        /// <summary>
        /// Initializes columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each object's map action is bound to its own
            // fields. The eight MapColumn calls follow the order of Columns.All and of the column
            // array.
            builder.SetMapAction(
                (objectMapper) =>
                    {
                        // Passing the field by ref lets the mapper write it without going through
                        // setFieldIfDifferent, unlike assignments made through the properties.
                        objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                        objectMapper.MapColumn(ref this._st835num, Columns.ST835NUM);
                        objectMapper.MapColumn(ref this._svc835num, Columns.SVC835NUM);
                        objectMapper.MapColumn(ref this._loopid, Columns.LOOPID);
                        objectMapper.MapColumn(ref this._segposition, Columns.SEGPOSITION);
                        objectMapper.MapColumn(ref this._setposition, Columns.SETPOSITION);
                        objectMapper.MapColumn(ref this._lq01codelist, Columns.LQ01CODELIST);
                        objectMapper.MapColumn(ref this._lq02code, Columns.LQ02CODE);
                    });
        }
        
        /// <summary>
        /// No column in initTableDef is primary and every MaxNumKey is 0, so this override assigns
        /// no key, whatever data source name it is given.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Always false, for every instance and data source.
                return false;
            }
        }
        
        /// <summary>
        /// Initializes the schema.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Creates column definitions for the table.
            ColumnDefinition batchnum_column = new ColumnDefinition("batchnum", DataType.Integer);
            // Property holds the name of the private backing field, the same field mapped in
            // InitializeColumns. The settings IsPrimary false, IsIdentity false and MaxNumKey 0
            // repeat for all eight columns.
            batchnum_column.Property = "_batchnum";
            batchnum_column.IsPrimary = false;
            batchnum_column.IsIdentity = false;
            batchnum_column.MaxNumKey = 0;
            ColumnDefinition st835num_column = new ColumnDefinition("st835num", DataType.Integer);
            st835num_column.Property = "_st835num";
            st835num_column.IsPrimary = false;
            st835num_column.IsIdentity = false;
            st835num_column.MaxNumKey = 0;
            ColumnDefinition svc835num_column = new ColumnDefinition("svc835num", DataType.Integer);
            svc835num_column.Property = "_svc835num";
            svc835num_column.IsPrimary = false;
            svc835num_column.IsIdentity = false;
            svc835num_column.MaxNumKey = 0;
            // Char columns carry a length: loopid is 5, lq01codelist is 3 and lq02code is 30. The
            // properties in this class do not check values against these lengths.
            ColumnDefinition loopid_column = new ColumnDefinition("loopid", DataType.Char, 5);
            loopid_column.Property = "_loopid";
            loopid_column.IsPrimary = false;
            loopid_column.IsIdentity = false;
            loopid_column.MaxNumKey = 0;
            ColumnDefinition segposition_column = new ColumnDefinition("segposition", DataType.Integer);
            segposition_column.Property = "_segposition";
            segposition_column.IsPrimary = false;
            segposition_column.IsIdentity = false;
            segposition_column.MaxNumKey = 0;
            ColumnDefinition setposition_column = new ColumnDefinition("setposition", DataType.Integer);
            setposition_column.Property = "_setposition";
            setposition_column.IsPrimary = false;
            setposition_column.IsIdentity = false;
            setposition_column.MaxNumKey = 0;
            ColumnDefinition lq01codelist_column = new ColumnDefinition("lq01codelist", DataType.Char, 3);
            lq01codelist_column.Property = "_lq01codelist";
            lq01codelist_column.IsPrimary = false;
            lq01codelist_column.IsIdentity = false;
            lq01codelist_column.MaxNumKey = 0;
            ColumnDefinition lq02code_column = new ColumnDefinition("lq02code", DataType.Char, 30);
            lq02code_column.Property = "_lq02code";
            lq02code_column.IsPrimary = false;
            lq02code_column.IsIdentity = false;
            lq02code_column.MaxNumKey = 0;
            // The array size of 8 must match the number of column definitions. Adding a column
            // means growing it, and also adding a field, a property, a Columns handle, a
            // ColumnNames constant and a MapColumn call.
            ColumnDefinition[] columns = new ColumnDefinition[8];
            columns[0] = batchnum_column;
            columns[1] = st835num_column;
            columns[2] = svc835num_column;
            columns[3] = loopid_column;
            columns[4] = segposition_column;
            columns[5] = setposition_column;
            columns[6] = lq01codelist_column;
            columns[7] = lq02code_column;
            // Creates index definitions for the table.
            IndexDefinition[] indexes = new IndexDefinition[3];
            // Three single-column indexes, on st835num, svc835num and batchnum, all placed in the
            // index space. None of them sets IsUnique, so none of these columns is declared unique
            // here.
            IndexDefinition x12n835lq1_index = new IndexDefinition("x12n835lq1", new ColumnDefinition[] {
                        st835num_column}, DbSpace.IndexDbSpace);
            indexes[0] = x12n835lq1_index;
            IndexDefinition x12n835lq2_index = new IndexDefinition("x12n835lq2", new ColumnDefinition[] {
                        svc835num_column}, DbSpace.IndexDbSpace);
            indexes[1] = x12n835lq2_index;
            IndexDefinition x12n835lq3_index = new IndexDefinition("x12n835lq3", new ColumnDefinition[] {
                        batchnum_column}, DbSpace.IndexDbSpace);
            indexes[2] = x12n835lq3_index;
            // Creates table definition for the table.
            // The owner is given as "dranerel", and the data and its indexes go in separate database
            // spaces.
            return new TableDefinition("x12n835lq", columns, indexes, DbSpace.DataDbSpace,
                    typeof(FenteLor.x12n835lq), "dranerel");
        }
    }
}
