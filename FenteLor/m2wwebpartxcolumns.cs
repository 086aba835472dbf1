/*
 * Maps rows of m2wwebpartxcolumns, each holding a webpartnum, a columnconfignum and a seqnum as
 * Int columns. No column is marked primary and SetMaxnumKey is empty, so every value, including
 * webpartnum, stays 0 until a caller sets it or the mapper loads it. The static TableDefinition,
 * the typed Columns and the map action in InitializeColumns all describe the same three columns in
 * the same order.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor {
	[Serializable]
	public sealed class m2wwebpartxcolumns: DataObject {

		/// <summary>
		/// Bound to _tableDef, which the outer type's static initializer builds before these fields
		/// are read.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn WEBPARTNUM										= DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
			public static readonly IntegerColumn COLUMNCONFIGNUM								= DatabaseColumn.Create<IntegerColumn>("columnconfignum", _tableDef);
			public static readonly IntegerColumn SEQNUM										= DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
	
			public static readonly AllColumns All = DatabaseColumn.Create(
				WEBPARTNUM, 
				COLUMNCONFIGNUM, 
				SEQNUM);
		}
		
		#region Column Name Constants
		public static class ColumnNames {
			public const string WEBPARTNUM = "webpartnum";
			public const string COLUMNCONFIGNUM = "columnconfignum";
			public const string SEQNUM = "seqnum";
		}
		#endregion


		#region Member Variables
        /// <summary>
        /// All three fields start at 0, and they are only assigned by the setters and the mapper.
        /// </summary>
        private long _webpartnum;      // Webpartnum
        private long _columnconfignum; // Columnconfignum
        private long _seqnum;          // Seqnum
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
        /// Setters pass the same lowercase names used in ColumnNames and initTableDef, so a rename
        /// must be made in all three places.
        /// </summary>
        public long webpartnum {
            get { return _webpartnum; }
			set { setFieldIfDifferent(ref _webpartnum, value, "webpartnum"); }
        }

        public long columnconfignum {
            get { return _columnconfignum; }
			set { setFieldIfDifferent(ref _columnconfignum, value, "columnconfignum"); }
        }

        public long seqnum {
            get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

		#endregion

		#region Table Name Constant
		private static string _tableName;

		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(m2wwebpartxcolumns).Name;
				}
				return _tableName;
			}
		}
		#endregion

		/// <summary>
		/// Each field is mapped by ref, so loaded values go directly into the backing fields rather
		/// than through the setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
				objectMapper.MapColumn(ref _columnconfignum, Columns.COLUMNCONFIGNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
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
			// Three entries, one per backing field. webpartnum has the same name and Int type as
			// the key of m2wwebpart, but IsPrimary is false here.
			ColumnDefinition[] colDef = new ColumnDefinition[3];
	        colDef[0] = new ColumnDefinition("webpartnum", DataType.Int);
	        colDef[0].Property = "_webpartnum";
	        colDef[0].IsPrimary = false;
	        colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 0;
	        colDef[1] = new ColumnDefinition("columnconfignum", DataType.Int);
	        colDef[1].Property = "_columnconfignum";
	        colDef[1].IsPrimary = false;
	        colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
	        colDef[2] = new ColumnDefinition("seqnum", DataType.Int);
	        colDef[2].Property = "_seqnum";
	        colDef[2].IsPrimary = false;
	        colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;

			
			// A single index on webpartnum. Unlike the m2wwebpart index, IsUnique is not set on
			// it.
			IndexDefinition[] indxDef = new IndexDefinition[1];
            indxDef[0] = new IndexDefinition("m2wwebpartxcolumns1", new[] { colDef[0] }, DbSpace.Index);
			
			return new TableDefinition("m2wwebpartxcolumns", colDef, indxDef, DbSpace.Data, typeof(m2wwebpartxcolumns), "dranerel");
		}

		/// <summary>
		/// The constructor only chains to the base.
		/// </summary>
		public m2wwebpartxcolumns(): base() {
		}
	}
}
