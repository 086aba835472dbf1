#pragma warning disable 1591 // Disables the warning for missing XML code comments so developers don't have to add anything

using Meldanix.Data;
using FenteLor.Common;

using System;

namespace FenteLor
{
    #region Data Object Class

    /// <summary>
    /// Class representing a row in the sapbichistory table
    /// </summary>
    [Serializable()]
    public sealed class sapbichistory : DataObject
    {

        #region Column Public Fields

        // All fields represent column names in the table
        private long _saptransactionnum;
        /// <summary>
        /// sapguid and onbaseguid each hold up to 60 characters, and each has its own single-column
        /// index for lookup.
        /// </summary>
        private string _sapguid = Default.ONBASE_DEFAULT_STRING;
        private string _onbaseguid = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// itemnum is indexed as sapbichistory6.
        /// </summary>
        private long _itemnum;
        /// <summary>
        /// entrydate starts at the shared default date, not at DateTime.MinValue. Rows written
        /// without setting it store that default.
        /// </summary>
        private DateTime _entrydate = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// sapkeytypename allows 100 characters and sapkeyvalue allows 255. Neither column is
        /// indexed, so filtering on them does not use an index from this definition.
        /// </summary>
        private string _sapkeytypename = Default.ONBASE_DEFAULT_STRING;
        private string _sapkeyvalue = Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Class constructor, nested classes and related

        /// <summary>
        /// Constructor for the class, it sets up the class's properties
        /// </summary>
        public sapbichistory() : base() { }

        /// <summary>
        /// This field is initialized when the class is first used. Columns reads it, so column
        /// objects depend on it being set first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This class contains static, read only DatabaseColumn (or subclass) variables representing all of the columns in the table
        /// It enables you to reference columns in a strongly typed manner and makes it easy to use queries and sorts
        /// Example Usage: SearchHandle.AddFilter( new Filter( sapbichistory.Columns.SAPGUID, Filter.CompareType.Equal, sapGuid ) );
        /// </summary>		
        public static class Columns
        {
            // Create a field for each column in the table.  This will be used in queries and sorts.  
            public static readonly IntegerColumn SAPTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.SAPTRANSACTIONNUM, _tableDef );

            /// <summary>
            /// The column type must match the DataType in the definition: Char for CharColumn,
            /// Integer for IntegerColumn and DateTime for DateTimeColumn.
            /// </summary>
            public static readonly CharColumn SAPGUID = DatabaseColumn.Create<CharColumn>( ColumnNames.SAPGUID, _tableDef );

            public static readonly CharColumn ONBASEGUID = DatabaseColumn.Create<CharColumn>( ColumnNames.ONBASEGUID, _tableDef );

            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMNUM, _tableDef );

            public static readonly DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>( ColumnNames.ENTRYDATE, _tableDef );

            public static readonly CharColumn SAPKEYTYPENAME = DatabaseColumn.Create<CharColumn>( ColumnNames.SAPKEYTYPENAME, _tableDef );

            public static readonly CharColumn SAPKEYVALUE = DatabaseColumn.Create<CharColumn>( ColumnNames.SAPKEYVALUE, _tableDef );


            /// <summary>
            /// This static, read only field contains all columns in the table.  This can be used when generating SQL queries
            /// where you need a list of all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            SAPTRANSACTIONNUM,
            SAPGUID,
            ONBASEGUID,
            ITEMNUM,
            ENTRYDATE,
            SAPKEYTYPENAME,
            SAPKEYVALUE
        } );
        }


        /// <summary>
        /// This class contains a set of const string variables representing the column names.
        /// It enables you to reference property names in a strongly typed manner and
        /// allows you to use methods like OrderBy that require a string representing the column name.
        /// Example Usage: myClass._Write( connection, transConnection, sapbichistory.ColumnNames.SAPGUID );
        /// </summary>		
        public static class ColumnNames
        {

            /// <summary>
            /// A const string representing the name of the saptransactionnum column in this table
            /// </summary>
            public const string SAPTRANSACTIONNUM = "saptransactionnum";

            /// <summary>
            /// A const string representing the name of the sapguid column in this table
            /// </summary>
            public const string SAPGUID = "sapguid";

            /// <summary>
            /// A const string representing the name of the onbaseguid column in this table
            /// </summary>
            public const string ONBASEGUID = "onbaseguid";

            /// <summary>
            /// A const string representing the name of the itemnum column in this table
            /// </summary>
            public const string ITEMNUM = "itemnum";

            /// <summary>
            /// A const string representing the name of the entrydate column in this table
            /// </summary>
            public const string ENTRYDATE = "entrydate";

            /// <summary>
            /// A const string representing the name of the sapkeytypename column in this table
            /// </summary>
            public const string SAPKEYTYPENAME = "sapkeytypename";

            /// <summary>
            /// A const string representing the name of the sapkeyvalue column in this table
            /// </summary>
            public const string SAPKEYVALUE = "sapkeyvalue";

        }

        /// <summary>
        /// Gets the table definition object that contains information about the table this class maps to.
        /// </summary>
        /// <returns>The TableDefinition object for this class.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Properties and Database Mapping

        /// <summary>
        /// Gets or sets the value in the saptransactionnum column of the sapbichistory table for this row.
        /// </summary>
        public long saptransactionnum
        {
            get { return _saptransactionnum; }
            // The literal is the column name and must match ColumnNames.SAPTRANSACTIONNUM. Setting
            // it changes this row's primary key.
            set { setFieldIfDifferent( ref _saptransactionnum, value, "saptransactionnum" ); }
        }

        /// <summary>
        /// Gets or sets the value in the sapguid column of the sapbichistory table for this row.
        /// </summary>
        public string sapguid
        {
            get { return _sapguid; }
            set { setFieldIfDifferent( ref _sapguid, value, "sapguid" ); }
        }

        /// <summary>
        /// Gets or sets the value in the onbaseguid column of the sapbichistory table for this row.
        /// </summary>
        public string onbaseguid
        {
            get { return _onbaseguid; }
            set { setFieldIfDifferent( ref _onbaseguid, value, "onbaseguid" ); }
        }

        /// <summary>
        /// Gets or sets the value in the itemnum column of the sapbichistory table for this row.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
        }

        /// <summary>
        /// Gets or sets the value in the entrydate column of the sapbichistory table for this row.
        /// </summary>
        public DateTime entrydate
        {
            get { return _entrydate; }
            set { setFieldIfDifferent( ref _entrydate, value, "entrydate" ); }
        }

        /// <summary>
        /// Gets or sets the value in the sapkeytypename column of the sapbichistory table for this row.
        /// </summary>
        public string sapkeytypename
        {
            get { return _sapkeytypename; }
            set { setFieldIfDifferent( ref _sapkeytypename, value, "sapkeytypename" ); }
        }

        /// <summary>
        /// Gets or sets the value in the sapkeyvalue column of the sapbichistory table for this row.
        /// </summary>
        public string sapkeyvalue
        {
            get { return _sapkeyvalue; }
            set { setFieldIfDifferent( ref _sapkeyvalue, value, "sapkeyvalue" ); }
        }


        #region COL Query

        // This section contains class members that are used for COL Query processing.  See the COL Query .chm file
        // for information about COL Query and how it uses these fields and methods.

        private static string _tableName = null;

        /// <summary>
        /// The table name this class is mapped to.  It is commonly used for many row modification operations.
        /// </summary>
        /// <returns>Returns the name of the table to which this object is mapped.</returns>
        public static string TableName
        {
            get { 
                // The name is cached from the class name. The class name must stay equal to the
                // table name passed to TableDefinition.
                if( _tableName == null ) { _tableName = typeof(sapbichistory).Name; } 
                return _tableName;  
            }
        }

        /// <summary>
        /// Initialize the map action to map the columns
        /// to fields in this class.  This method is used
        /// by COL Query internally.  You should not call this method.
        /// </summary>
        /// <param name="builder">The column builder used to map columns.</param>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Every field in Columns.All needs a MapColumn line here. A missing line leaves that
            // column unread and unwritten.
            builder.SetMapAction( ( objectMapper ) =>
            {
                objectMapper.MapColumn( ref this._saptransactionnum, Columns.SAPTRANSACTIONNUM );
                objectMapper.MapColumn( ref this._sapguid, Columns.SAPGUID );
                objectMapper.MapColumn( ref this._onbaseguid, Columns.ONBASEGUID );
                objectMapper.MapColumn( ref this._itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref this._entrydate, Columns.ENTRYDATE );
                objectMapper.MapColumn( ref this._sapkeytypename, Columns.SAPKEYTYPENAME );
                objectMapper.MapColumn( ref this._sapkeyvalue, Columns.SAPKEYVALUE );
            } );
        }

        #endregion

        #endregion

  #region Nonstandard Key Generation

        /// <summary>
        /// Sets the value for the specified MaxNum Key based on the values contained in this object instance.
        /// Note that this will not save those changes to the database, it will only set the value in the object.
        /// This method should be used when UseNonStandardKeyGeneration is set to true.
        /// </summary>
        /// <param name="dataSourceName">The datasource to which any MaxNumKey call will be directed</param>
        public override void SetMaxnumKey( string dataSourceName )
        {

        }

        /// <summary>
        /// Gets whether or not this object instance should use non-standard key
        /// generation when generating key values.  This can be overriden to indicate that this object should
        /// use non-standard key generation.  To generate non-standard key values, the SetMaxnumKey function 
        /// should be implemeneted to do so.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // With false here, SetMaxnumKey is not used, so the caller supplies
                // saptransactionnum.
                return false;
            }
        }
  #endregion

        #region Table Definition

    internal static TableDefinition initTableDef()
    {

         // The array is kept in a local variable rather than passed inline so the index
         // definitions below can reuse the same ColumnDefinition objects.
         ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("saptransactionnum", DataType.Integer)
                               {
                                 // saptransactionnum is the primary key, with no identity and no
                                 // MaxNumKey. It is also indexed separately as sapbichistory5.
                                 Property = "_saptransactionnum",
                                 IsPrimary = true, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("sapguid", DataType.Char, 60)
                               {
                                 Property = "_sapguid",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("onbaseguid", DataType.Char, 60)
                               {
                                 Property = "_onbaseguid",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("itemnum", DataType.Integer)
                               {
                                 Property = "_itemnum",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("entrydate", DataType.DateTime)
                               {
                                 Property = "_entrydate",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("sapkeytypename", DataType.Char, 100)
                               {
                                 Property = "_sapkeytypename",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("sapkeyvalue", DataType.Char, 255)
                               {
                                 Property = "_sapkeyvalue",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
            };

         // Each index refers to a column by its position in the columns array. Inserting, removing
         // or reordering entries above silently moves every index to a different column. Here 0 is
         // saptransactionnum, 1 sapguid, 2 onbaseguid and 3 itemnum.
         TableDefinition def = new TableDefinition("sapbichistory"
            , columns
        , new IndexDefinition[] //indexes
            {                    new IndexDefinition("sapbichistory2"
                    , new ColumnDefinition[] { columns[1] }, DbSpace.ONBASE
                    )
                ,new IndexDefinition("sapbichistory3"
                    , new ColumnDefinition[] { columns[2] }, DbSpace.ONBASE
                    )
                ,new IndexDefinition("sapbichistory5"
                    , new ColumnDefinition[] { columns[0] }, DbSpace.ONBASE
                    )
                ,new IndexDefinition("sapbichistory6"
                    , new ColumnDefinition[] { columns[3] }, DbSpace.ONBASE
                    )
                }
            , DbSpace.ONBASE
            , typeof( sapbichistory )
            , "dranerel"
        );


        return def;
    }

        #endregion

  }

  #endregion

}
