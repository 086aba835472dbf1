/*
 * Maps rows of the wfform table onto a serializable DataObject. The table has seven columns and is
 * keyed by formnum alone. It follows the same layout as wfgendocxfieldconfig: a static
 * TableDefinition built once by initTableDef, typed Columns built from it, const ColumnNames, and
 * a map action that binds private fields to columns by reference. Unlike that table, formnum
 * carries a nonzero MaxNumKey. SetMaxnumKey fills formnum from KeyGenerator.GenerateLegacyKey with
 * LegacyKeys.FormNum whenever it is still 0.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Only instance fields travel with serialization; the static _tableDef and _tableName do not.
    /// </summary>
    [Serializable()]
    public sealed class wfform : DataObject
    {

        #region Table Definition

        /// <summary>
        /// DataObject override to get Table Definition for this data object
        /// </summary>
        /// <returns>table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same definition, built once by the static initializer.
            return _tableDef;
        }


        /// <summary>
        /// Columns reads this field when its static fields are created, so initTableDef must not
        /// use Columns, or that read would see null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion Table Definitions

        #region Fields

        #region Formnum

        public long formnum
        {
            get
            {
                return _formnum;
            }
            set
            {
                // A nonzero formnum set before SetMaxnumKey runs is kept as given, because
                // SetMaxnumKey only generates a key when formnum is 0.
                setFieldIfDifferent( ref _formnum, value, "formnum");
            }
        }

        #endregion Formnum

        #region Formname

        public string formname
        {
            get
            {
                return _formname;
            }
            set
            {
                // Declared as Char 80, shorter than the Char 250 used for pathtofile.
                setFieldIfDifferent( ref _formname, value, "formname");
            }
        }

        #endregion Formname

        #region Itemnum

        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                // itemnum is a plain Integer column held as long and starts at 0.
                setFieldIfDifferent( ref _itemnum, value, "itemnum");
            }
        }

        #endregion Itemnum

        #region Pathtofile

        public string pathtofile
        {
            get
            {
                return _pathtofile;
            }
            set
            {
                // Declared as Char 250 and starts at Common.Default.ONBASE_DEFAULT_STRING in a new
                // object.
                setFieldIfDifferent( ref _pathtofile, value, "pathtofile");
            }
        }

        #endregion Pathtofile

        #region Flags

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                // Held as one long; no bit meanings are defined in this class.
                setFieldIfDifferent( ref _flags, value, "flags");
            }
        }

        #endregion Flags

        #region Scope

        public long scope
        {
            get
            {
                return _scope;
            }
            set
            {
                // scope and configversion are plain Integer columns that start at 0; this class
                // gives them no rules.
                setFieldIfDifferent( ref _scope, value, "scope");
            }
        }

        #endregion Scope

        #region Configversion

        public long configversion
        {
            get
            {
                return _configversion;
            }
            set
            {
                setFieldIfDifferent( ref _configversion, value, "configversion");
            }
        }

        #endregion Configversion


        #endregion Fields

        #region Default Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public wfform()
            : base()
        {

        }

        #endregion Default Constructor

        #region Source Data Table

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The first read caches typeof(wfform).Name, which is "wfform", matching the table
                // name passed in initTableDef.
                if ( _tableName == null )
                {
                    _tableName = typeof( wfform ).Name;
                }

                return _tableName;
            }
        }

        #endregion Source Data Table

        #region Columns

        /// <summary>
        /// Typed columns created by name against _tableDef. All must hold every column in
        /// definition order for a new column to be included.
        /// </summary>
        public static class Columns
        {
            /// <summary>   
            /// formnum
            /// </summary>
            public readonly static IntegerColumn FORMNUM = DatabaseColumn.Create<IntegerColumn>( "formnum", _tableDef );
            /// <summary>   
            /// formname
            /// </summary>
            public readonly static CharColumn FORMNAME = DatabaseColumn.Create<CharColumn>( "formname", _tableDef );
            /// <summary>   
            /// itemnum
            /// </summary>
            public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
            /// <summary>   
            /// pathtofile
            /// </summary>
            public readonly static CharColumn PATHTOFILE = DatabaseColumn.Create<CharColumn>( "pathtofile", _tableDef );
            /// <summary>   
            /// flags
            /// </summary>
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            /// <summary>   
            /// scope
            /// </summary>
            public readonly static IntegerColumn SCOPE = DatabaseColumn.Create<IntegerColumn>( "scope", _tableDef );
            /// <summary>   
            /// configversion
            /// </summary>
            public readonly static IntegerColumn CONFIGVERSION = DatabaseColumn.Create<IntegerColumn>( "configversion", _tableDef );

            /// <summary>
            /// Gets all the columns in the table
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FORMNUM,FORMNAME,ITEMNUM,PATHTOFILE,FLAGS,SCOPE,CONFIGVERSION }
             );
        }

        /// <summary>
        /// Const strings that mirror Columns without forcing _tableDef to be built.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>   
            /// formnum
            /// </summary>
            public const string FORMNUM = "formnum";
            /// <summary>   
            /// formname
            /// </summary>
            public const string FORMNAME = "formname";
            /// <summary>   
            /// itemnum
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>   
            /// pathtofile
            /// </summary>
            public const string PATHTOFILE = "pathtofile";
            /// <summary>   
            /// flags
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>   
            /// scope
            /// </summary>
            public const string SCOPE = "scope";
            /// <summary>   
            /// configversion
            /// </summary>
            public const string CONFIGVERSION = "configversion";
        }

        #endregion


        #region ORMapper

        /// <summary>
        /// Maps objects to columns
        /// </summary>
        /// <param name="builder">The table builder</param>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The lambda is handed to the builder rather than run here; each field is bound by
            // reference, with long matched to IntegerColumn and string to CharColumn.
            builder.SetMapAction( ( objectMapper ) =>
            {
                objectMapper.MapColumn( ref _formnum, Columns.FORMNUM );
                objectMapper.MapColumn( ref _formname, Columns.FORMNAME );
                objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                objectMapper.MapColumn( ref _pathtofile, Columns.PATHTOFILE );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                objectMapper.MapColumn( ref _scope, Columns.SCOPE );
                objectMapper.MapColumn( ref _configversion, Columns.CONFIGVERSION );
            } );
        }
        #endregion ORMapper

        #region OBDB Specific Overrides
        #region SetMaxnumKey
        /// <summary>
        /// Sets the next key when the AddNewRow method is called automatically and 
        /// a primary key is detected.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        public override void SetMaxnumKey( string dataSourceName )
        {

            // 0 is the value a new wfform holds for formnum. For example, new wfform() followed by
            // SetMaxnumKey(name) gets a generated key, while an object whose formnum was already
            // set to 12 keeps 12.
            if ( this.formnum == 0 )
            {
                // The generated key is assigned through the property, so it passes through
                // setFieldIfDifferent like any other change.
                this.formnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.FormNum );
            }
        }
        #endregion

        #region UseNonStandardKeyGeneration
        /// <summary>
        /// Identifies whether or not this table uses a form of Non
        /// Standard key generation such as `KeyGenerator_Key_Generate_Ex`,
        /// `SP_KeyGenerator_Key_GenWithoutCheck_Multiple`, or
        /// some other key generator function.
        /// 
        /// If true, the DataObject will throw an exception to prevent
        /// the table from being updated in the production schema.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returning false keeps the guard described above off; formnum comes from the
                // legacy generator in SetMaxnumKey instead.
                return false;
            }

        }
        #endregion
        #endregion

        #region private fields

        /// <summary>
        /// Starts at 0, which is exactly the value SetMaxnumKey tests before it generates a key.
        /// </summary>
        private long _formnum; 
        private string _formname = Common.Default.ONBASE_DEFAULT_STRING; 
        private long _itemnum; 
        private string _pathtofile = Common.Default.ONBASE_DEFAULT_STRING; 
        private long _flags; 
        private long _scope; 
        private long _configversion; 

        #endregion

        #region TableDefinition

        /// <summary>
        /// Initializes a new instance of <see cref="TableDefinition"/>
        /// for the <see cref="wfform"/> table.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // formnum is the only column with a nonzero MaxNumKey, and it is also the one column
            // SetMaxnumKey fills; all other columns keep 0. Property uses nameof, so renaming a
            // backing field keeps the link correct at compile time.
            var columnDefinitions = new ColumnDefinition[] {
                //Primary Keys
                new ColumnDefinition( "formnum", DataType.Integer ) 
                    { Property = nameof(_formnum), IsPrimary = true, IsIdentity = false, MaxNumKey = 69 },

                //Columns
                new ColumnDefinition( "formname", DataType.Char, 80 ) 
                    { Property = nameof(_formname), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "itemnum", DataType.Integer ) 
                    { Property = nameof(_itemnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "pathtofile", DataType.Char, 250 ) 
                    { Property = nameof(_pathtofile), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "flags", DataType.Integer ) 
                    { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "scope", DataType.Integer ) 
                    { Property = nameof(_scope), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "configversion", DataType.Integer ) 
                    { Property = nameof(_configversion), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }

            };

            // wfform1 covers only columnDefinitions[0], chosen by position, so moving the formnum
            // definition would move the index onto another column. Unlike wfgendocxfieldconfig1,
            // no IsUnique value is set here.
            var indexDefinitions = new IndexDefinition[] {
                //Indexes
                new IndexDefinition( "wfform1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Index )
            };

            // "dranerel" is passed as the owning schema of the table.
            return new TableDefinition( "wfform", 
                                        columnDefinitions, 
                                        indexDefinitions, 
                                        DbSpace.Table, 
                                        typeof( wfform ), 
                                        "dranerel" );
        }

        #endregion TableDefinition

    }
}
