/*
 * Maps one row of the rcmhostpostingpolicy table onto a serializable DataObject with a numeric
 * key, a name, a description and an isactive flag. The static initializer builds a single
 * TableDefinition through initTableDef, and GetTableDefinition, the Columns class and the key
 * index all share it. InitializeColumns links each private field to its column so the data layer
 * can fill the fields and read them back by reference. SetMaxnumKey assigns the key from
 * KeyGenerator only while it is still zero.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
    [Serializable]
    public sealed class rcmhostpostingpolicy : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Primary key; its default of 0 is the value SetMaxnumKey reads as "no key assigned yet".
        /// </summary>
        private Int64 _rcmhostpostpolnum;
        /// <summary>
        /// The string fields start at Default.ONBASE_DEFAULT_STRING, so a new object never holds
        /// null here before a row is loaded.
        /// </summary>
        private String _rcmhostpostpolicyname = Default.ONBASE_DEFAULT_STRING;
        private String _rcmhostpostpolicydesc = Default.ONBASE_DEFAULT_STRING;
        private Int64 _isactive;
        /// <summary>
        /// Filled on first read of TableName and kept for the life of the process.
        /// </summary>
        private static String _tableName;
        #endregion // Private Fields

        /// <summary>
        /// Every instance returns the same static definition, built once when the type is first
        /// used.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #region Public Properties

        public Int64 rcmhostpostpolnum
        {
            get { return _rcmhostpostpolnum; }
            set { setFieldIfDifferent<Int64>(ref _rcmhostpostpolnum, value, nameof(rcmhostpostpolnum)); }
        }

        public String rcmhostpostpolicyname
        {
            get { return _rcmhostpostpolicyname; }
            set { setFieldIfDifferent<String>(ref _rcmhostpostpolicyname, value, nameof(rcmhostpostpolicyname)); }
        }

        public String rcmhostpostpolicydesc
        {
            get { return _rcmhostpostpolicydesc; }
            set { setFieldIfDifferent<String>(ref _rcmhostpostpolicydesc, value, nameof(rcmhostpostpolicydesc)); }
        }

        public Int64 isactive
        {
            get { return _isactive; }
            set { setFieldIfDifferent<Int64>(ref _isactive, value, nameof(isactive)); }
        }

        #endregion // Public Properties

        #region Public Static Properties

        public static String TableName
        {
            get
            {

                // Two threads reading this at the same time may both assign, but they store the
                // same type name, "rcmhostpostingpolicy".
                if (_tableName == null)
                {
                    _tableName = typeof(rcmhostpostingpolicy).Name;
                }
                return _tableName;
            }
        }

        #endregion // Public Static Properties

        #region DataObject Implementation

        /// <summary>
        /// Each field is passed by ref, so the mapper works on this instance's own storage. A field
        /// added to the class but not mapped here is neither loaded nor saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmhostpostpolnum, Columns.RCMHOSTPOSTPOLNUM);
                objectMapper.MapColumn(ref _rcmhostpostpolicyname, Columns.RCMHOSTPOSTPOLICYNAME);
                objectMapper.MapColumn(ref _rcmhostpostpolicydesc, Columns.RCMHOSTPOSTPOLICYDESC);
                objectMapper.MapColumn(ref _isactive, Columns.ISACTIVE);
            });
        }

        /// <summary>
        /// Only a zero key is replaced. A key that is already set, whether loaded or given by the
        /// caller, is kept, so a second call draws no new key.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
            if (this.rcmhostpostpolnum == 0)
                rcmhostpostpolnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementHostPostingPolicyNum);
        }
        #endregion // DataObject Implementation

        #region Class Overrides


        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion // Class Overrides

        #region Columns Class
        /// <summary>
        /// These column objects are built against _tableDef. Reading it makes the outer type's
        /// static initializer run first, so the definition exists before any column is created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMHOSTPOSTPOLNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostpostpolnum", _tableDef);
            public static readonly CharColumn RCMHOSTPOSTPOLICYNAME = DatabaseColumn.Create<CharColumn>("rcmhostpostpolicyname", _tableDef);
            public static readonly CharColumn RCMHOSTPOSTPOLICYDESC = DatabaseColumn.Create<CharColumn>("rcmhostpostpolicydesc", _tableDef);
            public static readonly IntegerColumn ISACTIVE = DatabaseColumn.Create<IntegerColumn>("isactive", _tableDef);
            /// <summary>
            /// Lists all four columns in the same order as columnDefs in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMHOSTPOSTPOLNUM, RCMHOSTPOSTPOLICYNAME, RCMHOSTPOSTPOLICYDESC, ISACTIVE });
        }
        #endregion // Columns Class

        #region ColumnNames Class
        /// <summary>
        /// These strings repeat the names passed to Columns and to initTableDef, so renaming a
        /// column means changing all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const String RCMHOSTPOSTPOLNUM = "rcmhostpostpolnum";
            public const String RCMHOSTPOSTPOLICYNAME = "rcmhostpostpolicyname";
            public const String RCMHOSTPOSTPOLICYDESC = "rcmhostpostpolicydesc";
            public const String ISACTIVE = "isactive";
        }
        #endregion // ColumnNames Class

        #region Constructor
        public rcmhostpostingpolicy()
        {
        }
        #endregion // Constructor

        /// <summary>
        /// Builds the schema once for the static field. Each Property string must match a private
        /// field name exactly, so renaming a field requires changing its string here too.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[4];
            columnDefs[0] = new ColumnDefinition("rcmhostpostpolnum", DataType.INTEGER);
            columnDefs[0].Property = "_rcmhostpostpolnum";
            // The primary key is not an identity column; its value comes from SetMaxnumKey
            // instead.
            columnDefs[0].IsPrimary = true;
            columnDefs[0].IsIdentity = false;
            columnDefs[0].MaxNumKey = 1123;
            // The name is a fixed-length column of 30, and the description below is 50.
            columnDefs[1] = new ColumnDefinition("rcmhostpostpolicyname", DataType.StringFixedLength, 30L);
            columnDefs[1].Property = "_rcmhostpostpolicyname";
            columnDefs[1].IsPrimary = false;
            columnDefs[1].IsIdentity = false;
            columnDefs[1].MaxNumKey = 0;
            columnDefs[2] = new ColumnDefinition("rcmhostpostpolicydesc", DataType.StringFixedLength, 50L);
            columnDefs[2].Property = "_rcmhostpostpolicydesc";
            columnDefs[2].IsPrimary = false;
            columnDefs[2].IsIdentity = false;
            columnDefs[2].MaxNumKey = 0;
            columnDefs[3] = new ColumnDefinition("isactive", DataType.INTEGER);
            columnDefs[3].Property = "_isactive";
            columnDefs[3].IsPrimary = false;
            columnDefs[3].IsIdentity = false;
            columnDefs[3].MaxNumKey = 0;

            IndexDefinition[] indexDefs = new IndexDefinition[1];
            // The only index is unique and covers just the key column, so nothing here stops two
            // rows from sharing a name.
            indexDefs[0] = new IndexDefinition("rcmhostpostingpolicy1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.DataName);
            indexDefs[0].IsUnique = true;

            return new TableDefinition("rcmhostpostingpolicy", columnDefs, indexDefs, DbSpace.DataName, typeof(rcmhostpostingpolicy), "dranerel");
        }

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

    }
}
