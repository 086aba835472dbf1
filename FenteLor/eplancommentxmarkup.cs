/*
 * Maps one row of the eplancommentxmarkup table, three Int64 columns, onto a serializable
 * DataObject. It has the same layout as eplancommentlog: a static TableDefinition built once by
 * initTableDef, typed handles in Columns bound to the fields by InitializeColumns, and setters
 * routed through setFieldIfDifferent. It differs in three ways: the key is the pair markupitemnum
 * and markupnum, SetMaxnumKey generates nothing, and the table and its indexes are placed in
 * DbSpace.System.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class eplancommentxmarkup : DataObject
    {
        #region Private Fields
        /// <summary>
        /// This field is not part of the key, and eplancommentxmarkup2 indexes it on its own.
        /// </summary>
        private global::System.Int64 _epcommentnum;
        private global::System.Int64 _markupitemnum;
        private global::System.Int64 _markupnum;
        private static string _tableName;
        #endregion

        #region Protected Methods
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Properties
        public global::System.Int64 epcommentnum
        {
            get
            {
                return _epcommentnum;
            }
            set
            {
                setFieldIfDifferent(ref _epcommentnum, value, "epcommentnum");
            }
        }

        public global::System.Int64 markupitemnum
        {
            get
            {
                return _markupitemnum;
            }
            set
            {
                setFieldIfDifferent(ref _markupitemnum, value, "markupitemnum");
            }
        }

        public global::System.Int64 markupnum
        {
            get
            {
                return _markupnum;
            }
            set
            {
                setFieldIfDifferent(ref _markupnum, value, "markupnum");
            }
        }

        public static string TableName
        {
            get
            {
                return _tableName ?? (_tableName = typeof(eplancommentxmarkup).Name);
            }
        }
        #endregion

        #region Initialization Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _epcommentnum, Columns.EPCOMMENTNUM);
                objectMapper.MapColumn(ref _markupitemnum, Columns.MARKUPITEMNUM);
                objectMapper.MapColumn(ref _markupnum, Columns.MARKUPNUM);
            });
        }

        /// <summary>
        /// Left empty, so neither key column gets a generated value. Both keep whatever was
        /// assigned, and a new object still holds 0 in each.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Unlike the log table, two columns are marked primary and every MaxNumKey is 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var cols = new ColumnDefinition[3];
            cols[0] = new ColumnDefinition(@"epcommentnum", DataType.Integer);
            {
                var innerObj = cols[0];
                innerObj.Property = @"_epcommentnum";
                innerObj.IsPrimary = false;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            cols[1] = new ColumnDefinition(@"markupitemnum", DataType.Integer);
            {
                var innerObj = cols[1];
                innerObj.Property = @"_markupitemnum";
                // markupitemnum and markupnum together form the primary key, so the same
                // markupitemnum may appear with different markupnum values.
                innerObj.IsPrimary = true;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }
            cols[2] = new ColumnDefinition(@"markupnum", DataType.Integer);
            {
                var innerObj = cols[2];
                innerObj.Property = @"_markupnum";
                innerObj.IsPrimary = true;
                innerObj.IsIdentity = false;
                innerObj.MaxNumKey = 0;
            }

            var indexes = new IndexDefinition[2];
            // This unique index spans both key columns, in the order markupitemnum then markupnum.
            // For example, the pairs (5, 1) and (5, 2) can coexist, but a second (5, 1) cannot.
            indexes[0] = new IndexDefinition(@"eplancommentxmarkup1", new []{cols[1],cols[2]}, DbSpace.System);
            {
                var innerObj = indexes[0];
                innerObj.IsUnique = true;
            }
            // Indexes epcommentnum by itself and leaves IsUnique unset, unlike the first index.
            indexes[1] = new IndexDefinition(@"eplancommentxmarkup2", new []{cols[0]}, DbSpace.System);

            // The table sits in DbSpace.System along with its indexes, whereas eplancommentlog
            // uses DbSpace.Data.
            return new TableDefinition(@"eplancommentxmarkup", cols, indexes, DbSpace.System, typeof(eplancommentxmarkup), @"dranerel");
        }
        #endregion

        #region Constructors
        public eplancommentxmarkup()
        {
        }
        #endregion

        #region Columns
        /// <summary>
        /// Follows the same static ordering as eplancommentlog: _tableDef is ready before these
        /// handles are created, and All comes last so the three fields it lists are already set.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EPCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>(@"epcommentnum", _tableDef);

            public static readonly IntegerColumn MARKUPITEMNUM = DatabaseColumn.Create<IntegerColumn>(@"markupitemnum", _tableDef);

            public static readonly IntegerColumn MARKUPNUM = DatabaseColumn.Create<IntegerColumn>(@"markupnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { EPCOMMENTNUM, MARKUPITEMNUM, MARKUPNUM });
        }

        public static class ColumnNames
        {
            public const string EPCOMMENTNUM = @"epcommentnum";

            public const string MARKUPITEMNUM = @"markupitemnum";

            public const string MARKUPNUM = @"markupnum";
        }
        #endregion
    }
}
