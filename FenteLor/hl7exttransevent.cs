/*
 * Maps one row of the hl7exttransevent table onto a serializable DataObject, with twelve columns
 * and exttxeventnum as the primary key. initTableDef builds the static definition when the type
 * initializes, and the nested Columns objects are created against it. Properties write through
 * setFieldIfDifferent, and InitializeColumns gives the mapper refs to the same backing fields.
 * Unlike the other two tables, this one takes its key from a legacy counter: SetMaxnumKey draws
 * the next ExtTxEventNum value while the key is still zero. The MaxNumKey on column 0 names the
 * same counter.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class hl7exttransevent : DataObject
    {
        #region definition

        #region Column name constants
        /// <summary>
        /// Reading any column here first runs the outer static initializer, so _tableDef is built
        /// before DatabaseColumn.Create receives it.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EXTTXEVENTNUM = DatabaseColumn.Create<IntegerColumn>("exttxeventnum", _tableDef);
            public static readonly CharColumn HL7EXTERNALDOCID = DatabaseColumn.Create<CharColumn>("hl7externaldocid", _tableDef);
            public static readonly IntegerColumn PHYSUSERNUM = DatabaseColumn.Create<IntegerColumn>("physusernum", _tableDef);
            public static readonly IntegerColumn SIGNPHYSNUMBER = DatabaseColumn.Create<IntegerColumn>("signphysnumber", _tableDef);
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly DateTimeColumn PROCEDUREDATE = DatabaseColumn.Create<DateTimeColumn>("proceduredate", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn PROCESSINGSTATE = DatabaseColumn.Create<IntegerColumn>("processingstate", _tableDef);
            public static readonly IntegerColumn PROCESSTYPE = DatabaseColumn.Create<IntegerColumn>("processtype", _tableDef);
            public static readonly IntegerColumn DFCYTYPE = DatabaseColumn.Create<IntegerColumn>("dfcytype", _tableDef);
            /// <summary>
            /// All keeps the twelve columns in the order of the definition array and the map
            /// action; the indexes in initTableDef pick columns by that position, for example
            /// columns[4] is chtnum and columns[10] is processtype.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTTXEVENTNUM, HL7EXTERNALDOCID, PHYSUSERNUM, SIGNPHYSNUMBER, CHTNUM, PROCEDUREDATE, STATUS, ITEMNUM, ITEMTYPENUM, PROCESSINGSTATE, PROCESSTYPE, DFCYTYPE });
        }
        /// <summary>
        /// Constant copies of the column names; each must match the string given to its column
        /// object and its ColumnDefinition.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTTXEVENTNUM = "exttxeventnum";
            public const string HL7EXTERNALDOCID = "hl7externaldocid";
            public const string PHYSUSERNUM = "physusernum";
            public const string SIGNPHYSNUMBER = "signphysnumber";
            public const string CHTNUM = "chtnum";
            public const string PROCEDUREDATE = "proceduredate";
            public const string STATUS = "status";
            public const string ITEMNUM = "itemnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string PROCESSINGSTATE = "processingstate";
            public const string PROCESSTYPE = "processtype";
            public const string DFCYTYPE = "dfcytype";
        }
        #endregion

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Zero means no key has been assigned yet, and SetMaxnumKey tests for exactly that value.
        /// </summary>
        private long _exttxeventnum;
        /// <summary>
        /// Text and date fields start at the Common.Default constants, and every long field starts
        /// at zero.
        /// </summary>
        private String _hl7externaldocid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _physusernum;
        private long _signphysnumber;
        private long _chtnum;
        private DateTime _proceduredate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _status;
        private long _itemnum;
        private long _itemtypenum;
        private long _processingstate;
        private long _processtype;
        private long _dfcytype;

        #region Contructors
        public hl7exttransevent()
        { }
        #endregion

        #region Public Access

        #region Type specifc access
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long exttxeventnum
        {
            get { return _exttxeventnum; }
            // A nonzero key assigned here before SetMaxnumKey runs keeps that method from drawing
            // a counter value.
            set { base.setFieldIfDifferent(ref _exttxeventnum, value, "exttxeventnum"); }
        }
        public String hl7externaldocid
        {
            get { return _hl7externaldocid; }
            set { base.setFieldIfDifferent(ref _hl7externaldocid, value, "hl7externaldocid"); }
        }
        public long physusernum
        {
            get { return _physusernum; }
            set { base.setFieldIfDifferent(ref _physusernum, value, "physusernum"); }
        }
        public long signphysnumber
        {
            get { return _signphysnumber; }
            set { base.setFieldIfDifferent(ref _signphysnumber, value, "signphysnumber"); }
        }
        public long chtnum
        {
            get { return _chtnum; }
            set { base.setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
        }
        public DateTime proceduredate
        {
            get { return _proceduredate; }
            set { base.setFieldIfDifferent(ref _proceduredate, value, "proceduredate"); }
        }
        public long status
        {
            get { return _status; }
            set { base.setFieldIfDifferent(ref _status, value, "status"); }
        }
        public long itemnum
        {
            get { return _itemnum; }
            set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }
        public long processingstate
        {
            get { return _processingstate; }
            set { base.setFieldIfDifferent(ref _processingstate, value, "processingstate"); }
        }
        public long processtype
        {
            get { return _processtype; }
            set { base.setFieldIfDifferent(ref _processtype, value, "processtype"); }
        }
        public long dfcytype
        {
            get { return _dfcytype; }
            set { base.setFieldIfDifferent(ref _dfcytype, value, "dfcytype"); }
        }
        #region TableName
        private static String _tableName;
        /// <summary>
        /// Cached on the first read; the class name equals the table name string given to
        /// TableDefinition.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(hl7exttransevent).Name;
                return _tableName;
            }
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref in column order, so values the mapper assigns go
            // straight into the fields and bypass the property setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _exttxeventnum, Columns.EXTTXEVENTNUM);
                objectMapper.MapColumn(ref _hl7externaldocid, Columns.HL7EXTERNALDOCID);
                objectMapper.MapColumn(ref _physusernum, Columns.PHYSUSERNUM);
                objectMapper.MapColumn(ref _signphysnumber, Columns.SIGNPHYSNUMBER);
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _proceduredate, Columns.PROCEDUREDATE);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _processingstate, Columns.PROCESSINGSTATE);
                objectMapper.MapColumn(ref _processtype, Columns.PROCESSTYPE);
                objectMapper.MapColumn(ref _dfcytype, Columns.DFCYTYPE);
            });
        }
        #endregion

        /// <summary>
        /// Fills only an unset key: for an object loaded with exttxeventnum 57, or one keyed by an
        /// earlier call, the value is left alone, so a second call draws no second counter value
        /// unless the generator itself returned zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (exttxeventnum == 0)
            {
                // Takes the next value of the ExtTxEventNum counter in the given data source. This
                // must agree with the MaxNumKey declared on column 0.
                // Goes through the property setter so that the new key is marked as changed and
                // gets written.
                exttxeventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExtTxEventNum);
            }
        }

        /// <summary>
        /// Returns false, as in the other two tables; the counter-based key for this table still
        /// comes from SetMaxnumKey.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        { get { return false; } }

        #region Initialization
        /// <summary>
        /// Builds the twelve-column description; only column 0 is marked primary and carries a
        /// nonzero MaxNumKey, the same counter id that SetMaxnumKey passes to GenerateLegacyKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[12];
            // Primary but not identity, so the value comes from the object itself, either the
            // counter in SetMaxnumKey or a number the caller set.
            columns[0] = new ColumnDefinition("exttxeventnum", DataType.Integer)
            {
                Property = "_exttxeventnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = (long)LegacyKeys.ExtTxEventNum
            };
            // hl7externaldocid is sized at 63 characters; its setter passes longer strings through
            // unchanged.
            columns[1] = new ColumnDefinition("hl7externaldocid", DataType.Char, 63L)
            {
                Property = "_hl7externaldocid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[2] = new ColumnDefinition("physusernum", DataType.Integer)
            {
                Property = "_physusernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[3] = new ColumnDefinition("signphysnumber", DataType.Integer)
            {
                Property = "_signphysnumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[4] = new ColumnDefinition("chtnum", DataType.Integer)
            {
                Property = "_chtnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[5] = new ColumnDefinition("proceduredate", DataType.DateTime)
            {
                Property = "_proceduredate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[6] = new ColumnDefinition("status", DataType.Integer)
            {
                Property = "_status",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[7] = new ColumnDefinition("itemnum", DataType.Integer)
            {
                Property = "_itemnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[8] = new ColumnDefinition("itemtypenum", DataType.Integer)
            {
                Property = "_itemtypenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[9] = new ColumnDefinition("processingstate", DataType.Integer)
            {
                Property = "_processingstate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[10] = new ColumnDefinition("processtype", DataType.Integer)
            {
                Property = "_processtype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[11] = new ColumnDefinition("dfcytype", DataType.Integer)
            {
                Property = "_dfcytype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

        
            // Four indexes, all in INDEX3: a unique one on the key, one on hl7externaldocid, one
            // on chtnum then processtype, and one on itemnum then processingstate; only the first
            // sets IsUnique.
            IndexDefinition[] indexes = new IndexDefinition[4];
            indexes[0] = new IndexDefinition("hl7exttransevent1",
            new ColumnDefinition[] { 
            columns[0] }, DbSpace.INDEX3) { IsUnique = true   };
            indexes[1] = new IndexDefinition("hl7exttransevent3",
            new ColumnDefinition[] { 
            columns[1] }, DbSpace.INDEX3);
            // Positions decide coverage: columns[4] and columns[10] resolve to chtnum and
            // processtype, so reordering the column array silently changes what this index covers.
            indexes[2] = new IndexDefinition("hl7exttransevent4",
            new ColumnDefinition[] { 
            columns[4],columns[10] }, DbSpace.INDEX3);
            // columns[7] and columns[9] are itemnum and processingstate, in that order within the
            // index.
            indexes[3] = new IndexDefinition("hl7exttransevent5",
            new ColumnDefinition[] { 
            columns[7],columns[9] }, DbSpace.INDEX3);

            // Both the table and its indexes are placed in the INDEX3 space, unlike the DRANEREL space
            // used by the other tables here.
            return new TableDefinition("hl7exttransevent", columns, indexes,
            DbSpace.INDEX3, typeof(hl7exttransevent), "dranerel");
        }
        #endregion
        #endregion
        #endregion
    }
}
