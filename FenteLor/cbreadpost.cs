/*
 * Maps one row of the cbreadpost table onto an object holding a user number, a thread id and a
 * post id. initTableDef builds a single static TableDefinition, which both GetTableDefinition and
 * the column objects in Columns use. InitializeColumns ties each field to its column. Unlike
 * cbpostsecurity, no column is marked primary, and the table instead declares two indexes that
 * both start with usernum.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class cbreadpost : DataObject
    {
        private long _usernum;
        private long _postthreadid;
        private long _postid;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        public long postthreadid
        {
            get { return _postthreadid; }
            set { setFieldIfDifferent(ref _postthreadid, value, "postthreadid"); }
        }
        public long postid
        {
            get { return _postid; }
            set { setFieldIfDifferent(ref _postid, value, "postid"); }
        }
        public static string TableName
        {
            // Yields "cbreadpost", which matches the literal in initTableDef only as long as the
            // class keeps that name.
            get { return _tableName ?? (_tableName = typeof(cbreadpost).Name); }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped in the order usernum, postthreadid, postid, the same order as the
            // definition's columns and Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _postthreadid, Columns.POSTTHREADID);
                objectMapper.MapColumn(ref _postid, Columns.POSTID);
            });
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn POSTTHREADID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.POSTTHREADID, _tableDef);
            public static readonly IntegerColumn POSTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.POSTID, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, POSTTHREADID, POSTID });
        }

        public static class ColumnNames
        {
            public const string USERNUM = "usernum";
            public const string POSTTHREADID = "postthreadid";
            public const string POSTID = "postid";
        }

        /// <summary>
        /// Left empty because no column is an identity and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Every column below has IsPrimary false, so the definition declares no key.
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer);
            columns[0].Property = "_usernum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.POSTTHREADID, DataType.Integer);
            columns[1].Property = "_postthreadid";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(ColumnNames.POSTID, DataType.Integer);
            columns[2].Property = "_postid";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indices = new IndexDefinition[2];
            // cbreadpost1 covers usernum and postid, and cbreadpost2 covers usernum and
            // postthreadid. Both indexes take their columns from the same array elements as the
            // table definition.
            indices[0] = new IndexDefinition("cbreadpost1", new ColumnDefinition[] { columns[0], columns[2] }, DbSpace.Data);
            indices[1] = new IndexDefinition("cbreadpost2", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Data);
            // Unlike cbpostsecurity, both the table and its indexes are placed in DbSpace.Data.
            return new TableDefinition("cbreadpost", columns, indices, DbSpace.Data, typeof(cbreadpost), "dranerel");
        }
    }
}
