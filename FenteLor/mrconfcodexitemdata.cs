#pragma warning disable 1591
#pragma warning disable 169   //the field endpoint__ is never used warning
#pragma warning disable 649   //The management code just isn't setting the _____ field.

using System;
using Meldanix.ADCU;
using System.Data;
using Meldanix.Data;


namespace FenteLor
{
    #region mrconfcodexitemdata

    // Table Definition:
    //
    // CREATE TABLE public.mrconfcodexitemdata  (
    //   confcodenum INT NOT NULL,
    //   itemnum INT NOT NULL,
    //   flags INT,
    //   PRIMARY KEY (itemnum, confcodenum)
    // )

    /// <summary>
    /// Class for storing and working with data in the following database table:
    /// 
    /// <code>
    /// CREATE TABLE public.mrconfcodexitemdata  (
    ///   confcodenum INT NOT NULL,
    ///   itemnum INT NOT NULL,
    ///   flags INT,
    ///   PRIMARY KEY (itemnum, confcodenum)
    /// )
    /// </code>
    /// </summary>
    [System.Serializable()]
    public sealed class mrconfcodexitemdata : DataObject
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
            // One shared definition per type is built at type initialization.
            return _tableDef;
        }
        /// <summary>
        /// Simple DatabaseColumn objects for use in constructed queries. Even shorter than using Property_Accessor_Columns.
        /// </summary>
        /// <example>Queries.SelectAll&lt;mrconfcodexitemdata&gt;().Where(mrconfcodexitemdata.Columns.CONFCODENUM.HasValue(5))</example>
        /// <example>
        ///     var query = Query.CreateSelect&lt;mrconfcodexitemdata&gt;( columns: new DatabaseColumn[]
        ///     {
        ///         mrconfcodexitemdata.Columns.CONFCODENUM,
        ///     } );
        ///
        ///     return db.Execute( query.Where( mrconfcodexitemdata.Columns.CONFCODENUM.HasValue( 5 ) ) );
        /// </example>
        public static class Columns
        {
            /// <summary>
            /// Each column object is bound to _tableDef, which the outer static initializer builds
            /// first.
            /// </summary>
            public static readonly IntegerColumn CONFCODENUM = DatabaseColumn.Create<IntegerColumn>( "confcodenum", _tableDef );
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// Here confcodenum comes before itemnum, which is the class column order. The key and
            /// index put itemnum first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { CONFCODENUM, ITEMNUM, FLAGS } );
        }
        /// <summary>
        /// String names for columns in the table. This can be less verbose than using DatabaseColumn.Columns. Useful for column indexer access but doesn't work well with queries.
        /// </summary>
        /// <example>Queries.ReportObject(dranerel, "my_query_name", new mrconfcodexitemdata(), inParams, new string[] { mrconfcodexitemdata.ColumnNames.CONFCODENUM })</example>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must equal the names in the matching ColumnDefinitions.
            /// </summary>
            public const string CONFCODENUM = "confcodenum";
            public const string ITEMNUM = "itemnum";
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
                setFieldIfDifferent<long>( ref this._confcodenum, value, "confcodenum" );
            }
        }

        private long _itemnum;
        /// <summary>
        /// Field that corresponds(s) to 1 database column(s): itemnum
        /// </summary>
        
        public long itemnum
        {
            get
            {
                return this._itemnum;
            }
            set
            {
                setFieldIfDifferent<long>( ref this._itemnum, value, "itemnum" );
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
                    // The type name is used as the table name, so renaming the class would break
                    // the match with initTableDef.
                    _tableName = typeof( mrconfcodexitemdata ).Name;
                }
                return _tableName;
            }
        }

        #region DataObject Method Implementation
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Fields are bound by ref. Keep this list in step with the columns in initTableDef.
            builder.SetMapAction(objectMapper => {
            	objectMapper.MapColumn(ref _confcodenum, Columns.CONFCODENUM); 
            	objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM); 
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
        /// Nothing is generated here, and SetMaxnumKey is empty. Rows are identified by the itemnum
        /// and confcodenum pair that the caller supplies.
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
            ColumnDefinition cd1 = new ColumnDefinition( "confcodenum", DataType.INTEGER );
            cd1.Property = "_confcodenum";
            cd1.IsPrimary = false;
            cd1.IsIdentity = false;
            cd1.MaxNumKey = 0;
            ColumnDefinition cd2 = new ColumnDefinition( "itemnum", DataType.INTEGER );
            cd2.Property = "_itemnum";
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
            // The index lists cd2 (itemnum) before cd1 (confcodenum) to follow the key order
            // (itemnum, confcodenum). This differs from the column array order.
            idx1[0] = new IndexDefinition("mrconfcodexitemdata1", new ColumnDefinition[]{cd2, cd1}, DbSpace.DbSpace8);
        IndexDefinition[] idx = idx1;
            return new TableDefinition( "mrconfcodexitemdata", col, idx, DbSpace.DbSpace8, typeof( mrconfcodexitemdata ), "dranerel" );
        }
    }
    #endregion
}
#pragma warning restore 169 // never used field
#pragma warning restore 649 // _ _ = null warnings
#pragma warning restore 1591
