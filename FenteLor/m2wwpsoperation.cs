/*
 * Maps rows of m2wwpsoperation, which have the same columns as m2wwppromptaction plus an Int
 * webpartoperation column placed between webpartnum and webpartname. None of the four columns is
 * primary, and SetMaxnumKey is empty, so keys stay at whatever a caller assigns or the mapper
 * loads. One static TableDefinition serves all instances, and the Columns descriptors and the
 * InitializeColumns map action both point at it.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor {
	[Serializable]
	public sealed class m2wwpsoperation: DataObject {

		/// <summary>
		/// Four typed descriptors bound to _tableDef; the outer static initializer guarantees it is
		/// built before they are created.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn MWACTIONNUM									= DatabaseColumn.Create<IntegerColumn>("mwactionnum", _tableDef);
			public static readonly IntegerColumn WEBPARTNUM									= DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
			public static readonly IntegerColumn WEBPARTOPERATION								= DatabaseColumn.Create<IntegerColumn>("webpartoperation", _tableDef);
			public static readonly CharColumn WEBPARTNAME										= DatabaseColumn.Create<CharColumn>("webpartname", _tableDef);
	
			/// <summary>
			/// All keeps the colDef order: action, web part number, operation, name.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				MWACTIONNUM, 
				WEBPARTNUM, 
				WEBPARTOPERATION, 
				WEBPARTNAME);
		}
		
		#region Column Name Constants
		public static class ColumnNames {
			public const string MWACTIONNUM = "mwactionnum";
			public const string WEBPARTNUM = "webpartnum";
			public const string WEBPARTOPERATION = "webpartoperation";
			public const string WEBPARTNAME = "webpartname";
		}
		#endregion


		#region Member Variables
        /// <summary>
        /// The three numeric fields start at 0 and the name starts at the shared default string.
        /// </summary>
        private long _mwactionnum;                                    // Mwactionnum
        private long _webpartnum;                                     // Webpartnum
        private long _webpartoperation;                               // Webpartoperation
        private string _webpartname = Common.Default.ONBASE_DEFAULT_STRING; // Webpartname
		#endregion

		#region Table Definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition() {

			return _tableDef;
		}
		#endregion
		
		#region Column Properties
        public long mwactionnum {
            get { return _mwactionnum; }
			set { setFieldIfDifferent(ref _mwactionnum, value, "mwactionnum"); }
        }

        public long webpartnum {
            get { return _webpartnum; }
			set { setFieldIfDifferent(ref _webpartnum, value, "webpartnum"); }
        }

        /// <summary>
        /// webpartoperation is stored as a plain long, and no range check is made before it is
        /// handed to setFieldIfDifferent.
        /// </summary>
        public long webpartoperation {
            get { return _webpartoperation; }
			set { setFieldIfDifferent(ref _webpartoperation, value, "webpartoperation"); }
        }

        public string webpartname {
            get { return _webpartname; }
			set { setFieldIfDifferent(ref _webpartname, value, "webpartname"); }
        }

		#endregion

		#region Table Name Constant
		private static string _tableName;

		/// <summary>
		/// Cached from the type name on first read, giving "m2wwpsoperation", which matches the
		/// literal passed to TableDefinition below.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(m2wwpsoperation).Name;
				}
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// Fields are mapped by ref in the same order as colDef. Values written through those refs
		/// bypass the setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _mwactionnum, Columns.MWACTIONNUM);
				objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
				objectMapper.MapColumn(ref _webpartoperation, Columns.WEBPARTOPERATION);
				objectMapper.MapColumn(ref _webpartname, Columns.WEBPARTNAME);
			});
		}
		
        // There is no AutoInc for the primary key used in this table
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
        
        /// <summary>
        /// Indicates whether the data object uses a non-standard means of generating keys.
        /// 'true' - data object will use alternative key generation
        /// 'false' - (default) data object either does not use key generation, or uses the standard method.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

		internal static TableDefinition initTableDef() {
			// The array length must match the four entries filled below, and each Property string
			// names its backing field exactly.
			ColumnDefinition[] colDef = new ColumnDefinition[4];
	        colDef[0] = new ColumnDefinition("mwactionnum", DataType.Int);
	        colDef[0].Property = "_mwactionnum";
	        colDef[0].IsPrimary = false;
	        colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 0;
	        colDef[1] = new ColumnDefinition("webpartnum", DataType.Int);
	        colDef[1].Property = "_webpartnum";
	        colDef[1].IsPrimary = false;
	        colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
	        colDef[2] = new ColumnDefinition("webpartoperation", DataType.Int);
	        colDef[2].Property = "_webpartoperation";
	        colDef[2].IsPrimary = false;
	        colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;
	        // The name column is limited to 100 characters, matching webpartname in m2wwebpart and
	        // m2wwppromptaction.
	        colDef[3] = new ColumnDefinition("webpartname", DataType.Char, 100);
	        colDef[3].Property = "_webpartname";
	        colDef[3].IsPrimary = false;
	        colDef[3].IsIdentity = false;
            colDef[3].MaxNumKey = 0;

			
			// A single index on mwactionnum, with IsUnique not set.
			IndexDefinition[] indxDef = new IndexDefinition[1];
            indxDef[0] = new IndexDefinition("m2wwpsoperation1", new[] { colDef[0] }, DbSpace.Index);
			
			return new TableDefinition("m2wwpsoperation", colDef, indxDef, DbSpace.Data, typeof(m2wwpsoperation), "dranerel");
		}

		/// <summary>
		/// The constructor only chains to the base.
		/// </summary>
		public m2wwpsoperation(): base() {
		}
	}
}
