/*
 * Maps rows of the gidiagxcptproc table, four integer columns, to an object whose property setters
 * route writes through setFieldIfDifferent. It follows the same layout as the neighbouring data
 * objects: a static TableDefinition from initTableDef, column objects bound to it, and a mapping
 * delegate registered in InitializeColumns. No column is marked primary, and SetMaxnumKey does
 * nothing, so this type supplies no key of its own.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class gidiagxcptproc : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Backing fields that the mapping delegate binds by reference; gireportnum is the only one
        /// covered by an index.
        /// </summary>
        private long  _gireportnum;
        private long  _diagnum;
        private long  _cptprocnum;
        private long  _flags;
        #endregion

        #region TableDefs and Columns
        /// <summary>
        /// Assigned during type initialization, which runs before the Columns class can read it
        /// through gidiagxcptproc._tableDef.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties
        public long gireportnum
        {
            get { return _gireportnum; }

            set { setFieldIfDifferent(ref _gireportnum, value, nameof(gireportnum)); }
        }

        public long diagnum
        {
            get { return _diagnum; }

            set { setFieldIfDifferent(ref _diagnum, value, nameof(diagnum)); }
        }

        public long cptprocnum
        {
            get { return _cptprocnum; }

            set { setFieldIfDifferent(ref _cptprocnum, value, nameof(cptprocnum)); }
        }

        public long flags
        {
            get { return _flags; }

            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }
        #endregion

        #region Table And Column Name Constants
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gidiagxcptproc).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// These strings must equal the column names in initTableDef, because nothing ties the two
        /// sets together except their matching text.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIREPORTNUM = "gireportnum";
            public const string DIAGNUM = "diagnum";
            public const string CPTPROCNUM = "cptprocnum";
            public const string FLAGS = "flags";
        }
        #endregion

        #region Column Definition Class
        public static class Columns
        {
            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIREPORTNUM, gidiagxcptproc._tableDef);
            public static readonly IntegerColumn DIAGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DIAGNUM, gidiagxcptproc._tableDef);
            public static readonly IntegerColumn CPTPROCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CPTPROCNUM, gidiagxcptproc._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, gidiagxcptproc._tableDef);
            /// <summary>
            /// All lists the four columns in the same order as the table definition and the mapping
            /// delegate.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GIREPORTNUM, DIAGNUM, CPTPROCNUM, FLAGS });
        }
        #endregion

        #region Column Binding
        /// <summary>
        /// The builder stores this delegate and runs it later; its four MapColumn calls pair each
        /// field with its column in the same order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _diagnum, Columns.DIAGNUM);
                objectMapper.MapColumn(ref _cptprocnum, Columns.CPTPROCNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        #region Max Num
        /// <summary>
        /// Left empty: the definition has no primary key column, so no key is generated, and none
        /// of the four values is filled in here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region XML_TableDefinition
        /// <summary>
        /// Every column has IsPrimary false and MaxNumKey 0, and the only index, gidiagxcptproc1 on
        /// gireportnum, is not unique, so nothing in this definition stops two rows from holding
        /// identical values.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition cGIREPORTNUM = new ColumnDefinition("gireportnum", DataType.Integer) { Property = "_gireportnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cDIAGNUM = new ColumnDefinition("diagnum", DataType.Integer) { Property = "_diagnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cCPTPROCNUM = new ColumnDefinition("cptprocnum", DataType.Integer) { Property = "_cptprocnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cFLAGS = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            IndexDefinition idx1 = new IndexDefinition("gidiagxcptproc1", new ColumnDefinition[] {cGIREPORTNUM}, DbSpace.Dynamic) ;
            return new TableDefinition("gidiagxcptproc", new ColumnDefinition[] {cGIREPORTNUM,cDIAGNUM,cCPTPROCNUM,cFLAGS}, new IndexDefinition[] {idx1}, DbSpace.Dynamic, typeof(gidiagxcptproc), "dranerel");
        }
        #endregion
    }
}
