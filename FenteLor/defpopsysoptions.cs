using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;
using FenteLor;

namespace FenteLor {
	/// <summary>
	/// This class represents the table defpopsysoptions.
	/// </summary>
	[Serializable]
	public sealed class defpopsysoptions : DataObject {
		/// <summary>
		/// This class contains all of the DatabaseColumn columns and ColumnName strings for the table defpopsysoptions.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Bound through _tableDef, so the column name must match the definition in
			/// initTableDef.
			/// </summary>
			public static readonly IntegerColumn PTCONTEXTSYNC = DatabaseColumn.Create<IntegerColumn>("ptcontextsync", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PTCONTEXTSYNC});
		}

		public static class ColumnNames {
			public const string PTCONTEXTSYNC = "ptcontextsync";
		}

		// Table level fields
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// Defaults to zero when no row has been loaded.
		/// </summary>
		private long _ptcontextsync;


		/// <summary>
		/// Creates the object that represents the data structure for the
		/// table defpopsysoptions in OnBase.  This method is called at runtime.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// There is one integer column, with no primary key and no generated key.
			var columns = new ColumnDefinition[] {
					new ColumnDefinition("ptcontextsync", DataType.Integer) {
						Property="_ptcontextsync",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0
					}
				};
			// There are no indexes, so nothing limits how many rows the table holds.
			var indexes = new IndexDefinition[] {
				};
			// Stored in the DRANEREL storage area.
			return new TableDefinition("defpopsysoptions", columns, indexes, DbSpace.DRANEREL, typeof(defpopsysoptions), "dranerel");
		}



		#region static accessor methods
		/// <summary>
		/// Retrieve the table name as represented in the database.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// The class name is used as the table name, so the two must stay identical.
					_tableName = typeof(defpopsysoptions).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region property accessors
		/// <summary>
		/// This property represents the field ptcontextsync.
		/// </summary>
		public long ptcontextsync {
			get {
				return _ptcontextsync;
			}
			set {
				// numeric
				setFieldIfDifferent<long>(ref _ptcontextsync, value, "ptcontextsync");

			}
		}

		#endregion

		#region new Map/load method

		/// <summary>
		/// This method instructs the DataObject on how information
		/// should be retrieved and saved to the database.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((objectMapper) => {
				// Loading writes the field directly, bypassing the setter.
				objectMapper.MapColumn(ref _ptcontextsync, Columns.PTCONTEXTSYNC);

			});
		}



		#endregion

        /// <summary>
        /// Left empty because the table has no key to generate.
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
		/// Returns the TableDefinition for defpopsysoptions.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
    }
}
