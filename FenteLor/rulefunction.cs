/*
 * Maps one rulefunction row onto a serializable DataObject: a generated integer key, a name of up
 * to 30 characters, a description of up to 255, and a flags integer. initTableDef builds the
 * schema once for the type, and the Columns handles are created from it. InitializeColumns binds
 * the private fields for the mapper. SetMaxnumKey assigns a legacy key under
 * LegacyKeys.FunctionNum while functionnum is still zero.
 */
using System;
using System.IO;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable()]
    public sealed class rulefunction : DataObject {

        /// <summary>
        /// Creating these handles reads _tableDef, so the outer static initializer, and with it
        /// initTableDef, runs before the first handle exists.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn FUNCTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FUNCTIONNUM, _tableDef);
            public static readonly CharColumn FUNCTIONNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FUNCTIONNAME, _tableDef);
            public static readonly CharColumn FUNCTIONDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.FUNCTIONDESC, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(FUNCTIONNUM, FUNCTIONNAME, FUNCTIONDESC, FLAGS);
        }

        public static class ColumnNames {
            public const string FUNCTIONNUM = "functionnum";
            public const string FUNCTIONNAME = "functionname";
            public const string FUNCTIONDESC = "functiondesc";
            public const string FLAGS = "flags";
        }

        #region Fields
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Zero marks a row with no key yet; SetMaxnumKey tests for exactly this value.
        /// </summary>
        private long _functionnum = 0;
        /// <summary>
        /// The name and description start at Default.ONBASE_DEFAULT_STRING, not null.
        /// </summary>
        private string _functionname = Default.ONBASE_DEFAULT_STRING;
        private string _functiondesc = Default.ONBASE_DEFAULT_STRING;
        private long _flags = 0;
        private static string _tableName;
        #endregion

        #region Accessors
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// Setters pass the backing field by reference to setFieldIfDifferent, along with the
        /// column name string used in ColumnNames.
        /// </summary>
        public long functionnum {
            get { return _functionnum; }
            set { setFieldIfDifferent(ref _functionnum, value,"functionnum"); }
        }

        public string functionname {
            get { return _functionname; }
            set { setFieldIfDifferent(ref _functionname, value,"functionname"); }
        }

        public string functiondesc {
            get { return _functiondesc; }
            set { setFieldIfDifferent(ref _functiondesc, value,"functiondesc"); }
        }

        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value,"flags"); }
        }
        #endregion

        /// <summary>
        /// Computes "rulefunction" from the type on the first read and caches it. This matches the
        /// table name given to TableDefinition in initTableDef.
        /// </summary>
        public static String TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(rulefunction).Name;
                }
                return _tableName;
            }
        }

        #region Initializer methods

        /// <summary>
        /// Binds the four private fields by reference, in Columns.All order, so the mapper fills
        /// them directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _functionnum, Columns.FUNCTIONNUM);
                objectMapper.MapColumn(ref _functionname, Columns.FUNCTIONNAME);
                objectMapper.MapColumn(ref _functiondesc, Columns.FUNCTIONDESC);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// For an object whose functionnum is 0, asks KeyGenerator for a key from the given data
        /// source under LegacyKeys.FunctionNum. An object already holding, say, 42 keeps that
        /// number.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (functionnum == 0) {
                functionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FunctionNum);
            }
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        /// <summary>
        /// Four columns in Columns.All order. Only functionnum is primary and has a nonzero
        /// MaxNumKey (276). functionname is limited to 30 characters, against 255 for functiondesc,
        /// and no column is marked identity.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] col = new ColumnDefinition[4];
            IndexDefinition[] index = new IndexDefinition[1];

            col[0] = new ColumnDefinition("functionnum", DataType.Int);
            col[0].Property = "_functionnum";
            col[0].IsPrimary = true;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 276;
            col[1] = new ColumnDefinition("functionname", DataType.Char, 30);
            col[1].Property = "_functionname";
            col[1].IsPrimary = false;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;
            col[2] = new ColumnDefinition("functiondesc", DataType.Char, 255);
            col[2].Property = "_functiondesc";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;
            col[3] = new ColumnDefinition("flags", DataType.Int);
            col[3].Property = "_flags";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;

            // Unique index rulefunction1 on the key column alone, placed in DbSpace.Data with the
            // table.
            index[0] = new IndexDefinition("rulefunction1", new ColumnDefinition[] { col[0] }, DbSpace.Data);
            index[0].IsUnique = true;

            return new TableDefinition("rulefunction", col, index, DbSpace.Data, typeof(rulefunction), "dranerel");
        }
        #endregion
    }
}
