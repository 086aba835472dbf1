/*
 * Describes one row of the dranerel.keysetprocess table: an integer key parsefilenum, two short
 * text fields keydelimiter and keyseparator, and an integer flags. The class keeps one static
 * TableDefinition from initTableDef. The nested Columns class uses it to build an IntegerColumn or
 * CharColumn for each field. Each instance registers a map action pairing its private fields with
 * those column objects, and setters go through setFieldIfDifferent with the matching column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	[System.Serializable]
	public sealed class keysetprocess : DataObject {
		private long _parsefilenum;
		/// <summary>
		/// Both string fields start from a shared default constant instead of the language default.
		/// A new instance carries that value until a setter or the mapper replaces it.
		/// </summary>
		private string _keydelimiter = Common.Default.ONBASE_DEFAULT_STRING;
		private string _keyseparator = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
		public long parsefilenum {
			get {return _parsefilenum;}
			set {setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum");}
		}
		public string keydelimiter {
			get {return _keydelimiter;}
			set {setFieldIfDifferent(ref _keydelimiter, value, "keydelimiter");}
		}
		public string keyseparator {
			get {return _keyseparator;}
			set {setFieldIfDifferent(ref _keyseparator, value, "keyseparator");}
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
                if (_tableName == null)
                {
                    _tableName = typeof(keysetprocess).Name;
                }

                return _tableName;
            }
        }
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The map action mixes long and string fields. Each MapColumn call pairs a field with
            // the column object of the matching type from Columns, IntegerColumn or CharColumn.
            builder.SetMapAction(objectMapper =>
			{
					objectMapper.MapColumn(ref _parsefilenum, keysetprocess.Columns.PARSEFILENUM);
					objectMapper.MapColumn(ref _keydelimiter, keysetprocess.Columns.KEYDELIMITER);
					objectMapper.MapColumn(ref _keyseparator, keysetprocess.Columns.KEYSEPARATOR);
					objectMapper.MapColumn(ref _flags, keysetprocess.Columns.FLAGS);
				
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
			// The key is the single column parsefilenum. The two text columns are CHAR with length
			// 5L, and nothing in this class trims or checks string length before a setter stores a
			// value.
			ColumnDefinition[] columns=  {
				new ColumnDefinition("parsefilenum", DataType.INTEGER) { Property="_parsefilenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("keydelimiter", DataType.CHAR, 5L) { Property="_keydelimiter", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("keyseparator", DataType.CHAR, 5L) { Property="_keyseparator", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("flags", DataType.INTEGER) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			IndexDefinition[] indexes= {
			};
			return new TableDefinition("keysetprocess",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.HSIDATABASE_DATA,
				schemaName: "dranerel",
				dataObjectType: typeof(keysetprocess)
			);
			}

        public

        keysetprocess() 
		{
        }
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
			public static readonly IntegerColumn PARSEFILENUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSEFILENUM, keysetprocess._tableDef);
			/// <summary>
			/// CharColumn here pairs with DataType.CHAR in initTableDef, while the numeric columns
			/// pair IntegerColumn with DataType.INTEGER. The two places are written separately and
			/// must be kept in step by hand.
			/// </summary>
			public static readonly CharColumn KEYDELIMITER = 
				DatabaseColumn.Create<CharColumn>(ColumnNames.KEYDELIMITER, keysetprocess._tableDef);
			public static readonly CharColumn KEYSEPARATOR = 
				DatabaseColumn.Create<CharColumn>(ColumnNames.KEYSEPARATOR, keysetprocess._tableDef);
			public static readonly IntegerColumn FLAGS = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, keysetprocess._tableDef);

			public static readonly AllColumns All =
				 DatabaseColumn.Create(
				new DatabaseColumn[] { PARSEFILENUM, KEYDELIMITER, KEYSEPARATOR, FLAGS 	});
        }

        public static class ColumnNames
        {
			public const string PARSEFILENUM 	= "parsefilenum";
			public const string KEYDELIMITER 	= "keydelimiter";
			public const string KEYSEPARATOR 	= "keyseparator";
			public const string FLAGS 	= "flags";
		}

	}
		
}
