/*
 * Maps rows of the usergstatusstep table, each linking a usergroupnum to a statusstepnum with a
 * linktype value, onto DataObject instances. initTableDef builds the table definition once, during
 * type initialisation, and GetTableDefinition and the Columns descriptors read it.
 * InitializeColumns binds the three fields by reference to their columns, and the setters pass
 * each column's name to setFieldIfDifferent. The group and step form a composite primary key, and
 * the table and both of its indexes are placed in DbSpace.Oracle_docrows.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class usergstatusstep : DataObject
    {
        private long _usergroupnum;
        private long _statusstepnum;
        private long _linktype;

        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
            => _tableDef;


        public long usergroupnum
        {
            get => _usergroupnum;
            set => setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum") ;
        }

        public long statusstepnum
        {
            get => _statusstepnum;
            set => setFieldIfDifferent(ref _statusstepnum, value, "statusstepnum") ;
        }

        public long linktype
        {
            get => _linktype;
            // linktype is stored as a plain long. This class gives its values no meaning, and it
            // appears in no index.
            set => setFieldIfDifferent(ref _linktype, value, "linktype") ;
        }

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn STATUSSTEPNUM = DatabaseColumn.Create<IntegerColumn>("statusstepnum", _tableDef);

            public static readonly IntegerColumn LINKTYPE = DatabaseColumn.Create<IntegerColumn>("linktype", _tableDef);

            /// <summary>
            /// Holds the three columns in the order that initTableDef defines them.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM, STATUSSTEPNUM, LINKTYPE});
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";

            public const string STATUSSTEPNUM = "statusstepnum";

            public const string LINKTYPE = "linktype";
        }

        public static string TableName
        {
            get
            {
                // Lazily set to the class name, which must stay equal to the "usergstatusstep"
                // string passed to TableDefinition.
                if (_tableName == null)
                    _tableName = typeof(usergstatusstep).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _statusstepnum, Columns.STATUSSTEPNUM);
                objectMapper.MapColumn(ref _linktype, Columns.LINKTYPE);
            });
        }

        /// <summary>
        /// No-op, since every column has MaxNumKey 0 and none is identity.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
            => false;

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("usergroupnum", DataType.Int);
            columns[0].Property = "_usergroupnum";
            // usergroupnum and statusstepnum are both primary, so together they key the row, and
            // linktype is left out of the key.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("statusstepnum", DataType.Int);
            columns[1].Property = "_statusstepnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("linktype", DataType.Int);
            columns[2].Property = "_linktype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[2];
            // Group-first index, not unique. It and the table use DbSpace.Oracle_docrows, while
            // the other link tables here use DbSpace.Index.
            indexes[0] = new IndexDefinition("usergstatusstep1", new[] {columns[0], columns[1]}, DbSpace.Oracle_docrows);
            // The same pair in step-first order, also non-unique, so rows can be found starting
            // from statusstepnum.
            indexes[1] = new IndexDefinition("usergstatusstep2", new[] {columns[1], columns[0]}, DbSpace.Oracle_docrows);
            return new TableDefinition("usergstatusstep", columns, indexes, DbSpace.Oracle_docrows, typeof(usergstatusstep), "dranerel");
        }
    }
}
