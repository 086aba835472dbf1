using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;
using FenteLor;

namespace FenteLor {
	/// <summary>
	/// This class represents the table defpopuseroptions.
	/// </summary>
	[Serializable]
	public sealed class defpopuseroptions : DataObject {
		/// <summary>
		/// This class contains all of the DatabaseColumn columns and ColumnName strings for the table defpopuseroptions.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each column is bound through _tableDef, so these names must match the definition
			/// names in initTableDef.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn DEMOGRAPHICSCOLLAPSED = DatabaseColumn.Create<IntegerColumn>("demographicscollapsed", _tableDef);
			public static readonly IntegerColumn TRANSHEADERCOLLAPSED = DatabaseColumn.Create<IntegerColumn>("transheadercollapsed", _tableDef);
			public static readonly IntegerColumn TRANSFOOTERCOLLAPSED = DatabaseColumn.Create<IntegerColumn>("transfootercollapsed", _tableDef);
			public static readonly IntegerColumn DEFLISTCOLLAPSED = DatabaseColumn.Create<IntegerColumn>("deflistcollapsed", _tableDef);
			public static readonly IntegerColumn DEFLISTWIDTHPCT = DatabaseColumn.Create<IntegerColumn>("deflistwidthpct", _tableDef);
			/// <summary>
			/// All keeps the same column order as the definition array and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, DEMOGRAPHICSCOLLAPSED, TRANSHEADERCOLLAPSED, TRANSFOOTERCOLLAPSED, DEFLISTCOLLAPSED, DEFLISTWIDTHPCT});
		}

		public static class ColumnNames {
			public const string USERNUM = "usernum";
			public const string DEMOGRAPHICSCOLLAPSED = "demographicscollapsed";
			public const string TRANSHEADERCOLLAPSED = "transheadercollapsed";
			public const string TRANSFOOTERCOLLAPSED = "transfootercollapsed";
			public const string DEFLISTCOLLAPSED = "deflistcollapsed";
			public const string DEFLISTWIDTHPCT = "deflistwidthpct";
		}

		// Table level fields
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// The other settings hang off usernum, which is unique by index but is not a primary key.
		/// </summary>
		private long _usernum;
		/// <summary>
		/// All of these are plain integers that start at zero until a row is loaded. Nothing here
		/// limits deflistwidthpct to the range 0 to 100.
		/// </summary>
		private long _demographicscollapsed;
		private long _transheadercollapsed;
		private long _transfootercollapsed;
		private long _deflistcollapsed;
		private long _deflistwidthpct;


		/// <summary>
		/// Creates the object that represents the data structure for the
		/// table defpopuseroptions in OnBase.  This method is called at runtime.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// No column is primary and every MaxNumKey is zero, so callers must supply usernum
			// themselves.
			var columns = new ColumnDefinition[] {
					new ColumnDefinition("usernum", DataType.Integer) {
						Property="_usernum",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("demographicscollapsed", DataType.Integer) {
						Property="_demographicscollapsed",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("transheadercollapsed", DataType.Integer) {
						Property="_transheadercollapsed",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("transfootercollapsed", DataType.Integer) {
						Property="_transfootercollapsed",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("deflistcollapsed", DataType.Integer) {
						Property="_deflistcollapsed",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("deflistwidthpct", DataType.Integer) {
						Property="_deflistwidthpct",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					}
				};
			// The unique index on usernum, picked as columns[0], allows at most one options row
			// per user, so a second insert for the same user is rejected. Reordering the column
			// array would move this index to another column.
			var indexes = new IndexDefinition[] {
					new IndexDefinition("defpopuseroptions1", new[] { columns[0] }, DbSpace.DRANEREL) {
						IsUnique=true
					}
				};
			// Stored in the DRANEREL storage area, the same as the index.
			return new TableDefinition("defpopuseroptions", columns, indexes, DbSpace.DRANEREL, typeof(defpopuseroptions), "dranerel");
		}



		#region static accessor methods
		/// <summary>
		/// Retrieve the table name as represented in the database.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// The class name is used as the table name, so it must not be renamed
					// independently.
					_tableName = typeof(defpopuseroptions).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region property accessors
		/// <summary>
		/// This property represents the field usernum.
		/// </summary>
		public long usernum {
			get {
				return _usernum;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _usernum, value, "usernum");

			}
		}

		/// <summary>
		/// This property represents the field demographicscollapsed.
		/// </summary>
		public long demographicscollapsed {
			get {
				return _demographicscollapsed;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _demographicscollapsed, value, "demographicscollapsed");

			}
		}

		/// <summary>
		/// This property represents the field transheadercollapsed.
		/// </summary>
		public long transheadercollapsed {
			get {
				return _transheadercollapsed;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _transheadercollapsed, value, "transheadercollapsed");

			}
		}

		/// <summary>
		/// This property represents the field transfootercollapsed.
		/// </summary>
		public long transfootercollapsed {
			get {
				return _transfootercollapsed;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _transfootercollapsed, value, "transfootercollapsed");

			}
		}

		/// <summary>
		/// This property represents the field deflistcollapsed.
		/// </summary>
		public long deflistcollapsed {
			get {
				return _deflistcollapsed;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _deflistcollapsed, value, "deflistcollapsed");

			}
		}

		/// <summary>
		/// This property represents the field deflistwidthpct.
		/// </summary>
		public long deflistwidthpct {
			get {
				return _deflistwidthpct;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _deflistwidthpct, value, "deflistwidthpct");

			}
		}

		#endregion

		#region new Map/load method

		/// <summary>
		/// This method instructs the DataObject on how information
		/// should be retrieved and saved to the database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Fields are bound by reference in the same order as Columns.All, and loading bypasses
			// the setters.
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _demographicscollapsed, Columns.DEMOGRAPHICSCOLLAPSED);
				objectMapper.MapColumn(ref _transheadercollapsed, Columns.TRANSHEADERCOLLAPSED);
				objectMapper.MapColumn(ref _transfootercollapsed, Columns.TRANSFOOTERCOLLAPSED);
				objectMapper.MapColumn(ref _deflistcollapsed, Columns.DEFLISTCOLLAPSED);
				objectMapper.MapColumn(ref _deflistwidthpct, Columns.DEFLISTWIDTHPCT);

			});
		}



		#endregion

        /// <summary>
        /// Left empty because usernum is supplied by the caller and no key is generated.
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
		/// Returns the TableDefinition for defpopuseroptions.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
    }
}
