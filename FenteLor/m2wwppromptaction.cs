/*
 * Maps rows of m2wwppromptaction, each storing an mwactionnum, a webpartnum and a webpartname.
 * mwactionnum comes first in the column list and is the only indexed column, but no column is
 * marked primary and SetMaxnumKey generates nothing. The static TableDefinition, the Columns
 * descriptors and the map action in InitializeColumns must all list the same three columns.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor {
	[Serializable]
	public sealed class m2wwppromptaction: DataObject {

		/// <summary>
		/// Typed descriptors bound to _tableDef. That field is already built here because reading
		/// it runs the outer type's static initializer first.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn MWACTIONNUM									= DatabaseColumn.Create<IntegerColumn>("mwactionnum", _tableDef);
			public static readonly IntegerColumn WEBPARTNUM									= DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
			public static readonly CharColumn WEBPARTNAME										= DatabaseColumn.Create<CharColumn>("webpartname", _tableDef);
	
			public static readonly AllColumns All = DatabaseColumn.Create(
				MWACTIONNUM, 
				WEBPARTNUM, 
				WEBPARTNAME);
		}
		
		#region Column Name Constants
		public static class ColumnNames {
			public const string MWACTIONNUM = "mwactionnum";
			public const string WEBPARTNUM = "webpartnum";
			public const string WEBPARTNAME = "webpartname";
		}
		#endregion


		#region Member Variables
        /// <summary>
        /// Numbers start at 0 and the name starts at the shared default string, so an object that
        /// has not been loaded or assigned returns that default rather than null.
        /// </summary>
        private long _mwactionnum;                                    // Mwactionnum
        private long _webpartnum;                                     // Webpartnum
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
        /// Like the other setters, this passes the column name "webpartname", which must match both
        /// ColumnNames and the ColumnDefinition below.
        /// </summary>
        public string webpartname {
            get { return _webpartname; }
			set { setFieldIfDifferent(ref _webpartname, value, "webpartname"); }
        }

		#endregion

		#region Table Name Constant
		private static string _tableName;

		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(m2wwppromptaction).Name;
				}
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// The map action binds fields by ref, so mapped values skip the setters and go straight
		/// into the backing fields.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _mwactionnum, Columns.MWACTIONNUM);
				objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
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
			ColumnDefinition[] colDef = new ColumnDefinition[3];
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
	        // webpartname allows 100 characters, the same length as the webpartname column of
	        // m2wwebpart, so a name copied from that table fits.
	        colDef[2] = new ColumnDefinition("webpartname", DataType.Char, 100);
	        colDef[2].Property = "_webpartname";
	        colDef[2].IsPrimary = false;
	        colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;

			
			IndexDefinition[] indxDef = new IndexDefinition[1];
            // The one index covers mwactionnum only and does not set IsUnique.
            indxDef[0] = new IndexDefinition("m2wwppromptaction1", new[] { colDef[0] }, DbSpace.Index);
			
			return new TableDefinition("m2wwppromptaction", colDef, indxDef, DbSpace.Data, typeof(m2wwppromptaction), "dranerel");
		}

		/// <summary>
		/// The constructor only chains to the base.
		/// </summary>
		public m2wwppromptaction(): base() {
		}
	}
}
