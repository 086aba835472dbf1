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
	///  This object contains the functionality to read, edit, add, and delete to or from the database via the <see cref="rcmedidepsegment.Columns">Columns Enumeration</see>.
	/// </remarks>
    [Serializable]
	public sealed class rcmedidepsegment : DataObject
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
            /// This field represents the RCMDEPSEGMENTNUM column in the RCMEDIDEPSEGMENT table.
            /// </summary>
            public static readonly IntegerColumn RCMDEPSEGMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmdepsegmentnum", _tableDef);

            /// <summary>
            /// This field represents the RCMDEPSEGMENTNAME column in the RCMEDIDEPSEGMENT table.
            /// </summary>
            public static readonly CharColumn RCMDEPSEGMENTNAME = DatabaseColumn.Create<CharColumn>("rcmdepsegmentname", _tableDef);

            /// <summary>
            /// This field represents the TABLENUMBER column in the RCMEDIDEPSEGMENT table.
            /// </summary>
            public static readonly IntegerColumn TABLENUMBER = DatabaseColumn.Create<IntegerColumn>("tablenumber", _tableDef);

            /// <summary>
            /// This field represents the COLUMNNUMBER column in the RCMEDIDEPSEGMENT table.
            /// </summary>
            public static readonly IntegerColumn COLUMNNUMBER = DatabaseColumn.Create<IntegerColumn>("columnnumber", _tableDef);

            /// <summary>
            /// This field represents the DEPCOLUMNNUMBER column in the RCMEDIDEPSEGMENT table.
            /// </summary>
            public static readonly IntegerColumn DEPCOLUMNNUMBER = DatabaseColumn.Create<IntegerColumn>("depcolumnnumber", _tableDef);

            /// <summary>
            /// This field represents the DEPVALUE column in the RCMEDIDEPSEGMENT table.
            /// </summary>
            public static readonly CharColumn DEPVALUE = DatabaseColumn.Create<CharColumn>("depvalue", _tableDef);

			/// <summary>
			/// This field represents all the columns in the RCMEDIDEPSEGMENT table.
			/// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
            	RCMDEPSEGMENTNUM,
RCMDEPSEGMENTNAME,
TABLENUMBER,
COLUMNNUMBER,
DEPCOLUMNNUMBER,
DEPVALUE
            });
		}

        /// <summary>
        /// Column name constants for current table that can be used for attributes 
        /// </summary> 
        public static class ColumnNames 
        { 
            /// <summary>
            /// This field represents the RCMDEPSEGMENTNUM column value: <c>rcmdepsegmentnum</c>
            /// </summary> 
            public const string RCMDEPSEGMENTNUM = "rcmdepsegmentnum";

            /// <summary>
            /// This field represents the RCMDEPSEGMENTNAME column value: <c>rcmdepsegmentname</c>
            /// </summary> 
            public const string RCMDEPSEGMENTNAME = "rcmdepsegmentname";

            /// <summary>
            /// This field represents the TABLENUMBER column value: <c>tablenumber</c>
            /// </summary> 
            public const string TABLENUMBER = "tablenumber";

            /// <summary>
            /// This field represents the COLUMNNUMBER column value: <c>columnnumber</c>
            /// </summary> 
            public const string COLUMNNUMBER = "columnnumber";

            /// <summary>
            /// This field represents the DEPCOLUMNNUMBER column value: <c>depcolumnnumber</c>
            /// </summary> 
            public const string DEPCOLUMNNUMBER = "depcolumnnumber";

            /// <summary>
            /// This field represents the DEPVALUE column value: <c>depvalue</c>
            /// </summary> 
            public const string DEPVALUE = "depvalue";
        }

		/// <summary>
		/// Returns the Table Definition. Implementation of DataObject.GetTableDefinition()
		/// </summary>
		/// <returns>The Table Definition</returns>
		protected internal override TableDefinition GetTableDefinition() => _tableDef;

		/// <summary>
		/// Zero marks a record that has not been saved yet. SetMaxnumKey replaces the key only
		/// while it is still zero.
		/// </summary>
		private long _rcmdepsegmentnum;
		/// <summary>
		/// Database access for rcmdepsegmentnum column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: rcmdepsegmentnum <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long rcmdepsegmentnum
		{
			get { return _rcmdepsegmentnum; }
			set { this.setFieldIfDifferent(ref _rcmdepsegmentnum, value, nameof(rcmdepsegmentnum)); }
		}
        
		/// <summary>
		/// Text fields start at the shared schema default instead of null.
		/// </summary>
		private string _rcmdepsegmentname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Database access for rcmdepsegmentname column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: rcmdepsegmentname <para/>
		/// Data Type: DataType.Char <para/>
		/// </remarks>
		public string rcmdepsegmentname
		{
			get { return _rcmdepsegmentname; }
			// The column is declared as 50 characters, and the setter does not check the length.
			set { this.setFieldIfDifferent(ref _rcmdepsegmentname, value, nameof(rcmdepsegmentname)); }
		}
        
		private long _tablenumber;
		/// <summary>
		/// Database access for tablenumber column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: tablenumber <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long tablenumber
		{
			get { return _tablenumber; }
			// This field and the two column-number fields below are stored as given, with no check
			// that the referenced table or column exists.
			set { this.setFieldIfDifferent(ref _tablenumber, value, nameof(tablenumber)); }
		}
        
		private long _columnnumber;
		/// <summary>
		/// Database access for columnnumber column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: columnnumber <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long columnnumber
		{
			get { return _columnnumber; }
			set { this.setFieldIfDifferent(ref _columnnumber, value, nameof(columnnumber)); }
		}
        
		private long _depcolumnnumber;
		/// <summary>
		/// Database access for depcolumnnumber column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: depcolumnnumber <para/>
		/// Data Type: DataType.Integer <para/>
		/// </remarks>
		public long depcolumnnumber
		{
			get { return _depcolumnnumber; }
			set { this.setFieldIfDifferent(ref _depcolumnnumber, value, nameof(depcolumnnumber)); }
		}
        
		private string _depvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Database access for depvalue column
		/// </summary>
		/// <remarks>
		/// Database definition:  <para/>
		/// Actual Column Name: depvalue <para/>
		/// Data Type: DataType.Char <para/>
		/// </remarks>
		public string depvalue
		{
			get { return _depvalue; }
			// The column is declared as 255 characters in initTableDef, and the value is stored
			// without a length check.
			set { this.setFieldIfDifferent(ref _depvalue, value, nameof(depvalue)); }
		}
        
		/// <summary>
		/// Table Name constant
		/// </summary>
        public static new string TableName
        {
            get
            {
                // The name is cached after the first read. A race between threads writes the same
                // string, so it cannot produce a different result.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmedidepsegment).Name;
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
			// Fields are bound by ref, so values loaded through this map bypass
			// setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) => 
			{
			    // A column added to initTableDef also needs a matching MapColumn line here.
			    objectMapper.MapColumn(ref _rcmdepsegmentnum, Columns.RCMDEPSEGMENTNUM);
			    objectMapper.MapColumn(ref _rcmdepsegmentname, Columns.RCMDEPSEGMENTNAME);
			    objectMapper.MapColumn(ref _tablenumber, Columns.TABLENUMBER);
			    objectMapper.MapColumn(ref _columnnumber, Columns.COLUMNNUMBER);
			    objectMapper.MapColumn(ref _depcolumnnumber, Columns.DEPCOLUMNNUMBER);
			    objectMapper.MapColumn(ref _depvalue, Columns.DEPVALUE);
		    });
		}

        /// <inheritdoc/>
		public override void SetMaxnumKey(string dataSourceName)
		{
            // Only a zero key is replaced, so saving an existing row again keeps its key.
            if (rcmdepsegmentnum == 0)
            {
                // The key is drawn from this table's own legacy counter, which is separate from
                // the one rcmediconfig uses.
			    rcmdepsegmentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementEDIDepSegmentNum);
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
		/// This runs from the static initializer before the Columns objects are created, because
		/// those objects read _tableDef.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			// The array length must match the six definitions below. A seventh column needs a
			// larger array.
			ColumnDefinition[] cols = new ColumnDefinition[6];
			cols[0] = new ColumnDefinition ("rcmdepsegmentnum", DataType.Integer);
			// This string must match the backing field's name exactly.
			cols[0].Property = "_rcmdepsegmentnum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 1065;

            cols[1] = new ColumnDefinition("rcmdepsegmentname", DataType.Char, 50);
			cols[1].Property = "_rcmdepsegmentname";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;

            cols[2] = new ColumnDefinition("tablenumber", DataType.Integer);
			cols[2].Property = "_tablenumber";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;

            cols[3] = new ColumnDefinition("columnnumber", DataType.Integer);
			cols[3].Property = "_columnnumber";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;

            cols[4] = new ColumnDefinition("depcolumnnumber", DataType.Integer);
			cols[4].Property = "_depcolumnnumber";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;

            cols[5] = new ColumnDefinition("depvalue", DataType.Char, 255);
			cols[5].Property = "_depvalue";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;

            IndexDefinition[] indexes = new IndexDefinition[1];
			// The unique index holds only the primary key, so duplicate rows with the same name,
			// table and column values are allowed.
			indexes[0] = new IndexDefinition ("rcmedidepsegment1",
                new ColumnDefinition[] { cols[0] }, // rcmdepsegmentnum 
                Meldanix.Data.DbSpace.Index);
			indexes[0].IsUnique = true;

            // The table name is a literal here and is not read from TableName.
			return new TableDefinition ("rcmedidepsegment", cols, indexes, Meldanix.Data.DbSpace.Index, typeof (rcmedidepsegment), "dranerel");
		}
	}
}
#pragma warning restore 1591
