/*
 * Maps a row of the tpcfpluginparam table to a DataObject subclass: a named parameter value tied
 * to a plugin number, plus crypto type and init vector fields. initTableDef builds the one static
 * TableDefinition, the nested Columns are created against it, and InitializeColumns binds each
 * backing field by reference in column order. No column is marked primary. Instead, a unique index
 * on plugin number plus parameter name keeps rows distinct, and SetMaxnumKey assigns nothing.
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
    // Data Object class for the database table TPCFPluginParam.
    /// </summary>
    [Serializable]
    public sealed class tpcfpluginparam : DataObject {
        #region Instance Variables

        /// <summary>
        /// Not generated here: the caller sets it, and together with tpcfparamname it forms the
        /// unique pair.
        /// </summary>
        private Int64 _tpcfpluginnum;

        /// <summary>
        /// Strings start at Default.ONBASE_DEFAULT_STRING and Int64 fields at 0, so an unset name
        /// is not null.
        /// </summary>
        private String _tpcfparamname = Default.ONBASE_DEFAULT_STRING;

        private String _tpcfparamvalue = Default.ONBASE_DEFAULT_STRING;

        private Int64 _cryptotype;

        private String _initvectordata = Default.ONBASE_DEFAULT_STRING;

        #endregion Instance Variables

        #region Properties

        /// <summary>
        /// Gets/sets the database value of TPCFPLUGINNUM
        /// </summary>
        public Int64 tpcfpluginnum {
            get { return this._tpcfpluginnum; }
            // Unlike tpcfplugin.tpcfpluginnum, this column is not primary and has no generation
            // path; it is an ordinary integer column.
            set { setFieldIfDifferent(ref this._tpcfpluginnum, value, "tpcfpluginnum"); }
        }

        /// <summary>
        /// Gets/sets the database value of TPCFPARAMNAME
        /// </summary>
        public String tpcfparamname {
            get { return this._tpcfparamname; }
            set { setFieldIfDifferent(ref this._tpcfparamname, value, "tpcfparamname"); }
        }

        /// <summary>
        /// Gets/sets the database value of TPCFPARAMVALUE
        /// </summary>
        public String tpcfparamvalue {
            get { return this._tpcfparamvalue; }
            set { setFieldIfDifferent(ref this._tpcfparamvalue, value, "tpcfparamvalue"); }
        }

        /// <summary>
        /// Gets/sets the database value of CRYPTOTYPE
        /// </summary>
        public Int64 cryptotype {
            get { return this._cryptotype; }
            set { setFieldIfDifferent(ref this._cryptotype, value, "cryptotype"); }
        }

        /// <summary>
        /// Gets/sets the database value of INITVECTORDATA
        /// </summary>
        public String initvectordata {
            get { return this._initvectordata; }
            set { setFieldIfDifferent(ref this._initvectordata, value, "initvectordata"); }
        }

        
        /// <summary>
        /// Gets the name of the table this data object class represents.
        /// </summary>
        public static string TableName {
            get {
                if(null == _tableName) {
                    // Yields "tpcfpluginparam", the class name, which serves as the table name in
                    // TableDefinition.
                    _tableName = typeof(tpcfpluginparam).Name;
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
            /// Reading _tableDef here triggers the outer class's static initialization first.
            /// initTableDef uses only ColumnNames constants, so it never reaches back into Columns.
            /// </summary>
            public static readonly IntegerColumn TPCFPLUGINNUM = DatabaseColumn.Create<IntegerColumn>("tpcfpluginnum", _tableDef);
            public static readonly CharColumn TPCFPARAMNAME = DatabaseColumn.Create<CharColumn>("tpcfparamname", _tableDef);
            public static readonly CharColumn TPCFPARAMVALUE = DatabaseColumn.Create<CharColumn>("tpcfparamvalue", _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            
            /// <summary>
            /// Five columns, in the same order as colDefs and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(TPCFPLUGINNUM, TPCFPARAMNAME, TPCFPARAMVALUE, CRYPTOTYPE, INITVECTORDATA);
        }

        /// <summary>
        /// The names of the columns in the table tpcfpluginparam
        /// </summary>
        public static class ColumnNames {
            public const string TPCFPLUGINNUM = "tpcfpluginnum";
            public const string TPCFPARAMNAME = "tpcfparamname";
            public const string TPCFPARAMVALUE = "tpcfparamvalue";
            public const string CRYPTOTYPE = "cryptotype";
            public const string INITVECTORDATA = "initvectordata";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Declared after _tableDef, so this runs after initTableDef has already cached the name
        /// and clears it. TableName then refills the same value on its next read.
        /// </summary>
        private static string _tableName = null;
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
                // The mapper receives each backing field by reference, so values it assigns skip
                // the property setters.
                objectMapper.MapColumn(ref _tpcfpluginnum, Columns.TPCFPLUGINNUM);
                objectMapper.MapColumn(ref _tpcfparamname, Columns.TPCFPARAMNAME);
                objectMapper.MapColumn(ref _tpcfparamvalue, Columns.TPCFPARAMVALUE);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
            });
        }

        internal static TableDefinition initTableDef() {
            // Every column has IsPrimary false and MaxNumKey 0. tpcfparamname is Char 100, while
            // tpcfparamvalue and initvectordata are Char 255 each.
            ColumnDefinition[] colDefs = {
                new ColumnDefinition(ColumnNames.TPCFPLUGINNUM, DataType.Integer) { Property="_tpcfpluginnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.TPCFPARAMNAME, DataType.Char,100) { Property="_tpcfparamname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.TPCFPARAMVALUE, DataType.Char,255) { Property="_tpcfparamvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.Integer) { Property="_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.Char,255) { Property="_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            
            // Unique on colDefs[0] and colDefs[1], that is, tpcfpluginnum plus tpcfparamname.
            // Plugin 5 may have many parameters but can hold a given name only once. The index
            // refers to the columns by array position.
            IndexDefinition[] indexDefs = {
                new IndexDefinition("tpcfpluginparam1", new ColumnDefinition[] { colDefs[0], colDefs[1] }, DbSpace.ONBaseTable) { IsUnique = true }
            };

            return new TableDefinition(TableName, colDefs, indexDefs, DbSpace.ONBaseTable, typeof(tpcfpluginparam), "dranerel");
        }

        #endregion Table Definitions

        /// <summary>
        /// Empty, so tpcfpluginnum keeps whatever the caller set, including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }


    }
}
