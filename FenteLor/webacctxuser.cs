using System;
using Meldanix.Data;

namespace FenteLor {
#region webacctxuser data object

/// <summary>
/// Maps one row of webacctxuser, which links a website account number to an internal user number. A
/// single account can have several users, and a single user can belong to several accounts.
/// </summary>
[Serializable]
    public sealed class webacctxuser : DataObject
    {
        #region  Lifecycle Methods

        public webacctxuser()
            : base()
        {
        }

        #endregion

        #region declared columns

        private long _webacctnum;
        private long _usernum;

        #endregion

        #region public properties

        public long webacctnum
        {
            get { return _webacctnum; }
            set { this.setFieldIfDifferent(ref _webacctnum, value, "webacctnum"); }
        }
        public long usernum
        {
            get { return _usernum; }
            set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        #endregion

        #region custom code

        /// <summary>
		/// Returns the table name that corresponds to this data object.  The table name 
		/// is the same as this data object's class name unless you override the 
		/// automatically generated code. 
		/// </summary>
		/// <returns>The table name, if defined in the database, in which this data object's
		/// values are stored. </returns>
        public static string TableName 
        {
			get
			{
				// The name is cached on first use and comes from the type, here "webacctxuser".
				if (_tableName == null)
					_tableName = typeof(webacctxuser).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Instantiate the DatabaseColumn objects that represent the columns in
		/// this data object's table and provide mappings to the columns. These
		/// mappings are necessary to read and write this data to the database. 
		/// <para>For example, suppose your datasource has a table that contains a 
		/// column called "Country"
		/// to which you have bound the data object property "Country".  This method
		/// tells the builder object to create the objects that will associate the 
		/// <i>Country</i> property to the column that exposes the column name.  Since
		/// you may have named the column differently in the database, the builder 
		/// needs to know that the column called "Country" is actually the column called
		/// "CntryName" in Oracle, for example.</para></summary>
		/// <param name="builder">The DatabaseColumnBuilder object that exposes methods to 
		/// create the mapping (from the property to the table's column).  Use these
		/// methods to create the mapping that was not defined in the Builder at design
		/// time (via the .NET Schema Management Tool).</param>
		/// <remarks>This method is called in the base.ResetLoadFlag() method, which is
		/// called in base.Load() method.
		/// ResetLoadFlag() must be called in order to read from or write to the 
		/// database.<para>
		/// </para></remarks>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {

            // Both fields have to be mapped here, since the full composite key is needed to read
            // or write a row.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _webacctnum, Columns.WEBACCTNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            });
        }


        /// <summary>
        /// The body is left empty because both key columns hold values from other records, so no
        /// new number is generated here. Callers must set webacctnum and usernum before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

       #endregion

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region keys

        #region public Columns class

        /// <summary>
        /// Contains the DatabaseColumn objects that define the table column
        /// that this data object is bound to.  The property and table column are
		/// defined in the ONBASE_DOTNET_SCHEMA table.  
        /// </summary>
        public static class Columns
        {
			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly IntegerColumn WEBACCTNUM = DatabaseColumn.Create<IntegerColumn>("webacctnum", _tableDef);

			/// <summary>
			/// A DatabaseColumn object that represents a column with the same name in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table. 
			/// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

            /// <summary>
			/// A DatabaseColumn object that represents 
			/// all the columns in the table bound with this data object as defined
			/// in the Database.
            /// </summary>
            public static readonly AllColumns All =
            DatabaseColumn.Create(WEBACCTNUM,
            USERNUM);
        }

		/// <summary>
		/// Contains string values that enumerate all the names of the columns that
		/// this data object is bound to, as defined in the Database.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string WEBACCTNUM = "webacctnum";

			/// <summary>
			/// A string value representing a column label in
			/// the table that this data object is bound to, as defined in the 
			/// ONBASE_DOTNET_SCHEMA database table.
			/// </summary>
			public const string USERNUM = "usernum";
		}
		#endregion

		#endregion

		#region private

		internal static TableDefinition initTableDef()
		{
			// define this table's columns. of the form:
			// new ColumnDefinition( "[column name]", DataType.[datatype], [size] ),
			ColumnDefinition[] columns = {
				new ColumnDefinition( "webacctnum", DataType.Int ),
				new ColumnDefinition( "usernum", DataType.Int ),
			};

			// All key settings are cleared first so that only the composite key assigned below
			// takes effect.
			foreach (ColumnDefinition colDef in columns)
			{
				colDef.IsPrimary = false;
				colDef.IsIdentity = false;
				colDef.MaxNumKey = 0;
			}

			// bind each column to the field that holds its value
			columns[0].Property = "_webacctnum";
			// This binding must match the _usernum field name and its position in the columns
			// array.
			columns[1].Property = "_usernum";

			// assign the primary key, of the form:
			// columns[n].IsPrimary = true; where n
			// is the column's position in the array
			columns[0].IsPrimary = true;
			// Both columns together make up the primary key, so each pair of account and user can
			// appear only once, while either value alone may repeat.
			columns[1].IsPrimary = true;

			// define the indexes.  Here we provide the example of
			// one index with one entry, though more are allowed:
			// 		new IndexDefinition( "[Index Name]", new ColumnDefinition[]{ columns[0], columns[1] }, DbSpace.[space] );
			IndexDefinition[] indexes = new IndexDefinition[]{
				new IndexDefinition("webacctxuser1", new ColumnDefinition[] {columns[0], columns[1] }, DbSpace.LargeBlock),
				new IndexDefinition("webacctxuser2", new ColumnDefinition[] {columns[1], columns[0] }, DbSpace.LargeBlock)
			};

			// construct the table
			// now return the complete table
			return new TableDefinition("webacctxuser", columns, indexes, DbSpace.LargeBlock, typeof(webacctxuser), "dranerel");
		}

		/// <summary>
		/// _tableDef must be initialized before the static Columns class builds its column objects
		/// from it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;

		#endregion
	}
#endregion


}
