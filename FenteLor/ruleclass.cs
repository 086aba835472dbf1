/*
 * Maps one row of the ruleclass table onto a serializable DataObject: an integer key, a type
 * string, a progid, four method strings and a flags integer. The static initTableDef builds the
 * table schema once for the type, and the Columns handles are created from that same schema, so
 * both must name the columns alike. InitializeColumns binds each private field to its column for
 * the mapper. The property setters route every write through setFieldIfDifferent. SetMaxnumKey
 * fills in a legacy-generated key for a new row whose key is still zero.
 */
using System;
using System.IO;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable()]
    public sealed class ruleclass : DataObject {

        /// <summary>
        /// Every handle here is created from _tableDef, so the first read of any member forces
        /// ruleclass's static initializer to run initTableDef. initTableDef therefore must not
        /// touch Columns, or it would find _tableDef still null.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RULECLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RULECLASSNUM, _tableDef);
            public static readonly CharColumn RULECLASSTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.RULECLASSTYPE, _tableDef);
            public static readonly CharColumn PROGID = DatabaseColumn.Create<CharColumn>(ColumnNames.PROGID, _tableDef);
            public static readonly CharColumn METHODINIT = DatabaseColumn.Create<CharColumn>(ColumnNames.METHODINIT, _tableDef);
            public static readonly CharColumn METHODVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.METHODVALUE, _tableDef);
            public static readonly CharColumn METHODVALUELIST = DatabaseColumn.Create<CharColumn>(ColumnNames.METHODVALUELIST, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly CharColumn METHODSETVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.METHODSETVALUE, _tableDef);
            /// <summary>
            /// All lists the eight handles in the same order as the col array in initTableDef and
            /// the MapColumn calls in InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RULECLASSNUM, RULECLASSTYPE, PROGID, METHODINIT, METHODVALUE, METHODVALUELIST, FLAGS, METHODSETVALUE);
        }

        /// <summary>
        /// These literals are the database column names. The same strings appear again in
        /// initTableDef and in the property setters, so renaming a column means changing all three
        /// places.
        /// </summary>
        public static class ColumnNames {
            public const string RULECLASSNUM = "ruleclassnum";
            public const string RULECLASSTYPE = "ruleclasstype";
            public const string PROGID = "progid";
            public const string METHODINIT = "methodinit";
            public const string METHODVALUE = "methodvalue";
            public const string METHODVALUELIST = "methodvaluelist";
            public const string FLAGS = "flags";
            public const string METHODSETVALUE = "methodsetvalue";
        }

        #region Fields
        /// <summary>
        /// Built once when the type is initialized and shared by every instance through
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Zero is the "no key yet" value that SetMaxnumKey tests before generating one.
        /// </summary>
        private long _ruleclassnum = 0;
        /// <summary>
        /// String fields start at Default.ONBASE_DEFAULT_STRING rather than null, so a new row
        /// carries that default in any column the caller never sets.
        /// </summary>
        private string _ruleclasstype = Default.ONBASE_DEFAULT_STRING;
        private string _progid = Default.ONBASE_DEFAULT_STRING;
        private string _methodinit = Default.ONBASE_DEFAULT_STRING;
        private string _methodvalue = Default.ONBASE_DEFAULT_STRING;
        private string _methodvaluelist = Default.ONBASE_DEFAULT_STRING;
        private long _flags = 0;
        private string _methodsetvalue = Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        #endregion

        #region Accessors
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// Each setter passes its backing field by reference to setFieldIfDifferent, together with
        /// a name string equal to the ColumnNames constant.
        /// </summary>
        public long ruleclassnum {
            get { return _ruleclassnum; }
            set { setFieldIfDifferent(ref _ruleclassnum, value,"ruleclassnum"); }
        }

        public string ruleclasstype {
            get { return _ruleclasstype; }
            set { setFieldIfDifferent(ref _ruleclasstype, value,"ruleclasstype"); }
        }

        public string progid {
            get { return _progid; }
            set { setFieldIfDifferent(ref _progid, value,"progid"); }
        }

        public string methodinit {
            get { return _methodinit; }
            set { setFieldIfDifferent(ref _methodinit, value,"methodinit"); }
        }

        public string methodvalue {
            get { return _methodvalue; }
            set { setFieldIfDifferent(ref _methodvalue, value,"methodvalue"); }
        }

        public string methodvaluelist {
            get { return _methodvaluelist; }
            set { setFieldIfDifferent(ref _methodvaluelist, value,"methodvaluelist"); }
        }

        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value,"flags"); }
        }

        public string methodsetvalue {
            get { return _methodsetvalue; }
            set { setFieldIfDifferent(ref _methodsetvalue, value,"methodsetvalue"); }
        }
        #endregion

        /// <summary>
        /// Computes the CLR type name, "ruleclass", on the first read and caches it. This is the
        /// same string initTableDef gives the TableDefinition. Two threads racing here would only
        /// store the same value twice.
        /// </summary>
        public static String TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(ruleclass).Name;
                }
                return _tableName;
            }
        }

        #region Initializer methods

        /// <summary>
        /// Registers a callback instead of mapping at once. Each MapColumn receives a private field
        /// by reference, so the mapper works on the fields directly and not through the properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _ruleclassnum, Columns.RULECLASSNUM);
                objectMapper.MapColumn(ref _ruleclasstype, Columns.RULECLASSTYPE);
                objectMapper.MapColumn(ref _progid, Columns.PROGID);
                objectMapper.MapColumn(ref _methodinit, Columns.METHODINIT);
                objectMapper.MapColumn(ref _methodvalue, Columns.METHODVALUE);
                objectMapper.MapColumn(ref _methodvaluelist, Columns.METHODVALUELIST);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _methodsetvalue, Columns.METHODSETVALUE);
            });
        }

        /// <summary>
        /// A new key is made only while ruleclassnum is still 0; a key that was loaded or set by
        /// the caller, say 42, is kept. The number comes from KeyGenerator for the named data
        /// source under LegacyKeys.RuleClassNum. It is assigned through the property, so it passes
        /// through setFieldIfDifferent like any other write.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (ruleclassnum == 0) {
                ruleclassnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RuleClassNum);
            }
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        /// <summary>
        /// Builds eight columns in Columns.All order. Each column gets its database name, its type,
        /// a length of 255 for the character columns, and a Property string that spells the private
        /// field name. Only ruleclassnum is primary and carries a nonzero MaxNumKey (275), and no
        /// column is marked identity.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] col = new ColumnDefinition[8];
            IndexDefinition[] index = new IndexDefinition[1];

            col[0] = new ColumnDefinition("ruleclassnum", DataType.Int);
            col[0].Property = "_ruleclassnum";
            col[0].IsPrimary = true;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 275;
            col[1] = new ColumnDefinition("ruleclasstype", DataType.Char, 255);
            col[1].Property = "_ruleclasstype";
            col[1].IsPrimary = false;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;
            col[2] = new ColumnDefinition("progid", DataType.Char, 255);
            col[2].Property = "_progid";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;
            col[3] = new ColumnDefinition("methodinit", DataType.Char, 255);
            col[3].Property = "_methodinit";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;
            col[4] = new ColumnDefinition("methodvalue", DataType.Char, 255);
            col[4].Property = "_methodvalue";
            col[4].IsPrimary = false;
            col[4].IsIdentity = false;
            col[4].MaxNumKey = 0;
            col[5] = new ColumnDefinition("methodvaluelist", DataType.Char, 255);
            col[5].Property = "_methodvaluelist";
            col[5].IsPrimary = false;
            col[5].IsIdentity = false;
            col[5].MaxNumKey = 0;
            col[6] = new ColumnDefinition("flags", DataType.Int);
            col[6].Property = "_flags";
            col[6].IsPrimary = false;
            col[6].IsIdentity = false;
            col[6].MaxNumKey = 0;
            col[7] = new ColumnDefinition("methodsetvalue", DataType.Char, 255);
            col[7].Property = "_methodsetvalue";
            col[7].IsPrimary = false;
            col[7].IsIdentity = false;
            col[7].MaxNumKey = 0;

            // A unique index named ruleclass1 on the single key column, stored in DbSpace.Data
            // like the table.
            index[0] = new IndexDefinition("ruleclass1", new ColumnDefinition[] { col[0] }, DbSpace.Data);
            index[0].IsUnique = true;

            return new TableDefinition("ruleclass", col, index, DbSpace.Data, typeof(ruleclass), "dranerel");
        }
        #endregion
    }
}
