/*
 * Maps rows of m2wwebpartxparameter, each pairing a webpartnum with an mwparameternum as Int
 * columns, with no primary key. SetMaxnumKey is empty, so both values stay 0 until they are set
 * through the properties or loaded by the map action in InitializeColumns. The table has one index
 * on each column, so either value can be used to find rows.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor {
	[Serializable]
	public sealed class m2wwebpartxparameter: DataObject {

		/// <summary>
		/// Two typed columns bound to the shared _tableDef, listed in All in the same order as in
		/// colDef.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn WEBPARTNUM										= DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
			public static readonly IntegerColumn MWPARAMETERNUM								= DatabaseColumn.Create<IntegerColumn>("mwparameternum", _tableDef);
	
			public static readonly AllColumns All = DatabaseColumn.Create(
				WEBPARTNUM, 
				MWPARAMETERNUM);
		}
		
		#region Column Name Constants
		public static class ColumnNames {
			public const string WEBPARTNUM = "webpartnum";
			public const string MWPARAMETERNUM = "mwparameternum";
		}
		#endregion


		#region Member Variables
        /// <summary>
        /// Both fields start at 0, and no key generation in this class ever replaces that value.
        /// </summary>
        private long _webpartnum;     // Webpartnum
        private long _mwparameternum; // Mwparameternum
		#endregion

		#region Table Definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition() {

			return _tableDef;
		}
		#endregion
		
		#region Column Properties
        /// <summary>
        /// Setters pass the lowercase names used in ColumnNames and initTableDef, so a rename must
        /// reach all three places.
        /// </summary>
        public long webpartnum {
            get { return _webpartnum; }
			set { setFieldIfDifferent(ref _webpartnum, value, "webpartnum"); }
        }

        public long mwparameternum {
            get { return _mwparameternum; }
			set { setFieldIfDifferent(ref _mwparameternum, value, "mwparameternum"); }
        }

		#endregion

		#region Table Name Constant
		private static string _tableName;

		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(m2wwebpartxparameter).Name;
				}
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// The map action binds each field by ref to its typed column, so values written during
		/// mapping bypass the setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
				objectMapper.MapColumn(ref _mwparameternum, Columns.MWPARAMETERNUM);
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
			ColumnDefinition[] colDef = new ColumnDefinition[2];
	        colDef[0] = new ColumnDefinition("webpartnum", DataType.Int);
	        colDef[0].Property = "_webpartnum";
	        colDef[0].IsPrimary = false;
	        colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 0;
	        colDef[1] = new ColumnDefinition("mwparameternum", DataType.Int);
	        colDef[1].Property = "_mwparameternum";
	        colDef[1].IsPrimary = false;
	        colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;

			
			// Two separate single-column indexes, one on webpartnum and one on mwparameternum, and
			// neither sets IsUnique. The array length must match the two entries filled.
			IndexDefinition[] indxDef = new IndexDefinition[2];
            indxDef[0] = new IndexDefinition("m2wwebpartxparameter1", new[] { colDef[0] }, DbSpace.Index);
            indxDef[1] = new IndexDefinition("m2wwebpartxparameter2", new[] { colDef[1] }, DbSpace.Index);
			
			return new TableDefinition("m2wwebpartxparameter", colDef, indxDef, DbSpace.Data, typeof(m2wwebpartxparameter), "dranerel");
		}

		/// <summary>
		/// The constructor only chains to the base.
		/// </summary>
		public m2wwebpartxparameter(): base() {
		}
	}
}
