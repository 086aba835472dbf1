using Meldanix.Data;
using System;
/* This is a GENERATED file!! It may have customizations however they will be overwritten in the next build of the product.*/

#pragma warning disable 1591, 3021, 108 // disables warnings for undocumented code and ComVisible & CLSCompliant attributes

namespace FenteLor
{
	/// <summary>
	/// DataObject for accessing the database.
	/// </summary>
	/// <remarks>
	///  This object contains the functionality to read, edit, add, and delete to or from the database via the <see cref="rcmediconfig.Columns">Columns Enumeration</see>.
	/// </remarks>
    [Serializable]
	public sealed class rcmediconfig : DataObject
	{       
        /// <summary>
       /// The Table Definition
       /// </summary>
       /// <returns>The Table Definition</returns>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		/// <summary>
		/// Simple class to hold all the columns in the database so users don't have to use strings
		/// </summary>
		public static class Columns 
		{
            /// <summary>
            /// This field represents the RCMEDICONFIGNUM column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly IntegerColumn RCMEDICONFIGNUM = DatabaseColumn.Create<IntegerColumn>("rcmediconfignum", _tableDef);

            /// <summary>
            /// This field represents the RCMEDICONFIGNAME column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly CharColumn RCMEDICONFIGNAME = DatabaseColumn.Create<CharColumn>("rcmediconfigname", _tableDef);

            /// <summary>
            /// This field represents the RCMINSURANCECONUM column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly IntegerColumn RCMINSURANCECONUM = DatabaseColumn.Create<IntegerColumn>("rcminsuranceconum", _tableDef);

            /// <summary>
            /// This field represents the PROCESSCLASSNUM column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly IntegerColumn PROCESSCLASSNUM = DatabaseColumn.Create<IntegerColumn>("processclassnum", _tableDef);

            /// <summary>
            /// This field represents the RCMUSERINITIALS column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly CharColumn RCMUSERINITIALS = DatabaseColumn.Create<CharColumn>("rcmuserinitials", _tableDef);

            /// <summary>
            /// This field represents the SEFLOCATION column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly CharColumn SEFLOCATION = DatabaseColumn.Create<CharColumn>("seflocation", _tableDef);

            /// <summary>
            /// This field represents the RCMPAYORNUM column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly IntegerColumn RCMPAYORNUM = DatabaseColumn.Create<IntegerColumn>("rcmpayornum", _tableDef);

            /// <summary>
            /// This field represents the MAXCLAIMSPERBATCH column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly IntegerColumn MAXCLAIMSPERBATCH = DatabaseColumn.Create<IntegerColumn>("maxclaimsperbatch", _tableDef);

            /// <summary>
            /// This field represents the PLBVBSCRIPTNUM column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly IntegerColumn PLBVBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("plbvbscriptnum", _tableDef);

            /// <summary>
            /// This field represents the PLBPROCESSCLASSNUM column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly IntegerColumn PLBPROCESSCLASSNUM = DatabaseColumn.Create<IntegerColumn>("plbprocessclassnum", _tableDef);

            /// <summary>
            /// This field represents the RCMSEFCONFIGNUM column in the RCMEDICONFIG table.
            /// </summary>
            public static readonly IntegerColumn RCMSEFCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("rcmsefconfignum", _tableDef);

			/// <summary>
			/// This field represents all the columns in the RCMEDICONFIG table.
			/// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
            	RCMEDICONFIGNUM,
RCMEDICONFIGNAME,
RCMINSURANCECONUM,
PROCESSCLASSNUM,
RCMUSERINITIALS,
SEFLOCATION,
RCMPAYORNUM,
MAXCLAIMSPERBATCH,
PLBVBSCRIPTNUM,
PLBPROCESSCLASSNUM,
RCMSEFCONFIGNUM
            });
		}

        /// <summary>
        /// Column name constants for current table that can be used for attributes 
        /// </summary> 
        public static class ColumnNames 
        { 
            /// <summary>
            /// This field represents the RCMEDICONFIGNUM column value: <c>rcmediconfignum</c>
            /// </summary> 
            public const string RCMEDICONFIGNUM = "rcmediconfignum";

            /// <summary>
            /// This field represents the RCMEDICONFIGNAME column value: <c>rcmediconfigname</c>
            /// </summary> 
            public const string RCMEDICONFIGNAME = "rcmediconfigname";

            /// <summary>
            /// This field represents the RCMINSURANCECONUM column value: <c>rcminsuranceconum</c>
            /// </summary> 
            public const string RCMINSURANCECONUM = "rcminsuranceconum";

            /// <summary>
            /// This field represents the PROCESSCLASSNUM column value: <c>processclassnum</c>
            /// </summary> 
            public const string PROCESSCLASSNUM = "processclassnum";

            /// <summary>
            /// This field represents the RCMUSERINITIALS column value: <c>rcmuserinitials</c>
            /// </summary> 
            public const string RCMUSERINITIALS = "rcmuserinitials";

            /// <summary>
            /// This field represents the SEFLOCATION column value: <c>seflocation</c>
            /// </summary> 
            public const string SEFLOCATION = "seflocation";

            /// <summary>
            /// This field represents the RCMPAYORNUM column value: <c>rcmpayornum</c>
            /// </summary> 
            public const string RCMPAYORNUM = "rcmpayornum";

            /// <summary>
            /// This field represents the MAXCLAIMSPERBATCH column value: <c>maxclaimsperbatch</c>
            /// </summary> 
            public const string MAXCLAIMSPERBATCH = "maxclaimsperbatch";

            /// <summary>
            /// This field represents the PLBVBSCRIPTNUM column value: <c>plbvbscriptnum</c>
            /// </summary> 
            public const string PLBVBSCRIPTNUM = "plbvbscriptnum";

            /// <summary>
            /// This field represents the PLBPROCESSCLASSNUM column value: <c>plbprocessclassnum</c>
            /// </summary> 
            public const string PLBPROCESSCLASSNUM = "plbprocessclassnum";

            /// <summary>
            /// This field represents the RCMSEFCONFIGNUM column value: <c>rcmsefconfignum</c>
            /// </summary> 
            public const string RCMSEFCONFIGNUM = "rcmsefconfignum";
        }

		/// <summary>
		/// Returns the Table Definition. Implementation of DataObject.GetTableDefinition()
		/// </summary>
		/// <returns>The Table Definition</returns>
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		/// <summary>
		/// Zero is the unsaved state for this key. SetMaxnumKey only generates a key while it is
		/// still zero, so setting it to any other value before saving keeps that value.
		/// </summary>
		private long _rcmediconfignum;
		/// <summary>
		/// Database access for rcmediconfignum column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: rcmediconfignum <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long rcmediconfignum
		{
			get { return _rcmediconfignum; }
			// Every setter goes through setFieldIfDifferent with the property name, so assigning
			// the current value again leaves the field untouched.
			set { this.setFieldIfDifferent(ref _rcmediconfignum, value, nameof(rcmediconfignum)); }
		}
        
		/// <summary>
		/// Text columns start at the shared schema default rather than null, so a new record holds
		/// that default for any text field the caller never sets.
		/// </summary>
		private string _rcmediconfigname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Database access for rcmediconfigname column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: rcmediconfigname <para/>
		/// Data Type: DataType.Char <para/>
		/// </remarks>
		public string rcmediconfigname
		{
			get { return _rcmediconfigname; }
			// The column is declared as 50 characters in initTableDef, and nothing here trims or
			// checks the length of the value.
			set { this.setFieldIfDifferent(ref _rcmediconfigname, value, nameof(rcmediconfigname)); }
		}
        
		private long _rcminsuranceconum;
		/// <summary>
		/// Database access for rcminsuranceconum column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: rcminsuranceconum <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long rcminsuranceconum
		{
			get { return _rcminsuranceconum; }
			set { this.setFieldIfDifferent(ref _rcminsuranceconum, value, nameof(rcminsuranceconum)); }
		}
        
		private long _processclassnum;
		/// <summary>
		/// Database access for processclassnum column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: processclassnum <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long processclassnum
		{
			get { return _processclassnum; }
			set { this.setFieldIfDifferent(ref _processclassnum, value, nameof(processclassnum)); }
		}
        
		private string _rcmuserinitials = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Database access for rcmuserinitials column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: rcmuserinitials <para/>
		/// Data Type: DataType.Char <para/>
		/// </remarks>
		public string rcmuserinitials
		{
			get { return _rcmuserinitials; }
			// The column is declared as 10 characters in initTableDef, and the setter stores the
			// value at whatever length it is given.
			set { this.setFieldIfDifferent(ref _rcmuserinitials, value, nameof(rcmuserinitials)); }
		}
        
		private string _seflocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Database access for seflocation column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: seflocation <para/>
		/// Data Type: DataType.Char <para/>
		/// </remarks>
		public string seflocation
		{
			get { return _seflocation; }
			// The column is declared as 255 characters in initTableDef, and the setter does not
			// check the length.
			set { this.setFieldIfDifferent(ref _seflocation, value, nameof(seflocation)); }
		}
        
		private long _rcmpayornum;
		/// <summary>
		/// Database access for rcmpayornum column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: rcmpayornum <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long rcmpayornum
		{
			get { return _rcmpayornum; }
			set { this.setFieldIfDifferent(ref _rcmpayornum, value, nameof(rcmpayornum)); }
		}
        
		private long _maxclaimsperbatch;
		/// <summary>
		/// Database access for maxclaimsperbatch column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: maxclaimsperbatch <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long maxclaimsperbatch
		{
			get { return _maxclaimsperbatch; }
			// The value is stored as given, with no range check, so zero or a negative limit
			// reaches the database unchanged.
			set { this.setFieldIfDifferent(ref _maxclaimsperbatch, value, nameof(maxclaimsperbatch)); }
		}
        
		private long _plbvbscriptnum;
		/// <summary>
		/// Database access for plbvbscriptnum column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: plbvbscriptnum <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long plbvbscriptnum
		{
			get { return _plbvbscriptnum; }
			set { this.setFieldIfDifferent(ref _plbvbscriptnum, value, nameof(plbvbscriptnum)); }
		}
        
		private long _plbprocessclassnum;
		/// <summary>
		/// Database access for plbprocessclassnum column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: plbprocessclassnum <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long plbprocessclassnum
		{
			get { return _plbprocessclassnum; }
			set { this.setFieldIfDifferent(ref _plbprocessclassnum, value, nameof(plbprocessclassnum)); }
		}
        
		private long _rcmsefconfignum;
		/// <summary>
		/// Database access for rcmsefconfignum column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: rcmsefconfignum <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long rcmsefconfignum
		{
			get { return _rcmsefconfignum; }
			set { this.setFieldIfDifferent(ref _rcmsefconfignum, value, nameof(rcmsefconfignum)); }
		}
        
		/// <summary>
		/// Table Name constant
		/// </summary>
        public static new string TableName
        {
            get
            {
                // The name is built on first read and then cached. If two threads race here, both
                // write the same string, so the result is unchanged.
                if (_tableName == null)
                {
                    // The name comes from the class name, so renaming the class changes this value
                    // while the "rcmediconfig" string in initTableDef stays as it is.
                    _tableName = typeof(rcmediconfig).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Enables mapping between properties and database columns
        /// </summary>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder" /> enabling the creation of column and table definitions</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper receives each backing field by ref, so loaded values go straight into the
			// fields and skip the setters and their change tracking.
			builder.SetMapAction((IDataObjectMapper objectMapper) => 
			{
			    // Each line pairs a field with its column object. A column added to initTableDef
			    // also needs a MapColumn line here, or that field is never read or written through
			    // this map.
			    objectMapper.MapColumn(ref _rcmediconfignum, Columns.RCMEDICONFIGNUM);
			    objectMapper.MapColumn(ref _rcmediconfigname, Columns.RCMEDICONFIGNAME);
			    objectMapper.MapColumn(ref _rcminsuranceconum, Columns.RCMINSURANCECONUM);
			    objectMapper.MapColumn(ref _processclassnum, Columns.PROCESSCLASSNUM);
			    objectMapper.MapColumn(ref _rcmuserinitials, Columns.RCMUSERINITIALS);
			    objectMapper.MapColumn(ref _seflocation, Columns.SEFLOCATION);
			    objectMapper.MapColumn(ref _rcmpayornum, Columns.RCMPAYORNUM);
			    objectMapper.MapColumn(ref _maxclaimsperbatch, Columns.MAXCLAIMSPERBATCH);
			    objectMapper.MapColumn(ref _plbvbscriptnum, Columns.PLBVBSCRIPTNUM);
			    objectMapper.MapColumn(ref _plbprocessclassnum, Columns.PLBPROCESSCLASSNUM);
			    objectMapper.MapColumn(ref _rcmsefconfignum, Columns.RCMSEFCONFIGNUM);
		    });
		}

        /// <inheritdoc/>
		public override void SetMaxnumKey(string dataSourceName)
		{
            // Keys are only generated while the primary key is still zero. A record loaded from
            // the database, or one given a key by the caller, keeps its key on later saves.
            if (rcmediconfignum == 0)
            {
                // The key comes from the legacy counter for this table.
                // UseNonStandardKeyGeneration is false, so this override handles key assignment
                // when saving.
			    // The key is assigned through the property setter, so the change goes through the
			    // same tracking as any other edit.
			    rcmediconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementEDIConfigurationNum);
            }
		}
		
        /// <summary>
        /// Determines, if true, that maxnumkey should not be used on this object when saving.  
        /// For Example, if a DataObject contains a blob of data that needs to be encoded prior 
        /// to saving to the database, DataObject.UseNonStandardKeyGeneration should be 
        /// true and the base.SetMaxnumKey(dataSourceName) should not be called inside of 
        /// SetMaxnumKey(dataSourceName).
        /// </summary> 
        public override bool UseNonStandardKeyGeneration => false;
        
		/// <summary>
		/// This method runs from the static field initializer before any column object exists. The
		/// Columns entries pass _tableDef to DatabaseColumn.Create, so the definition has to be
		/// built first.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			// The array size must equal the number of column definitions below. Adding a column
			// without raising it causes an out-of-range error while the type initializes.
			ColumnDefinition[] cols = new ColumnDefinition[11];
			cols[0] = new ColumnDefinition ("rcmediconfignum", DataType.Integer);
			// Property holds the backing field's name as a string, so renaming a field without
			// updating this string breaks the link between them.
			cols[0].Property = "_rcmediconfignum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// Only the primary key carries a MaxNumKey value. All other columns set it to zero.
			cols[0].MaxNumKey = 1061;

            cols[1] = new ColumnDefinition("rcmediconfigname", DataType.Char, 50);
			cols[1].Property = "_rcmediconfigname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;

            cols[2] = new ColumnDefinition("rcminsuranceconum", DataType.Integer);
			cols[2].Property = "_rcminsuranceconum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;

            cols[3] = new ColumnDefinition("processclassnum", DataType.Integer);
			cols[3].Property = "_processclassnum";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;

            cols[4] = new ColumnDefinition("rcmuserinitials", DataType.Char, 10);
			cols[4].Property = "_rcmuserinitials";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;

            cols[5] = new ColumnDefinition("seflocation", DataType.Char, 255);
			cols[5].Property = "_seflocation";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;

            cols[6] = new ColumnDefinition("rcmpayornum", DataType.Integer);
			cols[6].Property = "_rcmpayornum";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;

            cols[7] = new ColumnDefinition("maxclaimsperbatch", DataType.Integer);
			cols[7].Property = "_maxclaimsperbatch";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;

            cols[8] = new ColumnDefinition("plbvbscriptnum", DataType.Integer);
			cols[8].Property = "_plbvbscriptnum";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;

            cols[9] = new ColumnDefinition("plbprocessclassnum", DataType.Integer);
			cols[9].Property = "_plbprocessclassnum";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;

            cols[10] = new ColumnDefinition("rcmsefconfignum", DataType.Integer);
			cols[10].Property = "_rcmsefconfignum";
			cols[10].IsPrimary = false;
			cols[10].IsIdentity = false;
			cols[10].MaxNumKey = 0;

            IndexDefinition[] indexes = new IndexDefinition[1];
			// The unique index covers only the primary key, so no other column is kept distinct
			// here.
			indexes[0] = new IndexDefinition ("rcmediconfig1",
                new ColumnDefinition[] { cols[0] }, // rcmediconfignum 
                Meldanix.Data.DbSpace.Index);
			indexes[0].IsUnique = true;

            // The table name passed here is a literal, separate from the TableName property, and
            // has to match the name used in the database.
			return new TableDefinition ("rcmediconfig", cols, indexes, Meldanix.Data.DbSpace.Index, typeof (rcmediconfig), "dranerel");
		}
	}
}
#pragma warning restore 1591
