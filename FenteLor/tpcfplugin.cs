/*
 * Maps a row of the tpcfplugin table to a DataObject subclass: one record per plugin with its disk
 * group, name, flags, version, checksum, file size and type. initTableDef builds a single static
 * TableDefinition describing eight columns and two indexes. The nested Columns fields are created
 * against that definition, and InitializeColumns binds each backing field by reference in the same
 * order. Setters send every change through setFieldIfDifferent with the matching column name. Of
 * the classes shown, this is the only one whose SetMaxnumKey fills in the primary key, drawing on
 * a legacy key generator when the key is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Core;
using Microsoft.Extensions.Logging;
using Meldanix.Types;
using System.Data.Common;
using FenteLor.Common;

namespace FenteLor {
    /// <summary>
    // Data Object class for the database table TPCFPlugin.
    /// </summary>
    [Serializable]
    public sealed class tpcfplugin : DataObject {
        #region Instance Variables

        /// <summary>
        /// Primary key. It stays 0 until the caller or SetMaxnumKey sets it.
        /// </summary>
        private Int64 _tpcfpluginnum;

        private Int64 _diskgroupnum;

        /// <summary>
        /// String fields start at Default.ONBASE_DEFAULT_STRING instead of null; numeric fields
        /// start at 0.
        /// </summary>
        private String _plugin = Default.ONBASE_DEFAULT_STRING;

        private Int64 _flags;

        private String _pluginversion = Default.ONBASE_DEFAULT_STRING;

        private String _pluginchecksum = Default.ONBASE_DEFAULT_STRING;

        private Int64 _filesize;

        private Int64 _plugintype;

        #endregion Instance Variables

        #region Properties

        /// <summary>
        /// Gets/sets the database value of TPCFPLUGINNUM
        /// </summary>
        /// <remarks>Primary Key</remarks>
        public Int64 tpcfpluginnum {
            get { return this._tpcfpluginnum; }
            // SetMaxnumKey writes through this property rather than the field, so a generated key
            // passes through setFieldIfDifferent just as a caller's value does.
            set { setFieldIfDifferent(ref this._tpcfpluginnum, value, "tpcfpluginnum"); }
        }

        /// <summary>
        /// Gets/sets the database value of DISKGROUPNUM
        /// </summary>
        public Int64 diskgroupnum {
            get { return this._diskgroupnum; }
            set { setFieldIfDifferent(ref this._diskgroupnum, value, "diskgroupnum"); }
        }

        /// <summary>
        /// Gets/sets the database value of PLUGIN
        /// </summary>
        public String plugin {
            get { return this._plugin; }
            // The column definition allows 255 characters; this setter itself does not check the
            // length.
            set { setFieldIfDifferent(ref this._plugin, value, "plugin"); }
        }

        /// <summary>
        /// Gets/sets the database value of FLAGS
        /// </summary>
        public Int64 flags {
            get { return this._flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }

        /// <summary>
        /// Gets/sets the database value of PLUGINVERSION
        /// </summary>
        public String pluginversion {
            get { return this._pluginversion; }
            set { setFieldIfDifferent(ref this._pluginversion, value, "pluginversion"); }
        }

        /// <summary>
        /// Gets/sets the database value of PLUGINCHECKSUM
        /// </summary>
        public String pluginchecksum {
            get { return this._pluginchecksum; }
            set { setFieldIfDifferent(ref this._pluginchecksum, value, "pluginchecksum"); }
        }

        /// <summary>
        /// Gets/sets the database value of FILESIZE
        /// </summary>
        public Int64 filesize {
            get { return this._filesize; }
            set { setFieldIfDifferent(ref this._filesize, value, "filesize"); }
        }

        /// <summary>
        /// Gets/sets the database value of PLUGINTYPE
        /// </summary>
        public Int64 plugintype {
            get { return this._plugintype; }
            set { setFieldIfDifferent(ref this._plugintype, value, "plugintype"); }
        }

        
        /// <summary>
        /// Gets the name of the table this data object class represents.
        /// </summary>
        public static string TableName {
            get {
                // Resolves to "tpcfplugin", the class name, which is also the table name passed to
                // TableDefinition.
                if(null == _tableName) {
                    _tableName = typeof(tpcfplugin).Name;
                }
                
                return _tableName;
            }
        }
        
        #endregion Properties

        
        #region Table Definitions
        /// <summary>
        /// Defines the columns in the database table
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Each field reads _tableDef, which forces the outer static initialization first. For
            /// that reason initTableDef refers only to the ColumnNames constants, never to Columns.
            /// </summary>
            public static readonly IntegerColumn TPCFPLUGINNUM = DatabaseColumn.Create<IntegerColumn>("tpcfpluginnum", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            /// <summary>
            /// Char columns use CharColumn and integer columns use IntegerColumn, matching the
            /// DataType given for the same column in initTableDef.
            /// </summary>
            public static readonly CharColumn PLUGIN = DatabaseColumn.Create<CharColumn>("plugin", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn PLUGINVERSION = DatabaseColumn.Create<CharColumn>("pluginversion", _tableDef);
            public static readonly CharColumn PLUGINCHECKSUM = DatabaseColumn.Create<CharColumn>("pluginchecksum", _tableDef);
            public static readonly IntegerColumn FILESIZE = DatabaseColumn.Create<IntegerColumn>("filesize", _tableDef);
            public static readonly IntegerColumn PLUGINTYPE = DatabaseColumn.Create<IntegerColumn>("plugintype", _tableDef);
            
            /// <summary>
            /// Lists all eight columns in the same order as colDefs and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(TPCFPLUGINNUM, DISKGROUPNUM, PLUGIN, FLAGS, PLUGINVERSION, PLUGINCHECKSUM, FILESIZE, PLUGINTYPE);
        }

        /// <summary>
        /// The names of the columns in the table tpcfplugin
        /// </summary>
        public static class ColumnNames {
            public const string TPCFPLUGINNUM = "tpcfpluginnum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string PLUGIN = "plugin";
            public const string FLAGS = "flags";
            public const string PLUGINVERSION = "pluginversion";
            public const string PLUGINCHECKSUM = "pluginchecksum";
            public const string FILESIZE = "filesize";
            public const string PLUGINTYPE = "plugintype";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Static initializers run top to bottom. initTableDef above already cached the name
        /// through TableName, so this resets it to null and the next TableName read recomputes
        /// "tpcfplugin".
        /// </summary>
        private static string _tableName = null;
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                // Passing ref gives the mapper the backing field itself, so any value it assigns
                // bypasses the property setter.
                objectMapper.MapColumn(ref _tpcfpluginnum, Columns.TPCFPLUGINNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _plugin, Columns.PLUGIN);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _pluginversion, Columns.PLUGINVERSION);
                objectMapper.MapColumn(ref _pluginchecksum, Columns.PLUGINCHECKSUM);
                objectMapper.MapColumn(ref _filesize, Columns.FILESIZE);
                objectMapper.MapColumn(ref _plugintype, Columns.PLUGINTYPE);
            });
        }

        internal static TableDefinition initTableDef() {
            // tpcfpluginnum is the only primary column and the only entry with a nonzero
            // MaxNumKey. plugin and pluginchecksum are Char 255, and pluginversion is Char 30.
            ColumnDefinition[] colDefs = {
                new ColumnDefinition(ColumnNames.TPCFPLUGINNUM, DataType.Integer) { Property="_tpcfpluginnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1385 },
                new ColumnDefinition(ColumnNames.DISKGROUPNUM, DataType.Integer) { Property="_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.PLUGIN, DataType.Char,255) { Property="_plugin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property="_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.PLUGINVERSION, DataType.Char,30) { Property="_pluginversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.PLUGINCHECKSUM, DataType.Char,255) { Property="_pluginchecksum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.FILESIZE, DataType.Integer) { Property="_filesize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.PLUGINTYPE, DataType.Integer) { Property="_plugintype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            
            // Indexes name columns by position in colDefs. tpcfplugin1 is unique on tpcfpluginnum
            // (index 0), and tpcfplugin2 is a non-unique index on diskgroupnum (1) and plugintype
            // (7). Inserting or reordering colDefs entries therefore shifts which columns these
            // indexes cover.
            IndexDefinition[] indexDefs = {
                new IndexDefinition("tpcfplugin1", new ColumnDefinition[] { colDefs[0] }, DbSpace.ONBaseTable) { IsUnique = true },
                new IndexDefinition("tpcfplugin2", new ColumnDefinition[] { colDefs[1], colDefs[7] }, DbSpace.ONBaseTable)
            };

            return new TableDefinition(TableName, colDefs, indexDefs, DbSpace.ONBaseTable, typeof(tpcfplugin), "dranerel");
        }

        #endregion Table Definitions

        /// <summary>
        /// Generates a key only when none is set. A new object with tpcfpluginnum 0 gets whatever
        /// KeyGenerator.GenerateLegacyKey returns for dataSourceName and LegacyKeys.TPCFPluginNum,
        /// while an object already holding 42 keeps 42. Zero is thus treated as "no key yet".
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            //set the primary key:
            if (this.tpcfpluginnum == 0) {
                this.tpcfpluginnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TPCFPluginNum);
            }

        }
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }


    }
}
