/*
 * Maps one row of the ruleset table onto a serializable DataObject with eight columns. Each public
 * property reads its private field and passes writes, with the field by reference and the column
 * name, to setFieldIfDifferent. InitializeColumns binds the same fields to the Columns
 * descriptors. All of these rely on one static TableDefinition that initTableDef builds during
 * type initialization and GetTableDefinition returns. SetMaxnumKey fills rulesetnum from the key
 * generator only while it is still zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class ruleset : DataObject
    {
        /// <summary>
        /// Primary key; zero is the value SetMaxnumKey treats as not yet assigned, and a new object
        /// starts there.
        /// </summary>
        private long _rulesetnum;
        /// <summary>
        /// String and date fields start from the shared Common.Default values, while every long
        /// field starts at 0.
        /// </summary>
        private string _rulesetname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rulesetxml = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _lastupdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _flags;
        private long _seqnum;
        private long _rsversionnum;
        /// <summary>
        /// Cache for TableName; it has no initializer, so it stays null until the first read fills
        /// it.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the single static definition, so every instance reports the same table, columns
        /// and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        public long rulesetnum
        {
            get { return _rulesetnum; }
            // Each setter hands the field by reference and its column name to setFieldIfDifferent;
            // the properties below repeat this pattern with their own names.
            set { setFieldIfDifferent(ref _rulesetnum, value, "rulesetnum"); }
        }

        public string rulesetname
        {
            get { return _rulesetname; }
            set { setFieldIfDifferent(ref _rulesetname, value, "rulesetname"); }
        }

        public string rulesetxml
        {
            get { return _rulesetxml; }
            set { setFieldIfDifferent(ref _rulesetxml, value, "rulesetxml"); }
        }

        public DateTime lastupdate
        {
            get { return _lastupdate; }
            set { setFieldIfDifferent(ref _lastupdate, value, "lastupdate"); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        public long rsversionnum
        {
            get { return _rsversionnum; }
            set { setFieldIfDifferent(ref _rsversionnum, value, "rsversionnum"); }
        }

        /// <summary>
        /// Hides the base TableName and yields typeof(ruleset).Name, that is "ruleset", which
        /// equals the name given to the TableDefinition; renaming the class would change this value
        /// but not the definition.
        /// </summary>
        public new static string TableName
        {
            get
            {
                // Concurrent first reads may each assign, but they all store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(ruleset).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binds each backing field by reference to its Columns descriptor in the same order as
        /// coldefs in initTableDef; a column added there also needs a field above and a MapColumn
        /// line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rulesetnum, Columns.RULESETNUM);
                objectMapper.MapColumn(ref _rulesetname, Columns.RULESETNAME);
                objectMapper.MapColumn(ref _rulesetxml, Columns.RULESETXML);
                objectMapper.MapColumn(ref _lastupdate, Columns.LASTUPDATE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _rsversionnum, Columns.RSVERSIONNUM);
            });
        }
        /// <summary>
        /// Keeps any existing key. For example, a new ruleset with rulesetnum 0 receives the
        /// generated RuleSetNum value, and a second call sees a nonzero value and does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rulesetnum == 0)
            {
                rulesetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RuleSetNum);
            }
        }

        /// <summary>
        /// Always false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Runs once, from the _tableDef initializer, and lists the eight columns in the same order
        /// as the fields, Columns and ColumnNames. It must not read Columns, because Columns reads
        /// _tableDef, which is still null while this method runs.
        /// </summary>
        internal new static TableDefinition initTableDef()
        {
            ColumnDefinition[] coldefs = new ColumnDefinition[8];
            coldefs[0] = new ColumnDefinition("rulesetnum", Meldanix.Data.DataType.Int);
            coldefs[0].Property = "_rulesetnum";
            coldefs[0].IsPrimary = true;
            coldefs[0].IsIdentity = false;
            // rulesetnum is the only primary column and the only one with a nonzero MaxNumKey;
            // every other column sets 0.
            coldefs[0].MaxNumKey = 273;
            coldefs[1] = new ColumnDefinition("rulesetname", Meldanix.Data.DataType.Char, 64);
            coldefs[1].Property = "_rulesetname";
            coldefs[1].IsPrimary = false;
            coldefs[1].IsIdentity = false;
            coldefs[1].MaxNumKey = 0;
            // rulesetxml is the one Varchar column, sized 64000, while rulesetname above is a
            // fixed Char of 64.
            coldefs[2] = new ColumnDefinition("rulesetxml", Meldanix.Data.DataType.Varchar, 64000);
            coldefs[2].Property = "_rulesetxml";
            coldefs[2].IsPrimary = false;
            coldefs[2].IsIdentity = false;
            coldefs[2].MaxNumKey = 0;
            coldefs[3] = new ColumnDefinition("lastupdate", Meldanix.Data.DataType.DateTime);
            coldefs[3].Property = "_lastupdate";
            coldefs[3].IsPrimary = false;
            coldefs[3].IsIdentity = false;
            coldefs[3].MaxNumKey = 0;
            coldefs[4] = new ColumnDefinition("usernum", Meldanix.Data.DataType.Int);
            coldefs[4].Property = "_usernum";
            coldefs[4].IsPrimary = false;
            coldefs[4].IsIdentity = false;
            coldefs[4].MaxNumKey = 0;
            coldefs[5] = new ColumnDefinition("flags", Meldanix.Data.DataType.Int);
            coldefs[5].Property = "_flags";
            coldefs[5].IsPrimary = false;
            coldefs[5].IsIdentity = false;
            coldefs[5].MaxNumKey = 0;
            coldefs[6] = new ColumnDefinition("seqnum", Meldanix.Data.DataType.Int);
            coldefs[6].Property = "_seqnum";
            coldefs[6].IsPrimary = false;
            coldefs[6].IsIdentity = false;
            coldefs[6].MaxNumKey = 0;
            coldefs[7] = new ColumnDefinition("rsversionnum", Meldanix.Data.DataType.Int);
            coldefs[7].Property = "_rsversionnum";
            coldefs[7].IsPrimary = false;
            coldefs[7].IsIdentity = false;
            coldefs[7].MaxNumKey = 0;
            IndexDefinition[] index = new IndexDefinition[1];
            // ruleset3 covers rulesetnum, rsversionnum and seqnum in that order and is marked
            // unique, so uniqueness applies to the three values taken together, e.g. (5, 1, 0) and
            // (5, 2, 0) differ in rsversionnum.
            index[0] = new IndexDefinition("ruleset3", new ColumnDefinition[] { coldefs[0], coldefs[7], coldefs[6] }, DbSpace.Table);
            index[0].IsUnique = true;
            // The name "ruleset" here must match TableName, and typeof(ruleset) ties the
            // definition back to this class.
            return new TableDefinition("ruleset", coldefs, index, Meldanix.Data.DbSpace.Table, typeof(ruleset), "dranerel");
        }

        public ruleset() { }

        /// <summary>
        /// This is the only static field with an initializer, so the definition exists before any
        /// static member of ruleset is read, including when Columns reads it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Defines the DatabaseColumns corresponding to the column names for the ruleset table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each descriptor looks up its column by name in _tableDef, so these strings must
            /// match the names in initTableDef.
            /// </summary>
            public static readonly IntegerColumn RULESETNUM = DatabaseColumn.Create<IntegerColumn>("rulesetnum", _tableDef);
            public static readonly CharColumn RULESETNAME = DatabaseColumn.Create<CharColumn>("rulesetname", _tableDef);
            public static readonly VarcharColumn RULESETXML = DatabaseColumn.Create<VarcharColumn>("rulesetxml", _tableDef);
            public static readonly DateTimeColumn LASTUPDATE = DatabaseColumn.Create<DateTimeColumn>("lastupdate", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn RSVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("rsversionnum", _tableDef);

            /// <summary>
            /// Static readonly fields initialize in textual order, so All must stay below the eight
            /// fields it lists or it would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RULESETNUM, RULESETNAME, RULESETXML, LASTUPDATE, USERNUM, FLAGS, SEQNUM, RSVERSIONNUM });
        }

        /// <summary>
        /// Defines constant strings corresponding to the column names for the ruleset table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants equal to the names used in initTableDef and Columns, for code
            /// that needs plain strings.
            /// </summary>
            public const string RULESETNUM = "rulesetnum";
            public const string RULESETNAME = "rulesetname";
            public const string RULESETXML = "rulesetxml";
            public const string LASTUPDATE = "lastupdate";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
            public const string RSVERSIONNUM = "rsversionnum";
        }
    }
}
