/*
 * Maps rows of the wcmkeymap table in the dranerel schema to objects with four 64-bit columns,
 * keyed by wcmkeymapnum, and with a wcmfldrmapnum column that has the same name as the wcmfldrmap
 * key. initTableDef runs once through a static initializer, and its result backs both
 * GetTableDefinition and the Columns helpers. InitializeColumns binds the fields to columns for
 * the mapper, the setters report changes through setFieldIfDifferent, and SetMaxnumKey gives a
 * zero key a generated value.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// wcmkeymap class wraps wcmkeymap table in the Meldanix Software database
	/// </summary>
	[Serializable()]
	public sealed class wcmkeymap : DataObject
	{
		/// <summary>
		/// Returns a static <see cref="TableDefinition"/> for this table.
		/// </summary>
		#region GetTableDefinition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		#endregion

		/// <summary>
		/// Every instance returns the one definition built by the static initializer; nothing here
		/// rebuilds it per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region variables
		private Int64 _wcmkeymapnum;
		/// <summary>
		/// This column gets a non-unique index in initTableDef, so several wcmkeymap rows can carry
		/// the same wcmfldrmapnum.
		/// </summary>
		private Int64 _wcmfldrmapnum;
		private Int64 _keytypenum;
		private Int64 _metadataid;
		#endregion

		/// <summary>
		/// The value of this field must be unique
		/// </summary>
		public Int64 wcmkeymapnum
		{
			get { return this._wcmkeymapnum; }
			set { this.setFieldIfDifferent(ref this._wcmkeymapnum, value, nameof(this.wcmkeymapnum)); }
		}
		public Int64 wcmfldrmapnum
		{
			get { return this._wcmfldrmapnum; }
			set { this.setFieldIfDifferent(ref this._wcmfldrmapnum, value, nameof(this.wcmfldrmapnum)); }
		}
		public Int64 keytypenum
		{
			get { return this._keytypenum; }
			set { this.setFieldIfDifferent(ref this._keytypenum, value, nameof(this.keytypenum)); }
		}
		public Int64 metadataid
		{
			get { return this._metadataid; }
			set { this.setFieldIfDifferent(ref this._metadataid, value, nameof(this.metadataid)); }
		}
		private static string _tableName;
		/// <summary>
		/// The name of the database table 
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					// Yields "wcmkeymap", the same text as the tableName passed in initTableDef,
					// but only while the class and the table share a name.
					_tableName = typeof(wcmkeymap).Name;
				}
				return _tableName;
				
			}
		}
		public static class Columns
		{
			/// <summary>
			/// Each column is created from its name and the shared definition, so the strings here
			/// have to agree with those in initTableDef.
			/// </summary>
			public static readonly IntegerColumn WCMKEYMAPNUM = DatabaseColumn.Create<IntegerColumn>("wcmkeymapnum", _tableDef);
			public static readonly IntegerColumn WCMFLDRMAPNUM = DatabaseColumn.Create<IntegerColumn>("wcmfldrmapnum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn METADATAID = DatabaseColumn.Create<IntegerColumn>("metadataid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				WCMKEYMAPNUM,
				WCMFLDRMAPNUM,
				KEYTYPENUM,
				METADATAID);
		}
		public static class ColumnNames
		{				
				public const string WCMKEYMAPNUM = "wcmkeymapnum";
				public const string WCMFLDRMAPNUM = "wcmfldrmapnum";
				public const string KEYTYPENUM = "keytypenum";
				public const string METADATAID = "metadataid";
		}			
		

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				// Passing the fields by ref lets the mapper move values in and out without going
				// through the property setters.
				objectMapper.MapColumn(ref this._wcmkeymapnum, Columns.WCMKEYMAPNUM);
				objectMapper.MapColumn(ref this._wcmfldrmapnum, Columns.WCMFLDRMAPNUM);
				objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._metadataid, Columns.METADATAID);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		        {
					// A zero key means unassigned, so the legacy generator is asked for one under
					// LegacyKeys.WCMKeyMapNum. A key set earlier, such as 7, is left alone.
					if(wcmkeymapnum == 0)
					{
						wcmkeymapnum = KeyGenerator.GenerateLegacyKey(
							dataSourceName,
							LegacyKeys.WCMKeyMapNum);
					}
										
		        }
		        
		 /// <summary>
		 /// should return true if there are two much number keys per record
		 /// </summary>
		 public override bool UseNonStandardKeyGeneration { get { return false;}}	
			
		 internal static TableDefinition initTableDef()
        {
            // The indexes below refer to columns[0] and columns[1], so inserting or reordering
            // entries here changes which columns they cover.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("wcmkeymapnum", DataType.LONG)
                {
                    // Only this primary key column gets a nonzero MaxNumKey; the other three stay
                    // 0.
                    Property = "_wcmkeymapnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 359
                },
                                new ColumnDefinition("wcmfldrmapnum", DataType.LONG)
                {
                    Property = "_wcmfldrmapnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                                new ColumnDefinition("keytypenum", DataType.LONG)
                {
                    Property = "_keytypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                                new ColumnDefinition("metadataid", DataType.LONG)
                {
                    Property = "_metadataid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
                            };
	        
	        // wcmkeymap1 is unique on the key. wcmkeymap2 allows duplicates of wcmfldrmapnum.
	        IndexDefinition[] indices = new IndexDefinition[]
	        {
		        	new IndexDefinition("wcmkeymap1", 
																                    new ColumnDefinition[] {columns[0]}, 
																                    DbSpace.IndexDBSpace) {IsUnique = true},
					new IndexDefinition("wcmkeymap2", 
																                    new ColumnDefinition[] {columns[1]}, 
																                    DbSpace.IndexDBSpace)
	        };

            return new TableDefinition(
                tableName: "wcmkeymap",
                columns: columns,
                indexes: indices,
                dbspace: DbSpace.TableDBSpace,
                dataObjectType: typeof(wcmkeymap),
                schemaName: "dranerel");
        }
        public wcmkeymap()
        {
        }
	}
}
