/*
 * Maps rows of the queryproperty table onto a data object with eight fields, of which
 * querypropertynum is the only primary key column. Before a save, SetMaxnumKey fills that key from
 * the key generator for the given data source when the object still holds zero. Callers can
 * therefore leave the key unset on new rows, but must set it themselves to update an existing one.
 * The rest follows the same pattern as the other tables: initTableDef builds a static definition,
 * Columns handles are created from it, setters go through the base helper, and InitializeColumns
 * binds the fields.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Types;



namespace FenteLor {
    /// <summary>
    /// Table queryproperty
    /// </summary>
    [Serializable]
    public sealed class queryproperty : DataObject
    {
        /// <summary>
        /// Static table definition, do not modify.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static class Columns
        {
            /// <summary>
            /// Creating these handles reads _tableDef, which forces the outer type's static
            /// definition to be built first.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn QUERYPROPERTYNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("querypropertynum", _tableDef);
            public static readonly Meldanix.Data.CharColumn DISPLAYNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("displayname", _tableDef);
            public static readonly Meldanix.Data.CharColumn QPTABLENAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("qptablename", _tableDef);
            public static readonly Meldanix.Data.CharColumn QPCOLUMNNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("qpcolumnname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn COLUMNWIDTH = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("columnwidth", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTEXTTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("contexttype", _tableDef);

            /// <summary>
            /// Must stay below the eight handles it lists, because static initializers run in
            /// textual order and it would otherwise capture nulls.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                QUERYPROPERTYNUM,
                DISPLAYNAME,
                QPTABLENAME,
                QPCOLUMNNAME,
                COLUMNWIDTH,
                KEYTYPENUM,
                FLAGS,
                CONTEXTTYPE
            });
        }

        /// <summary>
        /// Not checked against Columns or initTableDef by the compiler, so these names must be kept
        /// equal to them by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string QUERYPROPERTYNUM = "querypropertynum";
            public const string DISPLAYNAME = "displayname";
            public const string QPTABLENAME = "qptablename";
            public const string QPCOLUMNNAME = "qpcolumnname";
            public const string COLUMNWIDTH = "columnwidth";
            public const string KEYTYPENUM = "keytypenum";
            public const string FLAGS = "flags";
            public const string CONTEXTTYPE = "contexttype";
        }
        #region fields
        /// <summary>
        /// The zero default is what SetMaxnumKey treats as no key assigned yet.
        /// </summary>
        private long _querypropertynum;
        private string _displayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _qptablename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _qpcolumnname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _columnwidth;
        private long _keytypenum;
        private long _flags;
        private long _contexttype;
        #endregion

        /// <summary>
        /// A key is requested only when the current value is zero, so an object that already has a
        /// key, such as a loaded row with key 42, keeps it unchanged. Assigning through the
        /// property rather than the field sends the new key through setFieldIfDifferent like any
        /// other write.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
            if (this.querypropertynum == 0)
            {
               // Requests a key from KeyGenerator for the LegacyKeys.QueryProperty slot within the
               // named data source.
               querypropertynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.QueryProperty);
            }
        }


        /// <summary>
        /// Returns false, so the key for new rows comes from SetMaxnumKey rather than any other
        /// scheme.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
           get { return false;}
        }

        #region Structural settings
        /// <summary>
        /// Get the static table definition object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Initializes the TableDefinition object.
        /// </summary>
        /// <remarks>
        /// Do not modify this generated list without the express consent from the schema team.
        /// </remarks>
        internal static TableDefinition initTableDef()
        {
            // The first entry is the only one marked primary and the only one with a nonzero
            // MaxNumKey. The Char widths differ by column: displayname is 255, while qptablename
            // and qpcolumnname are each 45. Each Property string must match its backing field's
            // name.
            var  columnList = new ColumnDefinition[]
            {
                new ColumnDefinition("querypropertynum",DataType.Integer) { Property = "_querypropertynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 101 },
                new ColumnDefinition("displayname",DataType.Char, 255) { Property = "_displayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("qptablename",DataType.Char, 45) { Property = "_qptablename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("qpcolumnname",DataType.Char, 45) { Property = "_qpcolumnname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("columnwidth",DataType.Integer) { Property = "_columnwidth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypenum",DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags",DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("contexttype",DataType.Integer) { Property = "_contexttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // Left empty because no separate index is defined for this table.
            var indexList = new IndexDefinition[]
            {
                //no unique indexes defined.
            };

            // The table name here equals the class name returned by TableName.
            return new TableDefinition("queryproperty", columnList, indexList, Meldanix.Data.DbSpace.Document, typeof(queryproperty), "dranerel" );
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the value for querypropertynum.
        /// </summary>
        public long querypropertynum
        {
            get {
                return _querypropertynum;
            }
            set {
                // Writes go through the base helper by reference, including the key that
                // SetMaxnumKey assigns.
                setFieldIfDifferent(ref _querypropertynum, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for displayname.
        /// </summary>
        public string displayname
        {
            get {
                return _displayname;
            }
            set {
                setFieldIfDifferent(ref _displayname, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for qptablename.
        /// </summary>
        public string qptablename
        {
            get {
                return _qptablename;
            }
            set {
                setFieldIfDifferent(ref _qptablename, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for qpcolumnname.
        /// </summary>
        public string qpcolumnname
        {
            get {
                return _qpcolumnname;
            }
            set {
                setFieldIfDifferent(ref _qpcolumnname, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for columnwidth.
        /// </summary>
        public long columnwidth
        {
            get {
                return _columnwidth;
            }
            set {
                setFieldIfDifferent(ref _columnwidth, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for keytypenum.
        /// </summary>
        public long keytypenum
        {
            get {
                return _keytypenum;
            }
            set {
                setFieldIfDifferent(ref _keytypenum, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for flags.
        /// </summary>
        public long flags
        {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for contexttype.
        /// </summary>
        public long contexttype
        {
            get {
                return _contexttype;
            }
            set {
                setFieldIfDifferent(ref _contexttype, value);
            }
        }
        /// <summary>
        /// Returns the name of the database table used to store this DataObject.
        /// </summary>
        public static new string TableName
        {
            get
            {
                // Filled once without a lock; racing first reads all store the string
                // queryproperty.
                if (_tableName == null)
                {
                    _tableName = typeof(queryproperty).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The callback runs when the base class chooses, binding each field by reference to
            // its column handle.
            builder.SetMapAction( objectMapper =>
            {
                // Mapping the key field means a key loaded from a row is nonzero, so SetMaxnumKey
                // will leave it alone.
                objectMapper.MapColumn( ref _querypropertynum, Columns.QUERYPROPERTYNUM );
                objectMapper.MapColumn( ref _displayname, Columns.DISPLAYNAME );
                objectMapper.MapColumn( ref _qptablename, Columns.QPTABLENAME );
                objectMapper.MapColumn( ref _qpcolumnname, Columns.QPCOLUMNNAME );
                objectMapper.MapColumn( ref _columnwidth, Columns.COLUMNWIDTH );
                objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                objectMapper.MapColumn( ref _contexttype, Columns.CONTEXTTYPE );
            } );
        }
        #endregion
    }
}
