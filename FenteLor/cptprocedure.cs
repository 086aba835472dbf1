using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;
using FenteLor;

namespace FenteLor {
	/// <summary>
	/// This class represents the table cptprocedure.
	/// </summary>
	[Serializable]
	public sealed class cptprocedure : DataObject {
		/// <summary>
		/// This class contains all of the DatabaseColumn columns and ColumnName strings for the table cptprocedure.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each column is bound to _tableDef, so these names must match the ColumnDefinition
			/// names in initTableDef exactly.
			/// </summary>
			public static readonly IntegerColumn CPTPROCNUM = DatabaseColumn.Create<IntegerColumn>("cptprocnum", _tableDef);
			public static readonly CharColumn CPTPROCCODE = DatabaseColumn.Create<CharColumn>("cptproccode", _tableDef);
			public static readonly CharColumn CPTPROCDESC = DatabaseColumn.Create<CharColumn>("cptprocdesc", _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the definition array; keep the two in
			/// step when adding a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CPTPROCNUM, CPTPROCCODE, CPTPROCDESC});
		}

		public static class ColumnNames {
			public const string CPTPROCNUM = "cptprocnum";
			public const string CPTPROCCODE = "cptproccode";
			public const string CPTPROCDESC = "cptprocdesc";
		}

		// Table level fields
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Filled lazily by TableName and never reset.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Zero means no key has been assigned yet; SetMaxnumKey relies on this.
		/// </summary>
		private long _cptprocnum; // Primary key
		private string _cptproccode = Default.ONBASE_DEFAULT_STRING;
		private string _cptprocdesc = Default.ONBASE_DEFAULT_STRING;


		/// <summary>
		/// Creates the object that represents the data structure for the
		/// table cptprocedure in OnBase.  This method is called at runtime.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// Property must name the backing field exactly, because the definition refers to
			// fields by string. The code column holds at most 20 characters and the description at
			// most 255.
			var columns = new ColumnDefinition[] {
					new ColumnDefinition("cptprocnum", DataType.Integer) {
						Property="_cptprocnum",
						IsPrimary=true,
						IsIdentity=false,
						MaxNumKey=759
					},
					new ColumnDefinition("cptproccode", DataType.Char, 20) {
						Property="_cptproccode",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					},
					new ColumnDefinition("cptprocdesc", DataType.Char, 255) {
						Property="_cptprocdesc",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					}
				};
			// The indexes pick columns by array position, so reordering the column array silently
			// moves them. The index on the key is unique; the one on the code is not, so several
			// rows may share a code.
			var indexes = new IndexDefinition[] {
					new IndexDefinition("cptprocedure1", new[] { columns[0] }, DbSpace.DRANEREL) {
						IsUnique=true
					},
					new IndexDefinition("cptprocedure2", new[] { columns[1] }, DbSpace.DRANEREL)
				};
			// Both the table and its indexes live in the DRANEREL storage area.
			return new TableDefinition("cptprocedure", columns, indexes, DbSpace.DRANEREL, typeof(cptprocedure), "dranerel");
		}



		#region static accessor methods
		/// <summary>
		/// Retrieve the table name as represented in the database.
		/// </summary>
		public static string TableName {
			get {
				// The type name is used because the class is named exactly like the table.
				// Renaming the class would change this value.
				if (_tableName == null) {
					_tableName = typeof(cptprocedure).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region property accessors
		/// <summary>
		/// This property represents the field cptprocnum of the Primary Key.
		/// </summary>
		public long cptprocnum {
			get {
				return _cptprocnum;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _cptprocnum, value, "cptprocnum");

			}
		}

		/// <summary>
		/// This property represents the field cptproccode.
		/// </summary>
		public string cptproccode {
			get {
				return _cptproccode;
			}
			set {
				// character
				setFieldIfDifferent<string>(ref _cptproccode, value, "cptproccode");

			}
		}

		/// <summary>
		/// This property represents the field cptprocdesc.
		/// </summary>
		public string cptprocdesc {
			get {
				return _cptprocdesc;
			}
			set {
				// character
				setFieldIfDifferent<string>(ref _cptprocdesc, value, "cptprocdesc");

			}
		}

		#endregion

		#region new Map/load method

		/// <summary>
		/// This method instructs the DataObject on how information
		/// should be retrieved and saved to the database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Each field is bound to its column by reference, so loading writes the fields
			// directly and bypasses the setters.
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _cptprocnum, Columns.CPTPROCNUM);
				objectMapper.MapColumn(ref _cptproccode, Columns.CPTPROCCODE);
				objectMapper.MapColumn(ref _cptprocdesc, Columns.CPTPROCDESC);

			});
		}



		#endregion

		public override void SetMaxnumKey(string dataSourceName) {
			// A key is generated only while it is still zero, so a row that already has a key
			// keeps it when this is called again.
			if (cptprocnum == 0)
			{
				// The key comes from the legacy counter for this table, not from MaxNumKey 759,
				// which matches UseNonStandardKeyGeneration returning false.
				cptprocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CPTProcNum);
			}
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
		/// Returns the TableDefinition for cptprocedure.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
    }
}
