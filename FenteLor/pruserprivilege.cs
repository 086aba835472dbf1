/*
 * Maps one row of the pruserprivilege table onto an object: three integer columns and no primary
 * key. The static initTableDef builds the table schema once, when the type is initialized. The
 * nested Columns fields, the InitializeColumns map action and GetTableDefinition all read that
 * same shared _tableDef, so column names must agree across them. Property setters pass each write,
 * with its column name, to the base class's setFieldIfDifferent. SetMaxnumKey does nothing,
 * because no column is given a MaxNumKey.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	#region Class pruserprivilege
	[System.Serializable]
	public sealed class pruserprivilege: DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here runs the outer class's static initialization first, so these
			/// columns are always created against a populated definition.
			/// </summary>
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>("repositorynum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM, REPOSITORYNUM, FLAGS);

		}

		public static class ColumnNames
		{
            public const string USERGROUPNUM = "usergroupnum";
            public const string REPOSITORYNUM = "repositorynum";
            public const string FLAGS = "flags";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
#region Public Properties

		public Int64 usergroupnum
		{
			get { return _usergroupnum; }
			// The field goes by ref together with its column name, matching
			// ColumnNames.USERGROUPNUM, so the base method can compare and assign it.
			set { setFieldIfDifferent<Int64>(ref _usergroupnum, value, "usergroupnum"); }
        }
        
		public Int64 repositorynum
		{
			get { return _repositorynum; }
			set { setFieldIfDifferent<Int64>(ref _repositorynum, value, "repositorynum"); }
        }
        
		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<Int64>(ref _flags, value, "flags"); }
        }
        
        public static string TableName
        {
            get 
            {
                // Lazily cached: typeof(pruserprivilege).Name gives "pruserprivilege", the same
                // string initTableDef passes to TableDefinition. Concurrent first reads may each
                // assign it, but always with that same value.
                if (_tableName == null)
                {
                    _tableName = typeof(pruserprivilege).Name;
                }
                return _tableName;
            }
        }
#endregion
#region Private methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each private field is bound by ref to its column, so a mapper works on the fields
			// directly. Adding a column means a line here, in Columns, in ColumnNames and in
			// initTableDef.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _repositorynum, Columns.REPOSITORYNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
        
		/// <summary>
		/// Empty, since no column here is primary or has a MaxNumKey, so there is no key to
		/// generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // Define columns
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
            // Property holds the backing field's name, so renaming _usergroupnum means changing
            // this string too.
            columns[0].Property = "_usergroupnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("repositorynum", DataType.Integer);
            columns[1].Property = "_repositorynum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            // Define indexes
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Composite index on usergroupnum, then repositorynum, placed in the same USER space
            // as the table.
            indexes[0] = new IndexDefinition("pruserprivilege1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.USER);

            return new TableDefinition("pruserprivilege", columns, indexes, DbSpace.USER, typeof(pruserprivilege), "dranerel");
        }
        #endregion
        #endregion
        #region Private Members

		public pruserprivilege() {}
		
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
        
        static private string _tableName = null;
		private Int64 _usergroupnum;
		private Int64 _repositorynum;
		private Int64 _flags;
#endregion
	}
	#endregion
}
