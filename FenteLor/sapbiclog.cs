#pragma warning disable 1591 // Disables the warning for missing XML code comments so developers don't have to add anything

using Meldanix.Data;
using FenteLor.Common;

using System;

namespace FenteLor
{
    #region Data Object Class

    /// <summary>
    /// Class representing a row in the sapbiclog table
    /// </summary>
    [Serializable()]
    public sealed class sapbiclog : DataObject
    {

        #region Column Public Fields

        // All fields represent column names in the table
        private long _saptransactionnum;
        /// <summary>
        /// sapguid and onbaseguid hold up to 60 characters each and are indexed as sapbiclog2 and
        /// sapbiclog3.
        /// </summary>
        private string _sapguid = Default.ONBASE_DEFAULT_STRING;
        private string _onbaseguid = Default.ONBASE_DEFAULT_STRING;
        private long _itemnum;
        /// <summary>
        /// entrydate is indexed as sapbiclog9, so date-range filters on this table can use that
        /// index. It starts at the shared default date.
        /// </summary>
        private DateTime _entrydate = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// action is stored as an integer with no index.
        /// </summary>
        private long _action;
        /// <summary>
        /// bicmessage is the only Varchar column in these tables and holds up to 2000 characters.
        /// Its column object is a VarcharColumn, not a CharColumn.
        /// </summary>
        private string _bicmessage = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// bicqueuenum has its own index, sapbiclog8, which is position 7 in the columns array.
        /// </summary>
        private long _bicqueuenum;

        #endregion

        #region Class constructor, nested classes and related

        /// <summary>
        /// Constructor for the class, it sets up the class's properties
        /// </summary>
        public sapbiclog() : base() { }

        /// <summary>
        /// This field is initialized when the class is first used. Columns reads it, so it must be
        /// set before any column object is built.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This class contains static, read only DatabaseColumn (or subclass) variables representing all of the columns in the table
        /// It enables you to reference columns in a strongly typed manner and makes it easy to use queries and sorts
        /// Example Usage: SearchHandle.AddFilter( new Filter( sapbiclog.Columns.SAPGUID, Filter.CompareType.Equal, sapGuid ) );
        /// </summary>		
        public static class Columns
        {
            // Create a field for each column in the table.  This will be used in queries and sorts.  
            public static readonly IntegerColumn SAPTRANSACTIONNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.SAPTRANSACTIONNUM, _tableDef );

            public static readonly CharColumn SAPGUID = DatabaseColumn.Create<CharColumn>( ColumnNames.SAPGUID, _tableDef );

            public static readonly CharColumn ONBASEGUID = DatabaseColumn.Create<CharColumn>( ColumnNames.ONBASEGUID, _tableDef );

            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMNUM, _tableDef );

            public static readonly DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>( ColumnNames.ENTRYDATE, _tableDef );

            public static readonly IntegerColumn ACTION = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ACTION, _tableDef );

            /// <summary>
            /// This column object must stay a VarcharColumn to agree with the DataType.Varchar
            /// definition below.
            /// </summary>
            public static readonly VarcharColumn BICMESSAGE = DatabaseColumn.Create<VarcharColumn>( ColumnNames.BICMESSAGE, _tableDef );

            public static readonly IntegerColumn BICQUEUENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.BICQUEUENUM, _tableDef );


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
            ACTION,
            BICMESSAGE,
            BICQUEUENUM
        } );
        }


        /// <summary>
        /// This class contains a set of const string variables representing the column names.
        /// It enables you to reference property names in a strongly typed manner and
        /// allows you to use methods like OrderBy that require a string representing the column name.
        /// Example Usage: myClass._Write( connection, transConnection, sapbiclog.ColumnNames.SAPGUID );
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
            /// A const string representing the name of the action column in this table
            /// </summary>
            public const string ACTION = "action";

            /// <summary>
            /// A const string representing the name of the bicmessage column in this table
            /// </summary>
            public const string BICMESSAGE = "bicmessage";

            /// <summary>
            /// A const string representing the name of the bicqueuenum column in this table
            /// </summary>
            public const string BICQUEUENUM = "bicqueuenum";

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
        /// Gets or sets the value in the saptransactionnum column of the sapbiclog table for this row.
        /// </summary>
        public long saptransactionnum
        {
            get { return _saptransactionnum; }
            // The literal is the column name and must match ColumnNames.SAPTRANSACTIONNUM.
            // Changing the value changes this row's primary key.
            set { setFieldIfDifferent( ref _saptransactionnum, value, "saptransactionnum" ); }
        }

        /// <summary>
        /// Gets or sets the value in the sapguid column of the sapbiclog table for this row.
        /// </summary>
        public string sapguid
        {
            get { return _sapguid; }
            set { setFieldIfDifferent( ref _sapguid, value, "sapguid" ); }
        }

        /// <summary>
        /// Gets or sets the value in the onbaseguid column of the sapbiclog table for this row.
        /// </summary>
        public string onbaseguid
        {
            get { return _onbaseguid; }
            set { setFieldIfDifferent( ref _onbaseguid, value, "onbaseguid" ); }
        }

        /// <summary>
        /// Gets or sets the value in the itemnum column of the sapbiclog table for this row.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
        }

        /// <summary>
        /// Gets or sets the value in the entrydate column of the sapbiclog table for this row.
        /// </summary>
        public DateTime entrydate
        {
            get { return _entrydate; }
            set { setFieldIfDifferent( ref _entrydate, value, "entrydate" ); }
        }

        /// <summary>
        /// Gets or sets the value in the action column of the sapbiclog table for this row.
        /// </summary>
        public long action
        {
            get { return _action; }
            set { setFieldIfDifferent( ref _action, value, "action" ); }
        }

        /// <summary>
        /// Gets or sets the value in the bicmessage column of the sapbiclog table for this row.
        /// </summary>
        public string bicmessage
        {
            get { return _bicmessage; }
            // Values longer than the 2000-character column limit are not cut down here.
            set { setFieldIfDifferent( ref _bicmessage, value, "bicmessage" ); }
        }

        /// <summary>
        /// Gets or sets the value in the bicqueuenum column of the sapbiclog table for this row.
        /// </summary>
        public long bicqueuenum
        {
            get { return _bicqueuenum; }
            set { setFieldIfDifferent( ref _bicqueuenum, value, "bicqueuenum" ); }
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
                // The name is cached from the class name, which must stay equal to the "sapbiclog"
                // string in the definition.
                if( _tableName == null ) { _tableName = typeof(sapbiclog).Name; } 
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
            // Every field in Columns.All needs a MapColumn line here. The bound fields are then
            // read and written by reference.
            builder.SetMapAction( ( objectMapper ) =>
            {
                objectMapper.MapColumn( ref this._saptransactionnum, Columns.SAPTRANSACTIONNUM );
                objectMapper.MapColumn( ref this._sapguid, Columns.SAPGUID );
                objectMapper.MapColumn( ref this._onbaseguid, Columns.ONBASEGUID );
                objectMapper.MapColumn( ref this._itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref this._entrydate, Columns.ENTRYDATE );
                objectMapper.MapColumn( ref this._action, Columns.ACTION );
                objectMapper.MapColumn( ref this._bicmessage, Columns.BICMESSAGE );
                objectMapper.MapColumn( ref this._bicqueuenum, Columns.BICQUEUENUM );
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
                // With false here, SetMaxnumKey is not used, and saptransactionnum has to be set
                // before saving.
                return false;
            }
        }
  #endregion

        #region Table Definition

    internal static TableDefinition initTableDef()
    {

         // The array is held in a local variable so the IndexDefinition entries can reuse the same
         // ColumnDefinition objects by position.
         ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("saptransactionnum", DataType.Integer)
                               {
                                 // saptransactionnum is the primary key and also carries the
                                 // unique index sapbiclog6. A second row with the same number is
                                 // rejected by that index as well as by the key.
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
                ,new ColumnDefinition("action", DataType.Integer)
                               {
                                 Property = "_action",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("bicmessage", DataType.Varchar, 2000)
                               {
                                 Property = "_bicmessage",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("bicqueuenum", DataType.Integer)
                               {
                                 Property = "_bicqueuenum",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
            };

         // Each index refers to a column by its position in the columns array, so the array order
         // is part of the index layout. Here 0 is saptransactionnum, 1 sapguid, 2 onbaseguid, 3
         // itemnum, 4 entrydate and 7 bicqueuenum. Adding a column anywhere except the end shifts
         // these positions.
         TableDefinition def = new TableDefinition("sapbiclog"
            , columns
        , new IndexDefinition[] //indexes
            {                    new IndexDefinition("sapbiclog2"
                    , new ColumnDefinition[] { columns[1] }, DbSpace.ONBASE
                    )
                ,new IndexDefinition("sapbiclog3"
                    , new ColumnDefinition[] { columns[2] }, DbSpace.ONBASE
                    )
                ,new IndexDefinition("sapbiclog6"
                    , new ColumnDefinition[] { columns[0] }, DbSpace.ONBASE
                    ) { IsUnique = ( true ) }
                ,new IndexDefinition("sapbiclog7"
                    , new ColumnDefinition[] { columns[3] }, DbSpace.ONBASE
                    )
                ,new IndexDefinition("sapbiclog8"
                    , new ColumnDefinition[] { columns[7] }, DbSpace.ONBASE
                    )
                ,new IndexDefinition("sapbiclog9"
                    , new ColumnDefinition[] { columns[4] }, DbSpace.ONBASE
                    )
                }
            , DbSpace.ONBASE
            , typeof( sapbiclog )
            , "dranerel"
        );


        return def;
    }

        #endregion

  }

  #endregion

}
