/*
 * Describes one row of the dranerel.keytypecomp table as five long values. The static
 * TableDefinition from initTableDef lists five integer columns, none primary, with no indexes. The
 * nested Columns class creates an IntegerColumn for each from that shared definition, plus an All
 * set of the five. Each instance registers a map action in InitializeColumns that ties every
 * private field to its column, and its setters pass the value and the column's name to
 * setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	[System.Serializable]
	public sealed class keytypecomp : DataObject {
		private long _keytypenum;
		private long _keysetnum;
		private long _keytypesetflags;
		private long _ordernum;
		private long _compkeytypenum;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
		public long keytypenum {
			get {return _keytypenum;}
			set {setFieldIfDifferent(ref _keytypenum, value, "keytypenum");}
		}
		public long keysetnum {
			get {return _keysetnum;}
			set {setFieldIfDifferent(ref _keysetnum, value, "keysetnum");}
		}
		public long keytypesetflags {
			get {return _keytypesetflags;}
			set {setFieldIfDifferent(ref _keytypesetflags, value, "keytypesetflags");}
		}
		public long ordernum {
			get {return _ordernum;}
			set {setFieldIfDifferent(ref _ordernum, value, "ordernum");}
		}
		public long compkeytypenum {
			get {return _compkeytypenum;}
			set {setFieldIfDifferent(ref _compkeytypenum, value, "compkeytypenum");}
		}
        static string _tableName;    
        public static string TableName
        {
            get
            {   
                // Caches typeof(keytypecomp).Name on first read. That equals the literal
                // "keytypecomp" given to TableDefinition only while the class keeps its name.
                if (_tableName == null)
                {
                    _tableName = typeof(keytypecomp).Name;
                }

                return _tableName;
            }
        }
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>
			{
					objectMapper.MapColumn(ref _keytypenum, keytypecomp.Columns.KEYTYPENUM);
					objectMapper.MapColumn(ref _keysetnum, keytypecomp.Columns.KEYSETNUM);
					objectMapper.MapColumn(ref _keytypesetflags, keytypecomp.Columns.KEYTYPESETFLAGS);
					objectMapper.MapColumn(ref _ordernum, keytypecomp.Columns.ORDERNUM);
					objectMapper.MapColumn(ref _compkeytypenum, keytypecomp.Columns.COMPKEYTYPENUM);
				
			});
		}

        
        /// <summary>
        /// Empty for this type, whatever data source name is given. UseNonStandardKeyGeneration
        /// below also returns false, and every column has MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }


        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
       
        internal static TableDefinition initTableDef() {
			// With no column marked primary and an empty index list, this definition places no
			// uniqueness rule on any column or combination. ordernum and compkeytypenum are stored
			// as plain integers.
			ColumnDefinition[] columns=  {
				new ColumnDefinition("keytypenum", DataType.INTEGER) { Property="_keytypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("keysetnum", DataType.INTEGER) { Property="_keysetnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("keytypesetflags", DataType.INTEGER) { Property="_keytypesetflags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("ordernum", DataType.INTEGER) { Property="_ordernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("compkeytypenum", DataType.INTEGER) { Property="_compkeytypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			IndexDefinition[] indexes= {
			};
			return new TableDefinition("keytypecomp",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.HSIDATABASE_DATA,
				schemaName: "dranerel",
				dataObjectType: typeof(keytypecomp)
			);
			}

        /// <summary>
        /// Sets nothing, so all five fields start at 0 until a setter or the mapper writes them.
        /// </summary>
        public

        keytypecomp() 
		{
        }
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
			public static readonly IntegerColumn KEYTYPENUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, keytypecomp._tableDef);
			public static readonly IntegerColumn KEYSETNUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYSETNUM, keytypecomp._tableDef);
			public static readonly IntegerColumn KEYTYPESETFLAGS = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPESETFLAGS, keytypecomp._tableDef);
			public static readonly IntegerColumn ORDERNUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.ORDERNUM, keytypecomp._tableDef);
			public static readonly IntegerColumn COMPKEYTYPENUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.COMPKEYTYPENUM, keytypecomp._tableDef);

			public static readonly AllColumns All =
				 DatabaseColumn.Create(
				new DatabaseColumn[] { KEYTYPENUM, KEYSETNUM, KEYTYPESETFLAGS, ORDERNUM, COMPKEYTYPENUM 	});
        }

        /// <summary>
        /// These constants repeat the literal names in initTableDef rather than being referenced
        /// there, so renaming a column means changing both places. Columns passes each constant to
        /// Create together with _tableDef.
        /// </summary>
        public static class ColumnNames
        {
			public const string KEYTYPENUM 	= "keytypenum";
			public const string KEYSETNUM 	= "keysetnum";
			public const string KEYTYPESETFLAGS 	= "keytypesetflags";
			public const string ORDERNUM 	= "ordernum";
			public const string COMPKEYTYPENUM 	= "compkeytypenum";
		}

	}
		
}
