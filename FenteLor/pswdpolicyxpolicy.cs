/*
 * Maps one row of the pswdpolicyxpolicy table onto an object: two integer columns, parpolicynum
 * and childpolicynum, with no primary key. initTableDef builds the schema once, at type
 * initialization. Columns, the InitializeColumns map action and GetTableDefinition share that
 * schema. SetMaxnumKey is empty, so both values stay 0 unless they are assigned.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	#region Class pswdpolicyxpolicy
	[System.Serializable]
	public sealed class pswdpolicyxpolicy: DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here first completes the outer class's static initialization, so
			/// the definition is never null at this point.
			/// </summary>
			public static readonly IntegerColumn PARPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("parpolicynum", _tableDef);
			public static readonly IntegerColumn CHILDPOLICYNUM = DatabaseColumn.Create<IntegerColumn>("childpolicynum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(PARPOLICYNUM, CHILDPOLICYNUM);

		}

		public static class ColumnNames
		{
            public const string PARPOLICYNUM = "parpolicynum";
            public const string CHILDPOLICYNUM = "childpolicynum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
#region Public Properties

		public Int64 parpolicynum
		{
			get { return _parpolicynum; }
			set { setFieldIfDifferent<Int64>(ref _parpolicynum, value, "parpolicynum"); }
        }
        
		public Int64 childpolicynum
		{
			get { return _childpolicynum; }
			set { setFieldIfDifferent<Int64>(ref _childpolicynum, value, "childpolicynum"); }
        }
        
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Lazily cached: typeof(pswdpolicyxpolicy).Name gives "pswdpolicyxpolicy",
                    // equal to the table name in initTableDef.
                    _tableName = typeof(pswdpolicyxpolicy).Name;
                }
                return _tableName;
            }
        }
#endregion
#region Private methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
                objectMapper.MapColumn(ref _parpolicynum, Columns.PARPOLICYNUM);
                objectMapper.MapColumn(ref _childpolicynum, Columns.CHILDPOLICYNUM);
			});
		}
        
		/// <summary>
		/// Empty, because neither column is primary or has a MaxNumKey, so nothing is generated.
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
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition("parpolicynum", DataType.Integer);
            columns[0].Property = "_parpolicynum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("childpolicynum", DataType.Integer);
            columns[1].Property = "_childpolicynum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            // Define indexes
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Indexed on parpolicynum alone; childpolicynum is in no index here.
            indexes[0] = new IndexDefinition("pswdpolicyxpolicy1", new ColumnDefinition[] { columns[0] }, DbSpace.DEFAULT);

            return new TableDefinition("pswdpolicyxpolicy", columns, indexes, DbSpace.DEFAULT, typeof(pswdpolicyxpolicy), "dranerel");
        }
        #endregion
        #endregion
        #region Private Members

		public pswdpolicyxpolicy() {}
		
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
        
        static private string _tableName = null;
		private Int64 _parpolicynum;
		private Int64 _childpolicynum;
#endregion
	}
	#endregion
}
