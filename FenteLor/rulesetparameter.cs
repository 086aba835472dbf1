/*
 * Maps one row of the rulesetparameter table, which stores a parameter name and value under a
 * rulesetnum and rsversionnum, onto a serializable DataObject. Properties pass writes to
 * setFieldIfDifferent, and InitializeColumns binds the five fields to the Columns descriptors.
 * Both rely on the static TableDefinition built by initTableDef. SetMaxnumKey is empty, so no key
 * is generated here and callers must set every key field themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rulesetparameter : DataObject
    {
        /// <summary>
        /// One of three primary columns, together with parametername and rsversionnum; the long
        /// fields start at 0 and the strings at the Common.Default value.
        /// </summary>
        private long _rulesetnum;
        private string _parametername = Common.Default.ONBASE_DEFAULT_STRING;
        private string _parametervalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _rsversionnum;
        /// <summary>
        /// Cache for TableName, null until the first read.
        /// </summary>
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        public long rulesetnum
        {
            get { return _rulesetnum; }
            set { setFieldIfDifferent(ref _rulesetnum, value, "rulesetnum"); }
        }

        public string parametername
        {
            get { return _parametername; }
            set { setFieldIfDifferent(ref _parametername, value, "parametername"); }
        }

        public string parametervalue
        {
            get { return _parametervalue; }
            set { setFieldIfDifferent(ref _parametervalue, value, "parametervalue"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long rsversionnum
        {
            get { return _rsversionnum; }
            set { setFieldIfDifferent(ref _rsversionnum, value, "rsversionnum"); }
        }

        /// <summary>
        /// Yields "rulesetparameter" from the class name, which matches the name given to the
        /// TableDefinition.
        /// </summary>
        public new static string TableName
        {
            get
            {
                // Concurrent first reads may each assign, but they all store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(rulesetparameter).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Mapping order follows coldefs in initTableDef; a new column needs a line here as well.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rulesetnum, Columns.RULESETNUM);
                objectMapper.MapColumn(ref _parametername, Columns.PARAMETERNAME);
                objectMapper.MapColumn(ref _parametervalue, Columns.PARAMETERVALUE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _rsversionnum, Columns.RSVERSIONNUM);
            });
        }
        /// <summary>
        /// Empty: unlike ruleset, this class draws no key from the generator, and every MaxNumKey
        /// in initTableDef is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// The primary key spans rulesetnum, parametername and rsversionnum, so (5, "A", 1) and (5,
        /// "A", 2) differ only in version and form distinct keys.
        /// </summary>
        internal new static TableDefinition initTableDef()
        {
            ColumnDefinition[] coldefs = new ColumnDefinition[5];
            coldefs[0] = new ColumnDefinition("rulesetnum", Meldanix.Data.DataType.Int);
            coldefs[0].Property = "_rulesetnum";
            coldefs[0].IsPrimary = true;
            coldefs[0].IsIdentity = false;
            coldefs[0].MaxNumKey = 0;
            coldefs[1] = new ColumnDefinition("parametername", Meldanix.Data.DataType.Char, 64);
            coldefs[1].Property = "_parametername";
            coldefs[1].IsPrimary = true;
            coldefs[1].IsIdentity = false;
            coldefs[1].MaxNumKey = 0;
            // parametervalue is a Char of 255, wider than the 64-character parametername.
            coldefs[2] = new ColumnDefinition("parametervalue", Meldanix.Data.DataType.Char, 255);
            coldefs[2].Property = "_parametervalue";
            coldefs[2].IsPrimary = false;
            coldefs[2].IsIdentity = false;
            coldefs[2].MaxNumKey = 0;
            coldefs[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.Int);
            coldefs[3].Property = "_flags";
            coldefs[3].IsPrimary = false;
            coldefs[3].IsIdentity = false;
            coldefs[3].MaxNumKey = 0;
            coldefs[4] = new ColumnDefinition("rsversionnum", Meldanix.Data.DataType.Int);
            coldefs[4].Property = "_rsversionnum";
            coldefs[4].IsPrimary = true;
            coldefs[4].IsIdentity = false;
            coldefs[4].MaxNumKey = 0;
            IndexDefinition[] indexDef = new IndexDefinition[1];
            // rulesetparameter2 indexes rulesetnum then rsversionnum, which is the key without the
            // name; unlike ruleset3, IsUnique is not set here.
            indexDef[0] = new IndexDefinition("rulesetparameter2", new ColumnDefinition[] { coldefs[0], coldefs[4] }, DbSpace.Table);
            return new TableDefinition("rulesetparameter", coldefs, indexDef, Meldanix.Data.DbSpace.Table, typeof(rulesetparameter), "dranerel");
        }

        public rulesetparameter() { }

        /// <summary>
        /// The static initializer builds the definition before Columns or GetTableDefinition reads
        /// it; initTableDef must not touch Columns or it would see null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Defines the DatabaseColumns corresponding to the column names for the rulesetparameter table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each descriptor finds its column by name in _tableDef, so these strings must match
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn RULESETNUM = DatabaseColumn.Create<IntegerColumn>("rulesetnum", _tableDef);
            public static readonly CharColumn PARAMETERNAME = DatabaseColumn.Create<CharColumn>("parametername", _tableDef);
            public static readonly CharColumn PARAMETERVALUE = DatabaseColumn.Create<CharColumn>("parametervalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn RSVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("rsversionnum", _tableDef);

            /// <summary>
            /// Must stay below the five fields it lists, because static readonly fields initialize
            /// in textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RULESETNUM, PARAMETERNAME, PARAMETERVALUE, FLAGS, RSVERSIONNUM });
        }

        /// <summary>
        /// Defines constant strings corresponding to the column names for the rulesetparameter table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constants equal to the column names used in initTableDef and Columns.
            /// </summary>
            public const string RULESETNUM = "rulesetnum";
            public const string PARAMETERNAME = "parametername";
            public const string PARAMETERVALUE = "parametervalue";
            public const string FLAGS = "flags";
            public const string RSVERSIONNUM = "rsversionnum";
        }
    }
}
