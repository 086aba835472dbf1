/*
 * Maps rows of the gidtlprocxcptproc table, three integer columns, to an object whose setters
 * route through setFieldIfDifferent. It uses a static TableDefinition, column objects built on it,
 * and a mapping delegate. Unlike gidiagramshape and gidiagxcptproc, which use DbSpace.Dynamic,
 * this table and its index are placed in DbSpace.Storage. The table has no primary key, and
 * SetMaxnumKey is empty.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class gidtlprocxcptproc : DataObject
    {
        #region Private Fields
        /// <summary>
        /// gidetailprocnum is the only field covered by an index; the mapping delegate binds all
        /// three fields by reference.
        /// </summary>
        private long  _gidetailprocnum;
        private long  _cptprocnum;
        private long  _flags;
        #endregion

        #region TableDefs and Columns
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties
        public long gidetailprocnum
        {
            get { return _gidetailprocnum; }

            set { setFieldIfDifferent(ref _gidetailprocnum, value, nameof(gidetailprocnum)); }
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
        /// <summary>
        /// Computed once from the type name, which gives "gidtlprocxcptproc", matching the name
        /// initTableDef gives the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gidtlprocxcptproc).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Must equal the names passed to each ColumnDefinition in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIDETAILPROCNUM = "gidetailprocnum";
            public const string CPTPROCNUM = "cptprocnum";
            public const string FLAGS = "flags";
        }
        #endregion

        #region Column Definition Class
        public static class Columns
        {
            public static readonly IntegerColumn GIDETAILPROCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIDETAILPROCNUM, gidtlprocxcptproc._tableDef);
            public static readonly IntegerColumn CPTPROCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CPTPROCNUM, gidtlprocxcptproc._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, gidtlprocxcptproc._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GIDETAILPROCNUM, CPTPROCNUM, FLAGS });
        }
        #endregion

        #region Column Binding
        /// <summary>
        /// The delegate runs later, when the builder invokes it with a mapper, and it pairs the
        /// three fields with their columns in table order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _gidetailprocnum, Columns.GIDETAILPROCNUM);
                objectMapper.MapColumn(ref _cptprocnum, Columns.CPTPROCNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        #region Max Num
        /// <summary>
        /// Does nothing, because no column here is primary or carries a MaxNumKey, so there is no
        /// key to draw.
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
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition cGIDETAILPROCNUM = new ColumnDefinition("gidetailprocnum", DataType.Integer) { Property = "_gidetailprocnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cCPTPROCNUM = new ColumnDefinition("cptprocnum", DataType.Integer) { Property = "_cptprocnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cFLAGS = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            // Non-unique index on gidetailprocnum in DbSpace.Storage, the same space the table is
            // given on the next line.
            IndexDefinition idx1 = new IndexDefinition("gidtlprocxcptproc1", new ColumnDefinition[] {cGIDETAILPROCNUM}, DbSpace.Storage) ;
            return new TableDefinition("gidtlprocxcptproc", new ColumnDefinition[] {cGIDETAILPROCNUM,cCPTPROCNUM,cFLAGS}, new IndexDefinition[] {idx1}, DbSpace.Storage, typeof(gidtlprocxcptproc), "dranerel");
        }
        #endregion
    }
}
