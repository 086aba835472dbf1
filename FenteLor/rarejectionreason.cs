/*
 * Maps one row of the rarejectionreason table to a serializable DataObject with eight columns: an
 * integer primary key, two character columns and five integer columns. initTableDef builds the
 * schema once as a static, Columns derives typed handles from it, and InitializeColumns binds each
 * backing field by reference to its handle. Setters send every assignment through
 * setFieldIfDifferent with the column name. SetMaxnumKey fills the primary key from KeyGenerator
 * only while it is still zero, and only in memory.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The rarejectionreason DataObject.
	/// </summary>
	[Serializable]
	public sealed class rarejectionreason : DataObject {
		/// <summary>
		/// Each handle is created from a name in ColumnNames and the static _tableDef, so the
		/// schema must be built before this class is first used; initTableDef uses only literal
		/// strings and never reads these handles.
		/// </summary>
		public static class Columns {
			public static readonly IntegerColumn RAREJECTREASONNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.RAREJECTREASONNUM, rarejectionreason._tableDef );
			public static readonly CharColumn REJECTIONREASONTEXT = DatabaseColumn.Create<CharColumn>( ColumnNames.REJECTIONREASONTEXT, rarejectionreason._tableDef );
			public static readonly CharColumn RAREJECTREASONCODE = DatabaseColumn.Create<CharColumn>( ColumnNames.RAREJECTREASONCODE, rarejectionreason._tableDef );
			public static readonly IntegerColumn RACLAIMTYPE = DatabaseColumn.Create<IntegerColumn>( ColumnNames.RACLAIMTYPE, rarejectionreason._tableDef );
			public static readonly IntegerColumn RAFACILITYTYPE = DatabaseColumn.Create<IntegerColumn>( ColumnNames.RAFACILITYTYPE, rarejectionreason._tableDef );
			public static readonly IntegerColumn PARENTNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.PARENTNUM, rarejectionreason._tableDef );
			public static readonly IntegerColumn VISIBILITY = DatabaseColumn.Create<IntegerColumn>( ColumnNames.VISIBILITY, rarejectionreason._tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, rarejectionreason._tableDef );
			/// <summary>
			/// All lists the eight handles in the same order as the column definitions in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( RAREJECTREASONNUM, REJECTIONREASONTEXT, RAREJECTREASONCODE, RACLAIMTYPE, RAFACILITYTYPE, PARENTNUM, VISIBILITY, FLAGS );
		}

		/// <summary>
		/// Keep these names identical to the literals passed to ColumnDefinition in initTableDef,
		/// since Columns pairs the two.
		/// </summary>
		public static class ColumnNames {
			public const String RAREJECTREASONNUM = "rarejectreasonnum";
			public const String REJECTIONREASONTEXT = "rejectionreasontext";
			public const String RAREJECTREASONCODE = "rarejectreasoncode";
			public const String RACLAIMTYPE = "raclaimtype";
			public const String RAFACILITYTYPE = "rafacilitytype";
			public const String PARENTNUM = "parentnum";
			public const String VISIBILITY = "visibility";
			public const String FLAGS = "flags";
		}

		private long _rarejectreasonnum;
		/// <summary>
		/// Both string fields start at a shared default string rather than null, so a new object
		/// that is never loaded still holds that value.
		/// </summary>
		private String _rejectionreasontext = Common.Default.ONBASE_DEFAULT_STRING;
		private String _rarejectreasoncode = Common.Default.ONBASE_DEFAULT_STRING;
		private long _raclaimtype;
		private long _rafacilitytype;
		private long _parentnum;
		private long _visibility;
		private long _flags;

		public rarejectionreason() {
		}

		/// <summary>
		/// Built once during type initialization; GetTableDefinition and every handle in Columns
		/// share this one instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static String _tableName;
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public Int64 rarejectreasonnum {
			get { return _rarejectreasonnum; }
			// Each setter hands its backing field by reference, with the column name, to
			// setFieldIfDifferent in the base class instead of writing the field directly.
			set { setFieldIfDifferent( ref _rarejectreasonnum, value, "rarejectreasonnum" ); }
		}
		public String rejectionreasontext {
			get { return _rejectionreasontext; }
			set { setFieldIfDifferent( ref _rejectionreasontext, value, "rejectionreasontext" ); }
		}
		public String rarejectreasoncode {
			get { return _rarejectreasoncode; }
			set { setFieldIfDifferent( ref _rarejectreasoncode, value, "rarejectreasoncode" ); }
		}
		public Int64 raclaimtype {
			get { return _raclaimtype; }
			set { setFieldIfDifferent( ref _raclaimtype, value, "raclaimtype" ); }
		}
		public Int64 rafacilitytype {
			get { return _rafacilitytype; }
			set { setFieldIfDifferent( ref _rafacilitytype, value, "rafacilitytype" ); }
		}
		public Int64 parentnum {
			get { return _parentnum; }
			set { setFieldIfDifferent( ref _parentnum, value, "parentnum" ); }
		}
		public Int64 visibility {
			get { return _visibility; }
			set { setFieldIfDifferent( ref _visibility, value, "visibility" ); }
		}
		public Int64 flags {
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}

		/// <summary>
		/// Filled on first read from the type name, giving "rarejectionreason", the same string
		/// initTableDef passes as the table name; renaming the class changes this value but not the
		/// schema.
		/// </summary>
		public static String TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(rarejectionreason).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// One MapColumn call per column, in the order of initTableDef; adding a column needs a
			// field, a handle and a line here.
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _rarejectreasonnum, Columns.RAREJECTREASONNUM);
				objectMapper.MapColumn(ref _rejectionreasontext, Columns.REJECTIONREASONTEXT);
				objectMapper.MapColumn(ref _rarejectreasoncode, Columns.RAREJECTREASONCODE);
				objectMapper.MapColumn(ref _raclaimtype, Columns.RACLAIMTYPE);
				objectMapper.MapColumn(ref _rafacilitytype, Columns.RAFACILITYTYPE);
				objectMapper.MapColumn(ref _parentnum, Columns.PARENTNUM);
				objectMapper.MapColumn(ref _visibility, Columns.VISIBILITY);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		///<summary>
		///Set the key on a table that doesn't have Identity set
		///<para>
		///This method does NOT save the generated key into the database
		///</para>
		///</summary>
		public override void SetMaxnumKey(String dataSourceName) {
			// Zero means no key yet, so a nonzero key set by the caller or by an earlier call is
			// kept and repeated calls generate at most one key. The new value goes through the
			// property setter like any other assignment.
			if(rarejectreasonnum == 0) {
				rarejectreasonnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.RARejectReasonNum );
			}
		}

		/// <summary>
		/// Set to true to support more advanced key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef() {
			ColumnDefinition[]  columnDefs = new ColumnDefinition[8];
			// The key column is primary but not an identity column, which is why SetMaxnumKey must
			// supply its value; it is the only column with a nonzero MaxNumKey.
			columnDefs[0] = new ColumnDefinition("rarejectreasonnum", DataType.Integer);
			columnDefs[0].Property = "_rarejectreasonnum";
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 453;

			// Character columns carry a length, 100 here and 20 for the code column; integer
			// columns take none.
			columnDefs[1] = new ColumnDefinition("rejectionreasontext", DataType.Char, 100);
			columnDefs[1].Property = "_rejectionreasontext";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			columnDefs[2] = new ColumnDefinition("rarejectreasoncode", DataType.Char, 20);
			columnDefs[2].Property = "_rarejectreasoncode";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			columnDefs[3] = new ColumnDefinition("raclaimtype", DataType.Integer);
			columnDefs[3].Property = "_raclaimtype";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;

			columnDefs[4] = new ColumnDefinition("rafacilitytype", DataType.Integer);
			columnDefs[4].Property = "_rafacilitytype";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;

			columnDefs[5] = new ColumnDefinition("parentnum", DataType.Integer);
			columnDefs[5].Property = "_parentnum";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;

			columnDefs[6] = new ColumnDefinition("visibility", DataType.Integer);
			columnDefs[6].Property = "_visibility";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;

			columnDefs[7] = new ColumnDefinition("flags", DataType.Integer);
			columnDefs[7].Property = "_flags";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;

			IndexDefinition[]  indexDefs = new IndexDefinition[1];
			// A single unique index over the primary key column alone.
			indexDefs[0] = new IndexDefinition("rarejectionreason1",  new ColumnDefinition[]{columnDefs[0]},DbSpace.CombinedDataIndex);
			indexDefs[0].IsUnique = true;

			return new TableDefinition("rarejectionreason", columnDefs, indexDefs, DbSpace.CombinedDataIndex, typeof(rarejectionreason),"dranerel");
		}
	}
}
