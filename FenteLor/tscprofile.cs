/*
 * Maps one row of the tscprofile table onto a DataObject: nine columns keyed by profilenum. It
 * uses the same scheme as trmfield. initTableDef builds the schema once, Columns creates typed
 * handles from it by name, and each property setter sends its change to the base class with the
 * column name. InitializeColumns registers a map action that reaches the fields by reference.
 * SetMaxnumKey assigns profilenum from the legacy generator while it is still zero, and both the
 * key and profilename carry unique indexes.
 */
namespace FenteLor
{
    using System;
    using System.IO;
    
    using Meldanix.Data;
    using Meldanix.Data.Oracle;
    using Meldanix.Data.SqlServer;
    
    [System.Serializable]
    public sealed class tscprofile : DataObject
    {
        /// <summary>
        /// Each handle is looked up by name in _tableDef, so every string has to match a column
        /// defined in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PROFILENUM = DatabaseColumn.Create<IntegerColumn>("profilenum", _tableDef);
            public static readonly CharColumn PROFILENAME = DatabaseColumn.Create<CharColumn>("profilename", _tableDef);
            public static readonly CharColumn SOURCEDATASOURCE = DatabaseColumn.Create<CharColumn>("sourcedatasource", _tableDef);
            public static readonly CharColumn DESTINATIONDATASOURCE = DatabaseColumn.Create<CharColumn>("destinationdatasource", _tableDef);
            public static readonly CharColumn DISKGROUPPATH = DatabaseColumn.Create<CharColumn>("diskgrouppath", _tableDef);
            public static readonly CharColumn INSTALLID = DatabaseColumn.Create<CharColumn>("installid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn MAXRESULTS = DatabaseColumn.Create<IntegerColumn>("maxresults", _tableDef);
            public static readonly IntegerColumn EVMSETNUM = DatabaseColumn.Create<IntegerColumn>("evmsetnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(PROFILENUM, PROFILENAME, SOURCEDATASOURCE, DESTINATIONDATASOURCE, DISKGROUPPATH, INSTALLID, FLAGS, MAXRESULTS, EVMSETNUM);
        }

        /// <summary>
        /// Constants that the setters pass to the base class. They repeat the strings in Columns
        /// and initTableDef, so a rename has to change all three.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROFILENUM = "profilenum";
            public const string PROFILENAME = "profilename";
            public const string SOURCEDATASOURCE = "sourcedatasource";
            public const string DESTINATIONDATASOURCE = "destinationdatasource";
            public const string DISKGROUPPATH = "diskgrouppath";
            public const string INSTALLID = "installid";
            public const string FLAGS = "flags";
            public const string MAXRESULTS = "maxresults";
            public const string EVMSETNUM = "evmsetnum";
        }
        /// <summary>
        /// Primary key. Zero marks a profile that has no assigned key yet.
        /// </summary>
        private long _profilenum;
        /// <summary>
        /// The five string fields start at the shared default string, not null.
        /// </summary>
        private string _profilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _sourcedatasource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _destinationdatasource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _diskgrouppath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _installid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _maxresults;
        private long _evmsetnum;
        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns the one static definition shared by every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The getter returns the field directly. The setter passes the field by reference, the
        /// value and the column name to setFieldIfDifferent in the base class, as every other
        /// setter here does.
        /// </summary>
        public long profilenum
        {
            get
            {
                return _profilenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _profilenum, value, ColumnNames.PROFILENUM);
            }
        }

        /// <summary>
        /// The unique index tscprofile2 is on this column, so the definition requires every profile
        /// to have a distinct name. Width 250.
        /// </summary>
        public string profilename
        {
            get
            {
                return _profilename;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _profilename, value, ColumnNames.PROFILENAME);
            }
        }

        /// <summary>
        /// sourcedatasource, destinationdatasource and diskgrouppath share width 255, and installid
        /// has width 50.
        /// </summary>
        public string sourcedatasource
        {
            get
            {
                return _sourcedatasource;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _sourcedatasource, value, ColumnNames.SOURCEDATASOURCE);
            }
        }

        public string destinationdatasource
        {
            get
            {
                return _destinationdatasource;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _destinationdatasource, value, ColumnNames.DESTINATIONDATASOURCE);
            }
        }

        public string diskgrouppath
        {
            get
            {
                return _diskgrouppath;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _diskgrouppath, value, ColumnNames.DISKGROUPPATH);
            }
        }

        public string installid
        {
            get
            {
                return _installid;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _installid, value, ColumnNames.INSTALLID);
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
            }
        }

        public long maxresults
        {
            get
            {
                return _maxresults;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _maxresults, value, ColumnNames.MAXRESULTS);
            }
        }

        public long evmsetnum
        {
            get
            {
                return _evmsetnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _evmsetnum, value, ColumnNames.EVMSETNUM);
            }
        }

        /// <summary>
        /// Returns the class name, "tscprofile", which matches the table name given to
        /// TableDefinition. Two first callers without a lock at worst both store the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(tscprofile).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binds the nine fields by reference, in column order. Values mapped this way skip the
        /// property setters. A new field also needs a MapColumn call here and a definition in
        /// initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _profilenum, tscprofile.Columns.PROFILENUM);
                objectMapper.MapColumn(ref _profilename, tscprofile.Columns.PROFILENAME);
                objectMapper.MapColumn(ref _sourcedatasource, tscprofile.Columns.SOURCEDATASOURCE);
                objectMapper.MapColumn(ref _destinationdatasource, tscprofile.Columns.DESTINATIONDATASOURCE);
                objectMapper.MapColumn(ref _diskgrouppath, tscprofile.Columns.DISKGROUPPATH);
                objectMapper.MapColumn(ref _installid, tscprofile.Columns.INSTALLID);
                objectMapper.MapColumn(ref _flags, tscprofile.Columns.FLAGS);
                objectMapper.MapColumn(ref _maxresults, tscprofile.Columns.MAXRESULTS);
                objectMapper.MapColumn(ref _evmsetnum, tscprofile.Columns.EVMSETNUM);
            });
        }

        /// <summary>
        /// Draws a key from the ProfileNum legacy sequence for the named data source, but only
        /// while profilenum is 0. A profile that already has a key, for example 7, is left
        /// unchanged, so repeated calls are harmless.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((profilenum == 0))
            {
                profilenum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.ProfileNum);
            }
        }

        /// <summary>
        /// Fixed at false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Nine columns, with profilenum as the primary key and no identity column, so the key has
        /// to come from SetMaxnumKey rather than the database. Each Property string has to name its
        /// backing field exactly.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            global::Meldanix.Data.ColumnDefinition[] _columns = new global::Meldanix.Data.ColumnDefinition[9];
            _columns[0] = new global::Meldanix.Data.ColumnDefinition("profilenum", global::Meldanix.Data.DataType.Integer);
            _columns[0].Property = "_profilenum";
            _columns[0].IsPrimary = true;
            _columns[0].IsIdentity = false;
            // Only the key column sets MaxNumKey; the other columns leave it at 0.
            _columns[0].MaxNumKey = 1349;
            _columns[1] = new global::Meldanix.Data.ColumnDefinition("profilename", global::Meldanix.Data.DataType.Char, 250);
            _columns[1].Property = "_profilename";
            _columns[1].IsPrimary = false;
            _columns[1].IsIdentity = false;
            _columns[1].MaxNumKey = 0;
            _columns[2] = new global::Meldanix.Data.ColumnDefinition("sourcedatasource", global::Meldanix.Data.DataType.Char, 255);
            _columns[2].Property = "_sourcedatasource";
            _columns[2].IsPrimary = false;
            _columns[2].IsIdentity = false;
            _columns[2].MaxNumKey = 0;
            _columns[3] = new global::Meldanix.Data.ColumnDefinition("destinationdatasource", global::Meldanix.Data.DataType.Char, 255);
            _columns[3].Property = "_destinationdatasource";
            _columns[3].IsPrimary = false;
            _columns[3].IsIdentity = false;
            _columns[3].MaxNumKey = 0;
            _columns[4] = new global::Meldanix.Data.ColumnDefinition("diskgrouppath", global::Meldanix.Data.DataType.Char, 255);
            _columns[4].Property = "_diskgrouppath";
            _columns[4].IsPrimary = false;
            _columns[4].IsIdentity = false;
            _columns[4].MaxNumKey = 0;
            _columns[5] = new global::Meldanix.Data.ColumnDefinition("installid", global::Meldanix.Data.DataType.Char, 50);
            _columns[5].Property = "_installid";
            _columns[5].IsPrimary = false;
            _columns[5].IsIdentity = false;
            _columns[5].MaxNumKey = 0;
            _columns[6] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer);
            _columns[6].Property = "_flags";
            _columns[6].IsPrimary = false;
            _columns[6].IsIdentity = false;
            _columns[6].MaxNumKey = 0;
            _columns[7] = new global::Meldanix.Data.ColumnDefinition("maxresults", global::Meldanix.Data.DataType.Integer);
            _columns[7].Property = "_maxresults";
            _columns[7].IsPrimary = false;
            _columns[7].IsIdentity = false;
            _columns[7].MaxNumKey = 0;
            _columns[8] = new global::Meldanix.Data.ColumnDefinition("evmsetnum", global::Meldanix.Data.DataType.Integer);
            _columns[8].Property = "_evmsetnum";
            _columns[8].IsPrimary = false;
            _columns[8].IsIdentity = false;
            _columns[8].MaxNumKey = 0;
            // Two unique indexes: tscprofile1 on profilenum and tscprofile2 on profilename. A
            // second profile that reuses an existing name breaks the uniqueness this definition
            // declares.
            global::Meldanix.Data.IndexDefinition[] _indexes = new global::Meldanix.Data.IndexDefinition[2];
            _indexes[0] = new global::Meldanix.Data.IndexDefinition("tscprofile1", new global::Meldanix.Data.ColumnDefinition[] {
                        _columns[0]}, global::Meldanix.Data.DbSpace.Index);
            _indexes[0].IsUnique = true;
            _indexes[1] = new global::Meldanix.Data.IndexDefinition("tscprofile2", new global::Meldanix.Data.ColumnDefinition[] {
                        _columns[1]}, global::Meldanix.Data.DbSpace.Index);
            _indexes[1].IsUnique = true;
            // Row data goes to DbSpace.Data and both indexes to DbSpace.Index.
            return new global::Meldanix.Data.TableDefinition("tscprofile", _columns, _indexes, global::Meldanix.Data.DbSpace.Data, typeof(tscprofile), "dranerel");
        }

        /// <summary>
        /// Built once by initTableDef when tscprofile is first initialized, and shared by Columns
        /// and every instance.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
