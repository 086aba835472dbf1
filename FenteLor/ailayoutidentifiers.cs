using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenteLor
{
	/// <summary>
	/// Defines the ailayoutidentifiers database table object.
	/// </summary>
	
	[global::System.Serializable]
    public sealed partial class ailayoutidentifiers : DataObject
	{
		#region Constants
		/// <summary>
		/// Strongly-typed column names for the <c>ailayoutidentifiers</c> table
		/// </summary>
		public static class ColumnNames
		{
			#region Constants
			/// <summary>
			/// ailayoutnum
			/// </summary>
			public const string AILAYOUTNUM =  "ailayoutnum";

			/// <summary>
			/// pagenum
			/// </summary>
			public const string PAGENUM =  "pagenum";

			/// <summary>
			/// aggregateguid
			/// </summary>
			public const string AGGREGATEGUID =  "aggregateguid";

			/// <summary>
			/// sequencenum
			/// </summary>
			public const string SEQUENCENUM =  "sequencenum";

			/// <summary>
			/// identifiervalue
			/// </summary>
			public const string IDENTIFIERVALUE =  "identifiervalue";

			/// <summary>
			/// identifiertype
			/// </summary>
			public const string IDENTIFIERTYPE =  "identifiertype";

			/// <summary>
			/// zoneregexnum
			/// </summary>
			public const string ZONEREGEXNUM =  "zoneregexnum";

			/// <summary>
			/// flags
			/// </summary>
			public const string FLAGS = "flags";
			#endregion
		}
		#endregion
		#region Statics
		/// <summary>
		/// Cached table definition for this class
		/// </summary>
		[global::System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Cached table name for this class
		/// </summary>
		private static string _tableName;

		
		/// <summary>
		/// Retrieves the table definition defined in code.
		/// </summary>
		/// <returns>
		/// The table definition defined in code.
		/// </returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// The single definition built by the static initializer is shared by every instance of
			// this class.
			return _tableDef;
		}


		/// <summary>
		/// Table name constant.
		/// </summary>
		public static string TableName
		{
			get {
				// This is an unlocked lazy fill. A race between threads only repeats the
				// assignment of the same type name.
				if (_tableName == null) {
					// The value follows the class name, while initTableDef hard-codes
					// "ailayoutidentifiers". Both must change together if the class is renamed.
					_tableName = typeof(ailayoutidentifiers).Name;
				}
				return _tableName;
			}
		}

		#endregion
		
		#region Fields

		private long _ailayoutnum;
		private long _pagenum;
		/// <summary>
		/// aggregateguid and identifiervalue start from the shared default string. The long fields
		/// start at 0.
		/// </summary>
		private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _sequencenum;
		private string _identifiervalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _identifiertype;
		private long _zoneregexnum;
		private long _flags;
    
        #endregion
		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.ailayoutidentifiers" /> class.
        /// </summary>
        public ailayoutidentifiers()
		{
		}
		#endregion
		#region Properties
	
		/// <summary>
		/// ailayoutnum
		/// </summary>
		public long ailayoutnum
        {
			get { return _ailayoutnum; }
            // Each setter passes the column name matching its ColumnNames constant, and the change
            // is recorded under that name.
            set { setFieldIfDifferent(ref _ailayoutnum, value, "ailayoutnum"); }
        }

		/// <summary>
		/// pagenum
		/// </summary>
		public long pagenum
        {
			get { return _pagenum; }
            set { setFieldIfDifferent(ref _pagenum, value, "pagenum"); }
        }

		/// <summary>
		/// aggregateguid
		/// </summary>
		public string aggregateguid
        {
			get { return _aggregateguid; }
            set { setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid"); }
        }

		/// <summary>
		/// sequencenum
		/// </summary>
		public long sequencenum
        {
			get { return _sequencenum; }
            set { setFieldIfDifferent(ref _sequencenum, value, "sequencenum"); }
        }

		/// <summary>
		/// identifiervalue
		/// </summary>
		public string identifiervalue
        {
			get { return _identifiervalue; }
            set { setFieldIfDifferent(ref _identifiervalue, value, "identifiervalue"); }
        }

		/// <summary>
		/// identifiertype
		/// </summary>
		public long identifiertype
        {
			get { return _identifiertype; }
            set { setFieldIfDifferent(ref _identifiertype, value, "identifiertype"); }
        }

		/// <summary>
		/// zoneregexnum
		/// </summary>
		public long zoneregexnum
        {
			get { return _zoneregexnum; }
            set { setFieldIfDifferent(ref _zoneregexnum, value, "zoneregexnum"); }
        }

		/// <summary>
		/// flags
		/// </summary>
		public long flags
        {
			get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

		#endregion
		#region Column Definitions
		/// <summary>
		/// Defines the columns for the <c>ailayoutidentifiers</c> table. This class cannot be inherited.
		/// </summary>
#pragma warning disable 1591 //Disable warning about missing xml comments
        public static class Columns
        {
			/// <summary>
			/// Reading any of these fields first runs the outer class's static initializer, so
			/// _tableDef is set before it is used here.
			/// </summary>
			public static readonly IntegerColumn AILAYOUTNUM =             DatabaseColumn.Create<IntegerColumn>("ailayoutnum", _tableDef);
			public static readonly IntegerColumn PAGENUM =             DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
			public static readonly CharColumn AGGREGATEGUID =             DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
			public static readonly IntegerColumn SEQUENCENUM =             DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef);
			public static readonly CharColumn IDENTIFIERVALUE =             DatabaseColumn.Create<CharColumn>("identifiervalue", _tableDef);
			public static readonly IntegerColumn IDENTIFIERTYPE =             DatabaseColumn.Create<IntegerColumn>("identifiertype", _tableDef);
			public static readonly IntegerColumn ZONEREGEXNUM =             DatabaseColumn.Create<IntegerColumn>("zoneregexnum", _tableDef);
			public static readonly IntegerColumn FLAGS =             DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// The order matches the column definitions in initTableDef and must be kept aligned
            /// with them.
            /// </summary>
            public static readonly AllColumns All =                 DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {AILAYOUTNUM,
																															PAGENUM,
																															AGGREGATEGUID,
																															SEQUENCENUM,
																															IDENTIFIERVALUE,
																															IDENTIFIERTYPE,
																															ZONEREGEXNUM,
																															FLAGS
});
        }
#pragma warning restore 1591 //re-enable warning
		#endregion
		#region Database Initialization
		/// <summary>
		/// Initializes the database column definitions in the DatabaseColumnBuilder.
		/// </summary>
		/// <param name="builder">
		/// A reference to the DatabaseColumnBuilder to use for defining the database columns.
		/// </param>
		/// <remarks>
		/// This method will be called before the data object begins mapping and after the current TableDefinition for this DataObject has been initialized.
		/// </remarks>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate binds this instance's backing fields by reference for both reading and
			// writing.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
					
				objectMapper.MapColumn(ref this._ailayoutnum, Columns.AILAYOUTNUM);
				objectMapper.MapColumn(ref this._pagenum, Columns.PAGENUM);
				objectMapper.MapColumn(ref this._aggregateguid, Columns.AGGREGATEGUID);
				objectMapper.MapColumn(ref this._sequencenum, Columns.SEQUENCENUM);
				objectMapper.MapColumn(ref this._identifiervalue, Columns.IDENTIFIERVALUE);
				objectMapper.MapColumn(ref this._identifiertype, Columns.IDENTIFIERTYPE);
				objectMapper.MapColumn(ref this._zoneregexnum, Columns.ZONEREGEXNUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
});
			
		}
		#endregion
		#region DataObject Methods
		/// <summary>
		/// This is not supported.  It is used for primary key instances only.
		/// </summary>
		/// <param name="dataSourceName">data source name</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
            // Not needed, no max num field
		}
		/// <summary>
		/// Will our custom keygen happen
		/// </summary>
		public override bool UseNonStandardKeyGeneration
        {
			// There is no primary or identity column, so no generated key applies here.
			get { return false; }
		}
		#endregion
		#region TableDefinition
		internal static TableDefinition initTableDef()
		{
			// columns
			ColumnDefinition col1 = new ColumnDefinition("ailayoutnum", DataType.Int);
			ColumnDefinition col2 = new ColumnDefinition("pagenum", DataType.Int);
			// aggregateguid is limited to 50 characters and identifiervalue to 255.
			ColumnDefinition col3 = new ColumnDefinition("aggregateguid", DataType.StringFixedLength, 50);
			ColumnDefinition col4 = new ColumnDefinition("sequencenum", DataType.Int);
			ColumnDefinition col5 = new ColumnDefinition("identifiervalue", DataType.StringFixedLength, 255);
			ColumnDefinition col6 = new ColumnDefinition("identifiertype", DataType.Int);
			ColumnDefinition col7 = new ColumnDefinition("zoneregexnum", DataType.Int);
			ColumnDefinition col8 = new ColumnDefinition("flags", DataType.Int);
					
					
			// These strings name the private backing fields. They must match the field names
			// exactly.
			col1.Property = "_ailayoutnum";
			col2.Property = "_pagenum";
			col3.Property = "_aggregateguid";
			col4.Property = "_sequencenum";
			col5.Property = "_identifiervalue";
			col6.Property = "_identifiertype";
			col7.Property = "_zoneregexnum";
			col8.Property = "_flags";
					
			// Every column is non-primary, so the table has no key and SetMaxnumKey stays empty.
			col1.IsPrimary = false;
			col2.IsPrimary = false;
			col3.IsPrimary = false;
			col4.IsPrimary = false;
			col5.IsPrimary = false;
			col6.IsPrimary = false;
			col7.IsPrimary = false;
			col8.IsPrimary = false;
					
			col1.IsIdentity = false;
			col2.IsIdentity = false;
			col3.IsIdentity = false;
			col4.IsIdentity = false;
			col5.IsIdentity = false;
			col6.IsIdentity = false;
			col7.IsIdentity = false;
			col8.IsIdentity = false;
					
			// MaxNumKey is 0 on all columns because none of them uses a generated number.
			col1.MaxNumKey = 0;
			col2.MaxNumKey = 0;
			col3.MaxNumKey = 0;
			col4.MaxNumKey = 0;
			col5.MaxNumKey = 0;
			col6.MaxNumKey = 0;
			col7.MaxNumKey = 0;
			col8.MaxNumKey = 0;
					
			ColumnDefinition[] cols = { col1, col2, col3, col4, col5, col6, col7, col8 };
			
			// table indexes
			IndexDefinition idx1 = new IndexDefinition("ailayoutidentifiers1", new ColumnDefinition[] {col2, col7}, DbSpace.Index);
			IndexDefinition idx2 = new IndexDefinition("ailayoutidentifiers2", new ColumnDefinition[] {col1}, DbSpace.Index);
					
			// The indexes reference the column objects created above, so the columns must be
			// defined first.
			IndexDefinition[] idxs = { idx1, idx2 };
					
			// table
			return new TableDefinition("ailayoutidentifiers", cols, idxs, DbSpace.Index, typeof(ailayoutidentifiers), "dranerel");
		}
		#endregion
		}
    }
