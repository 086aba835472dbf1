/*
 * Maps the ptpuserslinkedmrns table onto a DataObject subclass. Each row links a user number to a
 * medical record number and carries linked and expire dates, a relationship string and flags. The
 * static definition from initTableDef serves both GetTableDefinition and the Columns class.
 * InitializeColumns binds every field by ref, and the property setters go through
 * setFieldIfDifferent. No key is generated: SetMaxnumKey is empty, and uniqueness comes only from
 * a composite index on (usernum, medrecnumber), so one user may link several record numbers and
 * one record number may be linked to several users.
 */
namespace FenteLor
{
    using System;
	using Meldanix.Data;
	using FenteLor.Common;
	
	[Serializable]
	public sealed class ptpuserslinkedmrns : DataObject
	{
		/// <summary>
		/// Shared by all instances and read by Columns, so it must be ready before any column
		/// object is built, and it is.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Together with medrecnumber it forms the unique pair; nothing in this class assigns
		/// either value.
		/// </summary>
		private long _usernum; 
		private string _medrecnumber = Default.ONBASE_DEFAULT_STRING; 
		/// <summary>
		/// Both dates start at Default.ONBASE_DEFAULT_DATETIME rather than default(DateTime).
		/// </summary>
		private DateTime _linkeddate = Default.ONBASE_DEFAULT_DATETIME; 
		private DateTime _expiredate = Default.ONBASE_DEFAULT_DATETIME; 
		/// <summary>
		/// Starts at Default.ONBASE_DEFAULT_STRING; the column holds up to 20 characters.
		/// </summary>
		private string _ptprelationship = Default.ONBASE_DEFAULT_STRING; 
		private long _flags; 
        private static string _tableName;

		/// <summary>
		/// Returns a table definition that represents the ptpuserslinkedmrns table.
		/// </summary>
		/// <returns>DataObjects.TableDefinition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        
        /// <summary>
        /// Column name strings have to stay the same as those in initTableDef and ColumnNames.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly CharColumn MEDRECNUMBER = DatabaseColumn.Create<CharColumn>("medrecnumber", _tableDef);
			public static readonly DateTimeColumn LINKEDDATE = DatabaseColumn.Create<DateTimeColumn>("linkeddate", _tableDef);
			public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("expiredate", _tableDef);
			public static readonly CharColumn PTPRELATIONSHIP = DatabaseColumn.Create<CharColumn>("ptprelationship", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Same order as the table definition and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
                USERNUM,
				MEDRECNUMBER,
				LINKEDDATE,
				EXPIREDATE,
				PTPRELATIONSHIP,
				FLAGS,
			});
        }
        // Retaining old ColumnNames to avoid breaking external code.
        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
			public const string MEDRECNUMBER = "medrecnumber";
			public const string LINKEDDATE = "linkeddate";
			public const string EXPIREDATE = "expiredate";
			public const string PTPRELATIONSHIP = "ptprelationship";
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
                // Passes the field by ref and the column name to the base class's
                // setFieldIfDifferent; the other setters do the same.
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

		public DateTime linkeddate
		{
			get 
            {
                return _linkeddate; 
            }

			set 
            {
                // Neither date setter checks linkeddate against expiredate, so any pair of dates
                // is accepted.
                setFieldIfDifferent(ref _linkeddate, value, "linkeddate");
            }
        }

		public DateTime expiredate
		{
			get 
            {
                return _expiredate; 
            }

			set 
            {
                setFieldIfDifferent(ref _expiredate, value, "expiredate");
            }
        }

		public string ptprelationship
		{
			get 
            {
                return _ptprelationship; 
            }

			set 
            {
                setFieldIfDifferent(ref _ptprelationship, value, "ptprelationship");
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
				// Caches typeof(ptpuserslinkedmrns).Name, which matches the table name used in
				// initTableDef.
				if ( _tableName == null )
				{
					_tableName = typeof( ptpuserslinkedmrns ).Name;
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
			// The mapper writes loaded values through these refs, so they bypass the property
			// setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
				objectMapper.MapColumn( ref _medrecnumber, Columns.MEDRECNUMBER );
				objectMapper.MapColumn( ref _linkeddate, Columns.LINKEDDATE );
				objectMapper.MapColumn( ref _expiredate, Columns.EXPIREDATE );
				objectMapper.MapColumn( ref _ptprelationship, Columns.PTPRELATIONSHIP );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			});
		}

		/// <summary>
		/// Intentionally empty: the table has no generated key, and both parts of the unique pair
		/// come from the caller.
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
		/// Creates a table definition for the ptpuserslinkedmrns table.
		/// </summary>
		/// <returns>TableDefinition</returns>
		internal static TableDefinition initTableDef()
		{
			// IntKeyType column that is not primary and has MaxNumKey 0, matching usernum in
			// ptpusers.
			ColumnDefinition colDef_usernum_1 = new ColumnDefinition
			(
				"usernum", 
				DataType.IntKeyType
			);
			colDef_usernum_1.Property = "_usernum";
			colDef_usernum_1.IsPrimary = false;
			colDef_usernum_1.IsIdentity = false;
			colDef_usernum_1.MaxNumKey = 0;

			// A 20-character column, the same length as medrecnumber in ptpusers.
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

			// Two DateTime columns follow, linkeddate and expiredate, which map to the DateTime
			// fields.
			ColumnDefinition colDef_linkeddate_3 = new ColumnDefinition
			(
				"linkeddate", 
				DataType.DateTime
			);
			colDef_linkeddate_3.Property = "_linkeddate";
			colDef_linkeddate_3.IsPrimary = false;
			colDef_linkeddate_3.IsIdentity = false;
			colDef_linkeddate_3.MaxNumKey = 0;

			ColumnDefinition colDef_expiredate_4 = new ColumnDefinition
			(
				"expiredate", 
				DataType.DateTime
			);
			colDef_expiredate_4.Property = "_expiredate";
			colDef_expiredate_4.IsPrimary = false;
			colDef_expiredate_4.IsIdentity = false;
			colDef_expiredate_4.MaxNumKey = 0;

			ColumnDefinition colDef_ptprelationship_5 = new ColumnDefinition
			(
				"ptprelationship", 
				DataType.Character,
				20
			);
			colDef_ptprelationship_5.Property = "_ptprelationship";
			colDef_ptprelationship_5.IsPrimary = false;
			colDef_ptprelationship_5.IsIdentity = false;
			colDef_ptprelationship_5.MaxNumKey = 0;

			ColumnDefinition colDef_flags_6 = new ColumnDefinition
			(
				"flags", 
				DataType.IntKeyType
			);
			colDef_flags_6.Property = "_flags";
			colDef_flags_6.IsPrimary = false;
			colDef_flags_6.IsIdentity = false;
			colDef_flags_6.MaxNumKey = 0;

			// The only index is the composite pair, with usernum first and medrecnumber second.
			IndexDefinition[] indices = 
			{
				new IndexDefinition
				(
					"ptpuserslinkedmrns1",
					new ColumnDefinition[]
					{
						colDef_usernum_1, 
						colDef_medrecnumber_2
					},
					DbSpace.Index
				)
			};
			// Makes the pair unique. Rows (5, "A") and (5, "B") can coexist, as can (5, "A") and
			// (6, "A"), but a second (5, "A") conflicts with the index.
			indices[0].IsUnique = true;

			// The column order matches Columns.All and the map action. The final string argument
			// is passed through unchanged.
			TableDefinition tableDef = new TableDefinition
			(
				"ptpuserslinkedmrns",
				new ColumnDefinition[] 
				{
					colDef_usernum_1,
					colDef_medrecnumber_2,
					colDef_linkeddate_3,
					colDef_expiredate_4,
					colDef_ptprelationship_5,
					colDef_flags_6
				},
				indices,
				DbSpace.Index,
				typeof(ptpuserslinkedmrns),
				"dranerel"
			);
			return tableDef;
		}
	}
}
