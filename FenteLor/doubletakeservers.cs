/*
 * Maps one row of the doubletakeservers table to an object whose nine fields line up with nine
 * column definitions, and describes that table's schema for the Meldanix data layer. The first use
 * of the type runs initTableDef once to build a static TableDefinition. The nested Columns class
 * then binds typed column handles to that definition, and InitializeColumns registers a map action
 * that connects each backing field to its handle by reference. Property setters send every change
 * through the base-class helper setFieldIfDifferent. SetMaxnumKey fills the primary key from the
 * key generator only when the object does not have one yet.
 */
namespace FenteLor
{
    using System;
    using System.ComponentModel;
    using Meldanix.Data;
    using Meldanix.ADCU;
    
    /// <summary>
    /// Data definition for the DOUBLETAKESERVERS Table
    /// </summary>
    [Serializable()]
    public sealed class doubletakeservers : DataObject
    {
        // Table Definition
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Primary key. It stays 0 until a caller sets it or until SetMaxnumKey replaces the 0 with
        /// a generated value.
        /// </summary>
        private long _dtservernum;
        /// <summary>
        /// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
        /// object holds that value in each CHAR field until a caller assigns something else.
        /// </summary>
        private string _dtservermachinename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _dtserverport;
        private string _dtserveraccountname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _dtserverpassword = Common.Default.ONBASE_DEFAULT_STRING;
        private string _dtserveraccountdomain = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Numeric fields, unlike the string ones, start at the long default of 0.
        /// </summary>
        private long _flags;
        private string _licensecode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _passwordiv = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// TableName fills this on first read. It is static, so every instance shares one cached
        /// value.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition, so the schema is built once for the
        /// type rather than once per object.
        /// </summary>
        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides strongly-typed accessors for the ColumnDefinition (Field) objects in this DataObject class object definition.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is created from a name string and _tableDef, so the string must match
            /// the name given to the matching ColumnDefinition in initTableDef. Reading _tableDef
            /// here works because accessing it runs the outer class's static initializer first.
            /// initTableDef never touches Columns; if it did, these initializers would run while
            /// _tableDef is still null.
            /// </summary>
            public static readonly IntegerColumn DTSERVERNUM = DatabaseColumn.Create<IntegerColumn>("dtservernum", _tableDef);
            public static readonly CharColumn DTSERVERMACHINENAME = DatabaseColumn.Create<CharColumn>("dtservermachinename", _tableDef);
            public static readonly IntegerColumn DTSERVERPORT = DatabaseColumn.Create<IntegerColumn>("dtserverport", _tableDef);
            public static readonly CharColumn DTSERVERACCOUNTNAME = DatabaseColumn.Create<CharColumn>("dtserveraccountname", _tableDef);
            public static readonly CharColumn DTSERVERPASSWORD = DatabaseColumn.Create<CharColumn>("dtserverpassword", _tableDef);
            public static readonly CharColumn DTSERVERACCOUNTDOMAIN = DatabaseColumn.Create<CharColumn>("dtserveraccountdomain", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn LICENSECODE = DatabaseColumn.Create<CharColumn>("licensecode", _tableDef);
            public static readonly CharColumn PASSWORDIV = DatabaseColumn.Create<CharColumn>("passwordiv", _tableDef);
            /// <summary>
            /// All lists the nine handles in the same order as the column array in initTableDef. A
            /// column added there needs a handle here and an entry in this list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                DTSERVERNUM, DTSERVERMACHINENAME, DTSERVERPORT, DTSERVERACCOUNTNAME, DTSERVERPASSWORD, DTSERVERACCOUNTDOMAIN, FLAGS, LICENSECODE, PASSWORDIV
            });
        }

        /// <summary>
        /// Provides strongly-typed accessors for the Column Display Names (Captions) used in this DataObject class.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The same raw column names as compile-time constants, usable where a constant string
            /// is required. Renaming a column means changing this string, the Columns handle string
            /// and the initTableDef string together.
            /// </summary>
            public const string DTSERVERNUM = "dtservernum";
            public const string DTSERVERMACHINENAME = "dtservermachinename";
            public const string DTSERVERPORT = "dtserverport";
            public const string DTSERVERACCOUNTNAME = "dtserveraccountname";
            public const string DTSERVERPASSWORD = "dtserverpassword";
            public const string DTSERVERACCOUNTDOMAIN = "dtserveraccountdomain";
            public const string FLAGS = "flags";
            public const string LICENSECODE = "licensecode";
            public const string PASSWORDIV = "passwordiv";
        }

        /// <summary>
        /// The getter returns the backing field directly. The setter passes the field by reference,
        /// together with the property name, to the base-class helper, which performs the write.
        /// Code that assigns _dtservernum directly bypasses that helper.
        /// </summary>
        public long dtservernum
        { 
            get 
            { 
                return _dtservernum; 
            } 
            set 
            {
                setFieldIfDifferent(ref _dtservernum, value, nameof(dtservernum));
            }
        }

        public string dtservermachinename
        { 
            get 
            { 
                return _dtservermachinename; 
            } 
            set 
            {
                setFieldIfDifferent(ref _dtservermachinename, value, nameof(dtservermachinename));
            }
        }

        public long dtserverport
        { 
            get 
            { 
                return _dtserverport; 
            } 
            set 
            {
                setFieldIfDifferent(ref _dtserverport, value, nameof(dtserverport));
            }
        }

        public string dtserveraccountname
        { 
            get 
            { 
                return _dtserveraccountname; 
            } 
            set 
            {
                setFieldIfDifferent(ref _dtserveraccountname, value, nameof(dtserveraccountname));
            }
        }

        /// <summary>
        /// Stored and returned exactly as given. Nothing in this class transforms or checks the
        /// value.
        /// </summary>
        public string dtserverpassword
        { 
            get 
            { 
                return _dtserverpassword; 
            } 
            set 
            {
                setFieldIfDifferent(ref _dtserverpassword, value, nameof(dtserverpassword));
            }
        }

        public string dtserveraccountdomain
        { 
            get 
            { 
                return _dtserveraccountdomain; 
            } 
            set 
            {
                setFieldIfDifferent(ref _dtserveraccountdomain, value, nameof(dtserveraccountdomain));
            }
        }

        /// <summary>
        /// A plain long with no named bits anywhere in this class, so any meaning of individual
        /// bits is up to the callers.
        /// </summary>
        public long flags
        { 
            get 
            { 
                return _flags; 
            } 
            set 
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        public string licensecode
        { 
            get 
            { 
                return _licensecode; 
            } 
            set 
            {
                setFieldIfDifferent(ref _licensecode, value, nameof(licensecode));
            }
        }

        /// <summary>
        /// Held in its own CHAR column next to dtserverpassword. This class does not derive either
        /// value from the other.
        /// </summary>
        public string passwordiv
        { 
            get 
            { 
                return _passwordiv; 
            } 
            set 
            {
                setFieldIfDifferent(ref _passwordiv, value, nameof(passwordiv));
            }
        }

        /// <summary>
        /// Gets the constant name for the table represented by this data object.
        /// </summary>
        /// <returns>A constant containing the name of the table.</returns>
        public static string TableName
        {
            // Caches the CLR type name, "doubletakeservers", which equals the name passed to
            // TableDefinition in initTableDef. Renaming the class would change this value but not
            // the definition's name. Two threads racing past the null check just compute and store
            // the same string.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(doubletakeservers).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The delegate is handed to the builder, not run here. It closes over this instance, so
        /// each MapColumn call receives a reference to this object's own field, and the mapper can
        /// read or write that field for the matching column.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
                // One call per column. A field left out of this list is never connected to its
                // column by the map action.
                objectMapper.MapColumn(ref _dtservernum, Columns.DTSERVERNUM);
                objectMapper.MapColumn(ref _dtservermachinename, Columns.DTSERVERMACHINENAME);
                objectMapper.MapColumn(ref _dtserverport, Columns.DTSERVERPORT);
                objectMapper.MapColumn(ref _dtserveraccountname, Columns.DTSERVERACCOUNTNAME);
                objectMapper.MapColumn(ref _dtserverpassword, Columns.DTSERVERPASSWORD);
                objectMapper.MapColumn(ref _dtserveraccountdomain, Columns.DTSERVERACCOUNTDOMAIN);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _licensecode, Columns.LICENSECODE);
                objectMapper.MapColumn(ref _passwordiv, Columns.PASSWORDIV);
			});
        }

		/// <summary>
		/// Generates the next key value for a database specified by the data source name.
		/// </summary>
		/// <param name="dataSourceName">Database name to generate next key for.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A value of 0 means no key yet, so a preset key is kept. Example: a new object with
			// dtservernum 0 gets a generated value, say 12; a second call sees 12 and generates
			// nothing.
			if ( this.dtservernum == 0 )
			{
				// The result is assigned through the property, so the new key goes through
				// setFieldIfDifferent like any other change.
				this.dtservernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DoubleTakeServersNum);
			}
        }

		/// <summary>
		/// Returns a value that indicates whether this object uses non-standard key generation
		/// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // A constant for every instance. For this table the key comes from the SetMaxnumKey
            // override above.
            get { return false; }
        }

        /// <summary>
        /// Initializes the DBSchema Table Definition for DoubleTakeServers
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            // Order in this array matters because the index below selects its column by position
            // (col[0]). Each Property string names a private backing field and is not checked by
            // the compiler, so renaming a field means editing that string too.
            ColumnDefinition[] col = new ColumnDefinition[] 
            {
                new ColumnDefinition("dtservernum", DataType.INTEGER)
                {
                    // dtservernum is the only column marked IsPrimary and the only one with a
                    // nonzero MaxNumKey. IsIdentity is false on every column, and the key value is
                    // filled in by SetMaxnumKey in this class.
                    Property = "_dtservernum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 896
                },
                new ColumnDefinition("dtservermachinename", DataType.CHAR, 80)
                {
                    Property = "_dtservermachinename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dtserverport", DataType.INTEGER)
                {
                    Property = "_dtserverport",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dtserveraccountname", DataType.CHAR, 60)
                {
                    Property = "_dtserveraccountname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dtserverpassword", DataType.CHAR, 60)
                {
                    Property = "_dtserverpassword",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("dtserveraccountdomain", DataType.CHAR, 60)
                {
                    Property = "_dtserveraccountdomain",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.INTEGER)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("licensecode", DataType.CHAR, 255)
                {
                    Property = "_licensecode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("passwordiv", DataType.CHAR, 24)
                {
                    Property = "_passwordiv",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The single index doubletakeservers1 covers col[0], which is the dtservernum column.
            // Inserting a column ahead of it in the array would move the index onto that other
            // column without any error.
            IndexDefinition[] indexDef = new IndexDefinition[]
            {
                new IndexDefinition("doubletakeservers1", new ColumnDefinition[] {col[0]}, DbSpace.Index)
                {
                    // The index is marked unique on the dtservernum column alone.
                    IsUnique = true,
                }
            };

            // The table name string matches the ColumnNames style and the class name. typeof ties
            // the definition back to this class, DbSpace.Index is given for the table as well as
            // for its index, and the empty initializer sets nothing more.
            return new TableDefinition("doubletakeservers", col, indexDef, DbSpace.Index, typeof(doubletakeservers), "dranerel")
            {
            };
        }


    }
    
}
