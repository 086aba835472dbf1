/*
 * Maps rows of the mfmapping table onto a serializable data object with four fields. The nested
 * Columns and ColumnNames classes give typed column handles and names, all tied to the single
 * table definition that initTableDef builds when the type is first used. The property setters pass
 * each change through setFieldIfDifferent. InitializeColumns binds the backing fields to the
 * columns for the object mapper, and SetMaxnumKey fills the primary key from the legacy generator
 * only when it is unset.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	
	[System.Serializable()]
	public sealed class mfmapping : DataObject
	{
		public static class Columns
		{
			
			/// <summary>
			/// Each handle is created against _tableDef, so it refers to the same definition that
			/// GetTableDefinition returns.
			/// </summary>
			public static readonly IntegerColumn MFTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MFTEMPLATENUM, _tableDef);
			public static readonly CharColumn MFFIELDID = DatabaseColumn.Create<CharColumn>(ColumnNames.MFFIELDID, _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
			public static readonly IntegerColumn MFMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MFMAPPINGNUM, _tableDef);
			
			/// <summary>
			/// All lists the four columns in the same order as the array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MFTEMPLATENUM,
				MFFIELDID,
				KEYTYPENUM,
				MFMAPPINGNUM});
		}
		
		public static class ColumnNames
		{
			public const string MFTEMPLATENUM = "mftemplatenum";
			public const string MFFIELDID = "mffieldid";
			public const string KEYTYPENUM = "keytypenum";
			public const string MFMAPPINGNUM = "mfmappingnum";
		}
		
		private long _mftemplatenum;
		/// <summary>
		/// The string field starts at the shared default string rather than null, while the long
		/// fields start at 0.
		/// </summary>
		private string _mffieldid = Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _keytypenum;
		
		private long _mfmappingnum;
		
		/// <summary>
		/// This is built once, when the type initializes, and every instance shares it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		private static string _tableName;
		
		/// <summary>
		/// Gets the defintion of the database table for this object.
		/// </summary>
		/// <returns>The table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long mftemplatenum
		{
			get
			{
				return _mftemplatenum;
			}
			set
			{
				// The property name is passed as a literal string, so renaming the property does
				// not change it.
				setFieldIfDifferent(ref _mftemplatenum, value, "mftemplatenum");
			}
		}
		
		public string mffieldid
		{
			get
			{
				return _mffieldid;
			}
			set
			{
				setFieldIfDifferent(ref _mffieldid, value, "mffieldid");
			}
		}
		
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			}
		}
		
		public long mfmappingnum
		{
			get
			{
				return _mfmappingnum;
			}
			set
			{
				setFieldIfDifferent(ref _mfmappingnum, value, "mfmappingnum");
			}
		}
		
		public static string TableName
		{
			get
			{
				// The name is computed on first read from the type name, which yields "mfmapping",
				// the same string used as the table name in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(mfmapping).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper receives each backing field by reference with its column, so it works on
			// the fields directly rather than through the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
									objectMapper.MapColumn(ref _mftemplatenum, Columns.MFTEMPLATENUM);
									objectMapper.MapColumn(ref _mffieldid, Columns.MFFIELDID);
									objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
									objectMapper.MapColumn(ref _mfmappingnum, Columns.MFMAPPINGNUM);
								});
			
		}

        /// <summary>
        /// Sets the primary key value of this instance using a legacy
        /// key generation method.
        /// </summary>
        /// <param name="dataSourceName">The name of the Data Source</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the default for a new instance, so only an unset key is generated. A loaded
            // key such as 57 is kept, and a second call generates nothing.
            if (mfmappingnum == 0)
            {
                // set the primary key.
                mfmappingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFMappingNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
			// The array order is template, field id, key type, mapping number, and the index
			// definitions below refer to positions 0 and 3.
			ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition(ColumnNames.MFTEMPLATENUM, DataType.Integer);
			columns[0].Property = "_mftemplatenum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			// The field id is a Char column of length 100.
			columns[1] = new ColumnDefinition(ColumnNames.MFFIELDID, DataType.Char, 100);
			columns[1].Property = "_mffieldid";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.Integer);
			columns[2].Property = "_keytypenum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition(ColumnNames.MFMAPPINGNUM, DataType.Integer);
			columns[3].Property = "_mfmappingnum";
			// Only this column is primary and has a nonzero MaxNumKey, and no column is an
			// identity, which fits SetMaxnumKey assigning the key in code.
			columns[3].IsPrimary = true;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 341;
			IndexDefinition[] indices = new IndexDefinition[2];
			// mfmapping1 indexes mftemplatenum alone, while mfmapping2 indexes the primary key
			// column.
			indices[0] = new IndexDefinition("mfmapping1", new ColumnDefinition[] {
									columns[0]}, DbSpace.OBBackupData);
			indices[1] = new IndexDefinition("mfmapping2", new ColumnDefinition[] {
									columns[3]}, DbSpace.OBBackupData);
			return new TableDefinition("mfmapping", columns, indices, DbSpace.OBBackupData, typeof(mfmapping), "dranerel");
		}
	}
}
