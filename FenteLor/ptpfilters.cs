/*
 * Maps rows of the ptpfilters table, which has a numeric key, a type string, a value string and a
 * flags number, onto instances of a DataObject subclass. The static initTableDef runs once when
 * the type is initialized and builds the column, index and table definition. That single
 * definition is returned by GetTableDefinition and is also the object the nested Columns class
 * builds its column objects from. InitializeColumns links each private field to its column object,
 * and the public properties route writes through setFieldIfDifferent. SetMaxnumKey fills the key
 * from the legacy key generator, but only while the key is still 0.
 */
namespace FenteLor
{
    using System;
	using Meldanix.Data;
	using FenteLor.Common;
	
	[Serializable]
	public sealed class ptpfilters : DataObject
	{
		/// <summary>
		/// Built once at type initialization and shared by every instance; initTableDef must not
		/// read Columns or instance state, because Columns itself reads this field.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Primary key; stays 0 on a new object until a load writes it or SetMaxnumKey generates
		/// one.
		/// </summary>
		private long _ptpfiltersnum; 
		/// <summary>
		/// The string fields start at Default.ONBASE_DEFAULT_STRING rather than null, so a new
		/// object already holds a value for every character column.
		/// </summary>
		private string _ptpfiltertype = Default.ONBASE_DEFAULT_STRING; 
		private string _ptpfiltervalue = Default.ONBASE_DEFAULT_STRING; 
		/// <summary>
		/// Held as a long although initTableDef declares it with the same IntKeyType as the key
		/// column; Columns exposes it as an IntegerColumn.
		/// </summary>
		private long _flags; 
        private static string _tableName;

		/// <summary>
		/// Returns a table definition that represents the ptpfilters table.
		/// </summary>
		/// <returns>DataObjects.TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
        /// <summary>
        /// Each column object is created from the same name string used in initTableDef and
        /// ColumnNames, so a rename has to change all three together. Reading _tableDef here forces
        /// the outer class's static initializer to run first, so the definition already exists.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn PTPFILTERSNUM = DatabaseColumn.Create<IntegerColumn>("ptpfiltersnum", _tableDef);
			public static readonly CharColumn PTPFILTERTYPE = DatabaseColumn.Create<CharColumn>("ptpfiltertype", _tableDef);
			public static readonly CharColumn PTPFILTERVALUE = DatabaseColumn.Create<CharColumn>("ptpfiltervalue", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Lists the columns in the same order as the table definition and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
                PTPFILTERSNUM,
				PTPFILTERTYPE,
				PTPFILTERVALUE,
				FLAGS,
			});
        }
        // Retaining old ColumnNames to avoid breaking external code.
        public static class ColumnNames
        {
            public const string PTPFILTERSNUM = "ptpfiltersnum";
			public const string PTPFILTERTYPE = "ptpfiltertype";
			public const string PTPFILTERVALUE = "ptpfiltervalue";
			public const string FLAGS = "flags";
		}

		public long ptpfiltersnum
		{
			get 
            {
                return _ptpfiltersnum; 
            }

			set 
            {
                // Passes the field by ref together with the column name string, so the base
                // class's setFieldIfDifferent can compare the value and store it.
                setFieldIfDifferent(ref _ptpfiltersnum, value, "ptpfiltersnum");
            }
        }

		public string ptpfiltertype
		{
			get 
            {
                return _ptpfiltertype; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptpfiltertype, value, "ptpfiltertype");
            }
        }

		public string ptpfiltervalue
		{
			get 
            {
                return _ptpfiltervalue; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptpfiltervalue, value, "ptpfiltervalue");
            }
        }

		public long flags
		{
			get 
            {
                return _flags; 
            }

			set 
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Name of the table that the object will be created against. 
        /// </summary>
		public static string TableName
		{
			get
			{
				// The first call caches the type name and later calls return the cache. The type
				// name equals the table name given to TableDefinition only as long as the class
				// keeps its current name.
				if ( _tableName == null )
				{
					_tableName = typeof( ptpfilters ).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Initialize column mapping using supplied column builder.
		/// </summary>
		/// <param name="builder">DatabaseColumnBuilder</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets each private field by ref, so values it writes skip the property
			// setters and do not pass through setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn( ref _ptpfiltersnum, Columns.PTPFILTERSNUM );
				objectMapper.MapColumn( ref _ptpfiltertype, Columns.PTPFILTERTYPE );
				objectMapper.MapColumn( ref _ptpfiltervalue, Columns.PTPFILTERVALUE );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a key that is still 0 is replaced. A caller-assigned key such as 42 is kept,
			// and a second call generates no new key. The write goes through the property setter.
			if ( ptpfiltersnum == 0 )
			{
				ptpfiltersnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PTPFiltersNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	
		/// <summary>
		/// Creates a table definition for the ptpfilters table.
		/// </summary>
		/// <returns>TableDefinition</returns>
		internal static TableDefinition initTableDef()
		{
			// The only primary-key column. It is not flagged as identity, and in this class its
			// value comes from SetMaxnumKey.
			ColumnDefinition colDef_ptpfiltersnum_1 = new ColumnDefinition
			(
				"ptpfiltersnum", 
				DataType.IntKeyType
			);
			colDef_ptpfiltersnum_1.Property = "_ptpfiltersnum";
			colDef_ptpfiltersnum_1.IsPrimary = true;
			colDef_ptpfiltersnum_1.IsIdentity = false;
			// The only nonzero MaxNumKey in this table. SetMaxnumKey in this class passes
			// LegacyKeys.PTPFiltersNum, not this number.
			colDef_ptpfiltersnum_1.MaxNumKey = 641;

			ColumnDefinition colDef_ptpfiltertype_2 = new ColumnDefinition
			(
				"ptpfiltertype", 
				DataType.Character,
				20
			);
			colDef_ptpfiltertype_2.Property = "_ptpfiltertype";
			colDef_ptpfiltertype_2.IsPrimary = false;
			colDef_ptpfiltertype_2.IsIdentity = false;
			colDef_ptpfiltertype_2.MaxNumKey = 0;

			ColumnDefinition colDef_ptpfiltervalue_3 = new ColumnDefinition
			(
				"ptpfiltervalue", 
				DataType.Character,
				25
			);
			colDef_ptpfiltervalue_3.Property = "_ptpfiltervalue";
			colDef_ptpfiltervalue_3.IsPrimary = false;
			colDef_ptpfiltervalue_3.IsIdentity = false;
			colDef_ptpfiltervalue_3.MaxNumKey = 0;

			ColumnDefinition colDef_flags_4 = new ColumnDefinition
			(
				"flags", 
				DataType.IntKeyType
			);
			colDef_flags_4.Property = "_flags";
			colDef_flags_4.IsPrimary = false;
			colDef_flags_4.IsIdentity = false;
			colDef_flags_4.MaxNumKey = 0;

			// Two single-column indexes: ptpfilters1 on the key and ptpfilters2 on the type
			// column.
			IndexDefinition[] indices = 
			{
				new IndexDefinition
				(
					"ptpfilters1",
					new ColumnDefinition[]
					{
						colDef_ptpfiltersnum_1
					},
					DbSpace.Index
				),
				new IndexDefinition
				(
					"ptpfilters2",
					new ColumnDefinition[]
					{
						colDef_ptpfiltertype_2
					},
					DbSpace.Index
				)
			};
			// Only the key index is marked unique; ptpfilters2 on ptpfiltertype is not marked, so
			// two rows may share a type.
			indices[0].IsUnique = true;

			// The column order here matches Columns.All and the map action. The final string
			// argument is passed through unchanged.
			TableDefinition tableDef = new TableDefinition
			(
				"ptpfilters",
				new ColumnDefinition[] 
				{
					colDef_ptpfiltersnum_1,
					colDef_ptpfiltertype_2,
					colDef_ptpfiltervalue_3,
					colDef_flags_4
				},
				indices,
				DbSpace.Index,
				typeof(ptpfilters),
				"dranerel"
			);
			return tableDef;
		}
	}
}
