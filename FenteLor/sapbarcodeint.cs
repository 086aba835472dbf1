#pragma warning disable 1591 // Disables the warning for missing XML code comments so developers don't have to add anything

using Meldanix.Data;
using FenteLor.Common;

using System;

namespace FenteLor
{
    #region Data Object Class

    /// <summary>
    /// Class representing a row in the sapbarcodeint table
    /// </summary>
    [Serializable()]
    public sealed class sapbarcodeint : DataObject
    {

        #region Column Public Fields

        // All fields represent column names in the table
        private string _sapdocument_type = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// object_key holds up to 70 characters, while sapobject_type holds only 10 and
        /// sapdocument_type only 30.
        /// </summary>
        private string _object_key = Default.ONBASE_DEFAULT_STRING;
        private string _sapobject_type = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// barcode is the primary key and is limited to 40 characters by the definition below. Two
        /// entries with the same barcode address the same row.
        /// </summary>
        private string _barcode = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The integer columns are held as long. A value must still fit whatever size the database
        /// gives the Integer type.
        /// </summary>
        private long _processoptions;
        private long _itemtypenum;
        /// <summary>
        /// errordesc is capped at 255 characters by the column definition.
        /// </summary>
        private string _errordesc = Default.ONBASE_DEFAULT_STRING;
        private long _notified;

        #endregion

        #region Class constructor, nested classes and related

        /// <summary>
        /// Constructor for the class, it sets up the class's properties
        /// </summary>
        public sapbarcodeint() : base() { }

        /// <summary>
        /// This field is initialized when the class is first used. Columns reads it when it builds
        /// each column, so any column object depends on this definition existing first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This class contains static, read only DatabaseColumn (or subclass) variables representing all of the columns in the table
        /// It enables you to reference columns in a strongly typed manner and makes it easy to use queries and sorts
        /// Example Usage: SearchHandle.AddFilter( new Filter( sapbarcodeint.Columns.BARCODE, Filter.CompareType.Equal, barcode ) );
        /// </summary>		
        public static class Columns
        {
            // Create a field for each column in the table.  This will be used in queries and sorts.  
            public static readonly CharColumn SAPDOCUMENT_TYPE = DatabaseColumn.Create<CharColumn>( ColumnNames.SAPDOCUMENT_TYPE, _tableDef );

            /// <summary>
            /// Each Create call takes its name from ColumnNames, so the constant strings are the
            /// single place where column names are spelled for queries.
            /// </summary>
            public static readonly CharColumn OBJECT_KEY = DatabaseColumn.Create<CharColumn>( ColumnNames.OBJECT_KEY, _tableDef );

            public static readonly CharColumn SAPOBJECT_TYPE = DatabaseColumn.Create<CharColumn>( ColumnNames.SAPOBJECT_TYPE, _tableDef );

            public static readonly CharColumn BARCODE = DatabaseColumn.Create<CharColumn>( ColumnNames.BARCODE, _tableDef );

            public static readonly IntegerColumn PROCESSOPTIONS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.PROCESSOPTIONS, _tableDef );

            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );

            public static readonly CharColumn ERRORDESC = DatabaseColumn.Create<CharColumn>( ColumnNames.ERRORDESC, _tableDef );

            public static readonly IntegerColumn NOTIFIED = DatabaseColumn.Create<IntegerColumn>( ColumnNames.NOTIFIED, _tableDef );


            /// <summary>
            /// This static, read only field contains all columns in the table.  This can be used when generating SQL queries
            /// where you need a list of all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
            SAPDOCUMENT_TYPE,
            OBJECT_KEY,
            SAPOBJECT_TYPE,
            BARCODE,
            PROCESSOPTIONS,
            ITEMTYPENUM,
            ERRORDESC,
            NOTIFIED
        } );
        }


        /// <summary>
        /// This class contains a set of const string variables representing the column names.
        /// It enables you to reference property names in a strongly typed manner and
        /// allows you to use methods like OrderBy that require a string representing the column name.
        /// Example Usage: myClass._Write( connection, transConnection, sapbarcodeint.ColumnNames.NOTIFIED );
        /// </summary>		
        public static class ColumnNames
        {

            /// <summary>
            /// A const string representing the name of the sapdocument_type column in this table
            /// </summary>
            public const string SAPDOCUMENT_TYPE = "sapdocument_type";

            /// <summary>
            /// A const string representing the name of the object_key column in this table
            /// </summary>
            public const string OBJECT_KEY = "object_key";

            /// <summary>
            /// A const string representing the name of the sapobject_type column in this table
            /// </summary>
            public const string SAPOBJECT_TYPE = "sapobject_type";

            /// <summary>
            /// A const string representing the name of the barcode column in this table
            /// </summary>
            public const string BARCODE = "barcode";

            /// <summary>
            /// A const string representing the name of the processoptions column in this table
            /// </summary>
            public const string PROCESSOPTIONS = "processoptions";

            /// <summary>
            /// A const string representing the name of the itemtypenum column in this table
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";

            /// <summary>
            /// A const string representing the name of the errordesc column in this table
            /// </summary>
            public const string ERRORDESC = "errordesc";

            /// <summary>
            /// A const string representing the name of the notified column in this table
            /// </summary>
            public const string NOTIFIED = "notified";

        }

        /// <summary>
        /// Gets the table definition object that contains information about the table this class maps to.
        /// </summary>
        /// <returns>The TableDefinition object for this class.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // This returns the shared static definition, so every instance of the class describes
            // the same table.
            return _tableDef;
        }

        #endregion

        #region Public Properties and Database Mapping

        /// <summary>
        /// Gets or sets the value in the sapdocument_type column of the sapbarcodeint table for this row.
        /// </summary>
        public string sapdocument_type
        {
            get { return _sapdocument_type; }
            // The literal passed here is the column name and must stay equal to
            // ColumnNames.SAPDOCUMENT_TYPE. The same rule holds for every setter below.
            set { setFieldIfDifferent( ref _sapdocument_type, value, "sapdocument_type" ); }
        }

        /// <summary>
        /// Gets or sets the value in the object_key column of the sapbarcodeint table for this row.
        /// </summary>
        public string object_key
        {
            get { return _object_key; }
            set { setFieldIfDifferent( ref _object_key, value, "object_key" ); }
        }

        /// <summary>
        /// Gets or sets the value in the sapobject_type column of the sapbarcodeint table for this row.
        /// </summary>
        public string sapobject_type
        {
            get { return _sapobject_type; }
            set { setFieldIfDifferent( ref _sapobject_type, value, "sapobject_type" ); }
        }

        /// <summary>
        /// Gets or sets the value in the barcode column of the sapbarcodeint table for this row.
        /// </summary>
        public string barcode
        {
            get { return _barcode; }
            // Changing barcode changes the primary key value of this object.
            set { setFieldIfDifferent( ref _barcode, value, "barcode" ); }
        }

        /// <summary>
        /// Gets or sets the value in the processoptions column of the sapbarcodeint table for this row.
        /// </summary>
        public long processoptions
        {
            get { return _processoptions; }
            set { setFieldIfDifferent( ref _processoptions, value, "processoptions" ); }
        }

        /// <summary>
        /// Gets or sets the value in the itemtypenum column of the sapbarcodeint table for this row.
        /// </summary>
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
        }

        /// <summary>
        /// Gets or sets the value in the errordesc column of the sapbarcodeint table for this row.
        /// </summary>
        public string errordesc
        {
            get { return _errordesc; }
            set { setFieldIfDifferent( ref _errordesc, value, "errordesc" ); }
        }

        /// <summary>
        /// Gets or sets the value in the notified column of the sapbarcodeint table for this row.
        /// </summary>
        public long notified
        {
            get { return _notified; }
            set { setFieldIfDifferent( ref _notified, value, "notified" ); }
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
                // The name is computed once from the type name and cached. It therefore follows
                // the class name, not the string given to TableDefinition.
                if( _tableName == null ) { _tableName = typeof(sapbarcodeint).Name; } 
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
            // The map action binds each private field by reference to its column. Every column in
            // Columns.All needs a line here, or that field is never filled or saved.
            builder.SetMapAction( ( objectMapper ) =>
            {
                objectMapper.MapColumn( ref this._sapdocument_type, Columns.SAPDOCUMENT_TYPE );
                objectMapper.MapColumn( ref this._object_key, Columns.OBJECT_KEY );
                objectMapper.MapColumn( ref this._sapobject_type, Columns.SAPOBJECT_TYPE );
                objectMapper.MapColumn( ref this._barcode, Columns.BARCODE );
                objectMapper.MapColumn( ref this._processoptions, Columns.PROCESSOPTIONS );
                objectMapper.MapColumn( ref this._itemtypenum, Columns.ITEMTYPENUM );
                objectMapper.MapColumn( ref this._errordesc, Columns.ERRORDESC );
                objectMapper.MapColumn( ref this._notified, Columns.NOTIFIED );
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
                // Returning false means SetMaxnumKey is never the route for key values. All
                // columns have MaxNumKey 0 and IsIdentity false, so barcode has to be set before
                // the row is saved.
                return false;
            }
        }
  #endregion

        #region Table Definition

    /// <summary>
    /// The column order in this array is the order the data layer sees. This table has no secondary
    /// indexes, so barcode, the only primary column, is the single key used to find a row.
    /// </summary>
    internal static TableDefinition initTableDef()
    {

         // The table name string must equal the class name. TableName is built from
         // typeof(sapbarcodeint).Name, so renaming either one alone makes the two disagree. This
         // is the only one of these tables placed in DbSpace.Default rather than DbSpace.ONBASE.
         TableDefinition def = new TableDefinition("sapbarcodeint"
            , new ColumnDefinition[]
            {
                new ColumnDefinition("sapdocument_type", DataType.Char, 30)
                               {
                                 // Each Property string names the backing field for its column,
                                 // spelled exactly. Renaming a private field without changing the
                                 // matching string here breaks the link between the definition and
                                 // the field.
                                 Property = "_sapdocument_type",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("object_key", DataType.Char, 70)
                               {
                                 Property = "_object_key",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("sapobject_type", DataType.Char, 10)
                               {
                                 Property = "_sapobject_type",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("barcode", DataType.Char, 40)
                               {
                                 Property = "_barcode",
                                 IsPrimary = true, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("processoptions", DataType.Integer)
                               {
                                 Property = "_processoptions",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("itemtypenum", DataType.Integer)
                               {
                                 Property = "_itemtypenum",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("errordesc", DataType.Char, 255)
                               {
                                 Property = "_errordesc",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
                ,new ColumnDefinition("notified", DataType.Integer)
                               {
                                 Property = "_notified",
                                 IsPrimary = false, 
                                 IsIdentity = false,
                                 MaxNumKey = 0
                               }
            }
        , new IndexDefinition[] //indexes
        { 
        }
            , DbSpace.Default
            , typeof( sapbarcodeint )
            , "dranerel"
        );


        return def;
    }

        #endregion

  }

  #endregion

}
