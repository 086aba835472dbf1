/*
 * Maps rows of the rcmconfigsettings table onto a data object with six fields: four strings and
 * two integer columns held as long. initTableDef builds the static table definition once, and the
 * nested Columns class builds its typed column handles from that same definition, so both describe
 * the same names. Property setters write through the base class helper. InitializeColumns hands
 * the base class a callback that binds each backing field to its column. No column is marked
 * primary and no index is defined, so key generation does nothing here.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Types;



namespace FenteLor {
    /// <summary>
    /// Table rcmconfigsettings
    /// </summary>
    [Serializable]
    public sealed class rcmconfigsettings : DataObject
    {
        /// <summary>
        /// Static table definition, do not modify.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Cached table name, null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Typed column handles for building queries. The first access to any of them runs this
        /// class's static initializer, which reads _tableDef and so forces the outer type's
        /// definition to exist first.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.CharColumn RCMUSERNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmusername", _tableDef);
            public static readonly Meldanix.Data.CharColumn RCMPASSWORD = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmpassword", _tableDef);
            public static readonly Meldanix.Data.CharColumn RCMDATASOURCE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmdatasource", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RCMGROUPNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmgroupnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("encryptiontype", _tableDef);
            public static readonly Meldanix.Data.CharColumn GCSPREFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("gcsprefix", _tableDef);

            /// <summary>
            /// Static initializers run in textual order, so All must stay below the six fields it
            /// lists; placed above them it would capture nulls.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RCMUSERNAME,
                RCMPASSWORD,
                RCMDATASOURCE,
                RCMGROUPNUM,
                ENCRYPTIONTYPE,
                GCSPREFIX
            });
        }

        /// <summary>
        /// Plain string constants for the same columns. Nothing links them to Columns or
        /// initTableDef at compile time, so each must be kept identical to those names by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMUSERNAME = "rcmusername";
            public const string RCMPASSWORD = "rcmpassword";
            public const string RCMDATASOURCE = "rcmdatasource";
            public const string RCMGROUPNUM = "rcmgroupnum";
            public const string ENCRYPTIONTYPE = "encryptiontype";
            public const string GCSPREFIX = "gcsprefix";
        }
        #region fields
        /// <summary>
        /// The string fields start from the shared default string rather than null, while the two
        /// long fields start at zero.
        /// </summary>
        private string _rcmusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmdatasource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmgroupnum;
        private long _encryptiontype;
        private string _gcsprefix = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        /// <summary>
        /// Left empty because no column of this table is primary or carries a key counter, so there
        /// is no key to assign before a save.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {}


        /// <summary>
        /// Standard key generation is reported, which matches the empty SetMaxnumKey above.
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
            // Each entry gives the column name, its type and, for Char columns, a width; for
            // example gcsprefix is declared Char of width 3 and rcmpassword Char of width 255. The
            // Property string names the backing field that holds the value, so renaming a field
            // means updating this string as well.
            var  columnList = new ColumnDefinition[]
            {
                new ColumnDefinition("rcmusername",DataType.Char, 50) { Property = "_rcmusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("rcmpassword",DataType.Char, 255) { Property = "_rcmpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("rcmdatasource",DataType.Char, 50) { Property = "_rcmdatasource", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("rcmgroupnum",DataType.Integer) { Property = "_rcmgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("encryptiontype",DataType.Integer) { Property = "_encryptiontype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("gcsprefix",DataType.Char, 3) { Property = "_gcsprefix", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // Left empty because the table defines no index.
            var indexList = new IndexDefinition[]
            {
                //no unique indexes defined.
            };

            // The name passed here must agree with TableName, which comes from the class name;
            // both read rcmconfigsettings, so renaming the class would split them apart.
            return new TableDefinition("rcmconfigsettings", columnList, indexList, Meldanix.Data.DbSpace.Document, typeof(rcmconfigsettings), "dranerel" );
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the value for rcmusername.
        /// </summary>
        public string rcmusername
        {
            get {
                return _rcmusername;
            }
            set {
                // The field is passed by reference, so the base helper performs the write itself
                // instead of this setter assigning directly.
                setFieldIfDifferent(ref _rcmusername, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for rcmpassword.
        /// </summary>
        public string rcmpassword
        {
            get {
                return _rcmpassword;
            }
            set {
                setFieldIfDifferent(ref _rcmpassword, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for rcmdatasource.
        /// </summary>
        public string rcmdatasource
        {
            get {
                return _rcmdatasource;
            }
            set {
                setFieldIfDifferent(ref _rcmdatasource, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for rcmgroupnum.
        /// </summary>
        public long rcmgroupnum
        {
            get {
                return _rcmgroupnum;
            }
            set {
                setFieldIfDifferent(ref _rcmgroupnum, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for encryptiontype.
        /// </summary>
        public long encryptiontype
        {
            get {
                return _encryptiontype;
            }
            set {
                setFieldIfDifferent(ref _encryptiontype, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for gcsprefix.
        /// </summary>
        public string gcsprefix
        {
            get {
                return _gcsprefix;
            }
            set {
                setFieldIfDifferent(ref _gcsprefix, value);
            }
        }
        /// <summary>
        /// Returns the name of the database table used to store this DataObject.
        /// </summary>
        public static new string TableName
        {
            get
            {
                // The lazy fill takes no lock. Concurrent first reads may both assign, but they
                // always store the same value: typeof(rcmconfigsettings).Name, which is the string
                // rcmconfigsettings.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmconfigsettings).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// A callback is registered rather than mapping at once, so the base class decides when the
        /// mapping runs.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction( objectMapper =>
            {
                // Each call pairs a backing field, passed by reference so the mapper can read and
                // write it in place, with its column handle. A field left out of this list would
                // not be mapped, so keep it in step with the field list and Columns.
                objectMapper.MapColumn( ref _rcmusername, Columns.RCMUSERNAME );
                objectMapper.MapColumn( ref _rcmpassword, Columns.RCMPASSWORD );
                objectMapper.MapColumn( ref _rcmdatasource, Columns.RCMDATASOURCE );
                objectMapper.MapColumn( ref _rcmgroupnum, Columns.RCMGROUPNUM );
                objectMapper.MapColumn( ref _encryptiontype, Columns.ENCRYPTIONTYPE );
                objectMapper.MapColumn( ref _gcsprefix, Columns.GCSPREFIX );
            } );
        }
        #endregion
    }
}
