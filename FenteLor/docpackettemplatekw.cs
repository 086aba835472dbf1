/*
 * Maps rows of the docpackettemplatekw table; each row pairs a docpackettmplnum with a keytypenum
 * and carries a token string and flags. InitializeColumns binds the four backing fields by
 * reference, and a static table definition is shared by all instances and read by the Columns
 * handles. The primary key spans two columns and SetMaxnumKey does nothing, so the caller must set
 * both key values before saving.
 */
using Meldanix.Data;
using Meldanix.Types;
using System;

namespace FenteLor
{
    [Serializable()]
    public sealed class docpackettemplatekw : DataObject
    {
        /// <summary>
        /// Uses the same column name as the primary key of the docpackettemplate table. A zero here
        /// is never replaced by a generated key.
        /// </summary>
        private long _docpackettmplnum = 0;
        private long _keytypenum = 0;
        /// <summary>
        /// Char column 150 wide per initTableDef; it starts at the shared default string rather
        /// than null.
        /// </summary>
        private string _keyvaluetokenstring = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags = 0;
        private static string _tableName = null;

        // BEGIN DataObject members
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long docpackettmplnum
        {
            get { return _docpackettmplnum; }
            set { setFieldIfDifferent(ref _docpackettmplnum, value, "docpackettmplnum"); }
        }

        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        public string keyvaluetokenstring
        {
            get { return _keyvaluetokenstring; }
            set { setFieldIfDifferent(ref _keyvaluetokenstring, value, "keyvaluetokenstring"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Yields "docpackettemplatekw", matching the literal table name in
                    // initTableDef.
                    _tableName = typeof(docpackettemplatekw).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _docpackettmplnum, Columns.DOCPACKETTMPLNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keyvaluetokenstring, Columns.KEYVALUETOKENSTRING);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generates nothing: with a two-column key, docpackettmplnum and keytypenum keep whatever
        /// values the caller assigned, including 0 if never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        public static class Columns
        {
            public static readonly IntegerColumn DOCPACKETTMPLNUM = DatabaseColumn.Create<IntegerColumn>("docpackettmplnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly CharColumn KEYVALUETOKENSTRING = DatabaseColumn.Create<CharColumn>("keyvaluetokenstring", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists the four handles in initTableDef order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCPACKETTMPLNUM, KEYTYPENUM, KEYVALUETOKENSTRING, FLAGS });
        }

        public static class ColumnNames
        {
            public const string DOCPACKETTMPLNUM = "docpackettmplnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYVALUETOKENSTRING = "keyvaluetokenstring";
            public const string FLAGS = "flags";
        }
        // END DataObject members

        // Table and index definitions for this class
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[4];
            Columns[0] = new ColumnDefinition("docpackettmplnum", DataType.Integer);
            Columns[0].Property = "_docpackettmplnum";
            // Together with keytypenum below, this makes the pair the primary key. One template
            // number can appear in many rows, at most one per keytypenum.
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            Columns[0].MaxNumKey = 0;
            Columns[1] = new ColumnDefinition("keytypenum", DataType.Integer);
            Columns[1].Property = "_keytypenum";
            Columns[1].IsPrimary = true;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            Columns[2] = new ColumnDefinition("keyvaluetokenstring", DataType.Char, 150);
            Columns[2].Property = "_keyvaluetokenstring";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            Columns[3] = new ColumnDefinition("flags", DataType.Integer);
            Columns[3].Property = "_flags";
            Columns[3].IsPrimary = false;
            Columns[3].IsIdentity = false;
            Columns[3].MaxNumKey = 0;

            IndexDefinition[] Indexes = new IndexDefinition[1];
            // The index covers docpackettmplnum only, and this code does not set IsUnique on it. A
            // unique index on this column alone would allow only one row per template number.
            Indexes[0] = new IndexDefinition("docpackettemplatekw1", new ColumnDefinition[] { Columns[0] }, DbSpace.Data);

            return new TableDefinition("docpackettemplatekw", Columns, Indexes, DbSpace.Data, typeof(docpackettemplatekw), "dranerel");
        }
    }
}
