/*
 * Maps one row of the uitab table onto a serializable object with seven columns. Three parts must
 * agree: the private fields, the Columns and ColumnNames lists, and the definitions built by
 * initTableDef. The map action in InitializeColumns binds each field by ref to its column object.
 * Each column object is created against the static _tableDef, which every instance shares through
 * GetTableDefinition. Setters pass the new value and the column name to setFieldIfDifferent.
 * SetMaxnumKey fills in tabnum, the table's only primary column, when it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable]
	public sealed class uitab : DataObject
	{
        #region Fields

		/// <summary>
		/// Every numeric field starts at zero; SetMaxnumKey reads the zero in _tabnum as "no key
		/// assigned yet".
		/// </summary>
		private long _tabnum = 0;
		private long _uiprefnum = 0;
		private long _sequencenum = 0;
		private long _tabcolor = 0;
		/// <summary>
		/// _tabtext starts as the shared default string rather than null; initTableDef defines its
		/// column as character data of width 20.
		/// </summary>
		private string _tabtext = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags = 0;
		private long _chtrevnum = 0;
		/// <summary>
		/// Stays null until TableName is first read, then keeps the class name for the rest of the
		/// process.
		/// </summary>
		private static string _tableName = null;

        #endregion // Fields

        #region Table Defintion
		/// <summary>
		/// Each column object is built from _tableDef, so the first use of Columns runs uitab's
		/// static initializer first. For this to work, initTableDef must never read Columns: during
		/// that call _tableDef is still null.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TABNUM = DatabaseColumn.Create<IntegerColumn>("tabnum", _tableDef);
			public static readonly IntegerColumn UIPREFNUM = DatabaseColumn.Create<IntegerColumn>("uiprefnum", _tableDef);
			public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef);
			public static readonly IntegerColumn TABCOLOR = DatabaseColumn.Create<IntegerColumn>("tabcolor", _tableDef);
			public static readonly CharColumn TABTEXT = DatabaseColumn.Create<CharColumn>("tabtext", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn CHTREVNUM = DatabaseColumn.Create<IntegerColumn>("chtrevnum", _tableDef);
			
			/// <summary>
			/// All holds the seven columns in the same order as the map action and the column array
			/// in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				TABNUM, UIPREFNUM, SEQUENCENUM, TABCOLOR, TABTEXT, FLAGS, CHTREVNUM
			});
		}
        
        /// <summary>
        /// Plain-text copies of the column names. Nothing links them to the strings in Columns, in
        /// the setters or in initTableDef, so a rename has to change every copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string TABNUM = "tabnum";
            public const string UIPREFNUM = "uiprefnum";
            public const string SEQUENCENUM = "sequencenum";
            public const string TABCOLOR = "tabcolor";
            public const string TABTEXT = "tabtext";
            public const string FLAGS = "flags";
            public const string CHTREVNUM = "chtrevnum";
        }

		/// <summary>
		/// Assigned once when the type is initialized and shared by every instance;
		/// GetTableDefinition returns this same object each time.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion  // Table Defintion

		#region Accessors

		public long tabnum
		{
			get
			{
				return _tabnum;
			}
			set
			{
				// The third argument is the column name as text and matches ColumnNames.TABNUM.
				// Each setter below follows this same pattern with its own column name.
				this.setFieldIfDifferent(ref this._tabnum, value, "tabnum");
			}
		}

		public long uiprefnum
		{
			get
			{
				return _uiprefnum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._uiprefnum, value, "uiprefnum");
			}
		}

		public long sequencenum
		{
			get
			{
				return _sequencenum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._sequencenum, value, "sequencenum");
			}
		}

		public long tabcolor
		{
			get
			{
				return _tabcolor;
			}
			set
			{
				this.setFieldIfDifferent(ref this._tabcolor, value, "tabcolor");
			}
		}

		public string tabtext
		{
			get
			{
				return _tabtext;
			}
			set
			{
				this.setFieldIfDifferent(ref this._tabtext, value, "tabtext");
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
				this.setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

		public long chtrevnum
		{
			get
			{
				return _chtrevnum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._chtrevnum, value, "chtrevnum");
			}
		}

        /// <summary>Gets the name of the table represented by this DataObject.</summary>
		public static string TableName
		{
			get 
			{
                if (_tableName == null)
                {
                    // typeof(uitab).Name gives "uitab", the same text passed to TableDefinition in
                    // initTableDef. Renaming the class would change this value but not the defined
                    // table name.
                    _tableName = typeof(uitab).Name;
                }
				return _tableName;
			}
		}

        #endregion  // Accessors

        #region Object Methods
        /// <summary>
        /// Binds each private field by ref to its column, in Columns.All order. A new column needs
        /// a field, an accessor, a line here, an entry in Columns and ColumnNames, and a definition
        /// in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _tabnum, Columns.TABNUM);
                    objectMapper.MapColumn(ref _uiprefnum, Columns.UIPREFNUM);
                    objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
                    objectMapper.MapColumn(ref _tabcolor, Columns.TABCOLOR);
                    objectMapper.MapColumn(ref _tabtext, Columns.TABTEXT);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _chtrevnum, Columns.CHTREVNUM);
                }
            );
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            
			// Only a zero tabnum gets a generated key. A new object gets the next value of the
			// legacy TabNum key for dataSourceName. A tabnum the caller has already set, for
			// example 42, is left as it is.
			if (this.tabnum == default(long))
			{
				this.tabnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TabNum);
			}
		}		
		
		/// <summary>
		/// Returning false keeps this table on standard key generation, which for uitab is the
		/// SetMaxnumKey path above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion // Object Methods
		
		#region Static Methods

		internal static TableDefinition initTableDef()
		{
			// tabnum is the only column marked primary and the only one with a nonzero MaxNumKey.
			// Every other column uses zero and no identity.
			var _tableDef_tabnum = new ColumnDefinition("tabnum", DataType.Integer)
			{
				Property = "_tabnum", 
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 189, 
			};
			var _tableDef_uiprefnum = new ColumnDefinition("uiprefnum", DataType.Integer)
			{
				Property = "_uiprefnum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_sequencenum = new ColumnDefinition("sequencenum", DataType.Integer)
			{
				Property = "_sequencenum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_tabcolor = new ColumnDefinition("tabcolor", DataType.Integer)
			{
				Property = "_tabcolor", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			// tabtext is the only character column, with width 20; all other columns are integers.
			var _tableDef_tabtext = new ColumnDefinition("tabtext", DataType.Char, 20)
			{
				Property = "_tabtext", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_flags = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_chtrevnum = new ColumnDefinition("chtrevnum", DataType.Integer)
			{
				Property = "_chtrevnum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};

			// No indexes are declared. The column array lists columns in the same order as
			// Columns.All and the map action.
			return new TableDefinition("uitab", new ColumnDefinition[]{
					_tableDef_tabnum,
_tableDef_uiprefnum,
_tableDef_sequencenum,
_tableDef_tabcolor,
_tableDef_tabtext,
_tableDef_flags,
_tableDef_chtrevnum
				}, new IndexDefinition[]{}, DbSpace.Default, typeof(uitab), "dranerel");
		}
		#endregion  // Static Methods
		/// <summary>
		/// The constructor sets nothing itself, so a new object starts with the zero and default
		/// field values above.
		/// </summary>
		public uitab() :	base()
		{

		}
	}
}
