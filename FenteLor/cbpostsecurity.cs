/*
 * Maps one row of the cbpostsecurity table onto an object with four long fields, and all four are
 * marked primary. initTableDef builds one static TableDefinition when the type is initialized.
 * GetTableDefinition returns that definition, and every column object in Columns is created
 * against it. InitializeColumns binds each backing field to its column for the mapper. Each
 * property setter passes the field, the new value and the column name to setFieldIfDifferent.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class cbpostsecurity : DataObject
    {
        private long _postthreadid;
        private long _userorgroup;
        private long _usernum;
        private long _usergroupnum;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long postthreadid
        {
            get { return _postthreadid; }
            set { setFieldIfDifferent(ref _postthreadid, value, "postthreadid"); }
        }
        public long userorgroup
        {
            get { return _userorgroup; }
            set { setFieldIfDifferent(ref _userorgroup, value, "userorgroup"); }
        }
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }
        public static string TableName
        {
            // Computed lazily from the type name, giving "cbpostsecurity". It is not read from
            // _tableDef, so renaming the class would change this value but not the literal name
            // passed to TableDefinition.
            get { return _tableName ?? (_tableName = typeof(cbpostsecurity).Name); }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped in the same order as the column array in initTableDef and the list
            // in Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _postthreadid, Columns.POSTTHREADID);
                objectMapper.MapColumn(ref _userorgroup, Columns.USERORGROUP);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
            });
        }

        public static class Columns
        {
            public static readonly IntegerColumn POSTTHREADID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.POSTTHREADID, _tableDef);
            public static readonly IntegerColumn USERORGROUP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERORGROUP, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            /// <summary>
            /// All lists the four columns in the same order as initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { POSTTHREADID, USERORGROUP, USERNUM, USERGROUPNUM });
        }

        public static class ColumnNames
        {
            public const string POSTTHREADID = "postthreadid";
            public const string USERORGROUP = "userorgroup";
            public const string USERNUM = "usernum";
            public const string USERGROUPNUM = "usergroupnum";
        }

        /// <summary>
        /// Does nothing. Every column has MaxNumKey 0 and IsIdentity false, so no key value is
        /// assigned here.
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
            // All four columns are marked primary, so a row is identified by the full combination
            // of postthreadid, userorgroup, usernum and usergroupnum.
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition(ColumnNames.POSTTHREADID, DataType.Integer);
            columns[0].Property = "_postthreadid";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.USERORGROUP, DataType.Integer);
            columns[1].Property = "_userorgroup";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer);
            columns[2].Property = "_usernum";
            columns[2].IsPrimary = true;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(ColumnNames.USERGROUPNUM, DataType.Integer);
            columns[3].Property = "_usergroupnum";
            columns[3].IsPrimary = true;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // An empty index array is passed, so no secondary index is defined. The table name is
            // written as a literal here rather than taken from TableName.
            return new TableDefinition("cbpostsecurity", columns, new IndexDefinition[0], DbSpace.Index, typeof(cbpostsecurity), "dranerel");
        }
    }
}
