/*
 * Maps one ruleprops row, a named property attached to a rule number, onto a serializable
 * DataObject. The row holds two strings, the property name and value, and six integers: rule
 * number, type, element location, flags, value length and sequence number. The schema marks
 * rulenum, propertyname and elementloc as primary. Both the table and its one index are placed in
 * DbSpace.Msg rather than DbSpace.Data. SetMaxnumKey is empty, so every part of the key comes from
 * the caller.
 */
using System;
using System.IO;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable()]
    public sealed class ruleprops : DataObject {

        /// <summary>
        /// Like the other handles, these are created from _tableDef, so their first use runs
        /// initTableDef through the outer static initializer.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RULENUM, _tableDef);
            public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PROPERTYNAME, _tableDef);
            public static readonly CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.PROPERTYVALUE, _tableDef);
            public static readonly IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROPERTYTYPE, _tableDef);
            public static readonly IntegerColumn ELEMENTLOC = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ELEMENTLOC, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn PROPERTYVALUELEN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROPERTYVALUELEN, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// All follows the col array order, which is not the key order: the primary columns sit
            /// at positions 0, 1 and 4.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RULENUM, PROPERTYNAME, PROPERTYVALUE, PROPERTYTYPE, ELEMENTLOC, FLAGS, PROPERTYVALUELEN, SEQNUM);
        }

        public static class ColumnNames {
            public const string RULENUM = "rulenum";
            public const string PROPERTYNAME = "propertyname";
            public const string PROPERTYVALUE = "propertyvalue";
            public const string PROPERTYTYPE = "propertytype";
            public const string ELEMENTLOC = "elementloc";
            public const string FLAGS = "flags";
            public const string PROPERTYVALUELEN = "propertyvaluelen";
            public const string SEQNUM = "seqnum";
        }

        #region Fields
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// All six integers start at 0 and both strings at Default.ONBASE_DEFAULT_STRING.
        /// </summary>
        private long _rulenum = 0;
        private string _propertyname = Default.ONBASE_DEFAULT_STRING;
        private string _propertyvalue = Default.ONBASE_DEFAULT_STRING;
        private long _propertytype = 0;
        private long _elementloc = 0;
        private long _flags = 0;
        private long _propertyvaluelen = 0;
        private long _seqnum = 0;
        private static string _tableName;
        #endregion

        #region Accessors
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long rulenum {
            get { return _rulenum; }
            set { setFieldIfDifferent(ref _rulenum, value,"rulenum"); }
        }

        public string propertyname {
            get { return _propertyname; }
            set { setFieldIfDifferent(ref _propertyname, value,"propertyname"); }
        }

        /// <summary>
        /// propertyvalue and propertyvaluelen are separate columns set independently. The class
        /// never derives the length from the value, so a caller that changes one and not the other
        /// leaves them unmatched.
        /// </summary>
        public string propertyvalue {
            get { return _propertyvalue; }
            set { setFieldIfDifferent(ref _propertyvalue, value,"propertyvalue"); }
        }

        public long propertytype {
            get { return _propertytype; }
            set { setFieldIfDifferent(ref _propertytype, value,"propertytype"); }
        }

        public long elementloc {
            get { return _elementloc; }
            set { setFieldIfDifferent(ref _elementloc, value,"elementloc"); }
        }

        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value,"flags"); }
        }

        public long propertyvaluelen {
            get { return _propertyvaluelen; }
            set { setFieldIfDifferent(ref _propertyvaluelen, value,"propertyvaluelen"); }
        }

        /// <summary>
        /// seqnum is an ordinary column here, neither primary nor indexed, and is never assigned by
        /// the class itself.
        /// </summary>
        public long seqnum {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value,"seqnum"); }
        }
        #endregion

        /// <summary>
        /// Caches "ruleprops", the type name, on the first read; it equals the table name passed to
        /// TableDefinition.
        /// </summary>
        public static String TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(ruleprops).Name;
                }
                return _tableName;
            }
        }

        #region Initializer methods

        /// <summary>
        /// The MapColumn calls mirror Columns.All. Each takes a private field by reference, so the
        /// mapper bypasses the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _rulenum, Columns.RULENUM);
                objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
                objectMapper.MapColumn(ref _propertyvalue, Columns.PROPERTYVALUE);
                objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
                objectMapper.MapColumn(ref _elementloc, Columns.ELEMENTLOC);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _propertyvaluelen, Columns.PROPERTYVALUELEN);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// No key generation here. rulenum, propertyname and elementloc must all be supplied; for
        /// example, rule 7, element 0 and a property name form one key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        /// <summary>
        /// Eight columns. propertyname is capped at 64 characters and propertyvalue at 255. Three
        /// columns are marked primary (rulenum, propertyname, elementloc), none is identity, and
        /// every MaxNumKey is 0.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] col = new ColumnDefinition[8];
            IndexDefinition[] index = new IndexDefinition[1];

            col[0] = new ColumnDefinition("rulenum", DataType.Int);
            col[0].Property = "_rulenum";
            col[0].IsPrimary = true;
            col[0].IsIdentity = false;
            col[0].MaxNumKey = 0;
            col[1] = new ColumnDefinition("propertyname", DataType.Char, 64);
            col[1].Property = "_propertyname";
            col[1].IsPrimary = true;
            col[1].IsIdentity = false;
            col[1].MaxNumKey = 0;
            col[2] = new ColumnDefinition("propertyvalue", DataType.Char, 255);
            col[2].Property = "_propertyvalue";
            col[2].IsPrimary = false;
            col[2].IsIdentity = false;
            col[2].MaxNumKey = 0;
            col[3] = new ColumnDefinition("propertytype", DataType.Int);
            col[3].Property = "_propertytype";
            col[3].IsPrimary = false;
            col[3].IsIdentity = false;
            col[3].MaxNumKey = 0;
            col[4] = new ColumnDefinition("elementloc", DataType.Int);
            col[4].Property = "_elementloc";
            col[4].IsPrimary = true;
            col[4].IsIdentity = false;
            col[4].MaxNumKey = 0;
            col[5] = new ColumnDefinition("flags", DataType.Int);
            col[5].Property = "_flags";
            col[5].IsPrimary = false;
            col[5].IsIdentity = false;
            col[5].MaxNumKey = 0;
            col[6] = new ColumnDefinition("propertyvaluelen", DataType.Int);
            col[6].Property = "_propertyvaluelen";
            col[6].IsPrimary = false;
            col[6].IsIdentity = false;
            col[6].MaxNumKey = 0;
            col[7] = new ColumnDefinition("seqnum", DataType.Int);
            col[7].Property = "_seqnum";
            col[7].IsPrimary = false;
            col[7].IsIdentity = false;
            col[7].MaxNumKey = 0;

            // Index ruleprops1 covers rulenum and elementloc only, in that order, and is placed in
            // DbSpace.Msg.
            index[0] = new IndexDefinition("ruleprops1", new ColumnDefinition[] { col[0], col[4] }, DbSpace.Msg);

            // The table goes to DbSpace.Msg, the same space as its index, and its name matches
            // TableName.
            return new TableDefinition("ruleprops", col, index, DbSpace.Msg, typeof(ruleprops), "dranerel");
        }
        #endregion
    }
}
