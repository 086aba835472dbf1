/*
 * Describes one row of the dranerel.jhsrchfilterxkeytype table as four long fields. The static
 * type initializer builds one TableDefinition through initTableDef. The nested Columns class
 * builds typed column objects against that same definition, so both share one schema. Property
 * setters pass each new value and its column name to setFieldIfDifferent. InitializeColumns
 * registers a map action that ties each private field to its column object, and ColumnNames
 * supplies the text names that Columns uses.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	[System.Serializable]
	public sealed class jhsrchfilterxkeytype : DataObject {
		private long _jhsrchfilternum;
		private long _jhindexnamenum;
		private long _keytypenum;
		private long _flags;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
		public long jhsrchfilternum {
			get {return _jhsrchfilternum;}
			set {setFieldIfDifferent(ref _jhsrchfilternum, value, "jhsrchfilternum");}
		}
		public long jhindexnamenum {
			get {return _jhindexnamenum;}
			set {setFieldIfDifferent(ref _jhindexnamenum, value, "jhindexnamenum");}
		}
		public long keytypenum {
			get {return _keytypenum;}
			set {setFieldIfDifferent(ref _keytypenum, value, "keytypenum");}
		}
		public long flags {
			get {return _flags;}
			set {setFieldIfDifferent(ref _flags, value, "flags");}
		}
        static string _tableName;    
        public static string TableName
        {
            get
            {   
                // The name is worked out on first read and then cached. Unsynchronized first reads
                // each store the same string. It follows the class name, not the literal passed to
                // TableDefinition below, so renaming the class would split the two.
                if (_tableName == null)
                {
                    _tableName = typeof(jhsrchfilterxkeytype).Name;
                }

                return _tableName;
            }
        }
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda is handed to the builder rather than run here. Fields go by ref so the
            // mapper works on this instance's own storage, and the column objects come from the
            // nested Columns class.
            builder.SetMapAction(objectMapper =>
			{
					objectMapper.MapColumn(ref _jhsrchfilternum, jhsrchfilterxkeytype.Columns.JHSRCHFILTERNUM);
					objectMapper.MapColumn(ref _jhindexnamenum, jhsrchfilterxkeytype.Columns.JHINDEXNAMENUM);
					objectMapper.MapColumn(ref _keytypenum, jhsrchfilterxkeytype.Columns.KEYTYPENUM);
					objectMapper.MapColumn(ref _flags, jhsrchfilterxkeytype.Columns.FLAGS);
				
			});
		}

        
        public override void SetMaxnumKey(string dataSourceName)
        {
        }


        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
       
        internal static TableDefinition initTableDef() {
			// Column order matters, because the index below picks columns by array position;
			// inserting or reordering entries changes what it covers. Property holds the backing
			// field's name as text, which the compiler does not check. Both jhsrchfilternum and
			// jhindexnamenum are marked primary, giving a two-column key.
			ColumnDefinition[] columns=  {
				new ColumnDefinition("jhsrchfilternum", DataType.INTEGER) { Property="_jhsrchfilternum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("jhindexnamenum", DataType.INTEGER) { Property="_jhindexnamenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("keytypenum", DataType.INTEGER) { Property="_keytypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("flags", DataType.INTEGER) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			// The unique index repeats the primary-key pair, columns[0] then columns[1]. No two
			// rows may share the same jhsrchfilternum and jhindexnamenum values.
			IndexDefinition[] indexes= {
				new IndexDefinition("jhsrchfilterxkeytype2", new[] {columns[0],columns[1]}, DbSpace.HSIDATABASE_DATA) { IsUnique=true }
			};
			return new TableDefinition("jhsrchfilterxkeytype",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.HSIDATABASE_DATA,
				schemaName: "dranerel",
				dataObjectType: typeof(jhsrchfilterxkeytype)
			);
			}

        public

        jhsrchfilterxkeytype() 
		{
        }
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
			public static readonly IntegerColumn JHSRCHFILTERNUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.JHSRCHFILTERNUM, jhsrchfilterxkeytype._tableDef);
			public static readonly IntegerColumn JHINDEXNAMENUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.JHINDEXNAMENUM, jhsrchfilterxkeytype._tableDef);
			public static readonly IntegerColumn KEYTYPENUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, jhsrchfilterxkeytype._tableDef);
			public static readonly IntegerColumn FLAGS = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, jhsrchfilterxkeytype._tableDef);

			public static readonly AllColumns All =
				 DatabaseColumn.Create(
				new DatabaseColumn[] { JHSRCHFILTERNUM, JHINDEXNAMENUM, KEYTYPENUM, FLAGS 	});
        }

        public static class ColumnNames
        {
			public const string JHSRCHFILTERNUM 	= "jhsrchfilternum";
			public const string JHINDEXNAMENUM 	= "jhindexnamenum";
			public const string KEYTYPENUM 	= "keytypenum";
			public const string FLAGS 	= "flags";
		}

	}
		
}
