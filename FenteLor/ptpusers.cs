/*
 * Maps the ptpusers table onto a DataObject subclass. A row holds a user number, a medical record
 * number string, a PIN string, an enrollment key string, an access date and a flags number. The
 * static definition from initTableDef is shared by GetTableDefinition and by Columns, and
 * InitializeColumns binds every field by ref for loading. Changes made through the properties go
 * through setFieldIfDifferent. No column is marked primary and SetMaxnumKey is empty; the only
 * unique index is on medrecnumber, so at most one row per record number is allowed while usernum
 * values may repeat.
 */
namespace FenteLor
{
    using System;
	using Meldanix.Data;
	using FenteLor.Common;
	
	[Serializable]
	public sealed class ptpusers : DataObject
	{
		/// <summary>
		/// Built once at type initialization; Columns reads it, so initTableDef must finish without
		/// touching Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Not generated here. SetMaxnumKey is empty, so the caller has to supply this value; a new
		/// object otherwise keeps 0.
		/// </summary>
		private long _usernum; 
		/// <summary>
		/// The only column covered by the unique index ptpusers1.
		/// </summary>
		private string _medrecnumber = Default.ONBASE_DEFAULT_STRING; 
		private string _ptpuserpin = Default.ONBASE_DEFAULT_STRING; 
		private string _ptpenrollmentkey = Default.ONBASE_DEFAULT_STRING; 
		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_DATETIME instead of default(DateTime), just as the
		/// string fields start at Default.ONBASE_DEFAULT_STRING.
		/// </summary>
		private DateTime _ptpaccessdate = Default.ONBASE_DEFAULT_DATETIME; 
		private long _flags; 
        private static string _tableName;

		/// <summary>
		/// Returns a table definition that represents the ptpusers table.
		/// </summary>
		/// <returns>DataObjects.TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
        /// <summary>
        /// Each column object reuses the name string from initTableDef and ColumnNames, so a rename
        /// has to change all three. The DateTime field gets a DateTimeColumn, and the long fields
        /// get IntegerColumn.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly CharColumn MEDRECNUMBER = DatabaseColumn.Create<CharColumn>("medrecnumber", _tableDef);
			public static readonly CharColumn PTPUSERPIN = DatabaseColumn.Create<CharColumn>("ptpuserpin", _tableDef);
			public static readonly CharColumn PTPENROLLMENTKEY = DatabaseColumn.Create<CharColumn>("ptpenrollmentkey", _tableDef);
			public static readonly DateTimeColumn PTPACCESSDATE = DatabaseColumn.Create<DateTimeColumn>("ptpaccessdate", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// The columns appear in the same order as the table definition and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
                USERNUM,
				MEDRECNUMBER,
				PTPUSERPIN,
				PTPENROLLMENTKEY,
				PTPACCESSDATE,
				FLAGS,
			});
        }
        // Retaining old ColumnNames to avoid breaking external code.
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
			public const string MEDRECNUMBER = "medrecnumber";
			public const string PTPUSERPIN = "ptpuserpin";
			public const string PTPENROLLMENTKEY = "ptpenrollmentkey";
			public const string PTPACCESSDATE = "ptpaccessdate";
			public const string FLAGS = "flags";
		}

		public long usernum
		{
			get 
            {
                return _usernum; 
            }

			set 
            {
                // Every setter passes its field by ref together with the column name to
                // setFieldIfDifferent; the other properties follow the same pattern.
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

		public string medrecnumber
		{
			get 
            {
                return _medrecnumber; 
            }

			set 
            {
                setFieldIfDifferent(ref _medrecnumber, value, "medrecnumber");
            }
        }

		public string ptpuserpin
		{
			get 
            {
                return _ptpuserpin; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptpuserpin, value, "ptpuserpin");
            }
        }

		public string ptpenrollmentkey
		{
			get 
            {
                return _ptpenrollmentkey; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptpenrollmentkey, value, "ptpenrollmentkey");
            }
        }

		public DateTime ptpaccessdate
		{
			get 
            {
                return _ptpaccessdate; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptpaccessdate, value, "ptpaccessdate");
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
				// The first call stores typeof(ptpusers).Name, which equals the table name
				// "ptpusers" used in initTableDef, and later calls reuse it.
				if ( _tableName == null )
				{
					_tableName = typeof( ptpusers ).Name;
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
			// Loading writes through these refs and skips the property setters. Values set this
			// way therefore do not pass through setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
				objectMapper.MapColumn( ref _medrecnumber, Columns.MEDRECNUMBER );
				objectMapper.MapColumn( ref _ptpuserpin, Columns.PTPUSERPIN );
				objectMapper.MapColumn( ref _ptpenrollmentkey, Columns.PTPENROLLMENTKEY );
				objectMapper.MapColumn( ref _ptpaccessdate, Columns.PTPACCESSDATE );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			});
		}

		/// <summary>
		/// Intentionally empty. Unlike ptpfilters and ptpquestions, no key is generated, so usernum
		/// keeps whatever the caller gave it.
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
		/// Creates a table definition for the ptpusers table.
		/// </summary>
		/// <returns>TableDefinition</returns>
		internal static TableDefinition initTableDef()
		{
			// Declared with IntKeyType but not primary, and with MaxNumKey 0, so it is not treated
			// as a generated key.
			ColumnDefinition colDef_usernum_1 = new ColumnDefinition
			(
				"usernum", 
				DataType.IntKeyType
			);
			colDef_usernum_1.Property = "_usernum";
			colDef_usernum_1.IsPrimary = false;
			colDef_usernum_1.IsIdentity = false;
			colDef_usernum_1.MaxNumKey = 0;

			// A 20-character column, the same length as medrecnumber in ptpuserslinkedmrns.
			ColumnDefinition colDef_medrecnumber_2 = new ColumnDefinition
			(
				"medrecnumber", 
				DataType.Character,
				20
			);
			colDef_medrecnumber_2.Property = "_medrecnumber";
			colDef_medrecnumber_2.IsPrimary = false;
			colDef_medrecnumber_2.IsIdentity = false;
			colDef_medrecnumber_2.MaxNumKey = 0;

			// A 44-character column; the 32-character enrollment key column follows.
			ColumnDefinition colDef_ptpuserpin_3 = new ColumnDefinition
			(
				"ptpuserpin", 
				DataType.Character,
				44
			);
			colDef_ptpuserpin_3.Property = "_ptpuserpin";
			colDef_ptpuserpin_3.IsPrimary = false;
			colDef_ptpuserpin_3.IsIdentity = false;
			colDef_ptpuserpin_3.MaxNumKey = 0;

			ColumnDefinition colDef_ptpenrollmentkey_4 = new ColumnDefinition
			(
				"ptpenrollmentkey", 
				DataType.Character,
				32
			);
			colDef_ptpenrollmentkey_4.Property = "_ptpenrollmentkey";
			colDef_ptpenrollmentkey_4.IsPrimary = false;
			colDef_ptpenrollmentkey_4.IsIdentity = false;
			colDef_ptpenrollmentkey_4.MaxNumKey = 0;

			// The only DateTime column in this table; it maps to ptpaccessdate.
			ColumnDefinition colDef_ptpaccessdate_5 = new ColumnDefinition
			(
				"ptpaccessdate", 
				DataType.DateTime
			);
			colDef_ptpaccessdate_5.Property = "_ptpaccessdate";
			colDef_ptpaccessdate_5.IsPrimary = false;
			colDef_ptpaccessdate_5.IsIdentity = false;
			colDef_ptpaccessdate_5.MaxNumKey = 0;

			ColumnDefinition colDef_flags_6 = new ColumnDefinition
			(
				"flags", 
				DataType.IntKeyType
			);
			colDef_flags_6.Property = "_flags";
			colDef_flags_6.IsPrimary = false;
			colDef_flags_6.IsIdentity = false;
			colDef_flags_6.MaxNumKey = 0;

			// The only index is on medrecnumber alone; usernum is not indexed here.
			IndexDefinition[] indices = 
			{
				new IndexDefinition
				(
					"ptpusers1",
					new ColumnDefinition[]
					{
						colDef_medrecnumber_2
					},
					DbSpace.Index
				)
			};
			// Marks ptpusers1 unique. Two rows with the same medrecnumber, such as two rows for
			// record "A", conflict with it, while two rows with the same usernum do not.
			indices[0].IsUnique = true;

			// The column order matches Columns.All and the map action. The final string argument
			// is passed through as is.
			TableDefinition tableDef = new TableDefinition
			(
				"ptpusers",
				new ColumnDefinition[] 
				{
					colDef_usernum_1,
					colDef_medrecnumber_2,
					colDef_ptpuserpin_3,
					colDef_ptpenrollmentkey_4,
					colDef_ptpaccessdate_5,
					colDef_flags_6
				},
				indices,
				DbSpace.Index,
				typeof(ptpusers),
				"dranerel"
			);
			return tableDef;
		}
	}
}
