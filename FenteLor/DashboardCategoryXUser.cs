/*
 * Maps rows of the dashboardcategoryxuser table, each linking a category number to a user number
 * and a user type, with a flags value. The three linking values together form the primary key, and
 * all of them come from the caller because SetMaxnumKey generates nothing. A static
 * TableDefinition serves both Columns and GetTableDefinition, and InitializeColumns binds the
 * backing fields by ref.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class dashboardcategoryxuser : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Touching Columns forces the outer static setup, which builds _tableDef, to finish
            /// first. initTableDef must not read Columns, or these would capture null.
            /// </summary>
            public static readonly IntegerColumn CATEGORYNUM = DatabaseColumn.Create<IntegerColumn>("categorynum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn USERTYPE = DatabaseColumn.Create<IntegerColumn>("usertype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// The array type is inferred as IntegerColumn[] because all four elements are
            /// IntegerColumn. Adding a column of another type here would leave no single inferable
            /// element type and fail to compile without an explicit DatabaseColumn[].
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new [] {CATEGORYNUM, USERNUM, USERTYPE, FLAGS});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These must stay identical to the strings used in Columns, the setters and
            /// initTableDef.
            /// </summary>
            public const string CATEGORYNUM = "categorynum";
            public const string USERNUM = "usernum";
            public const string USERTYPE = "usertype";
            public const string FLAGS = "flags";
        }

        private long _categorynum;
        public long categorynum
        {
            get => _categorynum;
            set => this.setFieldIfDifferent(ref _categorynum, value, "categorynum");
        }

        private long _usernum;
        public long usernum
        {
            get => _usernum;
            set => this.setFieldIfDifferent(ref _usernum, value, "usernum");
        }

        private long _usertype;
        public long usertype
        {
            get => _usertype;
            set => this.setFieldIfDifferent(ref _usertype, value, "usertype");
        }

        /// <summary>
        /// flags is the only column outside the primary key, so it is the only one a row can change
        /// without becoming a different row.
        /// </summary>
        private long _flags;
        public long flags
        {
            get => _flags;
            set => this.setFieldIfDifferent(ref _flags, value, "flags");
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // Taken from the class name, which equals the table name passed in
                    // initTableDef.
                    _tableName = typeof(dashboardcategoryxuser).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        { 
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passing fields by ref means values the mapper handles never go through
            // setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
                                 {
                                     //Column CATEGORYNUM
                                     objectMapper.MapColumn(
                                         ref _categorynum, 
                                         Columns.CATEGORYNUM);
                                     //Column USERNUM
                                     objectMapper.MapColumn(
                                         ref _usernum, 
                                         Columns.USERNUM);
                                     //Column USERTYPE
                                     objectMapper.MapColumn(
                                         ref _usertype, 
                                         Columns.USERTYPE);
                                     //Column FLAGS
                                     objectMapper.MapColumn(
                                         ref _flags, 
                                         Columns.FLAGS);
                                 });
        }

        /// <summary>
        /// Empty, so no key part is generated. A new row's three key values stay 0 unless the
        /// caller assigns them before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            var columns = new []
                {
                    //Column CATEGORYNUM
                    new ColumnDefinition(
                        "categorynum",
                        DataType.Integer)
                    {
                        // categorynum, usernum and usertype are all marked primary, making a
                        // three-part key. flags is the only non-key column.
                        Property = "_categorynum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column USERNUM
                    new ColumnDefinition(
                        "usernum",
                        DataType.Integer)
                    {
                        Property = "_usernum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column USERTYPE
                    new ColumnDefinition(
                        "usertype",
                        DataType.Integer)
                    {
                        Property = "_usertype",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column FLAGS
                    new ColumnDefinition(
                        "flags",
                        DataType.Integer)
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                };

            // The unique index lists columns by array position in the order columns[0],
            // columns[2], columns[1], that is categorynum, usertype, usernum. This differs from
            // the declaration order, and reordering the array would change it.
            var indexes = new []
                {
                   new IndexDefinition(
                       "dashboardcategoryxuser1",
                       new [] {columns[0], columns[2], columns[1]},
                       DbSpace.Index)
                   {
                       IsUnique = true,
                   },
                };

            // The table name string must stay in step with TableName and the typeof argument.
            return new TableDefinition(
                "dashboardcategoryxuser",
                columns,
                indexes,
                DbSpace.Index,
                typeof(dashboardcategoryxuser),
                "dranerel");
        }

        public dashboardcategoryxuser()
        {
        }
    }
}
