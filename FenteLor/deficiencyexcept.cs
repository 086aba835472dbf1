using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;
using FenteLor;

namespace FenteLor {
	/// <summary>
	/// This class represents the table deficiencyexcept.
	/// </summary>
	[Serializable]
	public sealed class deficiencyexcept : DataObject {
		/// <summary>
		/// This class contains all of the DatabaseColumn columns and ColumnName strings for the table deficiencyexcept.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// The names must match the ColumnDefinition names in initTableDef, because each column
			/// is looked up through _tableDef.
			/// </summary>
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public static readonly IntegerColumn PHYSUSERNUM = DatabaseColumn.Create<IntegerColumn>("physusernum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly DateTimeColumn PROCEDUREDATE = DatabaseColumn.Create<DateTimeColumn>("proceduredate", _tableDef);
			public static readonly CharColumn REASONTEXT = DatabaseColumn.Create<CharColumn>("reasontext", _tableDef);
			/// <summary>
			/// All keeps the same column order as the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHTNUM, PHYSUSERNUM, ITEMTYPENUM, PROCEDUREDATE, REASONTEXT});
		}

		public static class ColumnNames {
			public const string CHTNUM = "chtnum";
			public const string PHYSUSERNUM = "physusernum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string PROCEDUREDATE = "proceduredate";
			public const string REASONTEXT = "reasontext";
		}

		// Table level fields
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// None of these fields is a primary key, so nothing here forces a row to be unique.
		/// </summary>
		private long _chtnum;
		private long _physusernum;
		private long _itemtypenum;
		/// <summary>
		/// Starts at the shared default date rather than DateTime.MinValue, so an unset date
		/// compares equal to the default.
		/// </summary>
		private DateTime _proceduredate = Default.ONBASE_DEFAULT_DATETIME;
		private string _reasontext = Default.ONBASE_DEFAULT_STRING;


		/// <summary>
		/// Creates the object that represents the data structure for the
		/// table deficiencyexcept in OnBase.  This method is called at runtime.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// No column is primary and every MaxNumKey is zero, so this table has no generated
			// key. The procedure date is declared DateOnly, although the field is a DateTime. The
			// reason text holds at most 255 characters.
			var columns = new ColumnDefinition[] {
					new ColumnDefinition("chtnum", DataType.Integer) {
						Property="_chtnum",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("physusernum", DataType.Integer) {
						Property="_physusernum",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("itemtypenum", DataType.Integer) {
						Property="_itemtypenum",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("proceduredate", DataType.DateOnly) {
						Property="_proceduredate",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("reasontext", DataType.Char, 255) {
						Property="_reasontext",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					}
				};
			// The only index is on chtnum, picked by array position, and it is not unique, so a
			// chart can have several exception rows.
			var indexes = new IndexDefinition[] {
					new IndexDefinition("deficiencyexcept1", new[] { columns[0] }, DbSpace.Main)
				};
			// Unlike the other tables here, this one lives in the Main storage area.
			return new TableDefinition("deficiencyexcept", columns, indexes, DbSpace.Main, typeof(deficiencyexcept), "dranerel");
		}



		#region static accessor methods
		/// <summary>
		/// Retrieve the table name as represented in the database.
		/// </summary>
		public static string TableName {
			get {
				// Returns the class name, which is the same as the table name.
				if (_tableName == null) {
					_tableName = typeof(deficiencyexcept).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region property accessors
		/// <summary>
		/// This property represents the field chtnum.
		/// </summary>
		public long chtnum {
			get {
				return _chtnum;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _chtnum, value, "chtnum");

			}
		}

		/// <summary>
		/// This property represents the field physusernum.
		/// </summary>
		public long physusernum {
			get {
				return _physusernum;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _physusernum, value, "physusernum");

			}
		}

		/// <summary>
		/// This property represents the field itemtypenum.
		/// </summary>
		public long itemtypenum {
			get {
				return _itemtypenum;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");

			}
		}

		/// <summary>
		/// This property represents the field proceduredate.
		/// </summary>
		public DateTime proceduredate {
			get {
				return _proceduredate;
			}
			set {
				// date/time
				setFieldIfDifferent<DateTime>(ref _proceduredate, value, "proceduredate");

			}
		}

		/// <summary>
		/// This property represents the field reasontext.
		/// </summary>
		public string reasontext {
			get {
				return _reasontext;
			}
			set {
				// character
				setFieldIfDifferent<string>(ref _reasontext, value, "reasontext");

			}
		}

		#endregion

		#region new Map/load method

		/// <summary>
		/// This method instructs the DataObject on how information
		/// should be retrieved and saved to the database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Fields are bound by reference, so loading skips the setters and their change
			// tracking.
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _physusernum, Columns.PHYSUSERNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _proceduredate, Columns.PROCEDUREDATE);
				objectMapper.MapColumn(ref _reasontext, Columns.REASONTEXT);

			});
		}



		#endregion

        /// <summary>
        /// Left empty because this table has no key column to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
		}

		/// <summary>
		/// Determines whether this object type's primary key should be generated using the traditional
		/// MaxNumKey values derived from the schema, or if the object's primary key should be generated
		/// using an alternative method. If this is set, ensure that the original MaxNumKey value on the
		/// primary key is set to 0.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get { return false; }
		}

		/// <summary>
		/// Returns the TableDefinition for deficiencyexcept.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
    }
}
