/*
 * Maps one row of the tpsrequestparam table onto a serializable DataObject with six fields: five
 * integer columns (tpsrequestnum, isreturnvalue, tpsparameternum, seqnum, parentparameternum) and
 * one long string value. The static TableDefinition from initTableDef feeds both
 * GetTableDefinition and the nested Columns handles. InitializeColumns binds the fields to those
 * handles by reference, and setters go through setFieldIfDifferent. Uniqueness is declared by an
 * index rather than a primary key, and SetMaxnumKey generates nothing, so every key value comes
 * from the caller.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class tpsrequestparam : DataObject
    {
        #region Fields
        private long _tpsrequestnum;
		/// <summary>
		/// Part of the unique index tpsrequestparam1, so the same tpsrequestnum, tpsparameternum
		/// and seqnum may appear once for each distinct isreturnvalue.
		/// </summary>
		private long _isreturnvalue;
		private long _tpsparameternum;
		/// <summary>
		/// Lets one parameter repeat within a request. For example, tpsrequestnum 5 with
		/// tpsparameternum 2 at seqnum 0 and at seqnum 1 gives two rows that both pass the unique
		/// index.
		/// </summary>
		private long _seqnum;
		/// <summary>
		/// Stored in a Varchar column of length 64000, much wider than the Char columns in the
		/// other tables; it is the only field that is in no index.
		/// </summary>
		private string _tpsreqparamvalue = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Leads tpsrequestparam3, whose order is parentparameternum then tpsrequestnum, so lookups
		/// by parent value can use that index.
		/// </summary>
		private long _parentparameternum;
        #endregion // Fields

        #region Table

		/// <summary>
		/// Created once and shared by all instances; the Columns handles below are built from it.
		/// </summary>
		[field: NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each setter hands the field by reference, the value and the property name to
        /// setFieldIfDifferent rather than assigning the field itself.
        /// </summary>
        public long tpsrequestnum
        {
            get { return _tpsrequestnum; }
            set { setFieldIfDifferent(ref _tpsrequestnum, value, nameof(tpsrequestnum)); }
        }

		public long isreturnvalue
		{
			get { return _isreturnvalue; }
			set { setFieldIfDifferent(ref _isreturnvalue, value, nameof(isreturnvalue)); }
		}

		public long tpsparameternum
		{
			get { return _tpsparameternum; }
			set { setFieldIfDifferent(ref _tpsparameternum, value, nameof(tpsparameternum)); }
		}

		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
		}

		public string tpsreqparamvalue
		{
			get { return _tpsreqparamvalue; }
			set { setFieldIfDifferent(ref _tpsreqparamvalue, value, nameof(tpsreqparamvalue)); }
		}

		public long parentparameternum
		{
			get { return _parentparameternum; }
			set { setFieldIfDifferent(ref _parentparameternum, value, nameof(parentparameternum)); }
		}

		#endregion

		/// <summary>
		/// Handles built by name from _tableDef. TPSREQPARAMVALUE is a VarcharColumn to match the
		/// Varchar type given in initTableDef; the others are integers.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TPSREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("tpsrequestnum", _tableDef);
			public static readonly IntegerColumn ISRETURNVALUE = DatabaseColumn.Create<IntegerColumn>("isreturnvalue", _tableDef);
			public static readonly IntegerColumn TPSPARAMETERNUM = DatabaseColumn.Create<IntegerColumn>("tpsparameternum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly VarcharColumn TPSREQPARAMVALUE = DatabaseColumn.Create<VarcharColumn>("tpsreqparamvalue", _tableDef);
			public static readonly IntegerColumn PARENTPARAMETERNUM = DatabaseColumn.Create<IntegerColumn>("parentparameternum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TPSREQUESTNUM, ISRETURNVALUE, TPSPARAMETERNUM, SEQNUM, TPSREQPARAMVALUE, PARENTPARAMETERNUM });
		}

		/// <summary>
		/// Constant copies of the column names, which have to stay in step with Columns and
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string TPSREQUESTNUM = "tpsrequestnum";
			public const string ISRETURNVALUE = "isreturnvalue";
			public const string TPSPARAMETERNUM = "tpsparameternum";
			public const string SEQNUM = "seqnum";
			public const string TPSREQPARAMVALUE = "tpsreqparamvalue";
			public const string PARENTPARAMETERNUM = "parentparameternum";
		}

		private static string _tableName;

        public static string TableName
        {
            get 
            { 
                // Fills the cache on first read; racing threads all store the same type name,
                // which equals the table name used in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(tpsrequestparam).Name;
                }
                return _tableName; 
            }
        }

        /// <summary>
        /// The registered delegate binds each backing field by reference to its column, so mapped
        /// values bypass the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _tpsrequestnum, Columns.TPSREQUESTNUM);
                objectMapper.MapColumn(ref _isreturnvalue, Columns.ISRETURNVALUE);
                objectMapper.MapColumn(ref _tpsparameternum, Columns.TPSPARAMETERNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _tpsreqparamvalue, Columns.TPSREQPARAMVALUE);
                objectMapper.MapColumn(ref _parentparameternum, Columns.PARENTPARAMETERNUM);
            });
        }

        /// <summary>
        /// Empty because no column is primary or has a MaxNumKey; the caller supplies all key
        /// values.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// All six columns are non-primary and non-identity with MaxNumKey 0. Row identity rests on
        /// the unique index rather than on a primary key.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition column0 = new ColumnDefinition("tpsrequestnum", DataType.Integer);
            column0.Property = "_tpsrequestnum";
            column0.IsPrimary = false;
            column0.IsIdentity = false;
            column0.MaxNumKey = 0;
            ColumnDefinition column1 = new ColumnDefinition("isreturnvalue", DataType.Integer);
            column1.Property = "_isreturnvalue";
            column1.IsPrimary = false;
            column1.IsIdentity = false;
            column1.MaxNumKey = 0;
            ColumnDefinition column2 = new ColumnDefinition("tpsparameternum", DataType.Integer);
            column2.Property = "_tpsparameternum";
            column2.IsPrimary = false;
            column2.IsIdentity = false;
            column2.MaxNumKey = 0;
            ColumnDefinition column3 = new ColumnDefinition("seqnum", DataType.Integer);
            column3.Property = "_seqnum";
            column3.IsPrimary = false;
            column3.IsIdentity = false;
            column3.MaxNumKey = 0;
            ColumnDefinition column4 = new ColumnDefinition("tpsreqparamvalue", DataType.Varchar, 64000);
            column4.Property = "_tpsreqparamvalue";
            column4.IsPrimary = false;
            column4.IsIdentity = false;
            column4.MaxNumKey = 0;
            ColumnDefinition column5 = new ColumnDefinition("parentparameternum", DataType.Integer);
            column5.Property = "_parentparameternum";
            column5.IsPrimary = false;
            column5.IsIdentity = false;
            column5.MaxNumKey = 0;
            
            // tpsrequestparam1 is declared unique over tpsrequestnum, tpsparameternum, seqnum and
            // isreturnvalue, in that order. tpsrequestparam2 covers the first two of those without
            // uniqueness, and tpsrequestparam3 starts from parentparameternum.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("tpsrequestparam1", new ColumnDefinition[]{ column0, column2, column3, column1 }, DbSpace.Product){ IsUnique = true },
                new IndexDefinition("tpsrequestparam2", new ColumnDefinition[]{ column0, column2 }, DbSpace.Product),
                new IndexDefinition("tpsrequestparam3", new ColumnDefinition[]{ column5, column0 }, DbSpace.Product)
            };
            
            return new TableDefinition("tpsrequestparam", new ColumnDefinition[]{
                    column0, column1, column2, column3, column4, column5 
                }, indexes, DbSpace.Product, typeof(tpsrequestparam), "dranerel");
        }
    }
}
