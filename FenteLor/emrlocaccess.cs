using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// emrlocaccess data object class. 
    /// </summary>
    [Serializable]
    public sealed class emrlocaccess : DataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FenteLor.emrlocaccess"/> class. 
        /// </summary>
        public emrlocaccess() : base()
        {
            
        }

        /// <summary>
        /// Table definition for the emrlocaccess object instance. 
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Gets the table definition for the object instance. 
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition"/> for the object instance. </returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The same static definition serves all instances.
            return _tableDef;
        }

        /// <summary>
        /// Collection of database column instances for the emrlocaccess class. 
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// emrsystem <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn EMRSYSTEM = DatabaseColumn.Create<IntegerColumn>("emrsystem", _tableDef);
            /// <summary>
            /// usernum <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// emruserid <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn EMRUSERID = DatabaseColumn.Create<CharColumn>("emruserid", _tableDef);
            /// <summary>
            /// registernum <see cref="Meldanix.Data.IntegerColumn"/> instance. 
            /// </summary>
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            /// <summary>
            /// emrlocid <see cref="Meldanix.Data.CharColumn"/> instance. 
            /// </summary>
            public static readonly CharColumn EMRLOCID = DatabaseColumn.Create<CharColumn>("emrlocid", _tableDef);

            /// <summary>
            /// All column instance. 
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMRSYSTEM, USERNUM, EMRUSERID, REGISTERNUM, EMRLOCID });
        }

        /// <summary>
        /// Collection of column names for the emrlocaccess class. 
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// emrsystem Column Name. 
            /// </summary>
            public const string EMRSYSTEM = "emrsystem";
            /// <summary>
            /// usernum Column Name. 
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// emruserid Column Name. 
            /// </summary>
            public const string EMRUSERID = "emruserid";
            /// <summary>
            /// registernum Column Name. 
            /// </summary>
            public const string REGISTERNUM = "registernum";
            /// <summary>
            /// emrlocid Column Name. 
            /// </summary>
            public const string EMRLOCID = "emrlocid";
        }

        /// <summary>
        /// No column is primary, so a row is identified only by its values, and the caller supplies
        /// all of them.
        /// </summary>
        private long _emrsystem;

        /// <summary>
        /// Gets or sets the emrsystem value. 
        /// </summary>
        public long emrsystem
        {
            get { return _emrsystem; }
            set
            {
                setFieldIfDifferent(ref _emrsystem, value, "emrsystem");
            }
        }

        private long _usernum;

        /// <summary>
        /// Gets or sets the usernum value. 
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// The user id defaults to the shared default string, not null. The column holds at most 50
        /// UTF-16 characters.
        /// </summary>
        private string _emruserid = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the emruserid value. 
        /// </summary>
        public string emruserid
        {
            get { return _emruserid; }
            set
            {
                setFieldIfDifferent(ref _emruserid, value, "emruserid");
            }
        }

        /// <summary>
        /// The register number defaults to 0 until set, and the second index looks rows up by it.
        /// </summary>
        private long _registernum;

        /// <summary>
        /// Gets or sets the registernum value. 
        /// </summary>
        public long registernum
        {
            get { return _registernum; }
            set
            {
                setFieldIfDifferent(ref _registernum, value, "registernum");
            }
        }

        /// <summary>
        /// The location id is capped at 30 characters. For example, a 31-character location id does
        /// not fit.
        /// </summary>
        private string _emrlocid = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets the emrlocid value. 
        /// </summary>
        public string emrlocid
        {
            get { return _emrlocid; }
            set
            {
                setFieldIfDifferent(ref _emrlocid, value, "emrlocid");
            }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the db table name associated with the object. 
        /// </summary>
        public static string TableName
        {
            get
            {
                // A race here stores the same class name twice, which is harmless. The class name
                // must stay equal to the "emrlocaccess" table string.
                if (_tableName == null)
                {
                    _tableName = typeof(emrlocaccess).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the table and column definitions associated with emrlocaccess class. 
        /// </summary>
        /// <param name="builder">The <see cref="Meldanix.Data.DatabaseColumnBuilder"/> instance to use. </param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by ref in the order of Columns.All. Any column added to the
            // definition needs a matching line here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _emrsystem, Columns.EMRSYSTEM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _emruserid, Columns.EMRUSERID);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _emrlocid, Columns.EMRLOCID);
            });
        }

        /// <summary>
        /// Sets any [Key] columns that need values obtained from the _MAXNUM table. 
        /// </summary>
        /// <param name="dataSourceName">The data source the table is in. </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        /// <summary>
        /// Gets a value indicating whether the object has non-standard <c>INSERT</c> key values. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // There is no generated key. SetMaxnumKey is empty and no column is identity.
            get { return false; }
        }

        /// <summary>
        /// Initializes the emrlocaccess table definition for static construction. 
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition"/> instance for the emrlocaccess table. </returns>
        internal static TableDefinition initTableDef()
        {
            // The array length must match the five definitions, because the indexes below pick
            // columns by position.
            ColumnDefinition[] cols = new ColumnDefinition[5];

            cols[0] = new ColumnDefinition("emrsystem", DataType.NumericInt)
            {
                Property = "_emrsystem"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[1] = new ColumnDefinition("usernum", DataType.NumericInt)
            {
                Property = "_usernum"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[2] = new ColumnDefinition("emruserid", DataType.Utf16String, 50)
            {
                Property = "_emruserid"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[3] = new ColumnDefinition("registernum", DataType.NumericInt)
            {
                Property = "_registernum"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };

            cols[4] = new ColumnDefinition("emrlocid", DataType.Utf16String, 30)
            {
                Property = "_emrlocid"
                ,IsPrimary = false
                ,IsIdentity = false
                ,MaxNumKey = 0
                };


            // Both indexes lead with emrsystem, so each serves queries that filter on system
            // first. Neither is unique, so duplicate grants are not blocked by the schema.
            IndexDefinition[] indexes = new IndexDefinition[2];
    
            // This index serves lookup by system and user number.
            indexes[0] = new IndexDefinition("emrlocaccess1", new [] {cols[0], cols[1]}, DbSpace.DranerelIndex);
    
            // cols[3] is registernum, so this index serves lookup by system and register.
            // Reordering the column array would change which column it covers.
            indexes[1] = new IndexDefinition("emrlocaccess2", new [] {cols[0], cols[3]}, DbSpace.DranerelIndex);
    
            // The table lives in the DranerelIndex space, the same as emrkeywordmap.
            return new TableDefinition("emrlocaccess", cols, indexes, DbSpace.DranerelIndex, typeof(emrlocaccess), "dranerel");
        }
    }
}
