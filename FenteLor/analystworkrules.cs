//
//    Table Name:     analystworkrules
//
//    Comments:       This table stores the analyst workrule name, sort type, and display sequence.
//
//    Dependencies:	  Meldanix.Data.DataObject
//

namespace FenteLor
{
    using System;
    using Meldanix.Data;

    //=============================================
    // analystworkrules DataObject definition
    //=============================================
    [Serializable]
    public sealed class analystworkrules : DataObject
    {
        //
        // internal members
        //
        private long _anlystwkrulenum;
        /// <summary>
        /// Every key field below is a 64-bit long that starts at zero, and a zero primary key is
        /// what SetMaxnumKey treats as "no key assigned yet".
        /// </summary>
        private long _usernum;
        /// <summary>
        /// The name starts at the shared default string rather than null, so an object that was
        /// never loaded from a row still holds that default.
        /// </summary>
        private string _anlystwkrulename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _workruletype;
        private long _dptnum;
        private long _sorttype;
        private long _seqnum;
        private long _facilitynum;
        private long _admittypenum;
        private long _isdefault;
        /// <summary>
        /// Cache for TableName. It stays null until the property is first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// The table definition is built once by initTableDef when the type is initialized. The
        /// nested Columns class reads this field, so the definition must exist before any column
        /// object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the same static definition, so all objects of this type share one
        /// metadata object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        //-----------------
        // database columns
        //-----------------

        //analystworkrules.anlystwkrulenum
        public long anlystwkrulenum
        {
            get { return _anlystwkrulenum; }
            // Each setter hands the backing field by reference, along with its column-name string,
            // to the base helper instead of assigning it directly. The string must match the
            // matching ColumnNames constant.
            set { base.setFieldIfDifferent(ref _anlystwkrulenum, value, "anlystwkrulenum"); }
        }

        //analystworkrules.usernum
        public long usernum
        {
            get { return _usernum; }
            set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        //analystworkrules.anlystwkrulename
        public string anlystwkrulename
        {
            get { return _anlystwkrulename; }
            set { base.setFieldIfDifferent(ref _anlystwkrulename, value, "anlystwkrulename"); }
        }

        //analystworkrules.workruletype
        public long workruletype
        {
            get { return _workruletype; }
            set { base.setFieldIfDifferent(ref _workruletype, value, "workruletype"); }
        }

        //analystworkrules.dptnum
        public long dptnum
        {
            get { return _dptnum; }
            set { base.setFieldIfDifferent(ref _dptnum, value, "dptnum"); }
        }

        //analystworkrules.sorttype
        public long sorttype
        {
            get { return _sorttype; }
            set { base.setFieldIfDifferent(ref _sorttype, value, "sorttype"); }
        }

        //analystworkrules.seqnum
        public long seqnum
        {
            get { return _seqnum; }
            set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        //analystworkrules.facilitynum
        public long facilitynum
        {
            get { return _facilitynum; }
            set { base.setFieldIfDifferent(ref _facilitynum, value, "facilitynum"); }
        }

        //analystworkrules.admittypenum
        public long admittypenum
        {
            get { return _admittypenum; }
            set { base.setFieldIfDifferent(ref _admittypenum, value, "admittypenum"); }
        }

        //analystworkrules.isdefault
        public long isdefault
        {
            get { return _isdefault; }
            set { base.setFieldIfDifferent(ref _isdefault, value, "isdefault"); }
        }

        /// <summary>
        /// Accessor for the constant table name.
        /// Can be used for UpdateAll or DeleteAll type methods.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name comes from the class's own type name, so it yields "analystworkrules",
                // the same text initTableDef passes as the table name. Renaming the class would
                // change this value but not the definition.
                if (_tableName == null)
                {
                    _tableName = typeof(analystworkrules).Name;
                }
                return _tableName;
            }
        }

        #region --- Column Class ---
        /// <summary>
        /// Each column object is created from its ColumnNames constant and the shared _tableDef,
        /// which ties the column to this table's metadata.
        /// </summary>
        public static class Columns
        {
            #region --- Column Constant Definitions ---
            public static readonly IntegerColumn ANLYSTWKRULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ANLYSTWKRULENUM, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly CharColumn ANLYSTWKRULENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ANLYSTWKRULENAME, _tableDef);
            public static readonly IntegerColumn WORKRULETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WORKRULETYPE, _tableDef);
            public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DPTNUM, _tableDef);
            public static readonly IntegerColumn SORTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SORTTYPE, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);
            public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ADMITTYPENUM, _tableDef);
            public static readonly IntegerColumn ISDEFAULT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISDEFAULT, _tableDef);
            /// <summary>
            /// All lists the ten columns in the same order as the cols array in initTableDef. A
            /// column added to the table needs an entry here, in ColumnNames, and in the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                ANLYSTWKRULENUM,
                USERNUM,
                ANLYSTWKRULENAME,
                WORKRULETYPE,
                DPTNUM,
                SORTTYPE,
                SEQNUM,
                FACILITYNUM,
                ADMITTYPENUM,
                ISDEFAULT });
            #endregion --- Column Constant Definitions ---
        }

        public static class ColumnNames
        {
            #region --- Column Names Constant Definitions ---
            /// <summary>
            /// These strings must match the column names given in initTableDef and in the property
            /// setters, because they are the only link between them.
            /// </summary>
            public const string ANLYSTWKRULENUM = "anlystwkrulenum";
            public const string USERNUM = "usernum";
            public const string ANLYSTWKRULENAME = "anlystwkrulename";
            public const string WORKRULETYPE = "workruletype";
            public const string DPTNUM = "dptnum";
            public const string SORTTYPE = "sorttype";
            public const string SEQNUM = "seqnum";
            public const string FACILITYNUM = "facilitynum";
            public const string ADMITTYPENUM = "admittypenum";
            public const string ISDEFAULT = "isdefault";
            #endregion --- Column Names Constant Definitions ---
        }
        #endregion --- Column Class ---

        /// <summary>
        /// The registered lambda maps each private field by reference to its column. The mapper is
        /// given the fields rather than the properties, so it can read and write them without the
        /// property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
             {
                 objectMapper.MapColumn(ref _anlystwkrulenum, Columns.ANLYSTWKRULENUM);
                 objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                 objectMapper.MapColumn(ref _anlystwkrulename, Columns.ANLYSTWKRULENAME);
                 objectMapper.MapColumn(ref _workruletype, Columns.WORKRULETYPE);
                 objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);
                 objectMapper.MapColumn(ref _sorttype, Columns.SORTTYPE);
                 objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                 objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
                 objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
                 objectMapper.MapColumn(ref _isdefault, Columns.ISDEFAULT);
             });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is generated only while the key is still zero, so an existing key is never
            // replaced. For example, a new object with anlystwkrulenum 0 gets a key from
            // KeyGenerator for the given data source, while an object already holding 42 keeps 42.
            if(anlystwkrulenum == 0)
            {
                // The assignment goes through the property setter, so the new key passes through
                // the same base helper as any other change.
                anlystwkrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AnlystWkRuleNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // The constant false is returned for every instance and data source.
                return false;
            }
        }

        #region --- Table definition method and its helper methods ---

        /// <summary>
        /// Internal method used to load the database metadata.
        /// </summary>
        /// <returns>TableDefinition of the analystworkrule table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The position of each entry matters, because the index below picks columns by array
            // position. Each Property string names a private field of this class, so renaming a
            // field means changing the string here too. Only anlystwkrulenum is marked primary,
            // none are identity columns, the name is a CHAR of length 20, and only the key column
            // carries a nonzero MaxNumKey.
            ColumnDefinition[] cols =
            {
            new ColumnDefinition("anlystwkrulenum", DataType.LONG) { Property = "_anlystwkrulenum",  IsPrimary = true,IsIdentity = false,  MaxNumKey=191},
            new ColumnDefinition("usernum", DataType.LONG) { Property = "_usernum",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},
            new ColumnDefinition("anlystwkrulename", DataType.CHAR, 20) { Property = "_anlystwkrulename",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},
            new ColumnDefinition("workruletype", DataType.LONG) { Property = "_workruletype",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},
            new ColumnDefinition("dptnum", DataType.LONG) { Property = "_dptnum",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},
            new ColumnDefinition("sorttype", DataType.LONG) { Property = "_sorttype",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},
            new ColumnDefinition("seqnum", DataType.LONG) { Property = "_seqnum",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},
            new ColumnDefinition("facilitynum", DataType.LONG) { Property = "_facilitynum",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},
            new ColumnDefinition("admittypenum", DataType.LONG) { Property = "_admittypenum",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},
            new ColumnDefinition("isdefault", DataType.LONG) { Property = "_isdefault",  IsPrimary = false,IsIdentity = false,  MaxNumKey=0},};

            // The single index analystworkrules1 covers cols[1] and cols[6], which are usernum and
            // seqnum in that order. Reordering the cols array would silently change which columns
            // it covers.
            IndexDefinition[] idxs =
            {
            new IndexDefinition("analystworkrules1", new[] { cols[1], cols[6] }, DbSpace.Default),};

            // The definition joins the table name, the columns, the index, the default space and
            // this class's type. The table name here must stay in step with TableName and the
            // column names.
            return new TableDefinition("analystworkrules", cols, idxs, DbSpace.Default, typeof(analystworkrules), "dranerel");
        }

        #endregion
    }
}
