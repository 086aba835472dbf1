/*
 * Describes one row of the dranerel.keysetxkeytype table, holding four long values: keytypenum,
 * keysettablenum, seqnum and configseqnum. A single static TableDefinition from initTableDef gives
 * the columns, a two-column primary key and one index. The nested Columns class builds
 * IntegerColumn objects bound to that definition. Instances map each private field to its column
 * through the action set in InitializeColumns, and route property writes through
 * setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
	[System.Serializable]
	public sealed class keysetxkeytype : DataObject {
		private long _keytypenum;
		private long _keysettablenum;
		private long _seqnum;
		private long _configseqnum;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
		public long keytypenum {
			get {return _keytypenum;}
			set {setFieldIfDifferent(ref _keytypenum, value, "keytypenum");}
		}
		public long keysettablenum {
			get {return _keysettablenum;}
			set {setFieldIfDifferent(ref _keysettablenum, value, "keysettablenum");}
		}
		public long seqnum {
			get {return _seqnum;}
			set {setFieldIfDifferent(ref _seqnum, value, "seqnum");}
		}
		public long configseqnum {
			get {return _configseqnum;}
			set {setFieldIfDifferent(ref _configseqnum, value, "configseqnum");}
		}
        static string _tableName;    
        public static string TableName
        {
            get
            {   
                if (_tableName == null)
                {
                    _tableName = typeof(keysetxkeytype).Name;
                }

                return _tableName;
            }
        }
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The four MapColumn calls follow the column order of initTableDef, though each call
            // pairs field and column explicitly rather than by position.
            builder.SetMapAction(objectMapper =>
			{
					objectMapper.MapColumn(ref _keytypenum, keysetxkeytype.Columns.KEYTYPENUM);
					objectMapper.MapColumn(ref _keysettablenum, keysetxkeytype.Columns.KEYSETTABLENUM);
					objectMapper.MapColumn(ref _seqnum, keysetxkeytype.Columns.SEQNUM);
					objectMapper.MapColumn(ref _configseqnum, keysetxkeytype.Columns.CONFIGSEQNUM);
				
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
			// keytypenum and keysettablenum are both marked primary, so the key is that pair in
			// declaration order; seqnum and configseqnum are plain values. Property holds each
			// backing field's name as text, which the compiler does not check against the fields
			// above.
			ColumnDefinition[] columns=  {
				new ColumnDefinition("keytypenum", DataType.INTEGER) { Property="_keytypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("keysettablenum", DataType.INTEGER) { Property="_keysettablenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("seqnum", DataType.INTEGER) { Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("configseqnum", DataType.INTEGER) { Property="_configseqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			// The index lists the key columns reversed, columns[1] before columns[0], so it leads
			// with keysettablenum, and it is not marked unique. It picks columns by array
			// position, so reordering the columns array changes which columns it covers.
			IndexDefinition[] indexes= {
				new IndexDefinition("keysetxkeytype1", new[] {columns[1],columns[0]}, DbSpace.HSIDATABASE_DATA)
			};
			return new TableDefinition("keysetxkeytype",
				columns: columns,
				indexes: indexes,
				dbspace: DbSpace.HSIDATABASE_DATA,
				schemaName: "dranerel",
				dataObjectType: typeof(keysetxkeytype)
			);
			}

        public

        keysetxkeytype() 
		{
        }
		[System.NonSerialized]
		static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
			public static readonly IntegerColumn KEYTYPENUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, keysetxkeytype._tableDef);
			public static readonly IntegerColumn KEYSETTABLENUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYSETTABLENUM, keysetxkeytype._tableDef);
			public static readonly IntegerColumn SEQNUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, keysetxkeytype._tableDef);
			public static readonly IntegerColumn CONFIGSEQNUM = 
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONFIGSEQNUM, keysetxkeytype._tableDef);

			/// <summary>
			/// All follows the four column fields because static initializers run in textual order.
			/// Declared earlier, it would capture null entries.
			/// </summary>
			public static readonly AllColumns All =
				 DatabaseColumn.Create(
				new DatabaseColumn[] { KEYTYPENUM, KEYSETTABLENUM, SEQNUM, CONFIGSEQNUM 	});
        }

        public static class ColumnNames
        {
			public const string KEYTYPENUM 	= "keytypenum";
			public const string KEYSETTABLENUM 	= "keysettablenum";
			public const string SEQNUM 	= "seqnum";
			public const string CONFIGSEQNUM 	= "configseqnum";
		}

	}
		
}
