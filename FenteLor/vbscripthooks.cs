/*
 * Maps one row of the vbscripthooks table, seven integer columns, onto a serializable DataObject.
 * initTableDef builds the static table definition once, when the type is first used. The nested
 * Columns class builds its column handles from that same definition, and ColumnNames supplies the
 * literal names that both sides share. Property setters send each change through
 * setFieldIfDifferent along with the column name, and InitializeColumns registers a map action
 * that binds each private field by reference to its column. Five of the seven columns form the
 * primary key and none of them is generated, so callers must fill in every key value before
 * saving.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// VBScript hook and key information table
    /// </summary>
    [Serializable()]
    public sealed class vbscripthooks : DataObject
    {
        // Column data fields
        private Int64 _keykeytype;
        /// <summary>
        /// _keykeytype, _keyvalue, _programlocation, _seqnum and _usergroupnum together form the
        /// composite primary key in initTableDef. _vbscriptnum and _unityopernum are ordinary data
        /// columns. All seven start at 0.
        /// </summary>
        private Int64 _keyvalue;
        private Int64 _programlocation;
        /// <summary>
        /// This field has the same column name as the key of vbscripttable, but this definition
        /// declares no link between the two tables.
        /// </summary>
        private Int64 _vbscriptnum;
        private Int64 _seqnum;
        private Int64 _usergroupnum;
        private Int64 _unityopernum;

        #region DataObject Override Methods and Properties
        //**********************************************************************************************************
        // DataObject Overrides
        //**********************************************************************************************************
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Starts null so that the TableName getter knows to fill it on the first read.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Hands the base class the single static definition, so every instance shares one
        /// TableDefinition instead of building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        public static class Columns
        {
            /// <summary>
            /// Reading any member of Columns runs its static initializers. These read _tableDef,
            /// which forces the outer type's static initializer, and with it initTableDef, to run
            /// first, so the handles never see a null definition.
            /// </summary>
            public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYKEYTYPE, _tableDef);
            public static readonly IntegerColumn KEYVALUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYVALUE, _tableDef);
            public static readonly IntegerColumn PROGRAMLOCATION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROGRAMLOCATION, _tableDef);
            public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VBSCRIPTNUM, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            public static readonly IntegerColumn UNITYOPERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYOPERNUM, _tableDef);

            /// <summary>
            /// Static field initializers run in textual order, so All must stay below the seven
            /// handles it lists; if it were moved above them it would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(KEYKEYTYPE, KEYVALUE, PROGRAMLOCATION, VBSCRIPTNUM, SEQNUM, USERGROUPNUM, UNITYOPERNUM);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These strings repeat the literals given to ColumnDefinition in initTableDef. A
            /// rename has to be made in both places, or Columns and the setters would name a column
            /// that the definition does not contain.
            /// </summary>
            public const string KEYKEYTYPE = "keykeytype";
            public const string KEYVALUE = "keyvalue";
            public const string PROGRAMLOCATION = "programlocation";
            public const string VBSCRIPTNUM = "vbscriptnum";
            public const string SEQNUM = "seqnum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string UNITYOPERNUM = "unityopernum";
        }

        public Int64 keykeytype
        {
            get { return _keykeytype; }
            // Each setter passes its backing field by reference together with the column name, so
            // the base-class helper can write the field and record the change under that column.
            set { setFieldIfDifferent(ref _keykeytype, value, ColumnNames.KEYKEYTYPE); }
        }

        public Int64 keyvalue
        {
            get { return _keyvalue; }
            set { setFieldIfDifferent(ref _keyvalue, value, ColumnNames.KEYVALUE); }
        }

        public Int64 programlocation
        {
            get { return _programlocation; }
            set { setFieldIfDifferent(ref _programlocation, value, ColumnNames.PROGRAMLOCATION); }
        }

        public Int64 vbscriptnum
        {
            get { return _vbscriptnum; }
            set { setFieldIfDifferent(ref _vbscriptnum, value, ColumnNames.VBSCRIPTNUM); }
        }

        public Int64 seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
        }

        public Int64 usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); }
        }

        public Int64 unityopernum
        {
            get { return _unityopernum; }
            set { setFieldIfDifferent(ref _unityopernum, value, ColumnNames.UNITYOPERNUM); }
        }

        public static string TableName
        {
            get
            {
                // Filled lazily from the class name, which is the same text as the table name
                // passed to TableDefinition. Two threads racing on first use would both store that
                // same string.
                if (null == _tableName)
                {
                    _tableName = typeof(vbscripthooks).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One MapColumn call per column ties each private field by reference to its handle. A
            // new column needs a line here as well as entries in Columns, ColumnNames and
            // initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
                objectMapper.MapColumn(ref _keyvalue, Columns.KEYVALUE);
                objectMapper.MapColumn(ref _programlocation, Columns.PROGRAMLOCATION);
                objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _unityopernum, Columns.UNITYOPERNUM);
            });
        }

        /// <summary>
        /// Left empty because no column has a nonzero MaxNumKey. All five key values, seqnum
        /// included, must be set by the caller before insert.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        //**********************************************************************************************************
        // End DataObject Overrides
        //**********************************************************************************************************
        #endregion DataObject Override Methods and Properties

        internal static TableDefinition initTableDef()
        {
            // Array order matters, because the index below selects columns by position and the
            // numbered markers record those positions. Every column is Integer with IsIdentity
            // false, so the database assigns none of them.
            var columns = new ColumnDefinition[]
            {
                /*   0 */ new ColumnDefinition("keykeytype", DataType.Integer) { Property = "_keykeytype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                /*   1 */ new ColumnDefinition("keyvalue", DataType.Integer) { Property = "_keyvalue", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                /*   2 */ new ColumnDefinition("programlocation", DataType.Integer) { Property = "_programlocation", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                /*   3 */ new ColumnDefinition("vbscriptnum", DataType.Integer) { Property = "_vbscriptnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                /*   4 */ new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                /*   5 */ new ColumnDefinition("usergroupnum", DataType.Integer) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                /*   6 */ new ColumnDefinition("unityopernum", DataType.Integer) { Property = "_unityopernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // columns[2] is programlocation, so the single index vbscripthooks1 covers that column
            // alone. Inserting or reordering entries above would quietly point it at a different
            // column.
            var indices = new IndexDefinition[]
            {
                /*   0 */ new IndexDefinition("vbscripthooks1", new ColumnDefinition[] { columns[2] }, DbSpace.DRANEREL_DATA),
            };

            // The table name string given here matches what TableName returns, and typeof ties the
            // definition back to this class for the mapper.
            return new TableDefinition("vbscripthooks", columns, indices, DbSpace.DRANEREL_DATA, typeof(vbscripthooks), "dranerel");
        }
    }
}
