#pragma warning disable 1591
#pragma warning disable 169   //the field endpoint__ is never used warning
#pragma warning disable 649   //The management code just isn't setting the _____ field.

using System;
using Meldanix.ADCU;
using System.Data;
using Meldanix.Data;


namespace FenteLor
{
    #region mrconfcodexchart

    // Table Definition:
    //
    // CREATE TABLE public.mrconfcodexchart  (
    //   chtnum INT NOT NULL,
    //   confcodenum INT NOT NULL,
    //   flags INT,
    //   PRIMARY KEY (chtnum, confcodenum)
    // )

    /// <summary>
    /// Class for storing and working with data in the following database table:
    /// 
    /// <code>
    /// CREATE TABLE public.mrconfcodexchart  (
    ///   chtnum INT NOT NULL,
    ///   confcodenum INT NOT NULL,
    ///   flags INT,
    ///   PRIMARY KEY (chtnum, confcodenum)
    /// )
    /// </code>
    /// </summary>
    [System.Serializable()]
    public sealed class mrconfcodexchart : DataObject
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
            // The definition is built once by the static initializer and shared by all instances.
            return _tableDef;
        }
        /// <summary>
        /// Simple DatabaseColumn objects for use in constructed queries. Even shorter than using Property_Accessor_Columns.
        /// </summary>
        /// <example>Queries.SelectAll&lt;mrconfcodexchart&gt;().Where(mrconfcodexchart.Columns.CHTNUM.HasValue(5))</example>
        /// <example>
        ///     var query = Query.CreateSelect&lt;mrconfcodexchart&gt;( columns: new DatabaseColumn[]
        ///     {
        ///         mrconfcodexchart.Columns.CHTNUM,
        ///     } );
        ///
        ///     return db.Execute( query.Where( mrconfcodexchart.Columns.CHTNUM.HasValue( 5 ) ) );
        /// </example>
        public static class Columns
        {
            /// <summary>
            /// These columns depend on _tableDef, which is built by the outer static initializer
            /// before this nested class is read.
            /// </summary>
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>( "chtnum", _tableDef );
            public static readonly IntegerColumn CONFCODENUM = DatabaseColumn.Create<IntegerColumn>( "confcodenum", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// The order in All matches the column array in initTableDef: chtnum, confcodenum,
            /// flags.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { CHTNUM, CONFCODENUM, FLAGS } );
        }
        /// <summary>
        /// String names for columns in the table. This can be less verbose than using DatabaseColumn.Columns. Useful for column indexer access but doesn't work well with queries.
        /// </summary>
        /// <example>Queries.ReportObject(dranerel, "my_query_name", new mrconfcodexchart(), inParams, new string[] { mrconfcodexchart.ColumnNames.CHTNUM })</example>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must match the names given to the ColumnDefinitions in initTableDef.
            /// </summary>
            public const string CHTNUM = "chtnum";
            public const string CONFCODENUM = "confcodenum";
            public const string FLAGS = "flags";
        }

        private long _chtnum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): chtnum
        /// </summary>
        
        public long chtnum
        {
            get
            {
                return this._chtnum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._chtnum, value, "chtnum" );
            }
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
                setFieldIfDifferent<long>( ref this._confcodenum, value, "confcodenum" );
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
                if ( _tableName == null )
                {
                    // The type name doubles as the table name, so it must stay equal to the name
                    // used in initTableDef.
                    _tableName = typeof( mrconfcodexchart ).Name;
                }
                return _tableName;
            }
        }

        #region DataObject Method Implementation
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Both link columns and flags are bound by ref. A field missing here is never read or
            // written.
            builder.SetMapAction(objectMapper => {
            	objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM); 
            	objectMapper.MapColumn(ref _confcodenum, Columns.CONFCODENUM); 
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
        }

        /// <summary>
        /// This table has no generated key, so SetMaxnumKey above does nothing. A row is identified
        /// by the chtnum and confcodenum pair that the caller supplies.
        /// </summary>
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
            ColumnDefinition cd1 = new ColumnDefinition( "chtnum", DataType.INTEGER );
            cd1.Property = "_chtnum";
            cd1.IsPrimary = false;
            cd1.IsIdentity = false;
            cd1.MaxNumKey = 0;
            ColumnDefinition cd2 = new ColumnDefinition( "confcodenum", DataType.INTEGER );
            cd2.Property = "_confcodenum";
            cd2.IsPrimary = false;
            cd2.IsIdentity = false;
            cd2.MaxNumKey = 0;
            ColumnDefinition cd3 = new ColumnDefinition( "flags", DataType.INTEGER );
            cd3.Property = "_flags";
            cd3.IsPrimary = false;
            cd3.IsIdentity = false;
            cd3.MaxNumKey = 0;

            ColumnDefinition[] col = new ColumnDefinition[3];
            col[ 0 ] = cd1;
            col[ 1 ] = cd2;
            col[ 2 ] = cd3;
            IndexDefinition[] idx1 = new IndexDefinition[1];
            // The single index covers chtnum then confcodenum, the same order as the primary key
            // in the table definition.
            idx1[0] = new IndexDefinition("mrconfcodexchart1", new ColumnDefinition[]{cd1, cd2}, DbSpace.DbSpace8);
        IndexDefinition[] idx = idx1;
            return new TableDefinition( "mrconfcodexchart", col, idx, DbSpace.DbSpace8, typeof( mrconfcodexchart ), "dranerel" );
        }
    }
    #endregion
}
#pragma warning restore 169 // never used field
#pragma warning restore 649 // _ _ = null warnings
#pragma warning restore 1591
