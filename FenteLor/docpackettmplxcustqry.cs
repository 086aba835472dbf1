/*
 * Maps rows of the docpackettmplxcustqry table; each row pairs a docpackettmplnum with a cqnum and
 * holds a flags value. InitializeColumns binds the three backing fields by reference to handles
 * that read one shared static table definition. The primary key is the pair of numbers and
 * SetMaxnumKey generates nothing, so callers set both before saving.
 */
using Meldanix.Data;
using Meldanix.Types;
using System;

namespace FenteLor
{
    [Serializable()]
    public sealed class docpackettmplxcustqry : DataObject
    {
        /// <summary>
        /// Uses the same column name as the docpackettemplate primary key. Many rows may carry one
        /// value here, each with a different cqnum.
        /// </summary>
        private long _docpackettmplnum = 0;
        private long _cqnum = 0;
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

        public long cqnum
        {
            get { return _cqnum; }
            set { setFieldIfDifferent(ref _cqnum, value, "cqnum"); }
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
                    // Gives "docpackettmplxcustqry", equal to the literal table name in
                    // initTableDef.
                    _tableName = typeof(docpackettmplxcustqry).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _docpackettmplnum, Columns.DOCPACKETTMPLNUM);
                objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generates nothing; both key columns keep the caller's values, including 0 if never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        public static class Columns
        {
            public static readonly IntegerColumn DOCPACKETTMPLNUM = DatabaseColumn.Create<IntegerColumn>("docpackettmplnum", _tableDef);
            public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists the three handles in initTableDef order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCPACKETTMPLNUM, CQNUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string DOCPACKETTMPLNUM = "docpackettmplnum";
            public const string CQNUM = "cqnum";
            public const string FLAGS = "flags";
        }
        // END DataObject members

        // Table and index definitions for this class
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // Three definitions, all Integer: the two primary-key columns first, flags last.
            ColumnDefinition[] Columns = new ColumnDefinition[3];
            Columns[0] = new ColumnDefinition("docpackettmplnum", DataType.Integer);
            Columns[0].Property = "_docpackettmplnum";
            // Along with cqnum below, this makes the pair the primary key, so a repeated
            // docpackettmplnum and cqnum pair is a duplicate key.
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            Columns[0].MaxNumKey = 0;
            Columns[1] = new ColumnDefinition("cqnum", DataType.Integer);
            Columns[1].Property = "_cqnum";
            Columns[1].IsPrimary = true;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            Columns[2] = new ColumnDefinition("flags", DataType.Integer);
            Columns[2].Property = "_flags";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;

            IndexDefinition[] Indexes = new IndexDefinition[1];
            // IsUnique is not set, and the index covers only docpackettmplnum, so it matches rows
            // by template number alone.
            Indexes[0] = new IndexDefinition("docpackettmplxcustqry1", new ColumnDefinition[] { Columns[0] }, DbSpace.Data);

            return new TableDefinition("docpackettmplxcustqry", Columns, Indexes, DbSpace.Data, typeof(docpackettmplxcustqry), "dranerel");
        }
    }
}
