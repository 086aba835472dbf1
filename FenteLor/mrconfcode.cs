#pragma warning disable 1591
#pragma warning disable 169   //the field endpoint__ is never used warning
#pragma warning disable 649   //The management code just isn't setting the _____ field.

using System;
using Meldanix.ADCU;
using System.Data;
using Meldanix.Data;


namespace FenteLor
{
    #region mrconfcode

    // Table Definition:
    //
    // CREATE TABLE public.mrconfcode  (
    //   confcodenum INT NOT NULL,
    //   confcode VARCHAR(30),
    //   confcodedesc VARCHAR(255),
    //   flags INT,
    //   PRIMARY KEY (confcodenum)
    // )

    /// <summary>
    /// Class for storing and working with data in the following database table:
    /// 
    /// <code>
    /// CREATE TABLE public.mrconfcode  (
    ///   confcodenum INT NOT NULL,
    ///   confcode VARCHAR(30),
    ///   confcodedesc VARCHAR(255),
    ///   flags INT,
    ///   PRIMARY KEY (confcodenum)
    /// )
    /// </code>
    /// </summary>
    [System.Serializable()]
    public sealed class mrconfcode : DataObject
    {
        /// <summary>
        /// The definition of the table this object references. Saved as a static member of the class for performance.
        /// </summary>
		[System.NonSerialized()] private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the definition of the table this object references.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The definition is built once per type by the static initializer, so every instance
            // shares the same object.
            return _tableDef;
        }
        /// <summary>
        /// Simple DatabaseColumn objects for use in constructed queries. Even shorter than using Property_Accessor_Columns.
        /// </summary>
        /// <example>Queries.SelectAll&lt;mrconfcode&gt;().Where(mrconfcode.Columns.CONFCODENUM.HasValue(5))</example>
        /// <example>
        ///     var query = Query.CreateSelect&lt;mrconfcode&gt;( columns: new DatabaseColumn[]
        ///     {
        ///         mrconfcode.Columns.CONFCODENUM,
        ///     } );
        ///
        ///     return db.Execute( query.Where( mrconfcode.Columns.CONFCODENUM.HasValue( 5 ) ) );
        /// </example>
        public static class Columns
        {
            /// <summary>
            /// These column objects are created against _tableDef, so the outer static field must
            /// be built first. The outer type's static initializer runs before these fields are
            /// read.
            /// </summary>
            public static readonly IntegerColumn CONFCODENUM = DatabaseColumn.Create<IntegerColumn>( "confcodenum", _tableDef );
            public static readonly CharColumn CONFCODE = DatabaseColumn.Create<CharColumn>( "confcode", _tableDef );
            public static readonly CharColumn CONFCODEDESC = DatabaseColumn.Create<CharColumn>( "confcodedesc", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// All lists the columns in the same order as the column array in initTableDef. Add or
            /// remove a column in both places together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { CONFCODENUM, CONFCODE, CONFCODEDESC, FLAGS } );
        }
        /// <summary>
        /// String names for columns in the table. This can be less verbose than using DatabaseColumn.Columns. Useful for column indexer access but doesn't work well with queries.
        /// </summary>
        /// <example>Queries.ReportObject(dranerel, "my_query_name", new mrconfcode(), inParams, new string[] { mrconfcode.ColumnNames.CONFCODENUM })</example>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings must match the names given to the ColumnDefinition constructors in
            /// initTableDef exactly.
            /// </summary>
            public const string CONFCODENUM = "confcodenum";
            public const string CONFCODE = "confcode";
            public const string CONFCODEDESC = "confcodedesc";
            public const string FLAGS = "flags";
        }

        private long _confcodenum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): confcodenum
        /// </summary>
        
        public long confcodenum
        {
            get
            {
                return this._confcodenum;
            }
            set
            {
                // Writes go through setFieldIfDifferent with the column name rather than assigning
                // the field directly. Keep the name string in step with the column.
                setFieldIfDifferent<long>( ref this._confcodenum, value, "confcodenum" );
            }
        }

        /// <summary>
        /// String fields start from the shared default string rather than null.
        /// </summary>
        private string _confcode = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): confcode
        /// </summary>
        
        public string confcode
        {
            get
            {
                return this._confcode;
            }
            set
            {
                setFieldIfDifferent<string>( ref this._confcode, value, "confcode" );
            }
        }

        private string _confcodedesc = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): confcodedesc
        /// </summary>
        
        public string confcodedesc
        {
            get
            {
                return this._confcodedesc;
            }
            set
            {
                setFieldIfDifferent<string>( ref this._confcodedesc, value, "confcodedesc" );
            }
        }

        private long _flags;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): flags
        /// </summary>
        
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._flags, value, "flags" );
            }
        }

        private static string _tableName;
        /// <summary>
        /// Gets table name for this DataObject type, can be used in Queries when you need access to the table name independent of an instance variable.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is computed on first use and cached. It is the class name, so renaming
                // the class changes the table name returned here.
                if ( _tableName == null )
                {
                    _tableName = typeof( mrconfcode ).Name;
                }
                return _tableName;
            }
        }

        #region DataObject Method Implementation
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Each mapping binds a backing field by ref to its column. The fields named here must
            // be the same ones named in each ColumnDefinition.Property.
            builder.SetMapAction(objectMapper => {
            	objectMapper.MapColumn(ref _confcodenum, Columns.CONFCODENUM); 
            	objectMapper.MapColumn(ref _confcode, Columns.CONFCODE); 
            	objectMapper.MapColumn(ref _confcodedesc, Columns.CONFCODEDESC); 
            	objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
            } );
        }
        /// <summary>
        /// Generates a legacy max num key if needed. 
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <remarks>
        /// This can't be auto-generated in a consistent manner with the current constraints this is 
        /// primarily used for generating this keys used for document Upgrade only.
        /// </remarks>
        public override void SetMaxnumKey( string dataSourceName )
        {
            // A key is generated only while confcodenum is still 0. A key already set by the
            // caller or loaded from the database is kept, and repeat calls do not replace it.
            if ( this.confcodenum == 0 )
            {
                // The key comes from the legacy counter for ConfCodeNum in the given data source,
                // not from the database identity. IsIdentity is false on the key column.
                this.confcodenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ConfCodeNum );
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition cd1 = new ColumnDefinition( "confcodenum", DataType.INTEGER );
            // Property names the private backing field, not the public property, and must match
            // the field name exactly.
            cd1.Property = "_confcodenum";
            cd1.IsPrimary = true;
            cd1.IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey. Every other column in this
            // table sets it to 0.
            cd1.MaxNumKey = 847;
            DataType type3 = DataType.StringFixedLength;
            // The length 30 matches VARCHAR(30) in the table definition above. Values longer than
            // that may not fit the column.
            ColumnDefinition cd2 = new ColumnDefinition( "confcode", type3, 30 );
            cd2.Property = "_confcode";
            cd2.IsPrimary = false;
            cd2.IsIdentity = false;
            cd2.MaxNumKey = 0;
            DataType type6 = DataType.StringFixedLength;
            ColumnDefinition cd3 = new ColumnDefinition( "confcodedesc", type6, 255 );
            cd3.Property = "_confcodedesc";
            cd3.IsPrimary = false;
            cd3.IsIdentity = false;
            cd3.MaxNumKey = 0;
            ColumnDefinition cd4 = new ColumnDefinition( "flags", DataType.INTEGER );
            cd4.Property = "_flags";
            cd4.IsPrimary = false;
            cd4.IsIdentity = false;
            cd4.MaxNumKey = 0;

            ColumnDefinition[] col = new ColumnDefinition[4];
            col[ 0 ] = cd1;
            col[ 1 ] = cd2;
            col[ 2 ] = cd3;
            col[ 3 ] = cd4;
            IndexDefinition[] idx1 = new IndexDefinition[2];
            // The first index covers the key column alone and is marked unique. The second, on
            // confcode, is left non-unique.
            idx1[0] = new IndexDefinition("mrconfcode1", new ColumnDefinition[]{cd1}, DbSpace.DbSpace8);
        idx1[0].IsUnique = true;
        idx1[1] = new IndexDefinition("mrconfcode2", new ColumnDefinition[]{cd2}, DbSpace.DbSpace8);
        IndexDefinition[] idx = idx1;
            // The table name string here and the class name returned by TableName are the same
            // text, so the two must stay identical.
            return new TableDefinition( "mrconfcode", col, idx, DbSpace.DbSpace8, typeof( mrconfcode ), "dranerel" );
        }
    }
    #endregion
}
#pragma warning restore 169 // never used field
#pragma warning restore 649 // _ _ = null warnings
#pragma warning restore 1591
