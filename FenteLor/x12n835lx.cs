/*
 * Maps the x12n835lx table to an object with seven columns, five integer and two char. As in the
 * x12n835lq class, initTableDef builds the schema once in the static initializer and Columns
 * creates typed handles against it. The properties write through setFieldIfDifferent, and
 * InitializeColumns binds each backing field by reference to its column. Unlike x12n835lq, this
 * table has a primary key, lx835num, backed by a unique index. SetMaxnumKey fills that key from
 * KeyGenerator.GenerateLegacyKey while it is still 0, so a new row gets its key only once
 * SetMaxnumKey is called with a data source name.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    /// <summary>
    /// Represents the <c>x12n835lx</c> database table as an object.
    /// </summary>
    [Serializable()]
    public sealed partial class x12n835lx : DataObject
    {
        #region Columns
        
        /// <summary>
        /// The definition of the table, its columns and its indexes.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Typed handles created by name from _tableDef. Reading _tableDef here runs the outer
        /// static initializer first, and that works only because initTableDef does not refer back
        /// to Columns. All keeps the seven handles in the same order as the column array.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the <c>lx835num</c> column of the <c>x12n835lx</c> table.
            /// </summary>
            public static readonly IntegerColumn LX835NUM = 
                DatabaseColumn.Create<IntegerColumn>("lx835num", _tableDef);
            
            /// <summary>
            /// Represents the <c>batchnum</c> column of the <c>x12n835lx</c> table.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = 
                DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            
            /// <summary>
            /// Represents the <c>st835num</c> column of the <c>x12n835lx</c> table.
            /// </summary>
            public static readonly IntegerColumn ST835NUM = 
                DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            
            /// <summary>
            /// Represents the <c>loopid</c> column of the <c>x12n835lx</c> table.
            /// </summary>
            public static readonly CharColumn LOOPID = 
                DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
            
            /// <summary>
            /// Represents the <c>segposition</c> column of the <c>x12n835lx</c> table.
            /// </summary>
            public static readonly IntegerColumn SEGPOSITION = 
                DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            
            /// <summary>
            /// Represents the <c>setposition</c> column of the <c>x12n835lx</c> table.
            /// </summary>
            public static readonly IntegerColumn SETPOSITION = 
                DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
            
            /// <summary>
            /// Represents the <c>lx01number</c> column of the <c>x12n835lx</c> table.
            /// </summary>
            public static readonly CharColumn LX01NUMBER = 
                DatabaseColumn.Create<CharColumn>("lx01number", _tableDef);
            
            /// <summary>
            /// Represents the full set of <c>x12n835lx</c> table columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                new DatabaseColumn[] {
                        LX835NUM, 
                        BATCHNUM, 
                        ST835NUM, 
                        LOOPID, 
                        SEGPOSITION, 
                        SETPOSITION, 
                        LX01NUMBER});
        }
        
        /// <summary>
        /// Name constants that duplicate the literals used in Columns, the property setters and
        /// initTableDef; all copies must change together.
        /// </summary>
        public static class ColumnNames
        {
            public const string LX835NUM = "lx835num";
            
            public const string BATCHNUM = "batchnum";
            
            public const string ST835NUM = "st835num";
            
            public const string LOOPID = "loopid";
            
            public const string SEGPOSITION = "segposition";
            
            public const string SETPOSITION = "setposition";
            
            public const string LX01NUMBER = "lx01number";
        }
        #endregion
        
        #region Fields
        /// <summary>
        /// Backing fields mapped by reference in InitializeColumns. lx835num starting at 0 is what
        /// SetMaxnumKey treats as having no key yet.
        /// </summary>
        private long _lx835num = 0;
        
        private long _batchnum = 0;
        
        private long _st835num = 0;
        
        private string _loopid = Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _segposition = 0;
        
        private long _setposition = 0;
        
        /// <summary>
        /// lx01number is held as a string even though its name ends in number, because its column
        /// is Char.
        /// </summary>
        private string _lx01number = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        
        #region Properties
        /// <summary>
        /// Returns the table definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition shared by all instances.
            return _tableDef;
        }
        /// <summary>
        /// The key property: its setter also goes through setFieldIfDifferent, so a key generated
        /// in SetMaxnumKey is recorded the same way as a caller's assignment.
        /// </summary>
        public long lx835num
        {
            get
            {
                return this._lx835num;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _lx835num, value, "lx835num");
            }
        }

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

        public string lx01number
        {
            get
            {
                return this._lx01number;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _lx01number, value, "lx01number");
            }
        }
        
        /// <summary>
        /// Returns the name of the object's table.
        /// </summary>
        private static string _tableName = null;
        
        /// <summary>
        /// Cached on first read from the class name, which matches the table name in initTableDef
        /// only because the two are spelled the same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(x12n835lx).Name;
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
            // Each instance registers a lambda bound to its own fields. The seven MapColumn calls
            // follow the column order, with the key first.
            builder.SetMapAction(
                (objectMapper) =>
                    {
                        objectMapper.MapColumn(ref this._lx835num, Columns.LX835NUM);
                        objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                        objectMapper.MapColumn(ref this._st835num, Columns.ST835NUM);
                        objectMapper.MapColumn(ref this._loopid, Columns.LOOPID);
                        objectMapper.MapColumn(ref this._segposition, Columns.SEGPOSITION);
                        objectMapper.MapColumn(ref this._setposition, Columns.SETPOSITION);
                        objectMapper.MapColumn(ref this._lx01number, Columns.LX01NUMBER);
                    });
        }
        
        /// <summary>
        /// Generates the primary key for a new object from the given data source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // 0 is the field's initial value, so only an object with no key yet gets one. A key
            // set by the caller or already generated is kept, and a second call does not replace
            // it. A stored key of 0 would be treated as unassigned.
            if ((this.lx835num == 0))
            {
                // Takes the key from the legacy generator under LegacyKeys.LS835Num for the named
                // data source, and assigns it through the property rather than the field.
                this.lx835num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LS835Num);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Always false, for every instance.
                return false;
            }
        }
        
        /// <summary>
        /// Initializes the schema.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Creates column definitions for the table.
            ColumnDefinition lx835num_column = new ColumnDefinition("lx835num", DataType.Integer);
            // Property names the backing field that InitializeColumns maps for this column.
            lx835num_column.Property = "_lx835num";
            lx835num_column.IsPrimary = true;
            lx835num_column.IsIdentity = false;
            // Only this column is primary and has a nonzero MaxNumKey; the other six keep
            // IsPrimary false and MaxNumKey 0.
            lx835num_column.MaxNumKey = 1005;
            ColumnDefinition batchnum_column = new ColumnDefinition("batchnum", DataType.Integer);
            batchnum_column.Property = "_batchnum";
            batchnum_column.IsPrimary = false;
            batchnum_column.IsIdentity = false;
            batchnum_column.MaxNumKey = 0;
            ColumnDefinition st835num_column = new ColumnDefinition("st835num", DataType.Integer);
            st835num_column.Property = "_st835num";
            st835num_column.IsPrimary = false;
            st835num_column.IsIdentity = false;
            st835num_column.MaxNumKey = 0;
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
            // Char lengths here are 5 for loopid and 6 for lx01number. The properties do not check
            // values against them.
            ColumnDefinition lx01number_column = new ColumnDefinition("lx01number", DataType.Char, 6);
            lx01number_column.Property = "_lx01number";
            lx01number_column.IsPrimary = false;
            lx01number_column.IsIdentity = false;
            lx01number_column.MaxNumKey = 0;
            // The size of 7 must equal the number of column definitions, and the slot order
            // matches Columns.All and the MapColumn calls.
            ColumnDefinition[] columns = new ColumnDefinition[7];
            columns[0] = lx835num_column;
            columns[1] = batchnum_column;
            columns[2] = st835num_column;
            columns[3] = loopid_column;
            columns[4] = segposition_column;
            columns[5] = setposition_column;
            columns[6] = lx01number_column;
            // Creates index definitions for the table.
            IndexDefinition[] indexes = new IndexDefinition[3];
            // The first index covers the primary key column alone.
            IndexDefinition x12n835lx1_index = new IndexDefinition("x12n835lx1", new ColumnDefinition[] {
                        lx835num_column}, DbSpace.IndexDbSpace);
            // Makes the key index unique, so two rows cannot share an lx835num. The st835num and
            // batchnum indexes below leave IsUnique unset.
            x12n835lx1_index.IsUnique = true;
            indexes[0] = x12n835lx1_index;
            // Single-column indexes on st835num and batchnum, both in the index space, the same
            // columns x12n835lq also indexes.
            IndexDefinition x12n835lx2_index = new IndexDefinition("x12n835lx2", new ColumnDefinition[] {
                        st835num_column}, DbSpace.IndexDbSpace);
            indexes[1] = x12n835lx2_index;
            IndexDefinition x12n835lx3_index = new IndexDefinition("x12n835lx3", new ColumnDefinition[] {
                        batchnum_column}, DbSpace.IndexDbSpace);
            indexes[2] = x12n835lx3_index;
            // Creates table definition for the table.
            // The owner is "dranerel", with separate database spaces for data and indexes.
            return new TableDefinition("x12n835lx", columns, indexes, DbSpace.DataDbSpace,
                    typeof(FenteLor.x12n835lx), "dranerel");
        }
    }
}
