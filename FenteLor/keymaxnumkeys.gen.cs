/*
 * Describes one row of the dranerel.keymaxnumkeys table: three long values keyed by the pair
 * keykeytype and keynum. The table's shape lives in one static TableDefinition, made by
 * initTableDef when the type is first initialized. Columns builds typed column objects from it,
 * and each instance's map action ties the private fields to those objects. Property setters hand
 * the new value and its column name to setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	[System.Serializable]
	public sealed class keymaxnumkeys : DataObject {
		private long _keykeytype;
		private long _keynum;
		private long _maxnum;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
		public long keykeytype {
			get {return _keykeytype;}
			set {setFieldIfDifferent(ref _keykeytype, value, "keykeytype");}
		}
		public long keynum {
			get {return _keynum;}
			set {setFieldIfDifferent(ref _keynum, value, "keynum");}
		}
		public long maxnum {
			get {return _maxnum;}
			set {setFieldIfDifferent(ref _maxnum, value, "maxnum");}
		}
        static string _tableName;    
        public static string TableName
        {
            get
            {   
                // Lazily caches typeof(keymaxnumkeys).Name. The literal passed to TableDefinition
                // below is a separate copy and would not follow a class rename.
                if (_tableName == null)
                {
                    _tableName = typeof(keymaxnumkeys).Name;
                }

                return _tableName;
            }
        }
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>
			{
					objectMapper.MapColumn(ref _keykeytype, keymaxnumkeys.Columns.KEYKEYTYPE);
					objectMapper.MapColumn(ref _keynum, keymaxnumkeys.Columns.KEYNUM);
					objectMapper.MapColumn(ref _maxnum, keymaxnumkeys.Columns.MAXNUM);
				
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
			// The two primary columns form a composite key with no matching IndexDefinition, since
			// the index list is empty; maxnum is the only non-key column. Every column has
			// MaxNumKey 0 and IsIdentity false, and the SetMaxnumKey override is empty.
			ColumnDefinition[] columns=  {
				new ColumnDefinition("keykeytype", DataType.INTEGER) { Property="_keykeytype", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("keynum", DataType.INTEGER) { Property="_keynum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("maxnum", DataType.INTEGER) { Property="_maxnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			IndexDefinition[] indexes= {
			};
			return new TableDefinition("keymaxnumkeys",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.HSIDATABASE_DATA,
				schemaName: "dranerel",
				dataObjectType: typeof(keymaxnumkeys)
			);
			}

        public

        keymaxnumkeys() 
		{
        }
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
			/// <summary>
			/// Reading keymaxnumkeys._tableDef here runs the outer type's static initializer first,
			/// so Create never sees an unbuilt definition.
			/// </summary>
			public static readonly IntegerColumn KEYKEYTYPE = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYKEYTYPE, keymaxnumkeys._tableDef);
			public static readonly IntegerColumn KEYNUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYNUM, keymaxnumkeys._tableDef);
			public static readonly IntegerColumn MAXNUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXNUM, keymaxnumkeys._tableDef);

			public static readonly AllColumns All =
				 DatabaseColumn.Create(
				new DatabaseColumn[] { KEYKEYTYPE, KEYNUM, MAXNUM 	});
        }

        public static class ColumnNames
        {
			public const string KEYKEYTYPE 	= "keykeytype";
			public const string KEYNUM 	= "keynum";
			public const string MAXNUM 	= "maxnum";
		}

	}
		
}
