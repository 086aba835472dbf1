/*
 * Maps the ptpsitesettings table, whose rows are name/value strings grouped by a numeric type,
 * onto a DataObject subclass. The static definition built by initTableDef is shared by
 * GetTableDefinition and the Columns class. InitializeColumns binds the three fields by ref, and
 * the property setters go through setFieldIfDifferent. Unlike the keyed tables, no column is
 * marked primary, and SetMaxnumKey does nothing, so every value, including the type, comes from
 * the caller or from a load.
 */
namespace FenteLor
{
    using System;
	using Meldanix.Data;
	using FenteLor.Common;
	
	[Serializable]
	public sealed class ptpsitesettings : DataObject
	{
		/// <summary>
		/// Created once when the type initializes and used by every instance and by Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Not a generated key: nothing in this class assigns it, so a new object keeps 0 until a
		/// caller sets it.
		/// </summary>
		private long _ptpsettingstype; 
		/// <summary>
		/// Both strings start at Default.ONBASE_DEFAULT_STRING instead of null.
		/// </summary>
		private string _ptpsettingsname = Default.ONBASE_DEFAULT_STRING; 
		private string _ptpsettingsvalue = Default.ONBASE_DEFAULT_STRING; 
        private static string _tableName;

		/// <summary>
		/// Returns a table definition that represents the ptpsitesettings table.
		/// </summary>
		/// <returns>DataObjects.TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
        /// <summary>
        /// The name strings have to stay the same as the ColumnDefinition names in initTableDef and
        /// the ColumnNames constants.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn PTPSETTINGSTYPE = DatabaseColumn.Create<IntegerColumn>("ptpsettingstype", _tableDef);
			public static readonly CharColumn PTPSETTINGSNAME = DatabaseColumn.Create<CharColumn>("ptpsettingsname", _tableDef);
			public static readonly CharColumn PTPSETTINGSVALUE = DatabaseColumn.Create<CharColumn>("ptpsettingsvalue", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
                PTPSETTINGSTYPE,
				PTPSETTINGSNAME,
				PTPSETTINGSVALUE,
			});
        }
        // Retaining old ColumnNames to avoid breaking external code.
        public static class ColumnNames
        {
            public const string PTPSETTINGSTYPE = "ptpsettingstype";
			public const string PTPSETTINGSNAME = "ptpsettingsname";
			public const string PTPSETTINGSVALUE = "ptpsettingsvalue";
		}

		public long ptpsettingstype
		{
			get 
            {
                return _ptpsettingstype; 
            }

			set 
            {
                // Passes the field by ref with its column name to setFieldIfDifferent.
                setFieldIfDifferent(ref _ptpsettingstype, value, "ptpsettingstype");
            }
        }

		public string ptpsettingsname
		{
			get 
            {
                return _ptpsettingsname; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptpsettingsname, value, "ptpsettingsname");
            }
        }

		public string ptpsettingsvalue
		{
			get 
            {
                return _ptpsettingsvalue; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptpsettingsvalue, value, "ptpsettingsvalue");
            }
        }

        /// <summary>
        /// Name of the table that the object will be created against. 
        /// </summary>
		public static string TableName
		{
			get
			{
				// Caches the class name, which is the same as the table name passed in
				// initTableDef.
				if ( _tableName == null )
				{
					_tableName = typeof( ptpsitesettings ).Name;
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
			// The mapper writes through these refs directly, so values it loads do not reach
			// setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn( ref _ptpsettingstype, Columns.PTPSETTINGSTYPE );
				objectMapper.MapColumn( ref _ptpsettingsname, Columns.PTPSETTINGSNAME );
				objectMapper.MapColumn( ref _ptpsettingsvalue, Columns.PTPSETTINGSVALUE );
			});
		}

		/// <summary>
		/// Empty on purpose for this class: the table has no generated key, so calling this leaves
		/// every field unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	
		/// <summary>
		/// Creates a table definition for the ptpsitesettings table.
		/// </summary>
		/// <returns>TableDefinition</returns>
		internal static TableDefinition initTableDef()
		{
			// Declared with IntKeyType, yet IsPrimary is false and MaxNumKey is 0, so it is not
			// treated as this table's key.
			ColumnDefinition colDef_ptpsettingstype_1 = new ColumnDefinition
			(
				"ptpsettingstype", 
				DataType.IntKeyType
			);
			colDef_ptpsettingstype_1.Property = "_ptpsettingstype";
			colDef_ptpsettingstype_1.IsPrimary = false;
			colDef_ptpsettingstype_1.IsIdentity = false;
			colDef_ptpsettingstype_1.MaxNumKey = 0;

			// Setting names and values are each limited to 100 characters by the column lengths.
			ColumnDefinition colDef_ptpsettingsname_2 = new ColumnDefinition
			(
				"ptpsettingsname", 
				DataType.Character,
				100
			);
			colDef_ptpsettingsname_2.Property = "_ptpsettingsname";
			colDef_ptpsettingsname_2.IsPrimary = false;
			colDef_ptpsettingsname_2.IsIdentity = false;
			colDef_ptpsettingsname_2.MaxNumKey = 0;

			ColumnDefinition colDef_ptpsettingsvalue_3 = new ColumnDefinition
			(
				"ptpsettingsvalue", 
				DataType.Character,
				100
			);
			colDef_ptpsettingsvalue_3.Property = "_ptpsettingsvalue";
			colDef_ptpsettingsvalue_3.IsPrimary = false;
			colDef_ptpsettingsvalue_3.IsIdentity = false;
			colDef_ptpsettingsvalue_3.MaxNumKey = 0;

			// The only index is the composite (ptpsettingstype, ptpsettingsname). It is never
			// marked unique, so the definition allows two rows with the same type and name, for
			// example type 1 with the name "x" twice.
			IndexDefinition[] indices = 
			{
				new IndexDefinition
				(
					"ptpsitesettings1",
					new ColumnDefinition[]
					{
						colDef_ptpsettingstype_1, 
						colDef_ptpsettingsname_2
					},
					DbSpace.Index
				)
			};
			// The column order matches Columns.All and the map action. The final string argument
			// is passed through unchanged.
			TableDefinition tableDef = new TableDefinition
			(
				"ptpsitesettings",
				new ColumnDefinition[] 
				{
					colDef_ptpsettingstype_1,
					colDef_ptpsettingsname_2,
					colDef_ptpsettingsvalue_3
				},
				indices,
				DbSpace.Index,
				typeof(ptpsitesettings),
				"dranerel"
			);
			return tableDef;
		}
	}
}
