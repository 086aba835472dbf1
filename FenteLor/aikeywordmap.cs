using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenteLor
{
	/// <summary>
	/// Defines the aikeywordmap database table object.
	/// </summary>
	
	[global::System.Serializable]
    public sealed partial class aikeywordmap : DataObject
	{
		#region Constants
		/// <summary>
		/// Strongly-typed column names for the <c>aikeywordmap</c> table
		/// </summary>
		public static class ColumnNames
		{
			#region Constants
			/// <summary>
			/// keytypenum
			/// </summary>
			public const string KEYTYPENUM =  "keytypenum";

			/// <summary>
			/// parentstring
			/// </summary>
			public const string PARENTSTRING =  "parentstring";

			/// <summary>
			/// childstring
			/// </summary>
			public const string CHILDSTRING =  "childstring";

			/// <summary>
			/// itemtypenum
			/// </summary>
			public const string ITEMTYPENUM =  "itemtypenum";

			/// <summary>
			/// capturedatatypenum
			/// </summary>
			public const string CAPTUREDATATYPENUM =  "capturedatatypenum";

			/// <summary>
			/// aggregateguid
			/// </summary>
			public const string AGGREGATEGUID =  "aggregateguid";

			/// <summary>
			/// aiconfignum
			/// </summary>
			public const string AICONFIGNUM =  "aiconfignum";

			/// <summary>
			/// queuenum
			/// </summary>
			public const string QUEUENUM =  "queuenum";

			/// <summary>
			/// classid
			/// </summary>
			public const string CLASSID =  "classid";

			/// <summary>
			/// dataaddress
			/// </summary>
			public const string DATAADDRESS = "dataaddress";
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
			// The same instance is returned on every call. It is built once by the static
			// initializer, so column, index and table definitions are shared across all instances.
			return _tableDef;
		}


		/// <summary>
		/// Table name constant.
		/// </summary>
		public static string TableName
		{
			get {
				// This lazy fill is not locked. Two threads racing here both store the same type
				// name, so the race only costs a repeated assignment.
				if (_tableName == null) {
					// The name comes from the class name, not from the "aikeywordmap" string in
					// initTableDef. Renaming the class changes this value but leaves the table
					// definition unchanged.
					_tableName = typeof(aikeywordmap).Name;
				}
				return _tableName;
			}
		}

		#endregion
		
		#region Fields

		private long _keytypenum;
		/// <summary>
		/// String fields start from a shared default rather than null. Integer fields keep the
		/// language default of 0.
		/// </summary>
		private string _parentstring = Common.Default.ONBASE_DEFAULT_STRING;
		private string _childstring = Common.Default.ONBASE_DEFAULT_STRING;
		private long _itemtypenum;
		private long _capturedatatypenum;
		private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _aiconfignum;
		private long _queuenum;
		private long _classid;
        private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;
    
        #endregion
		#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.aikeywordmap" /> class.
        /// </summary>
        public aikeywordmap()
		{
		}
		#endregion
		#region Properties
	
		/// <summary>
		/// keytypenum
		/// </summary>
		public long keytypenum
        {
			get { return _keytypenum; }
            // Every setter passes the column's own name, matching the ColumnNames constant. A
            // mismatched name would report the change against the wrong column.
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

		/// <summary>
		/// parentstring
		/// </summary>
		public string parentstring
        {
			get { return _parentstring; }
            set { setFieldIfDifferent(ref _parentstring, value, "parentstring"); }
        }

		/// <summary>
		/// childstring
		/// </summary>
		public string childstring
        {
			get { return _childstring; }
            set { setFieldIfDifferent(ref _childstring, value, "childstring"); }
        }

		/// <summary>
		/// itemtypenum
		/// </summary>
		public long itemtypenum
        {
			get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

		/// <summary>
		/// capturedatatypenum
		/// </summary>
		public long capturedatatypenum
        {
			get { return _capturedatatypenum; }
            set { setFieldIfDifferent(ref _capturedatatypenum, value, "capturedatatypenum"); }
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
		/// aiconfignum
		/// </summary>
		public long aiconfignum
        {
			get { return _aiconfignum; }
            set { setFieldIfDifferent(ref _aiconfignum, value, "aiconfignum"); }
        }

		/// <summary>
		/// queuenum
		/// </summary>
		public long queuenum
        {
			get { return _queuenum; }
            set { setFieldIfDifferent(ref _queuenum, value, "queuenum"); }
        }

		/// <summary>
		/// classid
		/// </summary>
		public long classid
        {
			get { return _classid; }
            set { setFieldIfDifferent(ref _classid, value, "classid"); }
        }

		/// <summary>
		/// dataaddress
		/// </summary>
		public string dataaddress
        {
			get { return _dataaddress; }
            set { setFieldIfDifferent(ref _dataaddress, value, "dataaddress"); }
        }

		#endregion
		#region Column Definitions
		/// <summary>
		/// Defines the columns for the <c>aikeywordmap</c> table. This class cannot be inherited.
		/// </summary>
#pragma warning disable 1591 //Disable warning about missing xml comments
        public static class Columns
        {
			/// <summary>
			/// These fields read _tableDef when Columns is first touched. That access forces the
			/// outer class's static initializer to run first, so _tableDef is already built here.
			/// </summary>
			public static readonly IntegerColumn KEYTYPENUM =             DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn PARENTSTRING =             DatabaseColumn.Create<CharColumn>("parentstring", _tableDef);
			public static readonly CharColumn CHILDSTRING =             DatabaseColumn.Create<CharColumn>("childstring", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM =             DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn CAPTUREDATATYPENUM =             DatabaseColumn.Create<IntegerColumn>("capturedatatypenum", _tableDef);
			public static readonly CharColumn AGGREGATEGUID =             DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
			public static readonly IntegerColumn AICONFIGNUM =             DatabaseColumn.Create<IntegerColumn>("aiconfignum", _tableDef);
			public static readonly IntegerColumn QUEUENUM =             DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			public static readonly IntegerColumn CLASSID =             DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
			public static readonly CharColumn DATAADDRESS =             DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
            /// <summary>
            /// This list follows the same order as the column definitions in initTableDef. Keep
            /// both in step when adding or removing a column.
            /// </summary>
            public static readonly AllColumns All =                 DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {KEYTYPENUM,
																															PARENTSTRING,
																															CHILDSTRING,
																															ITEMTYPENUM,
																															CAPTUREDATATYPENUM,
																															AGGREGATEGUID,
																															AICONFIGNUM,
																															QUEUENUM,
																															CLASSID,
																															DATAADDRESS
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
			// The delegate captures this instance, so each mapping reads or writes this object's
			// backing fields by reference.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
					
				// Each field is passed by ref together with its column. The field type has to suit
				// the column type, which is why long pairs with IntegerColumn and string with
				// CharColumn.
				objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._parentstring, Columns.PARENTSTRING);
				objectMapper.MapColumn(ref this._childstring, Columns.CHILDSTRING);
				objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref this._capturedatatypenum, Columns.CAPTUREDATATYPENUM);
				objectMapper.MapColumn(ref this._aggregateguid, Columns.AGGREGATEGUID);
				objectMapper.MapColumn(ref this._aiconfignum, Columns.AICONFIGNUM);
				objectMapper.MapColumn(ref this._queuenum, Columns.QUEUENUM);
				objectMapper.MapColumn(ref this._classid, Columns.CLASSID);
				objectMapper.MapColumn(ref this._dataaddress, Columns.DATAADDRESS);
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
			// With no primary or identity column, no generated key applies to this table.
			get { return false; }
		}
		#endregion
		#region TableDefinition
		internal static TableDefinition initTableDef()
		{
			// columns
			ColumnDefinition col1 = new ColumnDefinition("keytypenum", DataType.Int);
			// Varchar lengths are 255 for parentstring, childstring and dataaddress, and 50 for
			// aggregateguid. Longer values will not fit the declared column.
			ColumnDefinition col2 = new ColumnDefinition("parentstring", DataType.StringFixedLength, 255);
			ColumnDefinition col3 = new ColumnDefinition("childstring", DataType.StringFixedLength, 255);
			ColumnDefinition col4 = new ColumnDefinition("itemtypenum", DataType.Int);
			ColumnDefinition col5 = new ColumnDefinition("capturedatatypenum", DataType.Int);
			ColumnDefinition col6 = new ColumnDefinition("aggregateguid", DataType.StringFixedLength, 50);
			ColumnDefinition col7 = new ColumnDefinition("aiconfignum", DataType.Int);
			ColumnDefinition col8 = new ColumnDefinition("queuenum", DataType.Int);
			ColumnDefinition col9 = new ColumnDefinition("classid", DataType.Int);
			ColumnDefinition col10 = new ColumnDefinition("dataaddress", DataType.StringFixedLength, 255);
					
					
			// Property holds the private backing field name, not the public property name.
			// Renaming a field without updating this string breaks the link.
			col1.Property = "_keytypenum";
			col2.Property = "_parentstring";
			col3.Property = "_childstring";
			col4.Property = "_itemtypenum";
			col5.Property = "_capturedatatypenum";
			col6.Property = "_aggregateguid";
			col7.Property = "_aiconfignum";
			col8.Property = "_queuenum";
			col9.Property = "_classid";
			col10.Property = "_dataaddress";
					
			// No column is primary, so the table has no key. Rows can repeat, and SetMaxnumKey has
			// nothing to set.
			col1.IsPrimary = false;
			col2.IsPrimary = false;
			col3.IsPrimary = false;
			col4.IsPrimary = false;
			col5.IsPrimary = false;
			col6.IsPrimary = false;
			col7.IsPrimary = false;
			col8.IsPrimary = false;
			col9.IsPrimary = false;
			col10.IsPrimary = false;
					
			col1.IsIdentity = false;
			col2.IsIdentity = false;
			col3.IsIdentity = false;
			col4.IsIdentity = false;
			col5.IsIdentity = false;
			col6.IsIdentity = false;
			col7.IsIdentity = false;
			col8.IsIdentity = false;
			col9.IsIdentity = false;
			col10.IsIdentity = false;
					
			// MaxNumKey stays 0 on every column because none of them takes a generated number.
			col1.MaxNumKey = 0;
			col2.MaxNumKey = 0;
			col3.MaxNumKey = 0;
			col4.MaxNumKey = 0;
			col5.MaxNumKey = 0;
			col6.MaxNumKey = 0;
			col7.MaxNumKey = 0;
			col8.MaxNumKey = 0;
			col9.MaxNumKey = 0;
			col10.MaxNumKey = 0;
					
			ColumnDefinition[] cols = { col1, col2, col3, col4, col5, col6, col7, col8, col9, col10 };
			
			// table indexes
			IndexDefinition idx1 = new IndexDefinition("aikeywordmap5", new ColumnDefinition[] {col1, col4, col5, col8}, DbSpace.Data);
			// Index aikeywordmap5 starts with keytypenum. This one starts with classid and
			// dataaddress, and both share capturedatatypenum and queuenum as trailing columns.
			IndexDefinition idx2 = new IndexDefinition("aikeywordmap6", new ColumnDefinition[] {col9, col10, col5, col8}, DbSpace.Data);
					
			// Both indexes reference ColumnDefinition objects created above, so the columns must
			// exist before the indexes are built.
			IndexDefinition[] idxs = { idx1, idx2 };
					
			// table
			return new TableDefinition("aikeywordmap", cols, idxs, DbSpace.Data, typeof(aikeywordmap), "dranerel");
		}
		#endregion
		}
    }
