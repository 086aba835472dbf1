/*
 * Maps a three-column table (a numeric key, a name of up to 100 characters and a flags value) onto
 * a serializable data object. initTableDef builds one static table definition. Every instance and
 * the nested Columns class share it, and the column objects are created from it. InitializeColumns
 * binds each backing field to its column, and each property setter passes the new value and column
 * name to setFieldIfDifferent. Before insert, SetMaxnumKey fills in the key only while it is still
 * zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Types;
namespace FenteLor
{
	[Serializable]
    public sealed class prrecordtype : DataObject
    {
		#region Member Data
		private long _prrecordtypenum;
		private string _prrecordtypename = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// This is built once for the type and shared by all instances. Columns reads it, and
		/// touching this field from Columns runs this class's static initializer first, so the
		/// definition exists before any column is created.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region Housekeeping
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		} // GetTableDefinition()
		#endregion Housekeeping
   		#region Public Properties
        public long prrecordtypenum
        {
			get
			{
				return _prrecordtypenum; 
			} // get
			set
			{
 				setFieldIfDifferent(ref _prrecordtypenum, value, "prrecordtypenum");
			} // set
        } // prrecordtypenum
        public string prrecordtypename
        {
			get
			{
				return _prrecordtypename; 
			} // get
			set
			{
 				setFieldIfDifferent(ref _prrecordtypename, value, "prrecordtypename");
			} // set
        } // prrecordtypename
        public long flags
        {
			get
			{
				return _flags; 
			} // get
			set
			{
 				setFieldIfDifferent(ref _flags, value, "flags");
			} // set
        } // flags
        private static string _tableName;
        public static string TableName
			{
				get
				{
					// The value is computed on first read from the class name, "prrecordtype",
					// which matches the literal table name given in initTableDef.
					if (_tableName == null)
					{
						_tableName = typeof(prrecordtype).Name;
					}

					return _tableName;
				} // get
			} // TableName
		#endregion // Public Properties
		// Non-persistent constant column names.
		public static class ColumnNames
		{
			public const string PRRECORDTYPENUM = "prrecordtypenum";
			public const string PRRECORDTYPENAME = "prrecordtypename";
			public const string FLAGS = "flags";
		} // ColumnNames
		public static class Columns
		{
			public static readonly IntegerColumn PRRECORDTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRRECORDTYPENUM, _tableDef);
			public static readonly CharColumn PRRECORDTYPENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PRRECORDTYPENAME, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All lists the three columns in the same order as the column definitions.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PRRECORDTYPENUM, PRRECORDTYPENAME, FLAGS });
		} // Columns
		#region DatabaseColumns Assignment
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Passing by ref lets the mapper read or assign the backing fields directly rather
			// than through the property setters.
			builder.SetMapAction(new Action<IDataObjectMapper>(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _prrecordtypenum, Columns.PRRECORDTYPENUM);
				objectMapper.MapColumn(ref _prrecordtypename, Columns.PRRECORDTYPENAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			}));
		} // InitializeColumns()
		#endregion
		#region KeyGeneration
		// Override this function to allow this DataObject to 
		// set its maxnum keys before it gets inserted.
        public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. A new object with 0 gets a generated key,
			// while one already set to, say, 5 keeps 5.
			if (this.prrecordtypenum == 0)
			{
				// This assignment goes through the property setter, so it is handled like any
				// other change to the key.
				this.prrecordtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PRRecordTypeNum);
			}
		}
        public override bool UseNonStandardKeyGeneration
        {
			get {return false;}
        } // UseNonStandardKeyGeneration
		#endregion
		#region initTableDef Function
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[3];
			
			// Column 0
			columns[0] = new ColumnDefinition(ColumnNames.PRRECORDTYPENUM, DataType.Long);
			columns[0].Property = "_prrecordtypenum";
			// This is the primary key, and it is not an identity column, so its value comes from
			// SetMaxnumKey rather than from the database.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 388;
			// Column 1
			columns[1] = new ColumnDefinition(ColumnNames.PRRECORDTYPENAME, DataType.Char, 100);
			columns[1].Property = "_prrecordtypename";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			// Column 2
			columns[2] = new ColumnDefinition(ColumnNames.FLAGS, DataType.Long);
			columns[2].Property = "_flags";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// Create the indices
			IndexDefinition[] indices = new IndexDefinition[1];
			// The unique index covers only the key column, so each key value can appear once.
			indices[0] = new IndexDefinition("prrecordtype1", new ColumnDefinition[] {columns[0]}, DbSpace.DRANERELLegacyIndex);
			indices[0].IsUnique = true;
			return new TableDefinition("prrecordtype",  columns, indices, DbSpace.DRANERELLegacy, typeof(prrecordtype), "dranerel");
		}
		#endregion
	}
}
