using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data Object class for table: bpmnprocessdoc
    /// </summary>
    [Serializable]
    public sealed class bpmnprocessdoc : Meldanix.Data.DataObject
    {
        #region fields/consts

        private long _processnum;
        private long _versionnum;
        private long _elementnum;
        private long _documentationtype;
        /// <summary>
        /// Non-null default instead of null; the column is varchar(64000), the only variable-length
        /// text column of the two tables.
        /// </summary>
        private string _documentation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// Filled lazily from the class name in TableName; initTableDef spells "bpmnprocessdoc"
        /// separately, so both must change together.
        /// </summary>
        private static String _tableName;

        /// <summary>
        /// (non-serializable) table definition for this object
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        /// <summary>
        /// returns the table definition for this Data Object class
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region constructors

        /// <summary>
        /// Initializes a new instance of the bpmnprocessdoc class.
        /// </summary>
        public bpmnprocessdoc() { }

        #endregion constructors

        #region Public Properties

        /// <summary>
        /// SQL int
        /// </summary>
        public long processnum
        {
            get {return _processnum;} 
            // setFieldIfDifferent is keyed by this string, which must match
            // ColumnNames.PROCESSNUM; the same holds for each setter below.
            set {setFieldIfDifferent(ref _processnum, value, "processnum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long versionnum
        {
            get {return _versionnum;} 
            set {setFieldIfDifferent(ref _versionnum, value, "versionnum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long elementnum
        {
            get {return _elementnum;} 
            set {setFieldIfDifferent(ref _elementnum, value, "elementnum");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long documentationtype
        {
            get {return _documentationtype;} 
            set {setFieldIfDifferent(ref _documentationtype, value, "documentationtype");}
        }
        /// <summary>
        /// SQL varchar(64000)
        /// </summary>
        public string documentation
        {
            get {return _documentation;} 
            set {setFieldIfDifferent(ref _documentation, value, "documentation");}
        }
        /// <summary>
        /// SQL int
        /// </summary>
        public long flags
        {
            get {return _flags;} 
            set {setFieldIfDifferent(ref _flags, value, "flags");}
        }
        /// <summary>
        /// Name of database table: bpmnprocessdoc
        /// </summary>
        public static String TableName
        {
            get { 
                if (_tableName == null)
                {
                    _tableName = typeof(bpmnprocessdoc).Name;
                }
                return _tableName; 
            }
        }

        #endregion

        #region Column Object Reference Class

        /// <summary>
        /// Column object references for table:   bpmnprocessdoc
        /// </summary>
        public static class Columns 
        {
            /// <summary>
            /// SQL:  processnum int
            /// </summary>
            public readonly static IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSNUM, _tableDef);

            /// <summary>
            /// SQL:  versionnum int
            /// </summary>
            public readonly static IntegerColumn VERSIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERSIONNUM, _tableDef);

            /// <summary>
            /// SQL:  elementnum int
            /// </summary>
            public readonly static IntegerColumn ELEMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ELEMENTNUM, _tableDef);

            /// <summary>
            /// SQL:  documentationtype int
            /// </summary>
            public readonly static IntegerColumn DOCUMENTATIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCUMENTATIONTYPE, _tableDef);

            /// <summary>
            /// SQL:  documentation varchar(64000)
            /// </summary>
            public readonly static VarcharColumn DOCUMENTATION = DatabaseColumn.Create<VarcharColumn>(ColumnNames.DOCUMENTATION, _tableDef);

            /// <summary>
            /// SQL:  flags int
            /// </summary>
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// Represents all the columns for this table.
            /// </summary>
            /// <remarks>
            /// Use this for paging through database records in streaming fashion for this table.
            /// </remarks>
            /// <seealso cref="Meldanix.Data.ISequentialData"/>
            /// <seealso cref="Meldanix.Data.IDataService.LoadSequential(Meldanix.Data.DataObject, Meldanix.Data.AllColumns)"/>
            public readonly static AllColumns All = DatabaseColumn.Create(
                    PROCESSNUM,
                    VERSIONNUM,
                    ELEMENTNUM,
                    DOCUMENTATIONTYPE,
                    DOCUMENTATION,
                    FLAGS
            );
        }

        #endregion

        #region Column Name Class

        /// <summary>
        /// Collection of column name strings
        /// </summary>
        public static class ColumnNames 
        {
            ///<summary>column name: processnum</summary>
            public const String PROCESSNUM = "processnum";
            ///<summary>column name: versionnum</summary>
            public const String VERSIONNUM = "versionnum";
            ///<summary>column name: elementnum</summary>
            public const String ELEMENTNUM = "elementnum";
            ///<summary>column name: documentationtype</summary>
            public const String DOCUMENTATIONTYPE = "documentationtype";
            ///<summary>column name: documentation</summary>
            public const String DOCUMENTATION = "documentation";
            ///<summary>column name: flags</summary>
            public const String FLAGS = "flags";
        }

        #endregion

#region Initialization/Mapping Code

        /// <summary>
        /// Initializes the columns and column mappings for this DataObject.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by ref, so loading a row fills them directly without the setters'
            // change tracking.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
                    objectMapper.MapColumn(ref _versionnum, Columns.VERSIONNUM);
                    objectMapper.MapColumn(ref _elementnum, Columns.ELEMENTNUM);
                    objectMapper.MapColumn(ref _documentationtype, Columns.DOCUMENTATIONTYPE);
                    // Uses the varchar column type, unlike the char columns of
                    // bpmnprocessconnector.
                    objectMapper.MapColumn(ref _documentation, Columns.DOCUMENTATION);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// Sets the SYSMAXNUMS maximum number key for this DataObject.
        /// </summary>
        public override void SetMaxnumKey( String dataSourceName )
        {
        }


        /// <summary>
        /// Does this DataObject require non-standard key generation?
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Standard key generation; SetMaxnumKey is empty and every MaxNumKey below is 0.
            get { return false; }
        }

#endregion

#region Table Definition

        /// <summary>
        /// Initialize the table definition for this object
        /// </summary>
        internal static TableDefinition initTableDef() {
            // Size must equal the six column definitions that follow.
            ColumnDefinition[] columns = new ColumnDefinition[6];
            columns[0] = new ColumnDefinition("processnum", DataType.Integer);
            columns[0].Property = "_processnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("versionnum", DataType.Integer);
            columns[1].Property = "_versionnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("elementnum", DataType.Integer);
            columns[2].Property = "_elementnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("documentationtype", DataType.Integer);
            columns[3].Property = "_documentationtype";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // Length 64000 matches the varchar(64000) noted on documentation.
            columns[4] = new ColumnDefinition("documentation", DataType.String, 64000);
            columns[4].Property = "_documentation";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("flags", DataType.Integer);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Index on processnum and versionnum only, so several rows per element or
            // documentation type share one index entry prefix; nothing here makes the pair unique.
            indexes[0] = new IndexDefinition("bpmnprocessdoc1", new ColumnDefinition[] {
                        columns[0],
                        columns[1]}, DbSpace.Primary );
            // Table and index are placed in DbSpace.Primary, not DbSpace.DB as for
            // bpmnprocessconnector.
            return new TableDefinition("bpmnprocessdoc", columns, indexes, DbSpace.Primary, typeof(bpmnprocessdoc), "dranerel");
        }

#endregion
    }
}
